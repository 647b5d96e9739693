using System;

// 占拠戦用ヒーロー補正マスタ
[Serializable]
public class SvConquestBattleHeroEffect
{
	// ターム ID
	public int term_id;         

	// ヒーローID
	public int hero_id;        

	// 攻撃力補正率
	public float rate_atk;        

	// HP補正率
	public float rate_hp;      

	// 大砲スキル補正率
	public float rate_cnn_skill;   

	// 大砲間隔補正率
	public float rate_cnn_interval;    
}
