/*
 * A command contract that adds an array of texture names to the ICommand members.
 */
namespace Drama
{
	public interface ITexturesRequier : ICommand
	{
		string[] TexNames { get; }
	}
}
