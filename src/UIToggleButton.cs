/*
 * Clicking an enabled, unchecked button checks it and has a ToggleButtonGroup on its parent
 * uncheck the others; the group is looked up again on each enable.
 */
using UnityEngine;
using AnimationOrTween;

public class UIToggleButton : UICheckbox {

    public int UniqueId = 0;
    ToggleButtonGroup mGroup;

	// Use this for initialization
	void OnEnable () {
        if (transform.parent != null)
            mGroup = transform.parent.GetComponent<ToggleButtonGroup>();
	}

    void OnClick ()
    {
        if (enabled == false || isChecked == true)
            return;

        isChecked = true;
        if (mGroup != null)
        {
            mGroup.Refresh(this);
        }
    }
}
