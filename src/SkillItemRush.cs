/*
 * The rush skill, ID 2, is built like the hide skill but reads and writes PlayerData.RushLevel,
 * with ten levels whose effects go from 2 to 12 seconds. A level-up takes two steps. CheckLevelUp
 * stores its verdict in mLevelStatus. DoLevelUp then proceeds only if that verdict was
 * MONEY_ENOUGH.
 */
using UnityEngine;

public class SkillItemRush : SkillItemData
{
    private LevelUpStatus mLevelStatus;

    public SkillItemRush()
    {
        Init();
    }

    void Start()
    {

    }

    private void Init()
    {
        ID = 2;

        Name = Localization.Localize("SKILL_RUSH_NAME");
        // The price at a level is what reaching the next one costs. The 0 at level 10 marks the
        // maximum.
        AddLevelInfo(1, 2, 100000);
        AddLevelInfo(2, 3, 200000);
        AddLevelInfo(3, 4, 400000);
        AddLevelInfo(4, 5, 600000);
        AddLevelInfo(5, 6, 900000);
        AddLevelInfo(6, 7, 1200000);
        AddLevelInfo(7, 8, 1800000);
        AddLevelInfo(8, 9, 2400000);
        AddLevelInfo(9, 10, 3500000);
        AddLevelInfo(10, 12, 0);
    }

    public override string GetEffectValueDesc(int effectValue)
    {
        return string.Format(Localization.Localize("SKILL_RUSH_DESC"), effectValue);
    }

    public override void RefreshLocalizeLabels()
    {
        // #2. rush skill name
        Name = Localization.Localize("SKILL_RUSH_NAME");
        // Rebuilds the descriptions in the current language, relying on keys running from 1 to
        // Count.
        for (int level = 1; level <= LevelInfo.Count; ++level)
        {
            ItemLevelInfo info = LevelInfo[level];
            info.Desc = GetEffectValueDesc(info.EffectValue);
        }
    }

    // Retrive User's current item level.
    public override int GetUserCurrentItemLevel()
    {
        return PlayerData.RushLevel;
    }

    public override LevelUpStatus CheckLevelUp()
    {
        LevelUpStatus status = LevelUpStatus.MONEY_NOT_ENOUGH;

        int currentItemLevel = PlayerData.RushLevel;
        if (LevelInfo.ContainsKey(currentItemLevel))
        {
            ItemLevelInfo levelInfo = LevelInfo[currentItemLevel];
            // Example: RushLevel 9 costs 3500000, so 3000000 money gives MONEY_NOT_ENOUGH. At
            // level 10 the zero price gives MAX_LEVEL.
            if (levelInfo.Price > 0)
            {
                if (PlayerData.Money >= levelInfo.Price)
                {
                    status = LevelUpStatus.MONEY_ENOUGH;
                }
            }
            else
            {
                status = LevelUpStatus.MAX_LEVEL;
            }
        }

        mLevelStatus = status;
        return status;
    }

    public override void DoLevelUp()
    {
        if (mLevelStatus == LevelUpStatus.MONEY_ENOUGH)
        {
            Debug.Log("Do (" + Name + ") Level up");
            int currentItemLevel = PlayerData.RushLevel;
            ItemLevelInfo levelInfo = LevelInfo[currentItemLevel];
            // The money test is repeated against the current level's price before the level rises
            // and the price is taken.
            if (PlayerData.Money >= levelInfo.Price)
            {
                PlayerData.RushLevel += 1;
                PlayerData.Money -= levelInfo.Price;
            }
        }
    }
}
