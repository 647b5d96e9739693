using UnityEngine;

/// <summary>
/// 編成エディットシーン ("edit") のルート. ここから始めた戦闘の開始データを持ち, 戦闘が終わるとこのシーンへ戻る.
/// </summary>
public class EditMain : SingletonBase<EditMain>
{
	// エディットから始めた戦闘の開始データ (BtlMain が読む)
	public static BtlStartData s_btl_start_data = null;

	/// <summary>
	/// 戦闘の終了: エディットシーンへ戻る (遷移中の2度目の呼び出しは SceneManager が捨てる).
	/// </summary>
	public void EndBattle()
	{
		SceneManager.ChangeScene("edit", SceneManager.Type.Object, false, false, true, true, true);
	}
}
