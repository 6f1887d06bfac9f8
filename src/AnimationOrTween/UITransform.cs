using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
	/// <summary>
	/// Trigger conditions used to determine when a tween should be activated.
	/// </summary>
	public enum Trigger
	{
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
	
	/// <summary>
	/// Direction that the tween will play in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle	= 0,
		Forward	= 1,
	}

	/// <summary>
	/// Conditions that must be met for the script to proceed with its operation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
	
	/// <summary>
	/// Condition that must be met by the tweens in order for the objects to get disabled.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
