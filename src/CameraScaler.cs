/*
 * Fits exactly 1.33 world units across the screen width by setting orthographic size.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScaler : MonoBehaviour {

    void Start()
    {
        Camera camera = GetComponent<Camera>();
        camera.orthographicSize = 1.33f * Screen.height/Screen.width/2.0f;
    }
}
