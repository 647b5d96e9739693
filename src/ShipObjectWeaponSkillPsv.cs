/*
 * A skill weapon that fires only when its one-shot flag is set. SetSkillAttackOneshot sets the
 * flag with no AI check and no user tracking, and ShotEnd clears it, so each set allows one shot.
 */
using UnityEngine;

public class ShipObjectWeaponSkillPsv : ShipObjectWeapon
{
	bool						m_skill_attack_oneshot;
	
	/*
	 * 初期化.
	 */
	public override void Init(int ship_idx)
	{
		base.Init(ship_idx);

		m_skill_attack_oneshot = false;
	}

	//攻撃開始OKか
	public override bool IsAttackReadyOK()
	{
		return (m_skill_attack_oneshot);
	}

	//スキル攻撃の一回だけのタイミングを都合のいいタイミングでセットする
	public void SetSkillAttackOneshot(bool flag)
	{
		m_skill_attack_oneshot = flag;
	}
	
	//射撃終了
	public override void ShotEnd()
	{
		SetSkillAttackOneshot(false);
	}
	//飛翔オブジェクト回転Y角度のターゲットを調べる（ターゲットの方向を向く）
	public override bool IsFlyObjectRotYTarget()
	{
		//スキル発動データ
		AttackData attack_data = GetWeaponAttackData();
		if (CharaSkillController.IsRotFlyObjectTarget(attack_data)){ return (true); }
		
		return (false);
	}
}
