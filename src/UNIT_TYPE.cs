/// <summary>
/// NONE is -1, so SWORD is 0 and MAX is 12, the count of real roles.
/// </summary>
public enum UNIT_TYPE
{
	NONE = -1,
	SWORD,
	GUNNER,
	GIANT,
	THIEF,
	FLY,
	CASTER,
	HEALER,
	KNIGHT,
	SHIELD,
	CANNONEER,
	SUPPORT,
	BOXER,
	MAX
}

/// <summary>
/// Ids of entries in BaseData.unitTypeList that the code names.
/// </summary>
public enum UNIT_TYPE_ID
{
	RED_CANNONEER = 13,
}
