/*
 * Drives the enemy toward the player one maze node at a time. After a one-second pause with the
 * warning shown, each update checks these in order: a catch pauses the game and starts the lose
 * cut scene, a hiding player sends the enemy to idle, an unfinished move waits, and losing sight
 * switches to a search. Otherwise A* gives the next direction and the enemy moves, or turns one
 * step toward it.
 */
using UnityEngine;

public class AiStateChasing : AiState
{
	private float mEnterTime = 0f;
	private const float CHASING_PREPARATION_TIME = 1f;

	public AiStateChasing(AiStateEnum stateName) : base(stateName)
    {

    }

	public override void OnEnter(Enemy enemy, AiStateEnum previousState)
	{
		base.OnEnter(enemy, previousState);
		// OnExit undoes the rushing flag, the warning and the chasing event.
		enemy.IsRushing = true;
		enemy.Warning(true);
		mEnterTime = Time.time;

		GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_ON);
	}

	public override void OnExit(Enemy enemy)
	{
		base.OnExit(enemy);
		enemy.IsRushing = false;
		enemy.Warning(false);

		GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_OFF);
	}

	public override AiStateEnum OnUpdate(Enemy enemy)
	{
		// Short delay of the enemy when the chasing is started
		// so warning effect would have more effect
		if (Time.time - mEnterTime < CHASING_PREPARATION_TIME)
		{
			return StateName;
		}

		enemy.Warning(false);

		if (enemy.IsTargetCaught())
		{
			GameManager.Instance.Pause();
			UIManager.Instance.ShowPanel("PanelCutScene", "AnchorTopRight");
			GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_LOSE);
			// The waiting state holds the enemy while the cut scene plays.
			return AiStateEnum.WAITING;
		}

		// Let the character to find a hiding place first
		Character target = GameManager.Instance.Character;
		if (target.IsHiding)
			return AiStateEnum.IDLE;

		if (enemy.IsMoving)
		{
			// Do nothing if the enemy-self is still moving
			return StateName;
		}

		if (!enemy.IsTargetVisible())
		{
			// Do a little bit far chasing when target is out of sight
			return AiStateEnum.LOST_TARGET;
		}
		else
		{
			Maze maze = GameManager.Instance.Maze;
			MovableDirection nextDir = PathFinder.AStar.FindNextStepNode(maze, enemy.CurrentNodeIndex, target.CurrentNodeIndex);

			// DIRECTION_COUNT means no next step was found, so the enemy holds its position and
			// tries again next update.
			if (nextDir == MovableDirection.DIRECTION_COUNT)
			{
				return StateName;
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
