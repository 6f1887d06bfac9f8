/// <summary>
/// Base for one enemy behaviour: OnUpdate returns the state to run next, and returning StateName
/// keeps it.
/// </summary>
public abstract class AiState
{
	public AiStateEnum StateName;
	public Enemy Enemy;
	protected AiStateEnum mPreviousState;

	public abstract AiStateEnum OnUpdate(Enemy enemy);

	public AiState(AiStateEnum stateName)
	{
		StateName = stateName;
	}

	public virtual void OnEnter(Enemy enemy, AiStateEnum previousState)
	{
		mPreviousState = previousState;
	}

	public virtual void OnExit(Enemy enemy) { }
}
