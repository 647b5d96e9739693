/*
 * A command contract that adds one texture name to the ICommand members.
 */
namespace Drama
{
	public interface ITextureObjectRequier : ICommand
	{
		string TexName { get; }
	}
}
