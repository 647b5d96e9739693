/*
 * A flags enum whose NORMAL and RENTAL values use separate bits, 2 and 4, so the two can combine.
 */
using System;

namespace Drama
{
	[Flags]
	public enum EXT_CMD_STATE
	{
		NONE = 0,
		NORMAL = 2,
		RENTAL = 4
	}
}
