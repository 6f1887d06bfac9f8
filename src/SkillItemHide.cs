/*
 * The hide skill, ID 1, with ten levels whose effect rises from 2 to 12 seconds; the player's
 * level and money live in PlayerData. CheckLevelUp judges whether the current level can be bought
 * up and stores the verdict. DoLevelUp acts only when that stored verdict allows it, so
 * CheckLevelUp must be called first.
 */
using UnityEngine;

public class SkillItemHide : SkillItemData
{
    private LevelUpStatus mLevelStatus;

    public SkillItemHide()
    {
        Init();
    }

    void Start()
    {

    }

    private void Init()
    {
        ID = 1;

        // #1. hide skill name
        Name = Localization.Localize("SKILL_HIDE_NAME");
        // Each level's price is the cost of moving from it to the next. Level 10 has price 0,
        // which CheckLevelUp reads as the top.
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
        return string.Format(Localization.Localize("SKILL_HIDE_DESC"), effectValue);
    }

    public override void RefreshLocalizeLabels()
    {
        // #1. hide skill name
        Name = Localization.Localize("SKILL_HIDE_NAME");
        // Assumes levels run from 1 to Count without gaps, as Init builds them.
        for (int level = 1; level <= LevelInfo.Count; ++level)
        {
            ItemLevelInfo info = LevelInfo[level];
            info.Desc = GetEffectValueDesc(info.EffectValue);
        }
    }

    // Retrive User's current item level.
    public override int GetUserCurrentItemLevel()
    {
        return PlayerData.HideLevel;
    }

    public override LevelUpStatus CheckLevelUp()
    {
        LevelUpStatus status = LevelUpStatus.MONEY_NOT_ENOUGH;

        int currentItemLevel = PlayerData.HideLevel;
        // A level outside the table, such as 0, gives MONEY_NOT_ENOUGH. Example: level 3 with
        // 500000 money against a price of 400000 gives MONEY_ENOUGH.
        if (LevelInfo.ContainsKey(currentItemLevel))
        {
            ItemLevelInfo levelInfo = LevelInfo[currentItemLevel];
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
            int currentItemLevel = PlayerData.HideLevel;
            ItemLevelInfo levelInfo = LevelInfo[currentItemLevel];
            // Money is checked again against the current level's price. With the example above,
            // the level becomes 4 and 100000 money remains.
            if (PlayerData.Money >= levelInfo.Price)
            {
                PlayerData.HideLevel += 1;
                PlayerData.Money -= levelInfo.Price;
            }
        }
    }
}
