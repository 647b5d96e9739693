/*
 * Extends ICommand with three boolean flags and an array of pre-execute commands.
 */
namespace Drama
{
	public interface IExtCommand : ICommand
	{
		bool IsExexutable { get; }
		bool IsBeginFromHere { get; }
		bool IsContinuerable { get; }
		ICommand[] PreExecuteCommands { get; }
	}
}
