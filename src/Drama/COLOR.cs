/*
 * Each value holds a 24-bit RGB integer with one byte per channel; for example, RED is 0xFF0000.
 */
namespace Drama
{
	public enum COLOR
	{
		WHITE = 0xFFFFFF,
		BLACK = 0x000000,
		RED = 0xFF0000
	}
}
