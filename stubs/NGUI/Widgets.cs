// Stand-in for NGUI's widgets (NGUI is not available here): they keep their state and describe
// themselves for the host's `look`; nothing is drawn.
using UnityEngine;

/// <summary>Base of everything NGUI draws: a colour (alpha included) that tweens can change.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

/// <summary>A sprite from an atlas, known here by its sprite name.</summary>
public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    public string spriteName;

    /// <summary>How the sprite is drawn; the sliced and tiled kinds say so by overriding it.</summary>
    public virtual Type type { get { return Type.Simple; } }

    public override string Describe()
    {
        return "sprite " + gameObject.name + ": " + spriteName;
    }
}

/// <summary>A sprite drawn as nine slices.</summary>
public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } }
}

/// <summary>A line of text.</summary>
public class UILabel : UIWidget
{
    public string text = string.Empty;

    public override string Describe()
    {
        return "label " + gameObject.name + ": " + text;
    }
}
