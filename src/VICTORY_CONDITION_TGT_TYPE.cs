/// <summary>
/// NONE is -1, so SHIP through SHIP_OBJECT run from 0 to 3.
/// </summary>
public enum VICTORY_CONDITION_TGT_TYPE
{
	NONE = -1,
	SHIP,
	CHARA,
	CHARA_ALL,
	SHIP_OBJECT
}
