/*
 * A talker contract that combines a character ID and state flags with calls that prepare, begin
 * and end talk for a command.
 */
namespace Drama
{
	public interface IDramaTalker
	{
		int CharacterID { get; }
		bool IsActive { get; }
		bool IsTalking { get; }
		bool IsReadyToTalk { get; }
		TalkBox TalkingBox { get; }
		void Init();
		void ReadyForTalk( ICommand cmd );
		void BeginTalk( ICommand cmd, DramaTextData text );
		void EndTalk();
	}
}
