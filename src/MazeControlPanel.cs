/*
 * Runs the single skill button in the maze. On a rush event it either speeds the character up or
 * hides it, based on IsMale. It then disables the button and starts two AlarmTimers: one on the
 * button ends the effect after the usage time and re-enables the button when the 30-second cycle
 * ends; one on the cooldown label writes the remaining seconds each tick. Awake spawns a
 * depth-mask camera prefab, chosen by control setting, that holds the label, the cooldown label
 * and a mask whose height drains from double to zero over 30 seconds. Events registered in Start
 * hide the panel, pause and resume the drain, and reset everything on restart.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeControlPanel : UIBasePanel
{
    /// <summary>
    /// Full cycle length in seconds, with the effect included. The effect lasts mRushUsage and the
    /// button stays locked for the rest. For example, a usage of 5 gives 5 seconds of rush, then 25
    /// more seconds before the button comes back.
    /// </summary>
    private const float RUSH_COOL_DOWN = 30;
    private const float HIDE_COOL_DOWN = 30;
    /// <summary>
    /// Read in Start from skill data at the current level (id 2 for rush, id 1 for hide) and used
    /// as the effect duration in seconds.
    /// </summary>
    private float mRushUsage;
    private float mHideUsage;

    public Color RushLabelColorOn = Color.white;
    public Color RushLabelColorOff = Color.white;

    /// <summary>
    /// 加速按鈕
    /// </summary>
    public GameObject RushButton;
    /// <summary>
    /// 加速按鈕顯示的文字
    /// </summary>
    public UILabel RushLabel;

    /// <summary>
    /// 加速按鈕上蓋住的冷卻文字
    /// </summary>
    public UILabel RushCooldownLabel;

    /// <summary>
    /// 覆蓋按鈕的shader可見部分
    /// </summary>
    public GameObject RushButtonMaskPart;

    /// <summary>
    /// 加速按鈕上可視範圍
    /// </summary>
    public Transform RushDepthMask;

    /// <summary>
    /// 畫方向的前進按鈕
    /// </summary>
    public UIImageButton GoStright;

    /// <summary>
    /// 畫方向的左轉按鈕
    /// </summary>
    public UIImageButton TurnLeft;

    /// <summary>
    /// 畫方向的右轉按鈕
    /// </summary>
    public UIImageButton TurnRight;

    /// <summary>
    /// 加速按鈕的CD計時器
    /// </summary>
    private AlarmTimer mRushTimer;
    /// <summary>
    /// Runs for the whole cooldown only to drive OnRushTimeTick, independent of mRushTimer.
    /// </summary>
    private AlarmTimer mCooldownLabelTimer;

    /// <summary>
    /// Created anew by each cast and kept so that pause, resume, reset and EnableRushButton can
    /// switch it. It is null until the first cast and after a restart, hence the null checks.
    /// </summary>
    private TweenScale mRushMaskTweenScale;

    public TweenScale RushLabelTweenScale;
    public TweenColor RushLabelTweenColor;

    /// <summary>
    /// Filled in Start with a sprite name per facing direction.
    /// </summary>
    private Dictionary<MovableDirection, string> mNaviSprites;
    /// <summary>
    /// Located by name in Start; OnShow, Pause and Resume move it between depth 1 and 3.
    /// </summary>
    private Camera mDepthMaskCamera;

    private void Awake()
    {
        string resourceName = string.Empty;
        // Picks the mask prefab that matches the control layout. It is parented under the first
        // UIRoot and set to unit scale so it lines up with the NGUI interface.
        if (GameManager.Instance.ControlSetting == StageInfo.ControlSetting.BUTTON)
        {
            resourceName = "UIPrefabs/DepthMaskCameraOld";
        }
        else
        {
            resourceName = "UIPrefabs/DepthMaskCameraNew";
        }
        Transform depthMaskCameraTransform = (Instantiate(Resources.Load(resourceName)) as GameObject).transform;
        depthMaskCameraTransform.parent = UIRoot.list[0].transform;
        depthMaskCameraTransform.localScale = Vector3.one;

        // Overwrites the inspector references with children of the spawned prefab. Both prefabs
        // must contain AnchorBottom/PanelMazeControl/Rush Button with Label, CooldownLabel and
        // DepthMask children, or the lookups that follow throw.
        RushButtonMaskPart = depthMaskCameraTransform.FindChild("AnchorBottom").FindChild("PanelMazeControl").FindChild("Rush Button").gameObject;
        RushLabel = RushButtonMaskPart.transform.FindChild("Label").GetComponent<UILabel>();
        RushCooldownLabel = RushButtonMaskPart.transform.FindChild("CooldownLabel").GetComponent<UILabel>();
        RushDepthMask = RushButtonMaskPart.transform.FindChild("DepthMask");
        RushLabelTweenScale = RushButtonMaskPart.transform.FindChild("Label").GetComponent<TweenScale>();
        RushLabelTweenColor = RushButtonMaskPart.transform.FindChild("Label").GetComponent<TweenColor>();
    }

    private void Start()
    {
        GameManager.Instance.RegisterEvent(GameEvent.PRE_GAME_SHOW_IN_GAME_MAP, this, Hide);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_RUSH, this, OnSkillUsed);
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_RESTART, this, Reset);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_START, this, ResetRushStatus);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_PAUSE, this, Pause);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_RESUME, this, Resume);

        mNaviSprites = new Dictionary<MovableDirection, string>();
        mNaviSprites.Add(MovableDirection.NORTH, "navi_forward");
        mNaviSprites.Add(MovableDirection.EAST, "navi_right");
        mNaviSprites.Add(MovableDirection.SOUTH, "navi_back");
        mNaviSprites.Add(MovableDirection.WEST, "navi_left");

        // Takes the first enabled camera whose name starts with DepthMaskCamera, which matches the
        // clone spawned in Awake.
        foreach(Camera camera in Camera.allCameras)
        {
            if (camera.name.StartsWith("DepthMaskCamera"))
            {
                mDepthMaskCamera = camera;
                break;
            }
        }

        mRushUsage = SkillDataLoader.GetItemDataById(2).GetEffectValueWithCurrentLevel();
        mHideUsage = SkillDataLoader.GetItemDataById(1).GetEffectValueWithCurrentLevel();

        // Starts with the button usable and the mask collapsed to zero height.
        EnableRushButton(true);
        ResetMaskScale();
    }

    private void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.PRE_GAME_SHOW_IN_GAME_MAP, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_RUSH, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_RESTART, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_START, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_PAUSE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_RESUME, this);
    }

    protected override void OnShow(object data)
    {
        if (mDepthMaskCamera != null)
        {
            // Depth 3 while playing; Pause lowers it to 1 so other cameras can draw over it.
            mDepthMaskCamera.depth = 3;
        }

        gameObject.SetActive(true);

        RushButtonMaskPart.SetActive(true);

        UISprite background = RushButton.transform.FindChild("Background").GetComponent<UISprite>();
        background.spriteName = "game_rush";
        
        Character c = GameManager.Instance.Character;

        UILocalize loc = RushLabel.GetComponent<UILocalize>();
        // Uses the same IsMale test as OnSkillUsed, so the caption names the skill the button will
        // fire.
        loc.key = c.IsMale ? "GAME_RUSH_BUTTON" : "GAME_HIDE_BUTTON";
        loc.Localize();
    }

    protected override void OnHide()
    {
        RushButtonMaskPart.SetActive(false);
    }

    void Pause()
    {
        // Lowers the mask camera and freezes the draining tween while paused.
        mDepthMaskCamera.depth = 1;
        EnableCoolDownMask(false);
    }

    void Resume()
    {
        mDepthMaskCamera.depth = 3;
        // 遊戲還沒開始 就不打開Mask
        if (GameManager.Instance.State == GameManager.GameState.STOP)
        {
            return;
        }
        EnableCoolDownMask(true);
    }

    /// <summary>
    /// Restart handler. It reshows the panel, restores the button and collapses the mask, drops
    /// the mask tween so that a later resume cannot drain it again, then stops both timers so a
    /// callback from the previous run cannot end an effect or unlock the button mid-run.
    /// </summary>
    void Reset()
    {
        OnShow(null);
        EnableRushButton(true);

        ResetMaskScale();
        mRushMaskTweenScale = null;

        if(mRushTimer != null)
        {
            mRushTimer.StopTimer();
        }
        
        if(mCooldownLabelTimer != null)
        {
            mCooldownLabelTimer.StopTimer();
        }
    }

    void ResetMaskScale()
    {
        Vector3 s = RushButton.transform.FindChild("Background").localScale;
        // Keeps the background's x and z and sets y to 0, so the mask covers nothing.
        RushDepthMask.localScale = new Vector3(s.x, 0, s.z);
        EnableCoolDownMask(false);
    }

    void ResetRushStatus()
    {
    }

    void EnableCoolDownMask(bool enabled)
    {
        if(mRushMaskTweenScale != null)
        {
            mRushMaskTweenScale.enabled = enabled;
        }
    }

    /// <summary>
    /// 判斷目前取得的技能為何，決定要釋放加速還是隱藏
    /// </summary>
    void OnSkillUsed()
    {
        if(GameManager.Instance.Character.IsMale)
        {
            CastRush();
        }
        else
        {
            CastHide();
        }
    }

    /// <summary>
    /// 無條件開始冷卻時間
    /// </summary>
    void CastRush()
    {
        AudioPlayer.Instance.PlayAudio("speed_up");
        GameManager.Instance.Character.IsRushing = true;
        // Runs before the new tween is created, so it switches off only the previous cast's tween.
        EnableRushButton(false);
        // The mask starts at twice the background height and is tweened to zero height over 30
        // seconds. For example, a background y of 1 makes the mask start at 2 and reach 0 when the
        // cooldown ends.
        Vector3 originScale = RushButton.transform.FindChild("Background").localScale;
        originScale.y *= 2;
        RushDepthMask.localScale = originScale;
        mRushMaskTweenScale = TweenScale.Begin(RushDepthMask.gameObject, RUSH_COOL_DOWN, new Vector3(originScale.x, 0, originScale.z));
        // The same button timer is restarted inside its own callback for the remaining wait, which
        // chains effect time and lock time.
        mRushTimer = AlarmTimer.GetTimer(RushButton);
 
        mRushTimer.StartTimer(mRushUsage, delegate()
        {
            GameManager.Instance.Character.IsRushing = false;
            mRushTimer.StartTimer(RUSH_COOL_DOWN - mRushUsage, delegate()
            {
                EnableRushButton(true);
            });
        }
        );

        mCooldownLabelTimer = AlarmTimer.GetTimer(RushCooldownLabel.gameObject);
        // The label timer covers the full cycle, so its countdown reaches zero when the button
        // unlocks.
        mCooldownLabelTimer.StartTimer(RUSH_COOL_DOWN, OnRushTimeTick, null);
    }

    /// <summary>
    /// RushCooldownLabel物件上的TickCallback
    /// </summary>
    /// <param name="time"></param>
    /// <param name="totalTime"></param>
    public void OnRushTimeTick(float time, float totalTime)
    {
        if (RushCooldownLabel != null)
        {
            string originalText = Localization.Localize("GAME_COOLDOWN_INFO");
            // Remaining seconds are totalTime minus time, formatted with no decimals. For example,
            // total 30 and elapsed 12.6 give 17.4, shown as "17" in the localized format string.
            RushCooldownLabel.text = string.Format(originalText, (totalTime - time).ToString("F0"));
        }
    }

    /// <summary>
    /// 無條件開始冷卻時間
    /// </summary>
    void CastHide()
    {
        // Mirrors CastRush but sets IsHiding and uses the hide duration and HIDE_COOL_DOWN.
        AudioPlayer.Instance.PlayAudio("hide");
        GameManager.Instance.Character.IsHiding = true;
        EnableRushButton(false);
        Vector3 originScale = RushButton.transform.FindChild("Background").localScale;
        originScale.y *= 2;
        RushDepthMask.localScale = originScale;
        mRushMaskTweenScale = TweenScale.Begin(RushDepthMask.gameObject, HIDE_COOL_DOWN, new Vector3(originScale.x, 0, originScale.z));
        mRushTimer = AlarmTimer.GetTimer(RushButton);
        mRushTimer.StartTimer(mHideUsage,
        delegate
        {
            GameManager.Instance.Character.IsHiding = false;
            mRushTimer.StartTimer(HIDE_COOL_DOWN - mHideUsage,
            delegate
            {
                EnableRushButton(true);
            });
        }
        );

        mCooldownLabelTimer = AlarmTimer.GetTimer(RushCooldownLabel.gameObject);
        mCooldownLabelTimer.StartTimer(HIDE_COOL_DOWN, OnRushTimeTick, null);
    }

    void SetImage(UIImageButton button, string spriteName)
    {
        // All three states get the same sprite; switching isEnabled off and back on makes the
        // button reapply its sprite.
        button.normalSprite = spriteName;
        button.pressedSprite = spriteName;
        button.hoverSprite = spriteName;
        button.isEnabled = false;
        button.isEnabled = true;
    }

    void EnableRushButton(bool enabled)
    {
        // Turning the collider off stops NGUI from delivering clicks while on cooldown.
        RushButton.collider.enabled = enabled;
        RushLabel.color = enabled ? RushLabelColorOn : RushLabelColorOff;

        if (mRushMaskTweenScale != null)
        {
            mRushMaskTweenScale.enabled = false;
        }

        // The mask is collapsed in both states, so each cast has to set its height again after
        // calling this.
        Vector3 v = RushDepthMask.localScale;
        v.y = 0;
        RushDepthMask.localScale = v;

        if(RushCooldownLabel != null)
        {
            // The countdown label is visible only while the button is locked; the label's pulse
            // tweens run only while it is usable.
            RushCooldownLabel.gameObject.SetActive(!enabled);
        }

        if(RushLabelTweenScale != null)
        {
            RushLabelTweenScale.enabled = enabled;
        }

        if(RushLabelTweenColor != null)
        {
            RushLabelTweenColor.enabled = enabled;
        }
    }
}
