/*
 * Handles every pause-menu button in one script, choosing the action by the clicked object's name,
 * so the objects must be named exactly Resume, Restart, Back or Help.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    void OnClick()
    {
        if (gameObject.name.Equals("Resume"))
        {
            AudioPlayer.Instance.PlayAudio("button");
            GameManager.Instance.Resume();
            UIManager.Instance.HidePanel("PausePanel");
            // Resume is the only branch that also broadcasts GAME_RESUME, so pause-aware panels
            // undo their pause state.
            GameManager.Instance.SendMessage(GameEvent.PAUSE_HIDE);

            // 通知所有在遊戲中的物件遊戲繼續
            GameManager.Instance.SendMessage(GameEvent.GAME_RESUME);
        }
        else if (gameObject.name.Equals("Restart"))
        {
            AudioPlayer.Instance.PlayAudio("button");
            // Restart hides the panel without broadcasting GAME_RESUME.
            GameManager.Instance.Restart();
            UIManager.Instance.HidePanel("PausePanel");
            GameManager.Instance.SendMessage(GameEvent.PAUSE_HIDE);
        }
        else if (gameObject.name.Equals("Back"))
        {
            AudioPlayer.Instance.PlayAudio("button");
            GameManager.Instance.Stop();
        }
        else if (gameObject.name.Equals("Help"))
        {
            // Opens tutorial page 1 in its full version while the pause panel stays open beneath
            // it.
            TutorialPage.TutorialData data = new TutorialPage.TutorialData();
            data.Index = (int)TutorialPage.PAGE.BASIC_UI;
            data.IsFullVer = true;
            UIManager.Instance.ShowPanel("TutorialPage", "AnchorCenter", data);
        }
    }
}
