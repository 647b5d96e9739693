/*
 * Two values: EXIST is 0 and ABSENCE is 1, in declaration order.
 */
namespace Drama
{
	public enum CHARA_BRANCH
	{
		EXIST,
		ABSENCE
	}
}
