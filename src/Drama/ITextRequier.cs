/*
 * A command contract that adds a drama text name to the ICommand members.
 */
namespace Drama
{
	public interface ITextRequier : ICommand
	{
		string DramaTextName { get; }
	}
}
