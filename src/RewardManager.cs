/*
 * Builds up the player's score while GameManager reports RUNNING. Once per second it adds a rate
 * from sRewards, stepped by elapsed time, plus the stage's extra reward, doubled while any enemy
 * is chasing. GAME_START and MAZE_RESTART reset the totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager : MonoBehaviour {

	private const float MULTIPLIER_INCREASE_PERIOD = 30f;
	private const int CHASING_BONUS_MULTIPLIER = 2;
	private const float REWARD_TIME = 1.0f;
	private static Dictionary<int, int> sRewards = new Dictionary<int, int>() {
		{0, 100},
		{1, 150},
		{2, 200},
		{3, 300},
		{4, 400},
		{5, 500},
		{6, 650},
		{7, 800},
		{8, 1000},
	};
	
	
	private float mRewardTimer;
	private int mLastRewardPerSecond;
	
	public int RewardPerSecond { get; private set; }
	public int Reward { get; private set; }
	public int BonusReward { get; private set; }

	void Start () {
		GameManager.Instance.RegisterEvent (GameEvent.GAME_START, this, OnGameStarted);
		GameManager.Instance.RegisterEvent (GameEvent.MAZE_RESTART, this, OnGameStarted);
	}

	void OnDestroy() {
		GameManager.Instance.UnRegisterEvent (GameEvent.GAME_START, this);
		GameManager.Instance.UnRegisterEvent (GameEvent.MAZE_RESTART, this);
	}

	void Update () {
		if (GameManager.Instance.State != GameManager.GameState.RUNNING) {
			return;
		}
		
		mRewardTimer += Time.deltaTime;
		if (mRewardTimer > REWARD_TIME) {
			// Subtracting one second keeps the overshoot, so awards stay on a one-second cadence,
			// with at most one per frame.
			mRewardTimer--;
			AddReward ();
		}
	}
	
	private void AddReward() {
		// The index is elapsed time over 30 seconds, rounded. At 100 s it gives 3 (300 per
		// second). At 45 s, 1.5 goes to the even 2 under Mathf.Round. From 225 s, where 7.5 rounds
		// to 8, the rate stays at 1000.
		int rewardIndex = (int)Mathf.Round (GameManager.Instance.TimeElapsed / MULTIPLIER_INCREASE_PERIOD);
		int defaultRewardPerSecond = rewardIndex >= sRewards.Count ? sRewards[sRewards.Count-1] : sRewards[rewardIndex];
		
		RewardPerSecond = defaultRewardPerSecond + StageStaticInfoLoader.GetStageExtraRewardById(GameManager.Instance.Maze.StageId);
		
		if (GameManager.Instance.EnemyManager.ChasingEnemyCount > 0) {
			RewardPerSecond *= CHASING_BONUS_MULTIPLIER;
		}
		
		if (mLastRewardPerSecond != RewardPerSecond) {
			GameManager.Instance.SendMessage(GameEvent.GAME_INFO_REFRESH_REWARD_PER_SECOND);
		}
		
		mLastRewardPerSecond = RewardPerSecond;
		Reward += RewardPerSecond;
		GameManager.Instance.SendMessage (GameEvent.GAME_INFO_REFRESH_REWARD);
	}
	
	public void AddReward(int reward) {
		Reward += reward;
		GameManager.Instance.SendMessage (GameEvent.GAME_INFO_REFRESH_REWARD);
	}
	
	private void OnGameStarted() {
		mRewardTimer = 0;
		Reward = 0;
		RewardPerSecond = 0;
		mLastRewardPerSecond = 0;
		BonusReward = GameManager.Instance.GetBonusReward ();
	}
	
}
