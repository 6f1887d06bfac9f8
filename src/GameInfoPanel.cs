/*
 * Main in-game info panel: when shown, it opens the center, bottom-left and top-right sub-panels,
 * and it keeps the timer, reward and warning displays current. Most values arrive as GameManager
 * events, registered in Awake and removed in OnDestroy. The timer is the exception: Update polls
 * it every frame while the state is RUNNING. A change in reward per second also makes its label
 * pulse through two chained tweens.
 */
using UnityEngine;
using System;

public class GameInfoPanel : UIBasePanel
{
    #region Constant

    private const float TURNING_FACTOR = 3.1f;
    /// <summary>
    /// Number of seconds left below which the clock tick sound plays.
    /// </summary>
    private const float TICK_TIME = 30;

    #endregion

    #region Tag

    public TweenAlpha TimeCostAlphaTweener;

    public TweenPosition TimeCostPositionTweener;

    public UISprite WarningRedFrame;

    public UISprite WarningWord;

    public UILabel RewardPerSecondLabel;

    private UILabel mReward;

    private UILabel mTimer;

    private string mLastTimeString = string.Empty;

    #endregion

    #region Callback

    void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_RESET, this, Reset);
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_RESTART, this, Reset);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_WARNING_SHOW, this, ShowWarning);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_WARNING_HIDE, this, HideWarning);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_REFRESH_REWARD, this, RefreshReward);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_REFRESH_REWARD_PER_SECOND, this, RefreshRewardPerSecond);

        // The Reward and Timer labels are found as direct children by name, so the prefab must
        // keep children with those names.
        mReward = transform.FindChild("Reward").GetComponent<UILabel>();
        mTimer = transform.FindChild("Timer").GetComponent<UILabel>();

        if (TimeCostAlphaTweener != null)
        {
            TimeCostAlphaTweener.alpha = 0f;
        }
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_RESET, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_RESTART, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_WARNING_SHOW, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_WARNING_HIDE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_REFRESH_REWARD, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_REFRESH_REWARD_PER_SECOND, this);
    }

    protected override void OnShow(object data)
    {
        UIManager.Instance.ShowPanel("PanelInGameInfoCenter", UIAnchorName.CENTER);
        UIManager.Instance.ShowPanel("PanelInGameInfoBottom", UIAnchorName.BOTTOM_LEFT);
        UIManager.Instance.ShowPanel("PanelInGameInfoTopRight", UIAnchorName.TOP_RIGHT);
    }

    protected override void OnHide()
    {
        UIManager.Instance.HidePanel("PanelInGameInfoCenter");
        UIManager.Instance.HidePanel("PanelInGameInfoBottom");
        UIManager.Instance.HidePanel("PanelInGameInfoTopRight");
    }

    private void ShowWarning()
    {
        WarningRedFrame.enabled = true;
        WarningWord.enabled = true;
        // Tutorial page index 3 opens whenever a warning shows, until TutorialPage reports that
        // page as read.
        if (!TutorialPage.IsRead((int)TutorialPage.PAGE.TARGETED))
        {
            TutorialPage.TutorialData tutorialData = new TutorialPage.TutorialData();
            tutorialData.Index = (int)TutorialPage.PAGE.TARGETED;
            UIManager.Instance.ShowPanel("TutorialPage", UIAnchorName.CENTER, tutorialData);
        }
    }

    private void HideWarning()
    {
        WarningRedFrame.enabled = false;
        WarningWord.enabled = false;
    }

    private void Reset()
    {
        // Shows the stage's full game time, looked up by the current maze's stage id.
        mTimer.text = GameTool.TimeFormat(StageStaticInfoLoader.GetInfoById(GameManager.Instance.Maze.StageId).GameTime);
        // Sets the last ticked text to the text for TICK_TIME, so no tick plays while the display
        // still reads that value.
        mLastTimeString = GameTool.TimeFormat(TICK_TIME);
        HideWarning();
        mReward.text = "0";
        RewardPerSecondLabel.text = "0";
    }
    
    void Update()
    {
        if (GameManager.Instance.State != GameManager.GameState.RUNNING)
        {
            return;
        }

        mTimer.text = GameTool.TimeFormat(GameManager.Instance.TimeLeft);
        // A tick plays only when the formatted text differs from the text at the last tick. This
        // gives one sound per visible change, not one per frame.
        if ((GameManager.Instance.TimeLeft < TICK_TIME) && !mLastTimeString.Equals(mTimer.text))
        {
            AudioPlayer.Instance.PlayAudio("clock_tick");
            mLastTimeString = mTimer.text;
        }
    }

    private void RefreshReward()
    {
        mReward.text = GameTool.RewardFormat(GameManager.Instance.RewardManager.Reward);
    }

    private void RefreshRewardPerSecond()
    {
        RewardPerSecondLabel.text = GameTool.RewardFormat(GameManager.Instance.RewardManager.RewardPerSecond);
        // Grows the label's parent to twice its size over 0.25 s. When that tween ends, NGUI calls
        // the method named in callWhenFinished on this object, which shrinks it back.
        TweenScale scaler = TweenScale.Begin(RewardPerSecondLabel.transform.parent.gameObject, 0.25f, new Vector3(2.0f, 2.0f, 2.0f));
        scaler.style = UITweener.Style.Once;
        scaler.method = UITweener.Method.EaseOut;
        scaler.eventReceiver = this.gameObject;
        scaler.callWhenFinished = "RewardPerSecondEmphasizeEndAnmation";
    }

    private void RewardPerSecondEmphasizeEndAnmation()
    {
        TweenScale scaler = TweenScale.Begin(RewardPerSecondLabel.transform.parent.gameObject, 0.25f, Vector3.one);
        scaler.style = UITweener.Style.Once;
        scaler.method = UITweener.Method.EaseIn;
        // TweenScale.Begin reuses the same tween component, so the receiver and callback are
        // cleared to stop the shrink from calling itself again when it finishes.
        scaler.eventReceiver = null;
        scaler.callWhenFinished = string.Empty;
    }

    #endregion
}
