/// <summary>
/// An enum whose only member is SHIP_IDX, which has the value zero.
/// </summary>
public enum SHIP_SPAWN_IDX
{
	SHIP_IDX
}
