using System;

// ギルドに所属しているメンバー
[Serializable]
public class SvGuildMember
{
	// ギルドのID
	public int guild_id;
	// ユーザーID
	public int user_id;
	// ヒーローID
	public int hero_id;
	// 船ID
	public int ship_id;
	// プレイヤー名
	public string user_name;
	// ユーザーレベル
	public int user_level;
	// ヒーローレベル
	public int hero_level;
	// 稀少度
	public int hero_rarity;
	// 目覚め状態
	public int hero_awakening_type;
	// 職業レベル
	public int hero_job_level;
	// 船レベル
	public int ship_level;
	// 累計ギルドポイント
	public long total_guild_point;
	// 今期のギルドポイント
	public long term_guild_point;
	// 本日のギルドポイント
	public long guild_point;
	// 装飾ポイント
	public int decoration_point;
	// ペリドットポイント
	public int peridot_point;
	// 旅路ポイント
	public int travel_point;
	// 装飾ランク
	public int decoration_rank;
	// ペリドットランク
	public int peridot_rank;
	// 旅路ランク
	public int travel_rank;
	// 表示したいメッセージ
	public string comment;
	// プレゼント受給状況
	public int present_status;
	/// <summary>
	/// Count of chat gains today.
	/// </summary>
	public int todays_chat_gain_num;
	// ロール変更の情報（0：まだ　1：変えられた　-1：いまいま）
	public int roll_status;
	// 最後の利用日時
	public long last_access_time;
	// ヒーローの強さ
	public int hero_power;

	// 船の強さ
	public int ship_power;
	// ギルドチェーンポイント
	public int guild_chain_point;
	// GvGスタミナ
	public int gvg_stamina;
	// GvGスタミナ
	public int gvg_stamina_max;
	// GvGデフェンスデッキ数
	public int gvg_defense_deck_count;
	// PvPリーグ情報
	public SvUserLeagueData pvp;
	// GAリーグ情報
	public SvUserLeagueData ga;
	// GvG新人フラグ
	public int is_gvg_rookie;
	// 模擬戦フラグ
	public int simu_bttl_flg;
}
