// Stand-in for NGUI's UIFont and UIAtlas (NGUI is not available here): no glyphs or sprites are
// kept, only the replacement link that lets one font or atlas stand for another.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    /// <summary>When set, everything drawn with this font uses that font instead.</summary>
    public UIFont replacement;
}

public class UIAtlas : MonoBehaviour
{
    /// <summary>When set, every sprite taken from this atlas is taken from that atlas instead.</summary>
    public UIAtlas replacement;
}
