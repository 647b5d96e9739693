/*
 * Six talker values, numbered 0 to 5, where the last one, None, is 5.
 */
namespace Drama
{
	public enum TALKER
	{
		LEFT,
		RIGHT,
		NARRATION,
		TEXT_BOX,
		OUTSIDE,
		None
	}
}
