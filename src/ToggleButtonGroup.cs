/*
 * Keeps listed toggle buttons mutually exclusive: Refresh unchecks every button but the given one,
 * records it as current and passes its UniqueId to the callback set by SetRefreshCB.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleButtonGroup : MonoBehaviour {

    public List<UIToggleButton> mButtons;
    public delegate void RefreshCallback (ToggleButtonGroup inGroup, int selectedUniqueId);

    UIToggleButton mCurrentSelected;
    RefreshCallback mRefreshCB;

	// Use this for initialization
	void Start () {
	}
	

    public void SetRefreshCB (RefreshCallback callback) {
        mRefreshCB = callback;
    }

    /// <summary>
    /// Checks every button whose id matches and unchecks the rest; with no match the previous
    /// current button stays recorded, and the callback is not called here.
    /// </summary>
    public void SetCurrentSelected (int selectedUniqueId)
    {
        foreach (UIToggleButton b in mButtons)
        {
            if (b.UniqueId == selectedUniqueId)
            {
                b.isChecked = true;
                mCurrentSelected = b;
            }
            else
                b.isChecked = false;
        }
    }

    public void Refresh(UIToggleButton currentSelected)
    {
        mCurrentSelected = currentSelected;

        foreach (UIToggleButton b in mButtons)
        {
            if (b != currentSelected)
                b.isChecked = false;
        }

        if (mRefreshCB != null)
        {
            mRefreshCB(this, currentSelected.UniqueId);
        }
    }

    public int GetCurrentSelectedId()
    {
        if (mCurrentSelected != null)
        {
            return mCurrentSelected.UniqueId;
        }

        // Returns 0 when nothing has been selected yet.
        return 0;
    }

}
