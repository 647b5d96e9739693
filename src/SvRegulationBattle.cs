using System;
using UnityEngine;
using LitJson;

/// <summary>
/// One regulation battle. Its info period and battle period are stored as separate start and end
/// pairs.
/// </summary>
[Serializable]
public class SvRegulationBattle
{
	public int id;                       // 大海戦ID

	/// <summary>
	/// Null when the key is missing.
	/// </summary>
	public int[] condition_ids;          // 戦況ID配列

	public int battle_type;              // 戦闘タイプ（1:特別無人, 2:特別有人, 3:グランド無人, 4:グランド有人）

	public long start_tm_info;           // 期間開始日時（情報）

	public long end_tm_info;             // 期間終了日時（情報）

	public long start_tm_battle;         // 期間開始日時（戦闘）

	public long end_tm_battle;           // 期間終了日時（戦闘）

	public string infoUrl;               // 詳細表示用URL

	public int notice_flg;               // お知らせフラグ
}
