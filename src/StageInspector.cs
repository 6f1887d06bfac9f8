/*
 * Records stage unlocks in PlayerPrefs and charges the unlock price, looked up through
 * StageStaticInfoLoader, against PlayerData.Money.
 */
using UnityEngine;

public class StageInspector {

    /// <summary>
    /// PlayerPrefs key.
    /// </summary>
    private const string STAGE_UNLOCK_PRIFIX = "unlocked_stage_";
    
    public static bool IsUnlocked(int stageId)
    {
        string unlockKey = STAGE_UNLOCK_PRIFIX + stageId.ToString();
        // A stage counts as unlocked whenever its key exists; the stored value is never read.
        return PlayerPrefs.HasKey(unlockKey);
    }

    public static bool IsUserMoneyEnoughUnlock(int stageId)
    {
        return PlayerData.Money >= StageStaticInfoLoader.GetStageUnlockPriceById(stageId);
    }

    public static bool PayForUnlock(int stageId)
    {
        var price = StageStaticInfoLoader.GetStageUnlockPriceById(stageId);
        if (PlayerData.Money >= price)
        {           
            // Money is deducted before the unlock is recorded, so the money-update event fires
            // before the unlock-success event.
            PlayerData.Money -= price;
            SetUnlocked(stageId);
            return true;
        }
        return false;
    }

    private static void SetUnlocked(int stageId)
    {
        string unlockKey = STAGE_UNLOCK_PRIFIX + stageId.ToString();
        PlayerPrefs.SetString(unlockKey, unlockKey);
        GameManager.Instance.SendMessage(GameEvent.UNLOCK_PAGE_SUCCESS);

    }
}
