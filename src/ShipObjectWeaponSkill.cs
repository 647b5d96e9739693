/*
 * Runs a weapon fired by a hero's skill rather than by its own timer. IsAttackReadyOK reports only
 * the one-shot flag, which SetSkillAttackOneshot sets while the ship's AI is running and ShotEnd
 * clears. ShowSkillAttackRange resolves a target, lets the ship fit it to the skill's range, hands
 * it to the assigned cannoneer hero, turns toward it and registers the ship with the skill camera.
 * Range checks use the flying distance from the weapon's fly data. SetRotationBeforeSkill and
 * BackRotationBeforeSkill save and restore the muzzle direction around a skill.
 */
using UnityEngine;

public class ShipObjectWeaponSkill : ShipObjectWeapon
{
	//発動したスキル所持者
	public CharaHero			m_active_skill_user;
	bool						m_skill_attack_oneshot;
	float						m_before_skill_roty;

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
	public void SetSkillAttackOneshot(CharaHero active_skill_user, bool flag)
	{
		// When IsNotAiStop is false the call is ignored, so both the skill user and the flag keep
		// their previous values.
		if (!m_ship_obj.IsNotAiStop()) { return; }

		m_active_skill_user = active_skill_user;
		m_skill_attack_oneshot = flag;
	}
	
	//射撃終了
	public override void ShotEnd()
	{
		//スキルの発動終了の判定は親の処理でアナライズに送っているため、ここでは一回こっきりのフラグをfalseに設定するだけにする
		m_skill_attack_oneshot = false;
	}
	//砲弾回転Y角度のターゲットを調べる（ターゲットの方向を向く）
	public override bool IsCannonRotYTarget()
	{
		CharaHero[] cannoneers = GetCannoneers();
		// Without cannoneers the weapon turns toward the target. With them, only the first one's
		// active skill is checked, and a skill that IsRotSkillOK accepts keeps the weapon from
		// turning to the target.
		if (cannoneers == null) { return (true); }
		CharaHero hero = cannoneers[0];

		//スキル発動データ
		AttackData attack_data = GetWeaponAttackData();
		ClHeroSkillData skill_data = hero.m_skill_controller.GetActiveSkill();
		if (CharaSkillController.IsRotSkillOK(skill_data, attack_data)) { return (false); }

		return (true);
	}
	//飛翔オブジェクト回転Y角度のターゲットを調べる（ターゲットの方向を向く）
	public override bool IsFlyObjectRotYTarget()
	{
		//スキル発動データ
		AttackData attack_data = GetWeaponAttackData();
		if (CharaSkillController.IsRotFlyObjectTarget(attack_data)){ return (true); }
		
		return (false);
	}

	/*
	 * スキル攻撃範囲の表示.
	 */
	public void ShowSkillAttackRange(ClHeroSkillData skill_data, SKILL_ATTACK_RANGE_TYPE skill_range_type, bool recalc, bool condition_ok)
	{
		//攻撃に関するターゲットの取得
		if ( m_wepn_data.attack != TARGET_GET_TYPE.NONE ) {

			//ターゲットが無ければ取得
			if ( !ExistTarget() ) { m_attack_target = null; }
			// A target that no longer exists is dropped first, so a fresh one is searched for
			// instead of being reused.
			if ( m_attack_target == null ) {
				m_attack_target = FindTarget();
			}
		}

		//ターゲット取得に使うデータを取得
		TargetGetData tgt_data = GetTargetGetData(false);

		//修正してあげて
		m_attack_target = m_ship_obj.CalcSkillAttackRange(skill_data, m_wepn_data.attack, skill_range_type, m_attack_target, tgt_data, recalc, condition_ok);

		//調整した対象を渡してあげて
		CharaHero assign_hero = m_ship_obj.GetAliveAssignHero();
		if(assign_hero!=null && assign_hero.IsCannoneer()){
			assign_hero.m_tgt_object_skill = m_attack_target;
			assign_hero.m_tgt_object_skill_last = assign_hero.m_tgt_object_skill;
		}

		//計算がコンディションに準拠するなら、自動で角度を変えてあげて
		if (!recalc && null != m_attack_target){ 
			SetTargetRotY(m_attack_target); 
		}

		//カメラに渡してあげて
		BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_ship_obj.gameObject);
	}

	/*
	 * 最後にスキル発動したターゲット.
	 */
	public BtlObject[] GetLastSkillTargetAll()
	{
		return( m_ship_obj.m_last_skill_targets );
	}

	protected override int GetWeaponRotationFrameTime()
	{
		return (0);
	}

	/*
	 * 必要な攻撃範囲内化.
	 */
	protected override bool IsInsideOfRange(BtlObject tgt_obj)
	{
		//飛翔の時は、飛翔の射程、通常の場合は、武器情報に入力されている射程で計算
		AttackData attack_data = GetWeaponAttackData();
		AttackFlyData fly_data;
		BtlObject.IsFlyAttack(out fly_data, attack_data);
		float attack_range = FlyObject.GetFlyingDistance(fly_data);

		return( BtlFunc.IsInsideOfRange( m_ship_obj.GetPosition(), tgt_obj.GetPosition(), 
											attack_range, m_wepn_data.search_range_in, 
											m_wepn_data.search_range_height, m_wepn_data.search_range_low, 
											m_wepn_data.attack_kaku, GetRotY() ) );
	}

	//攻撃レンジを取得
	public override float GetAttackRange()
	{
		AttackData attack_data = GetWeaponAttackData();
		AttackFlyData fly_data;
		BtlObject.IsFlyAttack(out fly_data, attack_data);

		// Attacks without fly data fall back to the base weapon range.
		if(fly_data==null){
			return base.GetAttackRange();
		}
		float attack_range = FlyObject.GetFlyingDistance(fly_data);

		return(attack_range);
	}

	//移動途中に攻撃するかどうか
	public override bool GetAtkDuringMoving()
	{
		return(true);
	}

	//船が移動中でも攻撃するか
	public override bool GetAtkMovingShip()
	{
		return(true);
	}
	//攻撃モーションが連続するか
	protected override bool IsAtkMotionCrossFade()
	{
        return false;
	}
	//スキル攻撃のモーションがTimeScaleの影響を受けないかのフラグが立っているかどうか
	public bool HasIgnoreTimeScaleMotion()
	{
		if (m_ship_obj.ShipMotion != null)
		{
			return m_ship_obj.ShipMotion.IsIgnoreTimeScaleMotion(m_wepn_data.atk_motion);
		}
		return false;
	}
	//TimeScaleの影響を受けないアニメーションの取得(ない場合はnull)
	public UnityEngine.Animation GetIgnoreTimeScaleMotion()
	{
		if (HasIgnoreTimeScaleMotion())
		{
			return m_ship_obj.ShipMotion.ShipAnimation;
		}
		return null;
	}
	//スキル発動直前の船の角度取得
	public void SetRotationBeforeSkill()
	{
		// Must run before BackRotationBeforeSkill; until then the stored angle is the float
		// default 0.
		this.m_before_skill_roty = m_ship_obj.GetMuzzleDirection();
	}
	//スキル発動直前の船の角度に戻す。
	public void BackRotationBeforeSkill()
	{
		m_ship_obj.ChangeMuzzleDirection(this.m_before_skill_roty);
	}
}
