/*
 * A command contract that adds an effect name to the ICommand members.
 */
namespace Drama
{
	public interface IEffectRequier : ICommand
	{
		string EffectName { get; }
	}
}
