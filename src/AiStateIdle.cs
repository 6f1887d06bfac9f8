/*
 * Keeps the enemy still until it sees the player, which starts a chase. After more than a second
 * without seeing the player, it picks a random walkable node and switches to wandering.
 */
using UnityEngine;

public class AiStateIdle : AiState
{
	private float mEnterTime = 0f;
	private const float IDLE_TIME = 1f;

	public AiStateIdle(AiStateEnum stateName) : base(stateName)
    {

    }

	public override void OnEnter(Enemy enemy, AiStateEnum previousState)
	{
		base.OnEnter(enemy, previousState);
		// The idle timer restarts on every entry, not only the first.
		mEnterTime = Time.time;
	}

	public override AiStateEnum OnUpdate(Enemy enemy)
	{
		if (enemy.IsMoving)
		{
			// Do nothing if the enemy-self is still moving
			return StateName;
		}

		if (enemy.IsTargetVisible())
		{
			return AiStateEnum.CHASING;
		}
		else
		{
			if (Time.time - mEnterTime > IDLE_TIME)
			{
				enemy.MovingTarget = GameManager.Instance.Maze.GetRandomMovableNode();
				return AiStateEnum.WANDERING;
			}
		}

		return StateName;
	}
}
