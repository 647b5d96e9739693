using System;

// 箱ガチャ
[Serializable]
public class SvGachaBox
{
    /// <summary>
    /// Remaining draws in the box.
    /// </summary>
    public int left_num; // 残り回数
	
	public string message; // メッセージ

	/// <summary>
	/// Sub boxes. A higher priority number ranks higher.
	/// </summary>
	public SvGachaBoxSub[] sub_boxes; // サブ箱

	public SvGachaBoxResetState reset_state; // リセット箱

	public string webview_url; // バナーアクションURL
}

// サブ箱
[Serializable]
public class SvGachaBoxSub
{
	public string name; // 箱の名前
    public int priority; // 優先度（数字の大きい方が高い）
}

// リセット箱
[Serializable]
public class SvGachaBoxResetState
{
	/// <summary>
	/// 0 means unusable and 1 means usable.
	/// </summary>
	public int enable; // 使用可能確認（0：使用不可　1：使用可）
	public int item_category; // アイテムカテゴリ
	public int item_id; // アイテムID
	public int item_num; // アイテム所有数
}
