/*
 * Exposes three names, for the story, the chapter and the command text, without extending
 * ICommand.
 */
namespace Drama
{
	public interface ICommandTextRequier
	{
		string StoryName { get; }
		string ChapterName { get; }
		string CommandTextName { get; }
	}
}
