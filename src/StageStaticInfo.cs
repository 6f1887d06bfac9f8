/*
 * Holder for one stage's fixed settings, filled in by StageStaticInfoLoader.AddNewStageInfo.
 */
using UnityEngine;

public class StageStaticInfo {

    #region Properties.
    public int UnlockPrice { get; set; }

    public int ExtraReward { get; set; }

    public int BonusReward { get; set; }

    public int DefaultEnemyCount { get; set; }

    public float GameTime { get; set; }
    #endregion
}
