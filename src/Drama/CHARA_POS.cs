/*
 * STAY is -2 and NONE is -1, which leaves LEFT at 0 and RIGHT at 1.
 */
namespace Drama
{
	public enum CHARA_POS
	{
		STAY = -2,
		NONE = -1,
		LEFT,
		RIGHT
	}
}
