/*
 * Fallback strategy: logs a warning and returns an empty placeholder object, so building an anchor
 * never yields null.
 */
using UnityEngine;

public class UIAnchorNull : UIBaseAnchor
{
    public override Transform CreateAnchor(string anchorName, Camera targetCamera)
    {
        Debug.LogWarning("Warning: UIAnchorNull CreateAnchor method is called");

        GameObject anchor = new GameObject(anchorName);

        return anchor.transform;
    }
}
