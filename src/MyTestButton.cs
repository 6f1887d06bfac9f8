/*
 * On click opens tutorial page 1 in its full version, the same request as the pause menu's Help.
 */
using UnityEngine;

public class MyTestButton : MonoBehaviour
{
    void OnClick()
    {
        TutorialPage.TutorialData data = new TutorialPage.TutorialData();
        data.Index = (int)TutorialPage.PAGE.BASIC_UI;
        data.IsFullVer = true;
        UIManager.Instance.ShowPanel("TutorialPage", "AnchorCenter", data);
    }
}
