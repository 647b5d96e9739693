/*
 * A command contract that adds a background name to the ICommand members.
 */
namespace Drama
{
	public interface IBgRequier : ICommand
	{
		string BgName { get; }
	}
}
