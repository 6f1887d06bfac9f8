/*
 * Each frame after movement, projects two corner transforms through a source camera and turns the
 * screen rectangle between them into this camera's normalized viewport rect. The camera's
 * orthographic size is then scaled by the rect's height, so content fits the doorway.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera and assigning it a rectangle 3D object will make this camera draw
/// everything into that rectangle. The result is that the camera's viewport now becomes part of the scene.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Uses the main camera when no source camera is assigned.
	/// </summary>
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// The rectangle defines the doorway
		if (topLeft != null && bottomRight != null)
		{
			Vector3 pos0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 pos1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right corner gives the rect's bottom edge.
			// Example: on a 1000x500 screen, corners at (200,400) and (600,100) give (0.2, 0.2,
			// 0.4, 0.6).
			Rect rect = new Rect(pos0.x / Screen.width, pos1.y / Screen.height,
				(pos1.x - pos0.x) / Screen.width,
				(pos0.y - pos1.y) / Screen.height);

			// Fit everything into the viewport
			float sizeRatio = fullSize * rect.height;

			// Update the parameters
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != sizeRatio) mCam.orthographicSize = sizeRatio;
		}
	}
}
