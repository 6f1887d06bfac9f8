// Stand-in for NGUI's UIImageButton and UICheckbox (NGUI is not available here): a button that
// shows one of three sprite names on its target sprite, and a box that is checked or not.
using UnityEngine;

/// <summary>
/// A button whose look is a sprite name per state. Touches reach it through its collider, so
/// switching it off switches the collider off too.
/// </summary>
public class UIImageButton : MonoBehaviour
{
    /// <summary>The sprite that shows the state; the first UISprite on or under this object if unset.</summary>
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    private bool mIsEnabled = true;

    public bool isEnabled
    {
        get
        {
            Collider col = collider;
            return col != null ? col.enabled : mIsEnabled;
        }
        set
        {
            mIsEnabled = value;
            Collider col = collider;
            if (col != null)
            {
                col.enabled = value;
            }
            SetSprite(normalSprite);
        }
    }

    void Awake()
    {
        if (target == null)
        {
            UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
            if (sprites.Length > 0)
            {
                target = sprites[0];
            }
        }
    }

    void OnEnable()
    {
        SetSprite(normalSprite);
    }

    // NGUI sends OnPress(true) when the finger goes down on the collider, OnPress(false) when it lifts.
    void OnPress(bool pressed)
    {
        if (isEnabled)
        {
            SetSprite(pressed ? pressedSprite : normalSprite);
        }
    }

    private void SetSprite(string spriteName)
    {
        if (target != null && !string.IsNullOrEmpty(spriteName))
        {
            target.spriteName = spriteName;
        }
    }
}

/// <summary>A check box; its state is set by whoever owns it (UIToggleButton and its group).</summary>
public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
}
