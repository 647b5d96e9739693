/*
 * Per user level: required exp and caps for pvp cost, stamina and friends.
 */
using System;

[Serializable]
public class SvUserLevelData
{
	public int level_id;
	public int req_exp;
	public int pvp_cost_max;
	public int stamina_max;
	public int friend_max;
}
