/*
 * Builds each anchor as a new GameObject that carries an NGUI UIAnchor. The anchor is pinned to
 * one side of the given camera's screen, and the side is picked from the anchor's name.
 */
using UnityEngine;

public class UIAnchorNGUI : UIBaseAnchor
{
    public override Transform CreateAnchor(string anchorName, Camera targetCamera)
    {
        GameObject anchor = new GameObject(anchorName);
        UIAnchor actualAnchor = anchor.AddComponent<UIAnchor>();

        actualAnchor.side = GetSide(anchorName);
        actualAnchor.uiCamera = targetCamera;

        return anchor.transform;
    }

    /// <summary>
    /// Compares the name against the UIAnchorName constants, and any other name falls through to
    /// Center. CENTER_LEFT and CENTER_RIGHT map to NGUI's plain Left and Right sides.
    /// </summary>
    public UIAnchor.Side GetSide(string anchorName)
    {
        UIAnchor.Side side = UIAnchor.Side.Center;
        if (anchorName == UIAnchorName.BOTTOM)
        {
            side = UIAnchor.Side.Bottom;
        }
        else if (anchorName == UIAnchorName.BOTTOM_LEFT)
        {
            side = UIAnchor.Side.BottomLeft;
        }
        else if (anchorName == UIAnchorName.BOTTOM_RIGHT)
        {
            side = UIAnchor.Side.BottomRight;
        }
        else if (anchorName == UIAnchorName.CENTER)
        {
            side = UIAnchor.Side.Center;
        }
        else if (anchorName == UIAnchorName.CENTER_LEFT)
        {
            side = UIAnchor.Side.Left;
        }
        else if (anchorName == UIAnchorName.CENTER_RIGHT)
        {
            side = UIAnchor.Side.Right;
        }
        else if (anchorName == UIAnchorName.TOP)
        {
            side = UIAnchor.Side.Top;
        }
        else if (anchorName == UIAnchorName.TOP_LEFT)
        {
            side = UIAnchor.Side.TopLeft;
        }
        else if (anchorName == UIAnchorName.TOP_RIGHT)
        {
            side = UIAnchor.Side.TopRight;
        }

        return side;
    }
}
