/// <summary>
/// Anchor names shared by two classes: UIAnchorCreator uses them as child object names under the UI
/// camera, and UIAnchorNGUI maps each one to an NGUI side.
/// </summary>
public class UIAnchorName
{
    public const string BOTTOM = "AnchorBottom";

    public const string BOTTOM_LEFT = "AnchorBottomLeft";

    public const string BOTTOM_RIGHT = "AnchorBottomRight";

    public const string CENTER = "AnchorCenter";

    public const string CENTER_LEFT = "AnchorCenterLeft";

    public const string CENTER_RIGHT = "AnchorCenterRight";

    public const string TOP = "AnchorTop";

    public const string TOP_LEFT = "AnchorTopLeft";

    public const string TOP_RIGHT = "AnchorTopRight";
}
