using UnityEngine;

public static class ResourceConsumeOption
{
	/// <summary>
	///	資材の支払が完了した後、資材プールから自動的に代金を差し引くかを指定する。 
	/// SyncによりResourceConsumeが管理せずに資材の管理を行うシーン向け
	/// </summary>
	public static bool s_auto_subtract = true;
	/// <summary>
	/// serverからのUserDataを消費するかどうか。
	/// SyncによりResourceConsumeが資材プールを処理しないシーンで使用する
	/// </summary>
	public static bool s_userdata_pool = false;
	/// <summary>
	///		資材の消費処理が終了したときにSEを再生するかどうか
	///		誰が消費をしたかが不明なシーンである場合 or 外部から制御をしたい場合のみfalseにして用いる
	/// </summary>
	public static bool s_play_se = true;

	/// <summary>
	/// CP消費の場合に確認ダイアログを出すインタフェース用。
	/// 知らずに石を消費すると面倒な事になるので、デフォルト値はtrue。
	/// 施設の修理など一連処理の確認でいると複数残る場合は抑制しても良い
	/// </summary>
	public static bool s_ask_use_cp = true;

	/// <summary>
	/// Called at the end of each consume sequence, so the flags set for one consume apply to that
	/// consume only.
	/// </summary>
	public static void Initialize()
	{
		s_ask_use_cp = true;
		s_userdata_pool = false;
		// The reset value of auto subtract is true, matching the field default used before the
		// first reset.
		s_auto_subtract = true;
		s_play_se = true;
	}
}
