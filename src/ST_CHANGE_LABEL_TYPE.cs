/// <summary>
/// Label types numbered in declaration order from NONE at 0 to HEALED at 9.
/// </summary>
public enum ST_CHANGE_LABEL_TYPE
{
	NONE,
	ATTACK,
	SPEED,
	RANGE,
	GUARD,
	HOUGEKI_TEC,
	SOUTEN_TEC,
	HP,
	STAGE_BUFF_UP,
	HEALED
}
