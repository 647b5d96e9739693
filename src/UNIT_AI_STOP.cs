/// <summary>
/// Four values: NONE is 0, ATTACK is 1, DEFENSE is 2 and ALL is 3.
/// </summary>
public enum UNIT_AI_STOP
{
	NONE,
	ATTACK,
	DEFENSE,
	ALL
}
