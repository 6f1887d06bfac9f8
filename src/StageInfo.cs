using UnityEngine;

/// <summary>
/// Stage infomation saved in this object.
/// </summary>
public class StageInfo : MonoBehaviour
{
    /// <summary>
    /// ControlSetting.
    /// </summary>
    public enum ControlSetting
    {
        /// <summary>
        /// Stick.
        /// </summary>
        STICK,

        /// <summary>
        /// Button.
        /// </summary>
        BUTTON,
    }

    /// <summary>
    /// The selected stage.
    /// </summary>
    public int SelectedStage;

    /// <summary>
    /// The is male chosen.
    /// </summary>
    public bool IsMaleChosen;

    /// <summary>
    /// The selected control.
    /// </summary>
    public ControlSetting SelectedControl;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
