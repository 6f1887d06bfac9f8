/*
 * Holds the enemy for five seconds after a catch, then returns it to idle.
 */
using UnityEngine;

public class AiStateWaiting : AiState
{
	private float mEnterTime = 0f;
	private const float WAITING_TIME = 5f;

	public AiStateWaiting(AiStateEnum stateName) : base(stateName)
    {

    }

	public override void OnEnter(Enemy enemy, AiStateEnum previousState)
	{
		base.OnEnter(enemy, previousState);
		mEnterTime = Time.time;
	}

	public override AiStateEnum OnUpdate(Enemy enemy)
	{
		if (enemy.IsMoving)
		{
			// Do nothing if the enemy-self is still moving
			return StateName;
		}

		if (Time.time - mEnterTime > WAITING_TIME)
		{
			return AiStateEnum.IDLE;
		}

		return StateName;
	}
}
