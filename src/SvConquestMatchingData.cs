using System;

// 占拠戦マッチングレスポンスデータ
[Serializable]
public class SvConquestMatchingData
{
	// 相手ユーザーID
	public long opponent_user_id;      

	// 相手名
	public string opponent_user_name; 

	// 相手レベル
	public int opponent_user_level;     

	// 相手のヒーローID(ユーザーアイコン表示用)
	public int opponent_user_hero_id; 

	// 相手ランク
	public int opponent_user_rank; 

	// 相手の称号
	public SvHonorInfo honor_info;

	// 戦闘力
	public int fighting_power;

	// ヒーローアイコン
	public SvConquestHeroIcon hero_leader;
}
