/*
 * A command contract that adds a voice ID to the ICommand members.
 */
namespace Drama
{
	public interface IVoiceRequier : ICommand
	{
		int IdVoice { get; }
	}
}
