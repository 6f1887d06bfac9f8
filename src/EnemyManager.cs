using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy manager.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// The enemy spawn time.
    /// </summary>
    private const float ENEMY_SPAWN_TIME = 30f;

    /// <summary>
    /// The spawn delay.
    /// </summary>
    private const float SPAWN_DELAY = 1.5f;

    /// <summary>
    /// The enemy spawn timer.
    /// </summary>
    private float mEnemySpawnTimer;

    /// <summary>
    /// Should check chasing enemy count.
    /// </summary>
    private bool mCheckChasingEnemyCount;

    /// <summary>
    /// The chasing enemy count of the last check.
    /// </summary>
    private int mChasingCountOfLastFrame;

    /// <summary>
    /// The chasing enemy count.
    /// </summary>
    private int mChasingEnemyCount;

    /// <summary>
    /// The target by enemy time.
    /// </summary>
    private int mTargetByEnemyTime;

    /// <summary>
    /// The spawns asked for since the last clear; a hunter joins Enemies only when its delay ends.
    /// </summary>
    private int mSpawnCount;

    /// <summary>
    /// Gets or sets the chasing enemy count.
    /// </summary>
    /// <value>The chasing enemy count.</value>
    public int ChasingEnemyCount
    {
        get
        {
            return this.mChasingEnemyCount;
        }

        set
        {
            this.mCheckChasingEnemyCount = true;
            this.mChasingEnemyCount = value;
        }
    }

    /// <summary>
    /// Gets gamer's time by enemy.
    /// </summary>
    /// <value>The target by enemy time.</value>
    public int TargetByEnemyTime
    {
        get
        {
            return this.mTargetByEnemyTime;
        }
    }

    /// <summary>
    /// Gets the enemies.
    /// </summary>
    /// <value>The enemies.</value>
    public List<Enemy> Enemies
    {
        get; private set;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        this.Enemies = new List<Enemy>();
        GameManager.Instance.RegisterEvent(GameEvent.GAME_START, this, this.OnGameStarted);
        GameManager.Instance.RegisterEvent(GameEvent.ENEMY_CHASING_ON, this, this.OnEnemyChasingOn);
        GameManager.Instance.RegisterEvent(GameEvent.ENEMY_CHASING_OFF, this, this.OnEnemyChasingOff);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_START, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.ENEMY_CHASING_ON, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.ENEMY_CHASING_OFF, this);
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.State != GameManager.GameState.RUNNING)
        {
            return;
        }

        this.mEnemySpawnTimer += Time.deltaTime;
        if (this.mEnemySpawnTimer > ENEMY_SPAWN_TIME)
        {
            this.mEnemySpawnTimer -= ENEMY_SPAWN_TIME;
            this.AddEnemy();
        }

        if (this.mCheckChasingEnemyCount)
        {
            this.mCheckChasingEnemyCount = false;

            // Add time by tracked by enemies.
            if (this.mChasingCountOfLastFrame == 0 && this.ChasingEnemyCount > 0)
            {
                ++this.mTargetByEnemyTime;
            }

            this.mChasingCountOfLastFrame = this.ChasingEnemyCount;

            if (this.ChasingEnemyCount > 0)
            {
                AudioPlayer.Instance.PlayMusic("bgm_chasing", true);
                GameManager.Instance.SendMessage(GameEvent.GAME_INFO_WARNING_SHOW);
            }
            else
            {
                AudioPlayer.Instance.StopMusic();
                GameManager.Instance.SendMessage(GameEvent.GAME_INFO_WARNING_HIDE);
            }
        }
    }

    /// <summary>
    /// Raises the game started event.
    /// </summary>
    private void OnGameStarted()
    {
        this.mEnemySpawnTimer = 0f;
        this.mTargetByEnemyTime = 0;
        int preDefinedDefaultEnemyCount = (int)StageStaticInfoLoader.GetStageEnemyCountById(GameManager.Instance.Maze.StageId);
        for (int i = 0; i < preDefinedDefaultEnemyCount; ++i)
        {
            this.AddEnemy();
        }
    }

    /// <summary>
    /// Add the enemy.
    /// </summary>
    private void AddEnemy()
    {
        UIManager.Instance.ShowPanel("PanelCutScene", "AnchorTopRight");
        GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_ENEMY_SPAWN);
        var spawnSpots = GameManager.Instance.Maze.SpawnSpots;
        if (spawnSpots.Count == 0)
        {
            Debug.LogError("No spawn spot.");
            return;
        }

        var spot = spawnSpots[this.mSpawnCount++ % spawnSpots.Count];
        spot.Open();
        AlarmTimer.GetTimer(spot.gameObject).StartTimer(SPAWN_DELAY, () =>
        {
            var enemyObject = Instantiate(Resources.Load("Prefabs/Character/Enemy")) as GameObject;
            var enemy = enemyObject.GetComponent<Enemy>();
            this.Enemies.Add(enemy);
            enemy.Init(spot);
        });
    }

    /// <summary>
    /// Clears the enemy.
    /// </summary>
    public void ClearEnemy()
    {
        foreach (var enemy in this.Enemies)
        {
            Destroy(enemy.gameObject);
        }

        this.Enemies.Clear();
        this.mSpawnCount = 0;
        this.ChasingEnemyCount = 0;
    }

    /// <summary>
    /// Raises the enemy chasing on event.
    /// </summary>
    private void OnEnemyChasingOn()
    {
        ++this.ChasingEnemyCount;
    }

    /// <summary>
    /// Raises the enemy chasing off event.
    /// </summary>
    private void OnEnemyChasingOff()
    {
        --this.ChasingEnemyCount;
    }
}
