/*
 * Holds the GA data shapes: a round's seed and party, a round log with result, seed, start and end
 * frames and both parties, and attack and defence log entries that carry an array of round logs.
 * The two log entry types share every field except their id name and revenge_type, which only the
 * defence entry has.
 */
using System;

// ラウンド別のデータ構造
[Serializable]
public class SvGARoundData
{
	public int round;
	public int rand_seed;
	public SvShipAllData[] party;
}

/// ターン別のログ構造
[Serializable]
public class SvGARoundLogData
{
	public int round;
	public int result;
	public int rand_seed;
	public int start_frame;
	public int end_frame;
	// 攻撃
	public SvShipAllData[] attack_party;
	// 防衛
	public SvShipAllData[] defence_party;
}

/// 攻撃
[Serializable]
public class SvGABattleAttackLog
{
	/// <summary>
	/// Attack entries are keyed by this long id, defence entries by defence_log_id.
	/// </summary>
	public long attack_log_id;
	// 名前
	public string name;
	// ユーザーID
	public int user_id;
	public int level;
	// ランクポワント
	public int rank_point;
	public int is_succeed;
	public int gold;
	public int food;
	public int star;
	public int rank_point_changed;
	public int is_new;
	public int can_replay;
	public long battle_date;
	public SvGARoundLogData[] round_log_data;
}

/// 防衛
[Serializable]
public class SvGABattleDefenceLog
{
	public long defence_log_id;
	// 名前
	public string name;
	// ユーザーID
	public int user_id;
	public int level;
	// ランクポワント
	public int rank_point;
	public int is_succeed;
	public int gold;
	public int food;
	public int star;
	public int rank_point_changed;
	public int is_new;
	public int can_replay;
	public long battle_date;
	public SvGARoundLogData[] round_log_data;

	public int revenge_type;
}
