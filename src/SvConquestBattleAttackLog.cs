using System;

/// <summary>
/// One attack log entry. Its time field is a long.
/// </summary>
[Serializable]
public class SvConquestBattleAttackLog
{
	// ユーザーID
	public int user_id;

	// 名前
	public string user_name;

	// レベル
	public int user_level;

	// クランク内順位
	public int enemy_user_rank;

	// 戦闘勝利フラグ
	public int is_won;

	// クリア率
	public int clear_rate;

	// 落とした艦隊一覧
	public SvConquestBattleAttackLogEnemyBaseInfo[] enemy_base_info;

	// 戦闘時間
	public long time;
}
