/*
 * Holds a single value, SHAKE, which is numbered 0.
 */
namespace Drama
{
	public enum SCREEN_MOVEMENT
	{
		SHAKE
	}
}
