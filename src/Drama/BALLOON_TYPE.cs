/*
 * Three BALLOON_TYPE values, numbered 0 to 2 in declaration order.
 */
namespace Drama
{
	public enum BALLOON_TYPE
	{
		NORMAL,
		SHOCK,
		THINK
	}
}
