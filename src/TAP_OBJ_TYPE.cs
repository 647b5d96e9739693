/// <summary>
/// Four tap target values, numbered 0 to 3 in declaration order.
/// </summary>
public enum TAP_OBJ_TYPE
{
	SHIP,
	CHARA,
	OBJECT,
	SHIP_OBJECT
}
