// Stands in for the NGUI toolkit: the AnimationOrTween enums (moved here from src/AnimationOrTween/; Trigger added).
namespace AnimationOrTween
{
	/// <summary>
	/// The sign carries the direction: -1 is reverse, 1 is forward and 0 is toggle.
	/// DisableCondition uses the same sign convention.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	public enum Trigger
	{
		OnClick,
		OnActivate,
	}
}
