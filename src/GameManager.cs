/*
 * Central game-state singleton that survives scene loads, times each run and routes GameEvent
 * notifications between components. Each listener registers one callback per event; SendMessage
 * only queues the event, and LateUpdate delivers everything queued, including events sent by
 * callbacks during delivery, so a sender never runs listeners synchronously. Update advances the
 * run clock only while RUNNING and, once stage time runs out, pauses and starts the win cut scene,
 * whose panel later calls GameOver. GameStart needs the tagged Maze object to exist, because it
 * reads the stage id from it to load the time limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// A queued event holds the receiver dictionary itself, not a copy, so receivers added or
    /// removed before LateUpdate change who gets called.
    /// </summary>
    private class Message
    {
        public GameEvent ReceivedEvent;
        public Dictionary<MonoBehaviour, EventCallback> Callbacks;
    }

    public delegate void EventCallback();

    public const float HORIZONTAL_FOV = 55.0f;
    
    /// <summary>
    /// Set on application quit so that Instance returns null instead of building a new GameManager
    /// during teardown.
    /// </summary>
    public static bool IsQuit = false;

    /// <summary>
    /// ShowChartBoost shows an ad only on every third call.
    /// </summary>
    private const int CHARTBOOST_INTERVAL = 3;
    /// <summary>
    /// Seconds between GAME_INFO_TIME_ALERT_SHOW events while running.
    /// </summary>
    private const float ALERT_INTERVAL = 60.0f;

    private static GameManager sInstance;
    private Dictionary<GameEvent, Dictionary<MonoBehaviour, EventCallback>> mEventCallbacks;
    private Queue<Message> mMessageQueue;
    private int mChartboostCounter = 0;
    private float mAlertTimer = 0.0f;
    /// <summary>
    /// Stage time limit in seconds, loaded in GameStart; together with mElapsedTime it yields
    /// TimeElapsed and TimeLeft.
    /// </summary>
    private float mGameTime;

    private Maze mMaze;
    private Character mCharacter;
    private RewardManager mRewardManager;
    private EnemyManager mEnemyManager;
    private ItemManager mItemManager;

    private float mElapsedTime;

    public static GameManager Instance
    {
        get
        {
            // Creates a GameObject with this component if none exists; Awake runs inside
            // AddComponent and assigns sInstance.
            if (sInstance == null && !IsQuit)
            {
                GameObject managerObject = new GameObject("GameManager");
                sInstance = managerObject.AddComponent<GameManager>();
            }
            
            return sInstance;
        }
    }
	
	public StageInfo.ControlSetting ControlSetting
	{
		get;
		set;
	}

    public Maze Maze
    {
        get
        {
            // Unity's null check is also true once the cached Maze has been destroyed by a scene
            // change, so it is looked up again by the "Maze" tag; with no such object,
            // GetComponent throws.
            if (null == mMaze)
            {
                mMaze = GameObject.FindGameObjectWithTag("Maze").GetComponent<Maze>();
            }

            return mMaze;
        }
    }

    public Character Character
    {
        get
        {
            // Same cached lookup as Maze, using the "Player" tag.
            if (null == mCharacter)
            {
                mCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
            }

            return mCharacter;
        }
    }

    public RewardManager RewardManager
    {
        get
        {
            return mRewardManager;
        }
    }

    public EnemyManager EnemyManager
    {
        get
        {
            return mEnemyManager;
        }
    }

    public ItemManager ItemManager
    {
        get
        {
            return mItemManager;
        }
    }

    public float TimeElapsed
    {
        get
        {
            // Clamped to the limit: with a 180 s limit and 185 s counted, this returns 180.
            return Mathf.Min(mGameTime, mElapsedTime);
        }
    }

    public float TimeLeft
    {
        get
        {
            // Never negative: a 180 s limit with 185 s counted gives 0.
            return Mathf.Max(0.0f, mGameTime - mElapsedTime);
        }
    }

    public bool Win
    {
        get;
        set;
    }

    public enum GameState
    {
        RUNNING,
        PAUSE,
        STOP
    }

    /// <summary>
    /// Starts as STOP, so Update does nothing until GameStart is called.
    /// </summary>
    public GameState State = GameState.STOP;

    private void OnApplicationQuit()
    {
        IsQuit = true;
    }

    /// <summary>
    /// Runs on every scene load because this object survives loads.
    /// </summary>
    private void OnLevelWasLoaded(int sceneId)
    {
        AudioPlayer.Instance.StopMusic();
    }

    private void Awake()
    {
        // A second GameManager, such as one placed in a later scene, destroys itself so the first
        // instance keeps its registrations.
        if (null != sInstance && this != sInstance)
        {
            Destroy(gameObject);
            return;
        }

        sInstance = this;
        DontDestroyOnLoad(gameObject);

        mEventCallbacks = new Dictionary<GameEvent, Dictionary<MonoBehaviour, EventCallback>>();
        mMessageQueue = new Queue<Message>();

        // Reuses manager components already on this object and adds any that are missing.
        mRewardManager = gameObject.GetComponent<RewardManager>();
        if (null == mRewardManager)
        {
            mRewardManager = gameObject.AddComponent<RewardManager>();
        }

        mEnemyManager = gameObject.GetComponent<EnemyManager>();
        if (null == mEnemyManager)
        {
            mEnemyManager = gameObject.AddComponent<EnemyManager>();
        }

        mItemManager = gameObject.GetComponent<ItemManager>();
        if (null == mItemManager)
        {
            mItemManager = gameObject.AddComponent<ItemManager>();
        }

        UISettings uiSettings = new UISettings();
        uiSettings.DefaultCameraName = "Camera";
        uiSettings.DefaultBaseAnchor = new UIAnchorNGUI();
        UIManager.Instance.Init(uiSettings);

        // Resets this saved key to 0 every time the manager starts.
        PlayerPrefs.SetInt("RVL", 0);

        // Reseeds with a value drawn from the current generator.
        UnityEngine.Random.seed = UnityEngine.Random.Range(0, int.MaxValue);
    }

    public void SetFov()
    {
        if (null != Camera.main)
        {
            // Derives the vertical FOV from the fixed horizontal value: at 1280x720 this gives 55
            // / 1280 * 720 = 30.9375 degrees.
            Camera.main.fieldOfView = (HORIZONTAL_FOV / Screen.width) * Screen.height;
        }
    }

    private void Update()
    {
        if (GameState.RUNNING != State)
        {
            return;
        }

        mElapsedTime += Time.deltaTime;

        // Running out the clock counts as surviving: the game pauses, shows the cut scene panel
        // and queues CUT_SCENE_WIN, whose handler later calls GameOver(true).
        if (TimeLeft <= 0.0f)
        {
            Pause();
            UIManager.Instance.ShowPanel("PanelCutScene", "AnchorTopRight");
            GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_WIN);
            return;
        }

        mAlertTimer += Time.deltaTime;
        if (mAlertTimer > ALERT_INTERVAL)
        {
            // Subtracting the interval keeps the overshoot, so alerts stay on a 60 s grid: at
            // 60.02 s one alert is sent and 0.02 s carries over.
            mAlertTimer -= ALERT_INTERVAL;
            GameManager.Instance.SendMessage(GameEvent.GAME_INFO_TIME_ALERT_SHOW);
        }
    }

    public void ShowChartBoost()
    {
        // Chartboost
        if (mChartboostCounter % CHARTBOOST_INTERVAL == 0)
        {
            // The counter starts at 0, so the ad shows on the 1st, 4th and 7th calls, and so on.
            PlatformPlugins.ShowChartboost();
        }
        ++mChartboostCounter;
    }

    public void GameStart()
    {
        // Clocks are reset before the state becomes RUNNING, so Update never counts from a
        // previous run.
        mElapsedTime = 0.0f;
        mGameTime = StageStaticInfoLoader.GetInfoById(GameManager.Instance.Maze.StageId).GameTime;
        mAlertTimer = 0.0f;

        EnemyManager.ClearEnemy();
        State = GameState.RUNNING;
        // Both events are only queued and reach listeners in this frame's LateUpdate.
        GameManager.Instance.SendMessage(GameEvent.GAME_START);
        GameManager.Instance.SendMessage(GameEvent.PRE_GAME_HIDE);
    }

    public void GameOver(bool win)
    {
        AudioPlayer.Instance.StopMusic();
        State = GameState.STOP;
        // Win must be set before SubmitScore, which reads it to decide whether the bonus counts.
        Win = win;

        SendMessage(GameEvent.GAME_STOP);

        UIManager.Instance.ShowPanel("PanelResult", "AnchorCenter");
        UIManager.Instance.HidePanel("PanelMazeControlNew");
        UIManager.Instance.HidePanel("PanelMazeControlOld");
        UIManager.Instance.HidePanel("PanelInGameInfo");

        SendMessage(GameEvent.PRE_GAME_HIDE);


        // Submit score to leaderboard
        SubmitScore();

        // Submit rank to local record
        SubmitRank();

        SendFlurryEvent();
    }

    public void Restart()
    {
        // Unlike Stop, Restart stays in the current scene and leaves resetting to the MAZE_RESTART
        // listeners.
        State = GameState.STOP;
        AudioPlayer.Instance.StopMusic();

        GameManager.Instance.EnemyManager.ClearEnemy();
        GameManager.Instance.SendMessage(GameEvent.MAZE_RESTART);
    }

    public void Pause()
    {
        // Only a running game becomes paused, but the music is paused in every state.
        if (GameState.RUNNING == State)
        {
            State = GameState.PAUSE;
        }

        AudioPlayer.Instance.PauseMusic(true);
    }

    public void Resume()
    {
        // A stopped game stays stopped; only PAUSE returns to RUNNING.
        if (GameState.PAUSE == State)
        {
            State = GameState.RUNNING;
        }

        AudioPlayer.Instance.PauseMusic(false);
    }

    public void Stop()
    {
        State = GameState.STOP;
        AudioPlayer.Instance.StopMusic();

        GameManager.Instance.EnemyManager.ClearEnemy();

        Application.LoadLevel("StageSelectScene");
    }

    public int GetBonusReward()
    {
        return StageStaticInfoLoader.GetInfoById(Maze.StageId).BonusReward;
    }

    public void SubmitScore()
    {
        int mapId = Maze.StageId;

        // The bonus counts only on a win: a Reward of 5000 and a BonusReward of 1000 submit 6000,
        // or 5000 after a loss.
        int bonusReward = Win ? RewardManager.BonusReward : 0;
        int finalReward = RewardManager.Reward + bonusReward;

        // Online
        PlatformPlugins.SubmitScore(mapId, finalReward);

        // Local
        LocalRankingManager.Instance.SubmitScore(mapId, finalReward);
    }
    
    public void SubmitRank()
    {
    }

    public void SendFlurryEvent()
    {
        // Integer conversions coarsen the values: 95.5 s elapsed sends 9, and a reward of 123456
        // sends 12.
        PlatformPlugins.SendFlurryEvent(FlurryEventKey.KeyForStage[Maze.StageId], (int)(TimeElapsed / 10.0f), RewardManager.Reward / 10000, EnemyManager.TargetByEnemyTime);
    }

    public void RegisterEvent(GameEvent gameEvent, MonoBehaviour receiver, EventCallback callback)
    {
        Dictionary<MonoBehaviour, EventCallback> callbackRegistration = null;

        if (mEventCallbacks.TryGetValue(gameEvent, out callbackRegistration))
        {
            // A duplicate logs a warning and then replaces the earlier callback, so each receiver
            // keeps at most one callback per event.
            if (callbackRegistration.ContainsKey(receiver))
            {
                Debug.LogWarning("Callback registration duplicated (" + receiver.name + ":" + gameEvent + ")");
            }

            callbackRegistration[receiver] = callback;
        }
        else
        {
            callbackRegistration = new Dictionary<MonoBehaviour, EventCallback>();
            callbackRegistration[receiver] = callback;
            mEventCallbacks[gameEvent] = callbackRegistration;
        }
    }

    public void UnRegisterEvent(GameEvent gameEvent, MonoBehaviour receiver)
    {
        // Unknown events or receivers are ignored, and an emptied inner dictionary is kept.
        if (mEventCallbacks.ContainsKey(gameEvent))
        {
            mEventCallbacks[gameEvent].Remove(receiver);
        }
    }

    public void SendMessage(GameEvent gameEvent)
    {
        Dictionary<MonoBehaviour, EventCallback> callbackRegistration = null;
        // An event that has never had a registration is dropped, not queued.
        if (mEventCallbacks.TryGetValue(gameEvent, out callbackRegistration))
        {
            Message message = new Message();
            message.ReceivedEvent = gameEvent;
            message.Callbacks = callbackRegistration;

            mMessageQueue.Enqueue(message); 
        }
    }

    private void LateUpdate()
    {
        // Delivering in LateUpdate means listeners run after every Update of the frame in which
        // the event was sent.
        ProcessMessageQueue();
    }

    private void ProcessMessageQueue()
    {
        Message message = null;

        // The loop runs until the queue is empty, so events sent from inside callbacks are
        // delivered in the same pass.
        while (mMessageQueue.Count > 0)
        {
            message = mMessageQueue.Dequeue();

            foreach (KeyValuePair<MonoBehaviour, EventCallback> registration in message.Callbacks)
            {
                // Unity reports a destroyed receiver as null; it is logged and skipped, but its
                // entry stays until UnRegisterEvent removes it.
                if (null == registration.Key)
                {
                    Debug.LogError(string.Format("Send event failed {0}: event receiver may have already been destroyed.", message.ReceivedEvent));
                    continue;
                }

                registration.Value();
            }
        }
    }
}
