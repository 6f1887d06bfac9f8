/*
 * Keeps a lazily built static table of skill items keyed by ID, holding the hide item and the rush
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDataLoader : MonoBehaviour
{
    static Dictionary<int, SkillItemData> shopDatas = null;

    void Start()
    {
    }

    /// <summary>
    /// The null check makes every later call reuse the first table.
    /// </summary>
    public static void LoadShopDatas()
    {
        if (shopDatas == null)
        {
            shopDatas = new Dictionary<int, SkillItemData>();

            SkillItemData hideItem = new SkillItemHide();
            shopDatas.Add(hideItem.ID, hideItem);

            SkillItemData rushItem = new SkillItemRush();
            shopDatas.Add(rushItem.ID, rushItem);
        }
    }

    /// <summary>
    /// Builds the table on first use. An unknown ID returns null.
    /// </summary>
    public static SkillItemData GetItemDataById(int inId)
    {
        LoadShopDatas();

        SkillItemData result = null;

        if (shopDatas.ContainsKey(inId))
        {
            result = shopDatas[inId];
        }

        return result;
    }
}
