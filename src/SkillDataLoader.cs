using UnityEngine;
using System.Collections.Generic;

public class SkillDataLoader : MonoBehaviour
{
    static Dictionary<int, SkillItemData> shopDatas = null;

    void Start()
    {
    }

    public static void LoadShopDatas()
    {
        if (shopDatas == null)
        {
            shopDatas = new Dictionary<int, SkillItemData>();

            SkillItemData action1 = new SkillItemHide();
            shopDatas.Add(action1.ID, action1);

            SkillItemData action2 = new SkillItemRush();
            shopDatas.Add(action2.ID, action2);
        }
    }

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
