// Stand-in for NGUI's UIAnchor (NGUI is not available here): keeps the screen side and the camera
// an object is pinned to; nothing is drawn, so the object stays where it is put.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Camera uiCamera;
}
