using System;

// 占拠戦使用効果設定基底情報マスタ
[Serializable]
public class SvConquestTermUseEffectBase
{
	// ターム ID
	public int term_id;                       

	// 基地ID
	public int base_id;                      

	// エフェクトグループID
	public int effect_group_id;               
}
