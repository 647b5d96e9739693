using System;

/// <summary>
/// One defence log entry, listing the base ids that were destroyed.
/// </summary>
[Serializable]
public class SvConquestBattleDefenceLog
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

	// 落とされた基地ID
	public int[] destroyed_base_ids;

	// 戦闘時間
	public long time;
}
