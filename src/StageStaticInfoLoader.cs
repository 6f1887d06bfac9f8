/*
 * Answers fixed per-stage settings from a dictionary that Load fills on the first query. Every
 * getter calls Load first, so the table exists before any lookup. Unknown stage ids give null from
 * GetInfoById and -1 from the numeric getters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Provides static info query for stage.
/// </summary>
public class StageStaticInfoLoader {

    private static Dictionary<int, StageStaticInfo> sInfo = null;

    static public StageStaticInfo GetInfoById(int stageId)
    {
        Load();

        StageStaticInfo info = null;
        if (sInfo.ContainsKey(stageId))
        {
            info = sInfo[stageId];
        }
        return info;
    }

    static public float GetStageEnemyCountById(int stageId)
    {
        Load();
        var info = GetInfoById(stageId);
        if (info != null)
        {
            return info.DefaultEnemyCount;
        }

        return -1f;
    }

    static public int GetStageExtraRewardById(int stageId)
    {
        Load();
        var info = GetInfoById(stageId);
        if (info != null)
        {
            return info.ExtraReward;
        }
        return -1;
    }

    static public int GetStageUnlockPriceById(int stageId)
    {
        Load();
        var info = GetInfoById(stageId);
        if (info != null)
        {
            return info.UnlockPrice;
        }
        return -1;
    }

    /// <summary>
    /// Fills the stage info table on first use.
    /// </summary>
    static private void Load()
    {
        // The null check makes the table fill only once; later calls return immediately.
        if (sInfo == null)
        {
            sInfo = new Dictionary<int, StageStaticInfo>();
            // Arguments are stage id, unlock price, extra reward, default enemy count, game time
            // and bonus reward. For example, stage 1 costs 0 to unlock and starts with 2 enemies.
            AddNewStageInfo(1, 0, 0, 2, 180, 100000);
            AddNewStageInfo(2, 500000, 50, 1, 240, 200000);
            AddNewStageInfo(3, 1000000, 100, 2, 300, 400000);
            AddNewStageInfo(4, 2000000, 200, 2, 420, 800000);
        }
    }

    static private void AddNewStageInfo(int stageId, int unlockPrice, int extraReward, int defaultEnemyCount, float gameTime, int bonusReward)
    {
        StageStaticInfo info = new StageStaticInfo();
        info.UnlockPrice = unlockPrice;
        info.ExtraReward = extraReward;
        info.DefaultEnemyCount = defaultEnemyCount;
        info.GameTime = gameTime;
        info.BonusReward = bonusReward;
        // Dictionary.Add throws on a duplicate key, so each stage id may be added only once.
        sInfo.Add(stageId, info);
    }
}
