/*
 * Base for shop skill items: a per-level table of effect value, price and description. Virtual
 * hooks for the player's current level, descriptions and levelling up are overridden by
 * subclasses. The base versions report level 1, describe values in seconds, refuse every level-up
 * and only log.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillItemData
{
    public class ItemLevelInfo
    {
        public int EffectValue
        {
            get;
            set;
        }

        public string Desc
        {
            get;
            set;
        }

        public int Price
        {
            get;
            set;
        }
    }

    public enum LevelUpStatus
    {
        MONEY_NOT_ENOUGH,   // Money is not enough for level up.
        MONEY_ENOUGH,       // Money is enough and user could level up.
        MAX_LEVEL,          // Item has max level, user can not level up.
    }

    // For HIDE, RUSH - Add Duration for effect.
    public Dictionary<int, ItemLevelInfo> LevelInfo = new Dictionary<int, ItemLevelInfo>();

    public int ID
    {
        get;
        set;
    }

    // Name.
    public string Name
    {
        get;
        set;
    }

    void Start()
    {
    }

    /// <summary>
    /// The description comes from the virtual GetEffectValueDesc, so a subclass's wording is used.
    /// Adding a level that is already present throws.
    /// </summary>
    public void AddLevelInfo(int level, int effectValue, int price)
    {
        ItemLevelInfo info = new ItemLevelInfo();
        info.EffectValue = effectValue;
        info.Desc = GetEffectValueDesc(effectValue);
        info.Price = price;
        LevelInfo.Add(level, info);
    }

    /// <summary>
    /// Levels missing from the table give 0.
    /// </summary>
    public int GetEffeValueByLevel(int level)
    {
        if (LevelInfo.ContainsKey(level))
        {
            return LevelInfo[level].EffectValue;
        }

        return 0;
    }

    /// <summary>
    /// Combines the overridable level lookup with the table. For example, a current level of 3 with
    /// AddLevelInfo(3, 4, ...) gives 4.
    /// </summary>
    public int GetEffectValueWithCurrentLevel()
    {
        return GetEffeValueByLevel(GetUserCurrentItemLevel());
    }

    public virtual void RefreshLocalizeLabels()
    {
    }

    public virtual string GetEffectValueDesc(int effectValue)
    {
        return effectValue.ToString() + " sec";
    }

    // Retrive User's current item level.
    public virtual int GetUserCurrentItemLevel()
    {
        return 1;
    }

    public virtual LevelUpStatus CheckLevelUp()
    {
        Debug.Log("Check Level up");
        return LevelUpStatus.MONEY_NOT_ENOUGH;
    }

    public virtual void DoLevelUp()
    {
        Debug.Log("Do Level up");
    }
}
