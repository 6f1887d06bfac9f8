/*
 * Result panel that GameManager.GameOver shows: it says whether the player got away or was caught,
 * and the reward that SubmitScore counts, which adds the stage's bonus only on a win. Restarting
 * the maze hides it, as it does the cut scene.
 */
using UnityEngine;

public class PanelResult : UIBasePanel
{
    public UILabel ResultLabel;
    public UILabel RewardLabel;

    void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_RESTART, this, Hide);
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_RESTART, this);
    }

    protected override void OnShow(object data)
    {
        bool win = GameManager.Instance.Win;
        RewardManager rewardManager = GameManager.Instance.RewardManager;
        int reward = rewardManager.Reward + (win ? rewardManager.BonusReward : 0);

        ResultLabel.text = Localization.Localize(win ? "RESULT_WIN" : "RESULT_LOSE");
        RewardLabel.text = string.Format(Localization.Localize("RESULT_REWARD"), GameTool.RewardFormat(reward));
    }
}
