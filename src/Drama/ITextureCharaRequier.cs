/*
 * A command contract that adds a character ID to the ICommand members.
 */
namespace Drama
{
	public interface ITextureCharaRequier : ICommand
	{
		int IdCharacter { get; }
	}
}
