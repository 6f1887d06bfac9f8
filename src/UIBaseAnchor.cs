/*
 * Strategy that UIAnchorCreator calls to build a missing anchor under a camera.
 */
using UnityEngine;

public abstract class UIBaseAnchor
{
    public abstract Transform CreateAnchor(string anchorName, Camera targetCamera);
}
