/*
 * Bottom-left panel that shows a time-left alert on GAME_INFO_TIME_ALERT_SHOW, and hides it on
 * reset or when the alert's timer ends.
 */
using UnityEngine;

public class GameInfoPanelBottom : UIBasePanel
{
    #region Constant

    private const float TIME_LEFT_ALERT_LENGTH = 3;

    #endregion

    #region Tag

    // For time left alert
    public UISprite TimeLeftAlert;
    public UILabel TimeLeftLabel;

    #endregion

    #region Callback

    void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_RESET, this, Reset);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_TIME_ALERT_SHOW, this, ShowTimeAlert);
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_RESET, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_TIME_ALERT_SHOW, this);
    }

    private void Reset()
    {
        TimeLeftAlert.enabled = false;
        TimeLeftLabel.enabled = false;
    }

    private void ShowTimeAlert()
    {
        AudioPlayer.Instance.PlayAudio("electricity");
        TimeLeftAlert.enabled = true;
        TimeLeftLabel.enabled = true;
        // Shows whole minutes left, rounded; for example, 125 s gives 2.08, shown as 2.
        TimeLeftLabel.text = Mathf.Round(GameManager.Instance.TimeLeft / 60).ToString();
        // The AlarmTimer on the alert sprite's object gets TIME_LEFT_ALERT_LENGTH and a callback
        // that hides the alert sprite and label again.
        AlarmTimer.GetTimer(TimeLeftAlert.gameObject).StartTimer(TIME_LEFT_ALERT_LENGTH, delegate()
        {
            TimeLeftAlert.enabled = false;
            TimeLeftLabel.enabled = false;
        }
        );
    }

    #endregion
}
