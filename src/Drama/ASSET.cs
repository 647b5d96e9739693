/*
 * A flags enum in which each value after NONE takes its own bit, so asset kinds combine with
 * bitwise OR.
 */
using System;

namespace Drama
{
	[Flags]
	public enum ASSET
	{
		NONE = 0,
		BG = 1,
		BGM = 2,
		VOICE = 4,
		TEX_CHARA = 8,
		TEX_OBJ = 16,
		TEXT = 32,
		SE = 64,
		EFFECT = 128,
		CMD = 256
	}
}
