/*
 * Loads "UIPrefabs/<name>" from Resources, instantiates it inactive and returns the UIBasePanel
 * component on its root.
 */
using UnityEngine;

public class UIPanelCreator
{
    public static UIBasePanel Create(string panelName)
    {
        string panelPath = "UIPrefabs/" + panelName;
        GameObject panelObj = Object.Instantiate(Resources.Load(panelPath)) as GameObject;
        panelObj.SetActive(false);
        return panelObj.GetComponent<UIBasePanel>();
    }
}
