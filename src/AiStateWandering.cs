using UnityEngine;

/// <summary>
/// Ai state wandering.
/// </summary>
public class AiStateWandering : AiState
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiStateWandering"/> class.
    /// </summary>
    /// <param name="stateName">State name.</param>
    public AiStateWandering(AiStateEnum stateName) : base(stateName)
    {
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    /// <returns>The next state name.</returns>
    /// <param name="enemy">Enemy.</param>
    public override AiStateEnum OnUpdate(Enemy enemy)
    {
        if (enemy.IsMoving)
        {
            return StateName;
        }

        // See gamer.
        if (enemy.IsTargetVisible())
        {
            return AiStateEnum.CHASING;
        }

        var mazeRef = GameManager.Instance.Maze;
        var wanderingDir = PathFinder.AStar.FindNextStepNode(mazeRef, enemy.CurrentNodeIndex, enemy.MovingTarget);
        if (wanderingDir == MovableDirection.DIRECTION_COUNT)
        {
            return AiStateEnum.IDLE;
        }

        if (wanderingDir == enemy.Direction)
        {
            enemy.MoveForward();
        }
        else if ((int)wanderingDir - (int)enemy.Direction == -1
            || (int)wanderingDir - (int)enemy.Direction == 3)
        {
            enemy.TurnLeft();
        }
        else
        {
            enemy.TurnRight();
        }
        return StateName;
    }
}
