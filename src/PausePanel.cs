/*
 * Freezes game time while shown by setting timeScale to 0, and restores 1 on hide or destroy.
 */
using UnityEngine;

public class PausePanel : UIBasePanel
{
    void OnDestroy()
    {
        Time.timeScale = 1;
    }

    protected override void OnShow(object data)
    {
        Time.timeScale = 0;
    }

    protected override void OnHide()
    {
        Time.timeScale = 1;
    }
}
