// Stand-in for NGUI's UICamera (NGUI is not available here): the camera that NGUI's touches go
// through. Which object is under the finger comes from the host's `hover NAME` command.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The object under the finger or mouse, or null when there is none.</summary>
    public static GameObject hoveredObject;

    void Awake()
    {
        Host.Hover = go => hoveredObject = go;
    }
}
