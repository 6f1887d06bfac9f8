/*
 * Finds or builds a named anchor transform under a named camera, handing the building to a
 * UIBaseAnchor strategy. The constructor swaps a null strategy for UIAnchorNull, so GetAnchor can
 * always call CreateAnchor. Each anchor is built only once, because later calls find it as a child
 * of the camera.
 */
using UnityEngine;

public class UIAnchorCreator
{
    #region Constant

    private const string DEFAULT_UI_CAMERA = "Camera";

    #endregion

    #region Tag

    private UIBaseAnchor mAnchor = null;
    private string mDefaultCameraName = DEFAULT_UI_CAMERA;

    #endregion

    #region Constructor

    public UIAnchorCreator(string defaultCameraName, UIBaseAnchor baseAnchor)
    {
        if (baseAnchor == null)
        {
            Debug.LogError("UIAnchorCreator initialization error! base anchor is null");
            mAnchor = new UIAnchorNull();
        }
        else
        {
            mAnchor = baseAnchor;
        }
        mDefaultCameraName = defaultCameraName;
    }

    #endregion

    #region Public method

    public Transform GetAnchor(string anchorName)
    {
        return GetAnchor(anchorName, mDefaultCameraName);
    }

    public Transform GetAnchor(string anchorName, string cameraName)
    {
        Camera targetCamera = null;
        // Every camera is checked and the loop never breaks early, so if several cameras share the
        // name, the last one in Camera.allCameras is used. If none matches, the method returns
        // null.
        foreach (Camera element in Camera.allCameras)
        {
            if (element.name.Equals(cameraName))
            {
                targetCamera = element;
            }
        }

        Transform anchor = null;
        if (targetCamera != null)
        {
            // FindChild looks only at direct children, so a deeper object with this name is not
            // found and a new anchor is built.
            anchor = targetCamera.transform.FindChild(anchorName);

            if (anchor == null)
            {
                anchor = mAnchor.CreateAnchor(anchorName, targetCamera);
                anchor.parent = targetCamera.transform;
                anchor.localScale = Vector3.one;

                // Centres the anchor on the camera in x and y, and writes its current world z back
                // as its local z.
                Vector3 pos = Vector3.zero;
                pos.z = anchor.position.z;
                anchor.localPosition = pos;
            }
        }

        return anchor;
    }

    #endregion
}
