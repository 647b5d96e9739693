/*
 * Per-hero float multipliers for attack, hp, cannon skill and cannon interval under one regulation
 * battle id.
 */
using System;

[Serializable]
public class SvRegulationBattleHeroEffect
{
	public int reg_btl_id;         // 大海戦用ヒーロー補正ID

	public int hero_id;            // ヒーローID

	public float rate_atk;         // 攻撃力補正率

	public float rate_hp;          // HP補正率

	public float rate_cnn_skill;   // 大砲スキル補正率

	public float rate_cnn_interval;    // 大砲間隔補正率
}
