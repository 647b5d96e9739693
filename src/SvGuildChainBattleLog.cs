using System;

// ギルドチェーンのバトルログ
[Serializable]
public class SvGuildChainBattleLog
{
	// チェーンバトルログID
	public long attack_log_id;
	// ラウンド
	public int round;
	// 名前
	public string name;
	// ユーザーID
	public int user_id;
	// レベル
	public int level;
	/// <summary>
	/// Chain battle log fields: rank point, hero, and date.
	/// </summary>
	public int rank_point;
	// 成功したかどうか
	public int is_succeed;
	public int hero_id;
	// レアリティ
	public int hero_rarity;
	// ヒーローレベル
	public int hero_level;
	// 再就職推移階層レベル
	public int hero_job_level;
	// 目覚め状態
	public int hero_awakening;
	// おそらく新規フラグ
	public int is_new;
	public long battle_date;
	// パーティー
	public SvShipAllData[] party;
	// 敵情報
	public SvShipAllData[] enemy;
}
