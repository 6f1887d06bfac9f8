/// <summary>
/// Settings read by UIManager.Init: the anchor strategy and the name of the default UI camera.
/// </summary>
public class UISettings
{
    public UIBaseAnchor DefaultBaseAnchor;

    public string DefaultCameraName
    {
        get;
        set;
    }
}
