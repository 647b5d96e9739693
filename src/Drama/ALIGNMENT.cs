/*
 * Alignment values: NONE is -1, so TOP through RIGHT run from 0 to 4.
 */
namespace Drama
{
	public enum ALIGNMENT
	{
		NONE = -1,
		TOP,
		CENTER,
		BOTTOM,
		LEFT,
		RIGHT
	}
}
