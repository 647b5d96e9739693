using System;

// 結果画面用データ
[Serializable]
public class SvGAResultData
{
	// 敗者側の以前のランクポイント
	public int opponent_rank_point_before;

	// 敗者側の以降のランクポイント
	public int opponent_rank_point;

	// 敗者側のランク
	public int opponent_rank;

	// 獲得したペリドットポイント
	public int my_peridot_point;

	// 以前のペリドットポイント
	public int my_peridot_point_before;

	// 以前のランク
	public int my_rank_before;

	// ランク
	public int my_rank;

	// 以前のランクポイント
	public int my_rank_point_before;

	// 以降のランクポイント
	public int my_rank_point;

	// 公開状態
	public int open_state;
}
