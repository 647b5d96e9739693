/*
 * Enums for ship equip slot conditions and slot states.
 */
using UnityEngine;

public enum SHIP_EQUIP_CONDITION_TYPE
{
	NONE = 0,
	LV = 1,
	EQUIP_ID = 2,
	MAX = 3,
}

public enum SHIP_EQUIP_STATE_TYPE
{
	NOT_OPEN_SLOT = -1,
	NONE = 0,
}
