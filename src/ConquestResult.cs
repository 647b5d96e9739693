using System;

// 占拠戦リザルトレスポンスデータ
[Serializable]
public class ConquestResult
{
	// 自分ブロック内順位（これを超えて順位変動しなくても、公開順位は変動する可能性がある）
	public int my_rank_before;
	
	// 自分クランク内順位
	public int my_rank;

	// 自分順位点数
	public long my_rank_point;
	
	// 更新順位点数
	public long my_rank_point_before;
	
	// 相手クランク内順位
	public int opponent_rank;
	
	// 相手順位点数
	public long opponent_rank_point_before;
	
	// 更新相手順位点数
	public long opponent_rank_point;
	
	// 公開状態
	public int open_state;
	
	// クリア率（攻撃のクリア率のみ表示かつ 100％ は表示しない）
	public int clear_rate;
}
