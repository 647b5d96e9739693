using System;

// GvGメンバー
[Serializable]
public class SvGvgMember
{
	// ユーザーID
	public int user_id;
	// ギルドID
	public int guild_id;
	// プレイヤー名
	public string name;
	// 最大スタミナ
	public int stamina_max;
	// 現在スタミナ
	public int stamina_crnt;
	// ヒーロー
	public int hero_id;
	// ヒーローレベル
	public int hero_level;
	// ヒーローレア
	public int hero_rarity;
	// ヒーロー目覚め
	public int hero_awakening_type;
	// ヒーロー再就職値
	public int hero_job_level;
	/// <summary>
	/// Role status value, alongside stamina and point counts.
	/// </summary>
	public int roll_status;
	// 獲得ポイント
	public int get_point;
	// 己が撃破した正面側防衛艦隊数
	public int crush_count;
	// 己が撃破した裏側防衛艦隊数
	public int intercept_count;
	// GvG新人フラグ
	public int is_gvg_rookie;
}
