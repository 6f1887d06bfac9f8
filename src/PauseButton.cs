/*
 * Pauses the game, opens the pause panel, then broadcasts PAUSE_SHOW and GAME_PAUSE to listeners.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    void OnClick()
    {
        GameManager.Instance.Pause();
        UIManager.Instance.ShowPanel("PausePanel", "AnchorCenter");
        GameManager.Instance.SendMessage(GameEvent.PAUSE_SHOW);

        // 通知所有在遊戲中的物件遊戲暫停
        GameManager.Instance.SendMessage(GameEvent.GAME_PAUSE);
    }
}
