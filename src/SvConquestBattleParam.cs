/*
 * User id, name and level sent as conquest battle parameters.
 */
using System;
using UnityEngine;

[Serializable]
public class SvConquestBattleParam
{	
	// プレイヤーID
	public int user_id;

	// 名前
	public string user_name;

	// レベル
	public int level;
}
