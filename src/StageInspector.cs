using UnityEngine;

public class StageInspector {

    /// <summary>
    /// PlayerPrefs key.
    /// </summary>
    private const string STAGE_UNLOCK_PRIFIX = "unlocked_stage_";
    
    public static bool IsUnlocked(int stageId)
    {
        bool result = false;
        string unlockKey = STAGE_UNLOCK_PRIFIX + stageId.ToString();
        if (PlayerPrefs.HasKey(unlockKey))
        {
            result = true;
        }
        return result;
    }

    public static bool IsUserMoneyEnoughUnlock(int stageId)
    {
        return PlayerData.Money >= StageStaticInfoLoader.GetStageUnlockPriceById(stageId) ? true : false;
    }

    public static bool PayForUnlock(int stageId)
    {
        var begin = PlayerData.Money;
        var price = StageStaticInfoLoader.GetStageUnlockPriceById(stageId);
        if (begin >= price)
        {           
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
