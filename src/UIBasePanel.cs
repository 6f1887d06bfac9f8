/*
 * Show places a panel under a screen anchor and activates it, then calls the subclass OnShow hook.
 * Hide moves it into UIManager's disable zone, deactivates it and calls OnHide.
 */
using UnityEngine;

public abstract class UIBasePanel : MonoBehaviour
{
    public void Show(Transform parent, object data)
    {
        // Only a panel that has no parent or sits in the disable zone is moved. A panel already
        // under an anchor stays there, even if a different parent is passed.
        if (gameObject.transform.parent == null || gameObject.transform.parent == UIManager.Instance.DisableZone)
        {
            // Setting parent keeps the world pose, so the local values are saved first and
            // restored after, which keeps the panel's layout relative to the anchor.
            Vector3 previousPos = gameObject.transform.localPosition;
            Vector3 previousRotation = gameObject.transform.localEulerAngles;
            Vector3 previousScale = gameObject.transform.localScale;
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = previousPos;
            gameObject.transform.localEulerAngles = previousRotation;
            gameObject.transform.localScale = previousScale;
        }

        gameObject.SetActive(true);

        // OnShow runs after activation, so subclass code always sees an active object.
        OnShow(data);
    }

    public void Hide()
    {
        // Unparenting will move the local transform of the UI Panel to it's global scale.
        // So use this preserve the change when calling "Show" to reset
        Vector3 previousPos = gameObject.transform.localPosition;
        Vector3 previousRotation = gameObject.transform.localEulerAngles;
        Vector3 previousScale = gameObject.transform.localScale;
        gameObject.transform.parent = UIManager.Instance.DisableZone;
        gameObject.transform.localPosition = previousPos;
        gameObject.transform.localEulerAngles = previousRotation;
        gameObject.transform.localScale = previousScale;

        gameObject.SetActive(false);
        
        OnHide();
    }

    protected virtual void OnShow(object data) { }

    protected virtual void OnHide() { }
}
