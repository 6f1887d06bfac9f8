/*
 * Searches the player's last known node after sight is lost. The target node is fixed on entry and
 * is not updated afterwards. The enemy steps there with A*, returns to chasing if the player
 * reappears, and goes idle once no further step exists.
 */
using UnityEngine;

public class AiStateLostTarget : AiState
{
	public AiStateLostTarget(AiStateEnum stateName) : base(stateName)
    {

    }

	public override void OnEnter(Enemy enemy, AiStateEnum previousState)
	{
		base.OnEnter(enemy, previousState);
		enemy.IsRushing = true;

		enemy.MovingTarget = GameManager.Instance.Character.CurrentNodeIndex;

		GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_ON);
	}

	public override void OnExit(Enemy enemy)
	{
		base.OnExit(enemy);
		enemy.IsRushing = false;
		GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_OFF);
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
			Maze maze = GameManager.Instance.Maze;
			MovableDirection nextDir = PathFinder.AStar.FindNextStepNode(maze, enemy.CurrentNodeIndex, enemy.MovingTarget);

			if (nextDir == MovableDirection.DIRECTION_COUNT)
			{
				// No step means the node was reached or cannot be reached.
				return AiStateEnum.IDLE;
			}

			if (nextDir == enemy.Direction)
			{
				enemy.MoveForward();
			}

			else if ((int)nextDir - (int)enemy.Direction == -1 || (int)nextDir - (int)enemy.Direction == 3)
			{
				enemy.TurnLeft();
			}

			else
			{
				enemy.TurnRight();
			}
		}

		return StateName;
	}
}
