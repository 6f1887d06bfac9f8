/*
 * Touch part of MazeControlMenu: where the finger is on the screen. The engine reports the first
 * touch as mouse button 0, so the same code serves the phone and the editor.
 */
using UnityEngine;

public partial class MazeControlMenu
{
    /// <summary>
    /// Gives the finger's screen position, and false once the finger is up.
    /// </summary>
    private bool GetTouchPos(out Vector3 pos)
    {
        pos = Input.mousePosition;
        return Input.GetMouseButton(0);
    }
}
