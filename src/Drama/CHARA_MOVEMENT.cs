/*
 * Movement values: NONE is -1, which puts APPEAR through FALL at 0 to 4.
 */
namespace Drama
{
	public enum CHARA_MOVEMENT
	{
		NONE = -1,
		APPEAR,
		SHAKE,
		LEAVE,
		JUMP,
		FALL
	}
}
