/*
 * Manages the screens before and between play. On PRE_GAME_SHOW it shows the first tutorial if
 * unread; otherwise it starts the countdown and opens the control panel for the current control
 * setting. On PRE_GAME_SHOW_IN_GAME_MAP it swaps the main camera for a top-down camera above the
 * character and places a start marker plus one marker per enemy. PRE_GAME_HIDE restores the main
 * camera and destroys the markers. Update, which runs only while the panel is active, keeps one
 * marker per enemy and moves each onto its enemy every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreGamePanel : MonoBehaviour
{
    /// <summary>
    /// Top-view camera depth while the map is shown; pause drops it to 0 and resume restores this
    /// value.
    /// </summary>
    private const float TOP_VIEW_DEPTH = 10;
    /// <summary>
    /// Orthographic half-height of the top view in world units.
    /// </summary>
    private const float TOP_VIEW_SIZE = 10;

    public UILabel StageNameLabel;
    public UILabel BestRecordLabel;
    public GameObject ResumeButton;
    public GameStartCounter Counter;
    public GameObject MainFont;

    /// <summary>
    /// Captured in ShowCounting and null before that, which is why ShowTopView and Hide check it.
    /// </summary>
    private Camera mMainCamera;
    private Camera mBackgroundCamera;
    private Camera mTopViewCamera;
    private GameObject mStartObj;
    private GameObject mGoalObj;
    private List<GameObject> mEnemyObjs;

    void Start()
    {
        GameManager.Instance.RegisterEvent(GameEvent.PRE_GAME_SHOW, this, ShowCounting);
        GameManager.Instance.RegisterEvent(GameEvent.PRE_GAME_SHOW_IN_GAME_MAP, this, ShowInGameMap);
        GameManager.Instance.RegisterEvent(GameEvent.PRE_GAME_HIDE, this, Hide);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_PAUSE, this, OnGamePause);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_RESUME, this, OnGameResume);

        mBackgroundCamera = GameObject.Find("BackgroundCamera").GetComponent<Camera>();
        mTopViewCamera = GameObject.Find("TopViewCamera").GetComponent<Camera>();
        mEnemyObjs = new List<GameObject>();
        // Starts hidden with the top-view and background cameras off; the same method answers
        // PRE_GAME_HIDE.
        Hide();
        ChangeFontReferece();
    }

    void ChangeFontReferece()
    {
        string langFont = Localization.Localize("LANG_FONT");
        // LANG_FONT names a font prefab under Resources/Fonts. MainFont is pointed at it, so every
        // label using MainFont switches font. The prefab must exist, or GetComponent on the null
        // result throws.
        GameObject fontObj = Resources.Load("Fonts/" + langFont, typeof(GameObject)) as GameObject;

        UIFont currentFont = MainFont.GetComponent<UIFont>();
        currentFont.replacement = fontObj.GetComponent<UIFont>();
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.PRE_GAME_SHOW, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.PRE_GAME_SHOW_IN_GAME_MAP, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.PRE_GAME_HIDE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_PAUSE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_RESUME, this);
    }

    void ShowCounting()
    {
        // Cached here because Camera.main finds only enabled cameras, and ShowTopView later
        // disables this one.
        mMainCamera = Camera.main;
        // 如果還沒看過操作教學就先呼叫操作教學
        if (!TutorialPage.IsRead((int)TutorialPage.PAGE.BASIC_UI))
        {
            TutorialPage.TutorialData data = new TutorialPage.TutorialData();
            data.Index = (int)TutorialPage.PAGE.BASIC_UI;
            UIManager.Instance.ShowPanel("TutorialPage", "AnchorCenter", data);
        }
        else
        {
            Counter.StartCounting();
            if(GameManager.Instance.ControlSetting == StageInfo.ControlSetting.BUTTON)
            {
                UIManager.Instance.ShowPanel("PanelMazeControlOld", "AnchorBottom");
            }else{
                UIManager.Instance.ShowPanel("PanelMazeControlNew", "AnchorBottom");
            }
        }
    }

    /// <summary>
    /// 顯示俯瞰圖(暫停中)
    /// </summary>
    void ShowInGameMap()
    {
        gameObject.SetActive(true);
        ResumeButton.SetActive(true);

        // 顯示俯瞰圖
        ShowTopView();

        // 設定俯攔顯示範圍
        mTopViewCamera.orthographicSize = TOP_VIEW_SIZE;
        mTopViewCamera.depth = TOP_VIEW_DEPTH;

        // 將俯瞰攝影機置於劇情角色上方
        Character character = GameManager.Instance.Character;
        // The int casts truncate toward zero; for example, x of 4.7 becomes 4 and -2.3 becomes -2.
        // The camera height is fixed at 3.
        mTopViewCamera.transform.localPosition = new Vector3((int)character.transform.localPosition.x, 3, (int)character.transform.localPosition.z);

        // 顯示起始點與終點
        ShowFlag();
    }

    /// <summary>
    /// 顯示俯瞰圖
    /// </summary>
    void ShowTopView()
    {
        if (mMainCamera != null)
        {
            mMainCamera.enabled = false;
        }

        mBackgroundCamera.enabled = true;
        mTopViewCamera.enabled = true;
    }

    /// <summary>
    /// 顯示關卡名稱與玩家全域最佳成績
    /// </summary>
    void ShowStageName()
    {
        Maze maze = GameManager.Instance.Maze;
        
        string styleText = Localization.Localize("STAGE_THEME_" + maze.Style);
        // Number of the stage within its style. For example, with a per-style count of 10, StageId
        // 13 gives (12 % 10) + 1 = 3.
        string stageIndex = ((maze.StageId - 1) % GameDefine.STAGE_COUNT_PER_STYLE + 1).ToString();
        StageNameLabel.gameObject.SetActive(true);
        StageNameLabel.text = styleText + stageIndex;

        string bestRecordPrefix = Localization.Localize("RESULT_BEST_RECORD");
        float bestRecord = LocalRankingManager.Instance.GetBestRecord(maze.StageId).ScoreValue;
        // A negative best record means none has been stored, so the label is hidden.
        if (bestRecord < 0)
        {
            BestRecordLabel.gameObject.SetActive(false);
        }
        else
        {
            BestRecordLabel.gameObject.SetActive(true);
            BestRecordLabel.text = bestRecordPrefix + " " + GameTool.ScoreFormat(bestRecord);
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);

        if (mMainCamera != null)
        {
            mMainCamera.enabled = true;
        }

        mBackgroundCamera.enabled = false;
        mTopViewCamera.enabled = false;

        StageNameLabel.gameObject.SetActive(false);
        BestRecordLabel.gameObject.SetActive(false);

        SetMazeColor();

        // 隱藏建置時產生的起點與終點
        HideFlag();
    }

    void OnGamePause()
    {
        // Drops the top view to depth 0 so it no longer draws over other cameras while paused.
        mTopViewCamera.depth = 0;
    }

    void OnGameResume()
    {
        mTopViewCamera.depth = TOP_VIEW_DEPTH;
    }

    void SetMazeColor()
    {
    }

    private void ShowFlag()
    {
        Maze maze = GameManager.Instance.Maze;

        mStartObj = Instantiate(Resources.Load("Prefabs/Start")) as GameObject;
        // The start marker sits on the character's current node and its texture follows the facing
        // direction; other directions keep the prefab's texture.
        mStartObj.transform.localPosition = maze.Nodes[GameManager.Instance.Character.CurrentNodeIndex].Position;
        switch (GameManager.Instance.Character.Direction)
        {
            case MovableDirection.NORTH:
                mStartObj.renderer.material.mainTexture = Resources.Load("Textures/Maze/3dMaze_icon_start") as Texture2D;
                break;
            case MovableDirection.EAST:
                mStartObj.renderer.material.mainTexture = Resources.Load("Textures/Maze/3dMaze_icon_start_e") as Texture2D;
                break;
            case MovableDirection.SOUTH:
                mStartObj.renderer.material.mainTexture = Resources.Load("Textures/Maze/3dMaze_icon_start_s") as Texture2D;
                break;
            case MovableDirection.WEST:
                mStartObj.renderer.material.mainTexture = Resources.Load("Textures/Maze/3dMaze_icon_start_w") as Texture2D;
                break;
        }

        // 顯示怪物終點
        foreach (Enemy enemy in GameManager.Instance.EnemyManager.Enemies)
        {
            // Enemy markers start at the enemies' current positions; Update keeps them following
            // afterwards.
            GameObject enemyGoal = Instantiate(Resources.Load("Prefabs/Goal")) as GameObject;
            enemyGoal.transform.localPosition = enemy.transform.localPosition;
            mEnemyObjs.Add(enemyGoal);
        }
    }

    private void HideFlag()
    {
        Destroy(mStartObj);
        Destroy(mGoalObj);

        foreach (GameObject obj in mEnemyObjs)
        {
            Destroy(obj);
        }

        // Emptying the list lets Update spawn fresh markers the next time the panel is active.
        mEnemyObjs.Clear();
    }

    void Update()
    {
        // 第一次進來的時候敵人還沒全部被新增進來，所以這裡補上
        while (mEnemyObjs.Count < GameManager.Instance.EnemyManager.Enemies.Count)
        {
            // 顯示怪物終點
            mEnemyObjs.Add(Instantiate(Resources.Load("Prefabs/Goal")) as GameObject);
        }

        GameObject obj = null;

        // Marker i is paired with enemy i by index and moved onto it every frame.
        for (int i=0;i<mEnemyObjs.Count; i++)
        {
            obj = mEnemyObjs[i];
            obj.transform.localPosition = GameManager.Instance.EnemyManager.Enemies[i].transform.localPosition;
        }
    }
}
