/*
 * Singleton that lives across scenes and caches panels by name. Each prefab is loaded once through
 * UIPanelCreator and shown under an anchor resolved by UIAnchorCreator. Init must run first,
 * because it builds the anchor creator and the disable zone; before that, ShowPanel silently does
 * nothing. The cache is emptied on every level load, so each scene gets fresh panel instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    #region Constant

    private const string UI_DISABLE_ZONE = "UIDisableZone";

    #endregion

    #region Tag

    private UIAnchorCreator mAnchorCreator;

    /// <summary>
    /// Panel cache keyed by the prefab name given to ShowPanel. Each name has one instance until
    /// the next level load.
    /// </summary>
    private Dictionary<string, UIBasePanel> mPanels;

    private UISettings mSetting;

    /// <summary>
    /// Parent object for every hidden panel. It stays null until Init runs.
    /// </summary>
    private Transform mDisableZone;

    #endregion

    #region Singleton

    private static UIManager sInstance = null;

    public Transform DisableZone
    {
        get
        {
            return mDisableZone;
        }
    }

    public static UIManager Instance
    {
        get
        {
            // AddComponent runs Awake immediately, so the new instance has already registered
            // itself and been marked to survive scene loads by the time this line returns.
            if (sInstance == null)
            {
                GameObject managerObject = new GameObject("UIManager");
                sInstance = managerObject.AddComponent<UIManager>();
            }
            return sInstance;
        }
    }

    #endregion

    #region Public method

    public void Init(UISettings settings)
    {
        if (settings == null)
        {
            Debug.LogError("Init UIManager setting is null! Initialization is failed");
            return;
        }

        mAnchorCreator = new UIAnchorCreator(settings.DefaultCameraName, settings.DefaultBaseAnchor);
        // The disable zone is a child of the manager, so it, and any panel hidden in it, outlives
        // scene changes until OnLevelWasLoaded clears it.
        mDisableZone = new GameObject(UI_DISABLE_ZONE).transform;
        mDisableZone.parent = gameObject.transform;

        if (mPanels == null)
        {
            mPanels = new Dictionary<string, UIBasePanel>();
        }
    }

    #endregion

    #region Callback

    private void Start()
    {

    }

    void OnLevelWasLoaded(int level)
    {
        if (mPanels != null)
        {
            // Clean UI cache
            foreach (Transform panelTransform in DisableZone)
            {
                Destroy(panelTransform.gameObject);
            }
            mPanels.Clear();
        }
    }

    #endregion

    #region Private method

    private void AddPanelToContaner(string panelName, UIBasePanel targetPanel)
    {
        if (mPanels == null)
        {
            mPanels = new Dictionary<string, UIBasePanel>();
        }

        if (!mPanels.ContainsKey(panelName))
        {
            mPanels.Add(panelName, targetPanel);
        }
    }

    /// <summary>
    /// The first request for a name loads the prefab, and later requests reuse the cached instance.
    /// </summary>
    private UIBasePanel GetPanel(string panelName)
    {
        if (mPanels == null)
        {
            mPanels = new Dictionary<string, UIBasePanel>();
        }

        UIBasePanel panel = null;
        if (mPanels.ContainsKey(panelName))
        {
            panel = mPanels[panelName];
        }
        else
        {
            panel = UIPanelCreator.Create(panelName);
            AddPanelToContaner(panelName, panel);
        }
        return panel;
    }

    #endregion

    #region Show/Hide method

    public void ShowPanel(string panelName, string anchorName)
    {
        ShowPanel(panelName, anchorName, null);
    }

    public void ShowPanel(string panelName, string anchorName, object data)
    {
        if (mAnchorCreator == null) return;

        // Uses the default camera named in UISettings. If no camera has that name, the anchor is
        // null and the error branch below runs.
        Transform anchorObject = mAnchorCreator.GetAnchor(anchorName);
        UIBasePanel targetPanel = GetPanel(panelName);

        if (anchorObject != null && targetPanel != null)
        {
            targetPanel.Show(anchorObject, data);
        }
        else
        {
            Debug.LogError("UIManager ShowPanel Error! anchorObject or targetPanel is null!");
            Debug.LogError("anchorObject = " + anchorObject);
            Debug.LogError("targetPanel = " + targetPanel);
        }
    }

    /// <summary>
    /// A name that was never shown is ignored here instead of loading its prefab.
    /// </summary>
    public void HidePanel(string panelName)
    {
        if (mPanels == null)
        {
            return;
        }

        if (!mPanels.ContainsKey(panelName))
        {
            return;
        }

        UIBasePanel targetPanel = mPanels[panelName];

        if (targetPanel != null)
        {
            targetPanel.Hide();
        }
    }

    /// <summary>
    /// A panel counts as open while its own object is active. A name that was never shown reports
    /// false.
    /// </summary>
    public bool IsPanelOpen(string panelName)
    {
        if (mPanels == null)
        {
            return false;
        }

        if (!mPanels.ContainsKey(panelName))
        {
            return false;
        }

        UIBasePanel targetPanel = mPanels[panelName];

        if (targetPanel != null)
        {
            return targetPanel.gameObject.activeSelf;
        }

        return false;
    }

    #endregion

    #region Override life cycle

    private void Awake()
    {
        // A second UIManager, such as one placed in a later scene, destroys itself, so the first
        // instance stays the only one.
        if (sInstance != null && sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            sInstance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    #endregion

}
