/*
 * Three fade modes: IN is 0, OUT is 1 and OUT_IN is 2.
 */
namespace Drama
{
	public enum FADE
	{
		IN,
		OUT,
		OUT_IN
	}
}
