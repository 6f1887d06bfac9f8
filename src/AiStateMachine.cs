/*
 * Owns one instance of each AI state for the Holder enemy and runs the current one each frame, but
 * only while the game is playing. When OnUpdate returns a different state, the old state exits
 * before the new one enters, and the new one receives the old name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiStateMachine : MonoBehaviour
{
	public Enemy Holder;

	Dictionary<AiStateEnum, AiState> mStates;
	AiState mCurrentState;

	private void Start()
	{
		// Setup the states
		mStates = new Dictionary<AiStateEnum, AiState>();
		mStates.Add(AiStateEnum.IDLE, new AiStateIdle(AiStateEnum.IDLE));
		mStates.Add(AiStateEnum.WANDERING, new AiStateWandering(AiStateEnum.WANDERING));
		mStates.Add(AiStateEnum.CHASING, new AiStateChasing(AiStateEnum.CHASING));
		mStates.Add(AiStateEnum.WAITING, new AiStateWaiting(AiStateEnum.WAITING));
		mStates.Add(AiStateEnum.LOST_TARGET, new AiStateLostTarget(AiStateEnum.LOST_TARGET));

		mCurrentState = mStates[AiStateEnum.IDLE];
		// On the first entry, IDLE is passed as its own previous state.
		mCurrentState.OnEnter(Holder, AiStateEnum.IDLE);
	}

	private void Update()
	{
		if (GameManager.Instance.State != GameManager.GameState.RUNNING)
			return;

		AiStateEnum stateName = mCurrentState.OnUpdate(Holder);

		if (stateName != mCurrentState.StateName)
		{
			AiStateEnum oldStateName = mCurrentState.StateName;
			mCurrentState.OnExit(Holder);
			// Any name returned by a state must be registered in Start, or this lookup throws.
			mCurrentState = mStates[stateName];
			mCurrentState.OnEnter(Holder, oldStateName);
		}
	}
}
