/*
 * Shows tutorial pages as an overlay panel: OnShow raises a depth-mask camera, pauses the game and
 * opens the page index passed in TutorialData, and the next, previous and hide events registered
 * in Start move between pages 1 to 3 or close it. Page prefabs are loaded from Resources on first
 * view and cached by index, so later visits only reactivate them. On hide the game resumes and the
 * last shown page is recorded as read in PlayerPrefs, which IsRead checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialPage : UIBasePanel {

    public class TutorialData
    {

        public TutorialData()
        {
        }

        public int Index { get; set; }
        public bool IsFullVer { get; set; }
    }


    public enum PAGE
    {
        BASIC_UI = 1,
        HUNTER_RELEASED = 2,
        TARGETED = 3
    }

    /// <summary>
    /// Pages are numbered 1 to TOTAL_PAGE, and next and previous wrap around at both ends.
    /// </summary>
    const int TOTAL_PAGE = 3;
    const string PAGE_PREFIX = "Page";
    const string IS_READ_PREFIX = "PAGE_IS_READ";

    public UIImageButton NextPageButton;
    public UIImageButton PrevPageButton;

    GameObject mCurrentActivePage;
    int mCurrentPageIndex = 0;
    Camera mDepthMaskCamera;
    bool mIsFullVer = false;

    IDictionary<int, GameObject> mPages;


	// Use this for initialization
	void Start () {
        GameManager.Instance.RegisterEvent(GameEvent.TUTORIAL_PAGE_HIDE, this, Hide);
        GameManager.Instance.RegisterEvent(GameEvent.TUTORIAL_PAGE_NEXT, this, OnNextPage);
        GameManager.Instance.RegisterEvent(GameEvent.TUTORIAL_PAGE_PREV, this, OnPrevPage);
	}

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.TUTORIAL_PAGE_HIDE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.TUTORIAL_PAGE_NEXT, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.TUTORIAL_PAGE_PREV, this);
    }

    /// <summary>
    /// Finds the first camera whose name starts with DepthMaskCamera and reuses it; if none is
    /// found, the search runs again on the next call.
    /// </summary>
    private void CacheDepthCamera()
    {
        if (mDepthMaskCamera != null)
        {
            return;
        }

        Camera[] cameras = Camera.allCameras;
        foreach (Camera cam in cameras)
        {
            if (cam.name.StartsWith("DepthMaskCamera"))
            {
                mDepthMaskCamera = cam;
                break;
            }
        }
    }

    protected override void OnShow(object data)
    {
        CacheDepthCamera();

        if (mDepthMaskCamera != null)
        {
            mDepthMaskCamera.depth = 1f;
            GameManager.Instance.Pause();
        }

        InitOrder();

        // data must be a non-null TutorialData, or this line or the next throws.
        TutorialData tutorialData = (TutorialData)data;
        int index = tutorialData.Index;
        mIsFullVer = tutorialData.IsFullVer;
        SetPageButtonActive(mIsFullVer);

        ShowPage(index);
    }

    protected override void OnHide()
    {
        CacheDepthCamera();
        
        // In the full version the mask camera keeps the depth of 1 set in OnShow.
        if (mDepthMaskCamera != null && !mIsFullVer)
        {
            mDepthMaskCamera.depth = 3f;
        }
        GameManager.Instance.Resume();
        // Only the page shown when hiding is marked read, not every page visited.
        SetIsRead(mCurrentPageIndex);
        mCurrentPageIndex = 0;
    }

    void OnNextPage()
    {
        // From page 3 the next page is page 1.
        if ((mCurrentPageIndex + 1) <= TOTAL_PAGE)
            ShowPage(mCurrentPageIndex + 1);
        else
        {
            ShowPage(1);
        }
    }

    void OnPrevPage()
    {
        if ((mCurrentPageIndex - 1) > 0)
            ShowPage(mCurrentPageIndex - 1);
        else
        {
            ShowPage(TOTAL_PAGE);
        }

    }


    void ShowPage(int index)
    {
        if (mPages == null)
        {
            mPages = new Dictionary<int, GameObject>();
        }

        // Hides the previous page before showing the new one, so at most one cached page is
        // active.
        if (mCurrentActivePage != null)
        {
            mCurrentActivePage.SetActive(false);
            mCurrentActivePage = null;
            mCurrentPageIndex = 0;
        }

        GameObject pageObject = null;
        if (mPages.ContainsKey(index))
        {
            pageObject = mPages[index];
            pageObject.SetActive(true);
        }
        else {

            string targetName = PAGE_PREFIX + index;
            // Page 1 has a stick-control variant, e.g. index 1 with stick control loads
            // UIPrefabs/Tutorial/Page1_1, otherwise Page1; the result is cached, so a later change
            // of control setting does not swap it.
            if (IsStickControl() == true && index == (int)PAGE.BASIC_UI)
            {
                targetName = PAGE_PREFIX + index + "_1";
            }

            string resourceName = "UIPrefabs/Tutorial/" + targetName;
            pageObject = Instantiate (Resources.Load (resourceName)) as GameObject;
            pageObject.transform.parent = this.gameObject.transform;
            // New pages are scaled to half size and placed at the local origin, with the panel's
            // own local z as their local z.
            Vector3 newScale = Vector3.one;
            newScale.x = 0.5f;
            newScale.y = 0.5f;
            pageObject.transform.localScale = newScale;
            Vector3 newOrder = Vector3.zero;
            newOrder.z = gameObject.transform.localPosition.z;
            pageObject.transform.localPosition = newOrder;

            pageObject.SetActive(true);

            mPages[index] = pageObject;
        }

        mCurrentActivePage = pageObject;
        mCurrentPageIndex = index;
    }

    /// <summary>
    /// With no saved control setting this defaults to stick control.
    /// </summary>
    public bool IsStickControl()
    {
        if (PlayerPrefs.HasKey("PLAYER_SETTING_CONTROL" ))
        {
            int value = PlayerPrefs.GetInt ("PLAYER_SETTING_CONTROL");
            if (value == (int)StageInfo.ControlSetting.STICK)
            {
                return true;
            }
            else
                return false;
        }
        else
            return true;

    }

    void SetPageButtonActive(bool active)
    {

        if (NextPageButton != null)
        {
            NextPageButton.gameObject.SetActive(active);
        }

        if (PrevPageButton != null)
        {
            PrevPageButton.gameObject.SetActive(active);
        }
    }

    void InitOrder()
    {

        Vector3 newOrder = Vector3.zero;
        // Puts the panel at local z of -20 each time it is shown.
        newOrder.z = -20;
        transform.localPosition = newOrder;
    }

    /// <summary>
    /// Writes the read flag only once; the first time page 1 is marked read it also sends
    /// PRE_GAME_SHOW.
    /// </summary>
    void SetIsRead(int index)
    {
        string targetName = IS_READ_PREFIX + index;

        if (PlayerPrefs.HasKey(targetName) == false)
        {
            PlayerPrefs.SetInt(targetName, 1);

            if (index == (int)PAGE.BASIC_UI)
            {
                GameManager.Instance.SendMessage(GameEvent.PRE_GAME_SHOW);
            }
        }
    }

    public static bool IsRead(int index)
    {
        string targetName = IS_READ_PREFIX + index;
        return PlayerPrefs.HasKey(targetName);
    }
}
