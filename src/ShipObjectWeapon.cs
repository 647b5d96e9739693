/*
 * A ship-mounted weapon that counts down a wait each battle frame, then finds or keeps a target,
 * turns its muzzle and fires either fly objects or a direct hit. Load reads the weapon data for
 * m_weapon_id and builds the attack sets, so SetWeaponID must come before Load and Load before
 * Init. Init resets the timers and calls SetupAttackShot, which picks three delegates (aim angle,
 * target find, attack) from the active set. Exec runs ExecAttack, which hands a shot callback to
 * WeaponRotation.Ready, and then advances the rotation that later fires that callback. Heroes
 * assigned to the owning ship act as cannoneers: they shorten the wait, play a motion just before
 * the shot and can queue passive shots that replace the normal attack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShipObjectWeapon : ShipObjectComponent
{
    /// <summary>
    /// Seconds before a shot at which the cannoneer motion may start. Init subtracts the muzzle
    /// rotation time, so with a 0.25 s rotation the motion starts once m_attack_timer drops below
    /// 0.5 s.
    /// </summary>
    private const float CANNONEER_MOT_TIME_BASE = 0.75f;
    /// <summary>
    /// Frames to wait before searching again after a search found no usable target.
    /// AttackShot_FindTarget converts it to seconds.
    /// </summary>
    private const int FIND_INTERVAL_FRAME = 30;

    /// <summary>
    /// Slot 0 holds the base attack and slots 1 to 3 hold the condition attacks, which
    /// SetWeaponCondition picks by the cannoneer's job level.
    /// </summary>
    private const int WEAPON_ATTACK_SET_MAX = 4;//攻撃設定個数.
    
	/// <summary>
	/// Set from a global counter on each AttackShot and passed to every fly object spawned by that
	/// volley, so the whole volley shares one value.
	/// </summary>
	private int m_motion_uniq = -1;//攻撃動作毎のユニーク値.
	[SerializeField]
	private int m_tm_idx;//ターゲットマーク番号.
	[SerializeField]
	private BtlObject m_old_tgt_obj = null;//以前のターゲットオブジェクト.(ターゲットマーク管理用)
	[SerializeField]
	private bool m_cannoneer_mot_flag = false;//キャノネアモーション予約フラグ.

	/*モンスター武器*/
	public int m_weapon_id;//武器ID.
    	
	/// <summary>
	/// Filled by Load. Nearly every other method reads it, so it must be loaded before Init or Exec
	/// run.
	/// </summary>
	public ShipObjectWeaponData m_wepn_data = null;//武器データ.
	/// <summary>
	/// A slot stays null when its attack ID in the weapon data is 0.
	/// </summary>
	public WeaponAttackSet[] m_weapon_atk_set;//攻撃設定.

	//---------------------------------------------
	//フラグ
	//---------------------------------------------
	public BtlObject m_attack_target = null;	//ターゲット.
	/// <summary>
	/// Seconds left before the next shot. IsAttackReadyOK counts it down, scaled by the ship's
	/// attack speed rate, and SetAttacked or a passive shot refills it from GetAttackTime.
	/// </summary>
	public float m_attack_timer;	//攻撃ウェイト時間.
	
	/// <summary>
	/// Actions added by AddPassiveShot. m_passive_shot_idx selects which of them ExecAttack fires.
	/// </summary>
	public List<Action> m_eventPassiveShot;
	/// <summary>
	/// Filled by the cannoneers' skill controller in CalcCannoneerMotion and cleared by ExecAttack
	/// after the listed actions fire.
	/// </summary>
	public List<int> m_passive_shot_idx;//処理するパッシブショットイベントのインデックス.

	/// <summary>
	/// Reset to -1 before each fly volley. SetFirstFlyIdx then keeps only the first index returned
	/// by the fly manager.
	/// </summary>
	public int m_first_fly_idx;//最初に飛ばしたフライインデックス.
	
	/// <summary>
	/// Holds the pending shot and turns the muzzle over GetWeaponRotationFrameTime frames through
	/// ChangeMuzzleDirection.
	/// </summary>
	protected WeaponRotation m_weapon_rotaion = null;//武器回転管理.

    /// <summary>
    /// One shared instance that GetTargetGetData refills and returns. SetFlyObject and CalcFlyRotY
    /// edit the returned object, and those edits last until the next GetTargetGetData call
    /// overwrites them.
    /// </summary>
    private TargetGetData m_last_tgt_get_data = null;//最後に利用したターゲット取得情報.

    /// <summary>
    /// Threshold for m_attack_timer, in seconds, below which the cannoneer motion may start. It is
    /// derived in Init.
    /// </summary>
    private float m_cannoer_motion_time = 0f;//キャノネアの砲撃モーション開始時間.
    /// <summary>
    /// While above zero, AttackShot_FindTarget only counts it down and skips the search.
    /// </summary>
    private float m_find_timer = 0f;

	/**
	 * 武器ID設定.
	 */
	public void SetWeaponID(int weapon_id)
	{
		// Load looks up the weapon data by this ID, so the ID must be set before Load.
		m_weapon_id = weapon_id;
	}
    
	// Use this for initialization
	public override void Load()
	{
		base.Load();

		// The passive shot lists are created here, so AddPassiveShot and ExecAttack need Load to
		// have run.
		m_eventPassiveShot = new List<Action>();
		m_passive_shot_idx = new List<int>();

		m_last_tgt_get_data = new TargetGetData();
		
		// An ID of zero or less hits the debug break, and the table lookup below is still
		// attempted.
		if(m_weapon_id <= 0)
		{
			BtlFunc.DEBUG_BREAK();
		}
		m_wepn_data = DataTableManager.GetData<ShipObjectWeaponData>(m_weapon_id);

		// Each slot becomes null or a new set, depending on whether its attack ID is 0.
		m_weapon_atk_set = new WeaponAttackSet[WEAPON_ATTACK_SET_MAX];
		InitAttackData(out m_weapon_atk_set[0],m_wepn_data.attack);
		InitAttackData(out m_weapon_atk_set[1],m_wepn_data.condition_attack1);
		InitAttackData(out m_weapon_atk_set[2],m_wepn_data.condition_attack2);
		InitAttackData(out m_weapon_atk_set[3],m_wepn_data.condition_attack3);

		// The rotation calls ChangeMuzzleDirection while it turns, and it takes 0 frames for
		// body-turn objects.
		m_weapon_rotaion = new WeaponRotation(ChangeMuzzleDirection, GetWeaponRotationFrameTime());
	}

	public WeaponAttackSet GetWeaponAttackSet()
	{
		// Returns the set chosen by m_weapon_atk_set_idx. SetWeaponAttackSet only points the index
		// at a non-null slot or at slot 0.
		return m_weapon_atk_set[m_weapon_atk_set_idx];
	}

	private void InitAttackData(out WeaponAttackSet weapon_atk_set, int attack_id)
	{
		// An attack ID of 0 leaves the slot null, so later code must read the slot through the
		// index that SetWeaponAttackSet keeps.
		weapon_atk_set = null;
		if(attack_id == 0)
		{
			return;
		}

		weapon_atk_set = new WeaponAttackSet();
		weapon_atk_set.atk_data = DataTableManager.GetData<AttackData>(attack_id);
		// Fly attacks are registered with the battle's fly manager under this player index, but
		// only when a battle main exists.
		weapon_atk_set.fly_atk = IsFlyAttack(weapon_atk_set.atk_data);
		if(weapon_atk_set.fly_atk && BtlMain.GetBtlMain() != null)
		{
			BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(weapon_atk_set.atk_data,m_pl_idx);
		}
	}

	public override void Init(int ship_idx)
	{
		// The first shot comes one second after Init, minus the per-frame speed scaling.
		m_attack_timer = 1.0f;
		m_find_timer = 0f;
		m_attack_target = null;
		m_tm_idx = -1;
		m_old_tgt_obj = null;
		m_cannoneer_mot_flag = false;
		// Lets AttackShot_DirectAttack play its motion, effect and SE on the first shot.
		m_atk_mot_flg = true;//攻撃動作フラグ.

		m_weapon_atk_set_idx = 0;

		// Takes a fresh attack unique value for the ship object, so hits from an earlier life are
		// not counted as the same attack.
		m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		hero_cannon_atk_spd_coefficient = BaseDataManager.GetDefineData(DefineDataType.HERO_CANNON_ATK_SPD_COEFFICIENT);

		// The motion threshold is the base time minus the rotation time. A 15-frame rotation that
		// lasts 0.25 s at the data frame rate gives 0.5 s.
		m_cannoer_motion_time = CANNONEER_MOT_TIME_BASE - BtlFunc.ChangeFrame2Sec(GetWeaponRotationFrameTime(), BtlDef.EXCEL_FRAME_RATE);

		// The rotation is reset before SetupAttackShot builds the delegates for set 0, so no shot
		// from before Init is left pending.
		m_weapon_rotaion.Init();

        //攻撃準備.
        SetupAttackShot();
	}

	// Update is called once per frame
	public override void Exec()
	{
		// Only BATTLE mode runs the weapon. Any other mode leaves every timer frozen.
		BATTLE_MODE btl_mode = BtlMain.GetBtlMain().m_mode;
		if(btl_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}

		if(!m_ship_obj.IsNotAiStop())
		{//止まっていない.
			return;
		}

		// The attack runs before the rotation, so a shot queued this frame starts turning in the
		// same frame.
		BtlFunc.PROFILE_START("SHIP OBJECT WEAPON ATTACK",BtlFunc.PROFILE_LV_DETAIL);
		
		//攻撃処理.
		ExecAttack();

		//武器の回転処理.
		ExecWeaponRotation();
		
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
	}

    //固有オブジェクトの消去.
	public override void ObjectDestroy()
	{
		// Only clears the mark sprite. The old target's mark count is left unchanged here.
		if(m_tm_idx != -1)
		{//ターゲットマーク消す.
			BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
			m_tm_idx = -1;
		}

		StopEffect();
	}

    //ターゲットが存在するかどうか.
    public override bool ExistTarget()
    {
        // A target counts only while it is alive. If the weapon cannot hit moving ships and the
        // target sits on a ship that is moving, it counts as absent, which makes
        // AttackShot_FindTarget search again. A target with ship index -1 skips that check.
        if (m_attack_target != null && m_attack_target.IsLive())
        {
			if(!GetAtkMovingShip())
			{
				if(m_attack_target.m_ship_pl_idx > -1 && m_attack_target.m_ship_idx > -1)
				{
					Ship atk_target_ship = BtlMain.GetBtlMain().GetShip(m_attack_target.m_ship_pl_idx,m_attack_target.m_ship_idx);
					if(atk_target_ship.IsMove())
					{
						return false;
					}
				}
			}

            return true;
        }
        return false;
    }

	/**
	  * ターゲットタイプ取得.
	  */
	private BTL_TGT_TYPE GetTargetType()
	{
		BTL_TGT_TYPE tgt_type;

		// A forced target type set on the ship object, for example by a status change, overrides
		// the weapon data.
		if (m_ship_obj.m_force_tgt_type == BTL_TGT_TYPE.NONE)
		{
            tgt_type = m_wepn_data.tgt_type;
		}
		else
		{
			tgt_type = m_ship_obj.m_force_tgt_type;
		}

		return tgt_type;
	}

    /**
     * ターゲット取得情報取得.
     */
    public TargetGetData GetTargetGetData(bool use_fly_data_range = false)
    {
        // Every field is rewritten on each call, so edits left by a previous caller do not carry
        // over.
        m_last_tgt_get_data.atk_type = m_ship_obj.GetAttackType();
        m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
        m_last_tgt_get_data.search_type = m_wepn_data.search_type;
        m_last_tgt_get_data.tgt_type = GetTargetType();
        m_last_tgt_get_data.tgt_any = m_wepn_data.tgt_any;
        m_last_tgt_get_data.find_type = m_wepn_data.find_type;
        m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
		// The outer range is the data range scaled by the ship object's range rate.
		m_last_tgt_get_data.search_range_out = GetAttackRange();
        m_last_tgt_get_data.search_range_in = m_wepn_data.search_range_in;
        m_last_tgt_get_data.search_h_max = m_wepn_data.search_range_height;
        m_last_tgt_get_data.search_h_min = m_wepn_data.search_range_low;
        m_last_tgt_get_data.deg = (float)m_wepn_data.attack_kaku;
        m_last_tgt_get_data.my_rot_y = GetRotY();
        m_last_tgt_get_data.all_rot_y = false;

        WeaponAttackSet atk_set = GetWeaponAttackSet();
        // For fly attacks, each fly slot's range comes from GetFlyRange, starting from
        // GetAttackRange, and the largest wins. For example, slots giving 10 and 14 set the outer
        // range to 14. Heights are written back on each pass, so a later slot starts from the
        // heights the earlier slot produced.
        if(use_fly_data_range && atk_set.fly_atk)
        {//フライデータ側の範囲を利用する
            float atk_range_max = 0f;
            for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
            {
                AttackData attack_data = GetWeaponAttackData();
                if (attack_data == null)
                {
                    continue;
                }

                if (attack_data.fly[i] != 0)
                {//フライ系.
                    AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
        			float atk_range = GetAttackRange();
        			float atk_range_h_min = m_last_tgt_get_data.search_h_min;
        			float atk_range_h_max = m_last_tgt_get_data.search_h_max;

                    BtlObject.GetFlyRange(ref atk_range, ref atk_range_h_min, ref atk_range_h_max, fly_data);

                    if(atk_range > atk_range_max)
                    {
                        atk_range_max = atk_range;        
                    }

                    m_last_tgt_get_data.search_h_min = atk_range_h_min;
                    m_last_tgt_get_data.search_h_max = atk_range_h_max;
                }
            }
            // The fly-derived maximum replaces the scaled weapon range from above.
            m_last_tgt_get_data.search_range_out = atk_range_max;
        }

        return m_last_tgt_get_data;
    }

    /**
	  * ターゲット検索.
	  */
	public override BtlObject FindTarget()
	{
		Vector3 my_pos = m_ship_obj.GetPosition();

		// Picks the player index to search from the target type, for example the enemy or own
		// side.
		int find_pl_idx = BtlFunc.GetFindTargetPlayerIdx(m_pl_idx, GetTargetType());
        TargetGetData tgd = GetTargetGetData(true);

		return BtlTargetSearch.GetDistAngleBtlObject(find_pl_idx, m_ship_obj, my_pos, tgd);
	}

	/**
	 * 攻撃範囲表示.
	 */
	public void ShowAttackRange()
	{
		// Only weapons that search for targets show a circle. Its outer radius is the fly-adjusted
		// range from GetTargetGetData.
		if(m_wepn_data.use_find_tgt)
		{//攻撃範囲を表示する.
            TargetGetData tgd = GetTargetGetData(true);

            float range = tgd.search_range_out;
			AttackRangePool.ShowAttackRangeCircle(m_ship_obj.m_ship_idx,gameObject.transform.position,range,m_wepn_data.search_range_in);
		}
	}

	/**
	 * 攻撃猶予時間取得.
	 */
	public float GetAttackTime()
	{
		// Only the first cannoneer counts. Example: attack_frame 60 with an added speed of 0.5
		// gives a rate of 1/1.5, which is 40 frames. The result is then converted to seconds.
		float atk_time_rate = 1.0f;

		CharaHero[] cannoneers = GetCannoneers();
		if(cannoneers != null)
		{
			CharaHero chara = cannoneers[0];
			if(chara.IsLive())
			{
				// The added speed is the hero's ship attack speed times its rate, the sim
				// conversion rate and the coefficient read in Init.
				float add_atk_spd_rati = chara.m_param.ship_atk_speed * chara.GetShipAttackSpeedRate() * BtlDef.SIM_PARAM_CHANGE_RATE * hero_cannon_atk_spd_coefficient;
				float chara_atk_time_rate = 1.0f / (1.0f+add_atk_spd_rati);

				atk_time_rate *= chara_atk_time_rate;
			}
		}

		float atk_time_f = (float)m_wepn_data.attack_frame * atk_time_rate;
		// The frame count never goes below 3. It is then cut to an int before conversion, so 40.9
		// becomes 40 frames.
		if(atk_time_f < 3.0f)
		{//既定値よりも小さくならないように.
			atk_time_f = 3.0f;
		}

		//フレーム時間を秒時間にしておく.
		float atk_time = BtlFunc.ChangeFrame2Sec((int)atk_time_f,BtlDef.EXCEL_FRAME_RATE);

		return atk_time;
	}
	public virtual float GetAttackRange()
	{
		// Subclasses may override this. The base version scales the data's outer range by the ship
		// object's range rate.
		float range_rate = m_ship_obj.GetAttackRangeRate();
		float atk_range = m_wepn_data.search_range_out * range_rate;
		return atk_range;
	}

    /// <summary>
    /// If true, the aim angle points at the target. If false, it keeps the current muzzle
    /// direction.
    /// </summary>
    public virtual bool IsCannonRotYTarget()
    {
        return true;
    }
	
	/// <summary>
	/// If true, each fly object is re-aimed at its own target in SetFlyObject.
	/// </summary>
	public virtual bool IsFlyObjectRotYTarget()
	{
		return false;
	}
	
    public void AttackShot()
	{
		// While the muzzle is still turning, no new shot is prepared. The shot already queued
		// fires when the turn ends.
		if(m_weapon_rotaion.IsUsing())
		{//回転中につき中止
			return;
		}
        
        //攻撃間のモーション設定.
        if(!GetAtkDuringMoving() && m_ship_obj.m_owner.IsMove())
        {//行動中は飛ばない.
            return;
        }

		//モーションIDを更新.
		m_motion_uniq = BtlFunc.GetIncreaseAttackMotionUniq();

		// The find delegate runs first, so the attack delegate sees the target chosen this frame.
		m_AttackShot_Find();
		m_AttackShot_Attack();

	}
	
	/**
	 * モーション上でのタイマー取得.
	 */
	public virtual float GetMotionTimer()
	{
		// Returns 0 when the ship object has no motion component.
		if(m_ship_obj.ShipMotion)
		{
			return m_ship_obj.ShipMotion.GetMotionTimer();
		}
		return 0f;
	}

	/**
	 * 攻撃した時のセット.
	 */
	public virtual void SetAttacked(float atk_rot_y)
	{
		// Shakes the ship and pushes it opposite the shot direction (180 degrees plus the shot
		// angle). It then refills the wait and allows the next cannoneer motion.
		Ship sp = m_ship_obj.getShipObject();
		sp.SetVeloShakePosPow(m_ship_obj.GetPosition(),m_wepn_data.yure);
		sp.SetOsiPow(180.0f+atk_rot_y,m_wepn_data.osi);

		m_attack_timer = GetAttackTime();

		m_cannoneer_mot_flag = false;
	}

	/**
	 * 攻撃モーション.
	 */
	public virtual void SetAttackMotion()
	{
		// An empty motion name plays nothing. If the motion component lacks the motion, it falls
		// back to PlayAnimation with the same name.
		if(string.IsNullOrEmpty(m_wepn_data.atk_motion))
		{
			return;
		}
		if(m_ship_obj.ShipMotion && m_ship_obj.ShipMotion.HasMotion(m_wepn_data.atk_motion))
		{
			m_ship_obj.ShipMotion.PlayMotion(m_wepn_data.atk_motion,IsAtkMotionCrossFade());
		}
		else
		{
			m_ship_obj.PlayAnimation(m_wepn_data.atk_motion);
		}
	}
	
	/**
	 * 攻撃処理.
	 */
	public virtual void ExecAttack()
	{
		// Nothing fires without attack data or before the wait has run out.
		AttackData attack_data = GetWeaponAttackData();
		if(attack_data != null)
		{
			if(IsAttackReadyOK())
			{
				// Queued passive shots replace the normal attack this frame. An index outside the
				// list or pointing at a null action is skipped, and each action that runs refills
				// the wait.
				if(m_passive_shot_idx.Count > 0)
				{	//パッシブスキルからの攻撃.		

					//攻撃コール.
					for(int i = 0;i < m_passive_shot_idx.Count;++i)
					{
						int psv_idx = m_passive_shot_idx[i];
				        if(m_eventPassiveShot.Count > psv_idx && m_eventPassiveShot[psv_idx] != null)
				        {
				        	m_eventPassiveShot[psv_idx]();

							m_attack_timer = GetAttackTime();						
						}
					}

					//使用したものは全部消しておく.
					m_passive_shot_idx.Clear();
				}
				else
				{
			    	// ShotEnd is a hook that subclasses can override. The base version does
			    	// nothing.
			    	AttackShot();

					ShotEnd();
				}
			}
		}
	}

	/**
	 * 武器回転処理.
	 */
	protected virtual void ExecWeaponRotation()
	{
		m_weapon_rotaion.Exec();
	}

	/**
	 * 武器回転フレーム時間.
	 */
	protected virtual int GetWeaponRotationFrameTime()
	{
		// Body-turn objects already face the ship's direction, so they skip the rotation delay.
		// Every other turn type takes 15 frames.
		if(m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.SHIP_BODY)
		{
			return 0;//ボディの場合は即親と一致しているはずなので回転なし.
		}
		return 15;
	}

	/**
	 * 回転方向変更イベント.
	 */
	protected void ChangeMuzzleDirection(float rot_y)
	{
		m_ship_obj.ChangeMuzzleDirection(rot_y);
	}

	/**
	 * Y軸回転取得.
	 */
	protected float GetRotY()
	{
		float rot_y = 0.0f;
	
		// ALL uses this object's own yaw and HEAD uses the head model's yaw. Any other type, or a
		// missing head, yields 0.
		switch(m_ship_obj_data.ship_obj_turn_type)
		{
		case SHIP_OBJ_TURN_TYPE.ALL:	rot_y = this.transform.rotation.eulerAngles.y;				break;
		case SHIP_OBJ_TURN_TYPE.HEAD:	if(m_ship_obj.m_model_base_head != null)
											{	rot_y = m_ship_obj.m_model_base_head.transform.rotation.eulerAngles.y;	}
										break;
		}

		return rot_y;
	}

	/**
	 * 飛ぶ攻撃かどうかチェック.
	 */
	private bool IsFlyAttack(AttackData attack_data)
	{
		// Any nonzero fly ID among the slots makes the attack a fly attack.
		for(int i = 0;i < BtlDef.ATTACK_FLY_ONE_MAX;++i)
		{
			if(attack_data.fly[i] != 0)
			{
				return true;
			}
		}

		return false;
	}

    /**
     * 射程内かどうかチェック
     */
    protected virtual bool IsInsideOfRange(BtlObject tgt_obj)
    {
        // The heights come from the fly-adjusted data, while the outer range uses GetAttackRange
        // and not the fly maximum.
        TargetGetData tgd = GetTargetGetData(true);
		return BtlFunc.IsInsideOfRange(m_ship_obj.GetPosition(),tgt_obj.GetPosition(),GetAttackRange(),tgd.search_range_in,tgd.search_h_max,tgd.search_h_min,(float)m_wepn_data.attack_kaku,GetRotY());
    }

    /**
	 * フライオブジェクト設定.
	 */
	private void SetFlyObject(Vector3 pos,float rot_y)
	{
		// For each fly slot, the range and heights come from the fly data, and targets are
		// searched around the current attack target. With no targets, one fly object leaves along
		// rot_y. Otherwise one fly object is spawned for each non-null target.
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
		{
			AttackData attack_data = GetWeaponAttackData();
			if(attack_data == null)
			{
				continue;
			}
			if (attack_data.fly[i] != 0)
			{//フライ系.
                AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);

				// The false argument keeps the weapon range. The fly range is applied below, on
				// top of freshly filled fields.
				TargetGetData tgd = GetTargetGetData(false);

                float atk_range = GetAttackRange();
                float atk_range_h_min = tgd.search_h_min;
                float atk_range_h_max = tgd.search_h_max;

                BtlObject.GetFlyRange(ref atk_range, ref atk_range_h_min, ref atk_range_h_max, fly_data);
                
                tgd.search_range_out = atk_range;
                tgd.search_h_min = atk_range_h_min;
                tgd.search_h_max = atk_range_h_max;

                BtlObject[] trg_objs = BtlTargetSearch.GetFlyTargetObject(fly_data,m_ship_obj,m_ship_obj.GetPosition(),tgd,m_attack_target);//targetable_standard
                int target_count = BtlFunc.CalcTargetObjectCount(trg_objs);

                if (target_count <= 0)
                {
                    int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx,m_ship_obj,null,attack_data,m_motion_uniq,attack_data.fly[i],pos,rot_y,m_ship_obj.IsNoTimeStop());
					SetFirstFlyIdx(fly_idx);
				}
				else
				{
					for (int j = 0; j < trg_objs.Length; ++j)
					{
						if (trg_objs[j] == null)
						{
							continue;
						}
						
						if(IsFlyObjectRotYTarget())
						{
							// Each fly object turns toward its own target, and rot_y keeps that
							// value for later targets in the loop.
							rot_y = BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(),trg_objs[j].GetPosition());
						}

                        int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx,m_ship_obj,null,attack_data,m_motion_uniq,attack_data.fly[i],pos,rot_y,m_ship_obj.IsNoTimeStop(),trg_objs[j]);
						SetFirstFlyIdx(fly_idx);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the angle from pos to the first non-null target of the first fly slot that finds
	/// one. If no slot finds a target, rot_y is returned unchanged.
	/// </summary>
	private float CalcFlyRotY(Vector3 pos,float rot_y)
	{
		WeaponAttackSet atk_set = GetWeaponAttackSet();

		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
		{
			if (atk_set.atk_data.fly[i] != 0)
			{//フライ系.
                AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(atk_set.atk_data.fly[i]);

				TargetGetData tgd = GetTargetGetData(false);

                float atk_range = GetAttackRange();
                float atk_range_h_min = tgd.search_h_min;
                float atk_range_h_max = tgd.search_h_max;

                BtlObject.GetFlyRange(ref atk_range, ref atk_range_h_min, ref atk_range_h_max, fly_data);
                
                tgd.search_range_out = atk_range;
                tgd.search_h_min = atk_range_h_min;
                tgd.search_h_max = atk_range_h_max;

                BtlObject[] trg_objs = BtlTargetSearch.GetFlyTargetObject(fly_data,m_ship_obj,pos,tgd,m_attack_target);//targetable_standard
                int target_count = BtlFunc.CalcTargetObjectCount(trg_objs);

                if (target_count > 0)
				{
					for (int j = 0; j < trg_objs.Length; ++j)
					{
						if (trg_objs[j] == null)
						{
							continue;
						}
	
						return BtlFunc.CalcTargetDeg(pos,trg_objs[j].GetPosition());
					}
				}
			}
		}

		return rot_y;
	}
	
	/**
	 * エフェクト発動.
	 */
	private void PlayEffect(float rot_y)
	{
		// Effects already playing on the ship object are not restarted.
		WeaponAttackSet atk_set = GetWeaponAttackSet();
		
		for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; ++i)
		{
			int eff_id = atk_set.atk_data.eff_play[i];
			if (eff_id != 0 && ! m_ship_obj.IsEffectPlay(eff_id))
			{
				float auto_rot_z = m_ship_obj.CalcFlyAttackSkillRotZ(eff_id);
				m_ship_obj.SetEffectPlay(eff_id,rot_y,auto_rot_z,m_ship_obj.IsNoTimeStop(),false);
			}
		}
	}

	/**
	 * 発動中エフェクト停止.
	 */
	private void StopEffect()
	{
		// Stops only the effects of the active attack set that are still playing.
		AttackData attack_data = GetWeaponAttackData();
		if(attack_data == null)
		{
			return;
		}

		for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; ++i)
		{
			int eff_id = attack_data.eff_play[i];
			if (eff_id != 0 && m_ship_obj.IsEffectPlay(eff_id))
			{
				m_ship_obj.EndEffectPlay(eff_id);
			}
		}
	}

	/**
	 * SEを再生する.
	 */
	private void PlaySE()
	{		
		AttackData attack_data = GetWeaponAttackData();
		if(attack_data == null)
		{
			return;
		}

		for(int i = 0;i < attack_data.se_id.Length;++i)
		{
			// Entries equal to "NONE" mark empty SE slots.
			if(attack_data.se_id[i] != "NONE")
			{
				SeManager.PlaySE(attack_data.se_id[i]);
			}
		}
	}
	
	/**
	 * ターゲットマークの設定.
	 */
	private void SetTargetMark(BtlObject tgt_obj)
	{
		// When the target changes while a mark is shown, the mark is reset and the old target's
		// mark count goes down by one. A null target only resets the mark. The new target is
		// remembered either way.
		if(tgt_obj != null)
		{
			if(m_tm_idx != -1 && m_old_tgt_obj != null)
			{
				if(tgt_obj != m_old_tgt_obj)
				{//別ターゲットの場合マークを消す.
					BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
					m_old_tgt_obj.m_target_mark_count--;
					m_tm_idx = -1;
				}
			}
		}
		else if(m_tm_idx != -1)
		{//ターゲットマーク消す.
			BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
			m_tm_idx = -1;
		}

		m_old_tgt_obj = tgt_obj;
	}

	/**
	 * ダメージ処理.
	 */										
	public override void Damage(BtlObject atk_object,ATK_TYPE atk_type,AttackData attack_data,AttackHitData hit_data,AttackParam attack_param,float huki_rot_y)
	{
		// Hits that change the target type or clear provoke drop the target. Provoke and forced
		// provoke switch it to the attacker, and the last type hands the attacker to the ship
		// object.
		if(hit_data.status_change != 0)
		{
            StatusChangeData status_change_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
            if(status_change_data.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE ||
               status_change_data.st_type == STATUS_CHANGE_TYPE.CLEAR_PROVOKE)
			{//ターゲットを消す.
                m_attack_target = null;
			}
            else if(status_change_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE)
            {//強制的に挑発状態にする.
				m_attack_target = atk_object;
            }
			else if(status_change_data.st_type == STATUS_CHANGE_TYPE.PROVOKE)
			{//ターゲットを上書きする.
				m_attack_target = atk_object;		
			}
			else if(status_change_data.st_type == STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT)
			{//自分のターゲットに近いものに変更する.
				m_ship_obj.SetTargetChangeMyTgt(atk_object);
			}
		}
	}

	//キャノネアを取得する.
	protected CharaHero[] GetCannoneers()
	{
		// Returns null unless the ship object is a basic facility. In battles that are neither PvP
		// nor GA, listed quests give null for any player index other than 0. Ship types other than
		// the five listed return the assigned heroes, and an empty list triggers a warning and
		// null.
		if(UseCannoneerMotion())
		{			
			//特定クエストNPC以外は使用しない.
			if(!BtlMain.GetBtlMain().IsPvPBattle() && !BtlMain.GetBtlMain().IsGABattle())
			{
				SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
				if(quest_data != null)
				{
					if(NO_CANNOER_QUEST_IDS.Contains(quest_data.id))
					{
						if(m_pl_idx != 0)
						{
							return null;
						}
					}
				}			
			}
		
			//持ち船じゃない場合:キャノネアがいない.
			if(m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD &&
				m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD &&
				m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.MONSTER &&
				m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.FORT &&
				m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.TREASURE)
			{
				if(m_ship_obj.m_owner.AssignHeroes.Count > 0)
				{
					return LinqWrapper.Linq.ToArray<CharaHero>(m_ship_obj.m_owner.AssignHeroes.Values);
				}
				else
				{		
					BtlFunc.DEBUG_WARNING("武装船に英雄が乗っていません。");
					BtlFunc.DEBUG_BREAK();
				}
			}
		}

		return null;
	}

	//キャノネアを使って攻撃処理を行うか.
	private bool UseCannoneerMotion()
	{
		return m_ship_obj.IsBasicFacility;//自分が所属している持ち船基本施設のタグが持ち船の時.
	}

	//キャノネアモーション演算.
	private void CalcCannoneerMotion()
	{
		// Runs only while the wait counts down. Once a target exists and the timer drops below the
		// threshold, each hero whose cannoneer motion check passes faces the aim angle, starts its
		// motion and may queue passive shot indices.
		CharaHero[] cannoneers = GetCannoneers();
		if(cannoneers == null)
		{
			return;//キャノネアがいない.
		}	
		
		if(ExistTarget() && !m_cannoneer_mot_flag && m_attack_timer < m_cannoer_motion_time)
		{
			for(int i = 0;i < cannoneers.Length;++i)
			{
				CharaHero hero = cannoneers[i];

				if(hero.IsCannoneerMotion())
				{
					m_cannoneer_mot_flag = true;//予約済み.

					//キャノネアの攻撃モーション.
					float tgt_rot_y = m_CalcAtkTargetRotY();
					hero.SetRotY(tgt_rot_y);
					hero.SetCannoneerMotion();
					
					// The indices queued here fire in ExecAttack once the wait reaches zero, in
					// place of the normal shot.
					hero.m_skill_controller.CalcPassiveSkillCannoneerShotIdx(m_passive_shot_idx);
				}
			}
		}		
	}	

	//攻撃可能かどうかチェックする.
	public virtual bool IsAttackReadyOK()
	{
		// The timer is not refilled here, so if no shot lands it stays at or below zero and an
		// attack is tried every frame.
		if(m_attack_timer > 0.0f)
		{
			m_attack_timer -= BtlFunc.GetFrameTime() * m_ship_obj.GetAttackSpeedRate();
			CalcCannoneerMotion();
			return false;
		}
		return true;
	}

	//砲撃終了.
	public virtual void ShotEnd(){ }
		
	/**
	 * パッシブのイベント登録.
	 */	
	public void AddPassiveShot(Action psv_shot)
	{
		// Call after Load, which creates the list. The index of each action is its insertion
		// order.
		m_eventPassiveShot.Add(psv_shot);
	}	

	/**
	 * ターゲットに回転を向ける.
	 */
	protected void SetTargetRotY(BtlObject tgt_object)
	{
		// For every live cannoneer, the muzzle turns toward the target. A body-turn hero gets a
		// fixed local 90-degree yaw, and any other hero faces the target in world space.
		if(tgt_object == null)
		{
			return;
		}

		CharaHero[] cannoneers = GetCannoneers();
		if(cannoneers != null)
		{
			for(int i = 0;i < cannoneers.Length;++i)
			{
				CharaHero hero = cannoneers[i];
				if(hero.IsLive())
				{
					float radius_y = BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(),tgt_object.GetPosition());
					m_ship_obj.ChangeMuzzleDirection(radius_y);

					if(m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.SHIP_BODY)
					{
						hero.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f,90f,0f);
					}
					else
					{
						hero.transform.rotation = Quaternion.identity * Quaternion.Euler(0f,radius_y,0f);
					}
				}
			}
		}
	}

	/**
	 * 何に撃ち出したであれ最初のインデックス保持する.
	 **/
	private void SetFirstFlyIdx(int fly_idx)
	{
		// Only the first index of a volley is kept, because AttackShot resets the value to -1
		// before firing.
		if(m_first_fly_idx < 0)
		{
			m_first_fly_idx = fly_idx;
		}
	}

	/**
	 * 攻撃開始の準備( 特にデリゲートなどの 例外処理を適用しやすくするため.
	 **/
	private void SetupAttackShot()
	{	
		// Direct attacks aim along the fleet's forward yaw with no search. Fly attacks that search
		// aim at the found target. Fly attacks without a search fire along the forward yaw.
		WeaponAttackSet atk_set = GetWeaponAttackSet();

		if (! atk_set.fly_atk)
		{//直接攻撃
			m_CalcAtkTargetRotY = () => {return m_ship_obj.m_my_player.m_ship_manager.FowardRotY; };
			m_AttackShot_Find = () => { return ; };
			m_AttackShot_Attack = AttackShot_DirectAttack;
		}
		else
		{//攻撃対象があるか
			if(m_wepn_data.use_find_tgt)
			{
				// The aim origin is the owner ship's position for body-turn objects and this
				// object's position otherwise. CalcFlyRotY may then replace the angle with the
				// angle to the first fly target.
				m_CalcAtkTargetRotY = () => { 
					float rot_y;
					if (IsCannonRotYTarget()){
						Vector3 o_pos = Vector3.zero;
						if(m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.SHIP_BODY)
						{
							o_pos = m_ship_obj.m_owner.GetShipPosition();
						}
						else
						{
							o_pos = m_ship_obj.GetPosition();
						}
						rot_y = BtlFunc.CalcTargetDeg(o_pos,m_attack_target.GetPosition());
						rot_y = this.CalcFlyRotY(o_pos,rot_y);
					}else{
						rot_y = m_ship_obj.GetMuzzleDirection();
					}	
					return rot_y; //ターゲットに向けて角度を確定
				} ;
				m_AttackShot_Find = AttackShot_FindTarget;
				m_AttackShot_Attack = AttackShot_FlyAttack_To_FindTarget;
			}
			else
			{//使用用していない場合は_船_の向き
				m_CalcAtkTargetRotY = () => { return m_ship_obj.m_my_player.m_ship_manager.FowardRotY;};
				m_AttackShot_Find = () => { return ; };
				m_AttackShot_Attack = AttackShot_FlyAttack_To_Forward;
			}
		}
	}

	/**
	 *攻撃目標をセットする関数.
	 **/
	private void AttackShot_FindTarget()
	{
		// Throttles searching. The timer only starts after a search that finds nothing.
		if(m_find_timer > 0f)
		{//検索しすぎないように制限する.
			m_find_timer -= BtlFunc.GetFrameTime();
			return;
		}

		bool tgt_chg = false;
		
		//ターゲットが存在するかチェック
		if(ExistTarget())
		{
			// A live target in range is kept. Provoke, forced provoke and target-change statuses
			// keep it even out of range.
			tgt_chg = IsInsideOfRange(m_attack_target);
			
			if(m_ship_obj.IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE) ||
				m_ship_obj.IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE) ||
				m_ship_obj.IsStatusChangeType(STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT))
			{
				tgt_chg = true;//最初に指定したターゲットで固定.
			}
		}
		
		if(!tgt_chg)
		{
			//設定されたマップ情報から距離を算出、ターゲットを決定.
			m_attack_target = FindTarget();

			//見つからないときは間隔長い検出にする.
			if(!ExistTarget())
			{
				// 30 frames, converted to seconds at the data frame rate, must pass before the
				// next search.
				m_find_timer = BtlFunc.ChangeFrame2Sec(FIND_INTERVAL_FRAME,BtlDef.EXCEL_FRAME_RATE);
			}
		}
	}

	
    /**
     * タゲファインド & フライ攻撃
	 **/
	private void AttackShot_FlyAttack_To_FindTarget()
    {
		// With no target nothing is queued. The angle is taken once here, and the shot closure
		// fires when the muzzle reaches it.
		if(ExistTarget())
		{			
			m_first_fly_idx = -1;//まず初期化

			//最初のフレームで一回だけ検索.
			float rot_y = m_CalcAtkTargetRotY();

			System.Action shot = ()=>{
				SetFlyObject(m_ship_obj.GetPosition(),rot_y);
				SetAttackMotion();                		//攻撃モーション
				PlayEffect(rot_y);                   		//エフェクト.
				PlaySE();									//SE再生.
				SetAttacked(rot_y);               		//攻撃、攻撃種別変更.

			};

			m_weapon_rotaion.Ready(shot,m_ship_obj.GetMuzzleDirection(),rot_y);
        }
    }

    /**
     * 前向き設定ファインド & フライ攻撃
	 **/
	private void AttackShot_FlyAttack_To_Forward()
    {
		// No target is needed here. Every fly slot fires from the ship object's position along the
		// forward yaw.
		m_first_fly_idx = -1;//まず初期化

		//最初のフレームで一回だけ検索.
		float rot_y = m_CalcAtkTargetRotY();

		System.Action shot = ()=>{
			//発射ポイントからとばす.
			for(int i = 0;i < BtlDef.ATTACK_FLY_ONE_MAX;++i)
			{
				AttackData attack_data = GetWeaponAttackData();
				if(attack_data == null)
				{
					continue;
				}

				if(attack_data.fly[i] != 0)
				{
					int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx,m_ship_obj,null,attack_data,m_motion_uniq,attack_data.fly[i],m_ship_obj.GetPosition(),rot_y,m_ship_obj.IsNoTimeStop(),null);

					SetFirstFlyIdx(fly_idx);
				}
			}

			SetAttackMotion();                		//攻撃モーション
			PlayEffect(rot_y);                   		//エフェクト.
			PlaySE();									//SE再生.
			SetAttacked(rot_y);               		//攻撃、攻撃種別変更.
		};

		m_weapon_rotaion.Ready(shot,m_ship_obj.GetMuzzleDirection(),rot_y);
    }
    
	//とぶ攻撃を利用しない場合
    private void AttackShot_DirectAttack()
    {
        //最初のフレームで一回だけ検索.
		float rot_y = (float)m_CalcAtkTargetRotY();

		// Motion, effect and SE play only when m_atk_mot_flg is set, so they are not repeated
		// until a hit lands. Each run takes a new attack unique value and tries to hit only
		// m_attack_target. On a hit, the wait is refilled and the motion is allowed again.
		System.Action shot = ()=>{			
			if(m_atk_mot_flg)
			{
				//攻撃モーション.
				SetAttackMotion();
						
				//エフェクト.
				PlayEffect(rot_y);

				//SE.
				PlaySE();

				m_atk_mot_flg = false;
			}

			//モーションタイマー
			float mot_timer = GetMotionTimer();

			//ダメージを与える.
			m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
			//攻撃を当てる( 一人にしか当たらない決めうち.)
			bool hit_ok = m_ship_obj.CalcAttackHit(m_attack_target,GetWeaponAttackData(),m_ship_obj.m_attack_uniq,mot_timer,false);

			if(hit_ok)
			{
				SetAttacked(rot_y);
				m_atk_mot_flg = true;
			}			
		};


		m_weapon_rotaion.Ready(shot,m_ship_obj.GetMuzzleDirection(),rot_y);
    }

    /**
	 * 移動中に攻撃できるかどうか.
	 **/
	public virtual bool GetAtkDuringMoving()
    {
        // A data value of exactly 1 means true. Any other value means false.
        return m_wepn_data.atk_during_moving == 1;
    }

	/**
	 * 移動中の船に攻撃できるかどうか.
	 **/
	public virtual bool GetAtkMovingShip()
	{
		return m_wepn_data.atk_moving_ship == 1;
	}

    /**
     * 武器の攻撃データ取得.
	 **/
	public AttackData GetWeaponAttackData()
    {
        return m_weapon_atk_set[m_weapon_atk_set_idx].atk_data;
    }

	public void SetWeaponAttackSet(int idx)
	{
		// A null slot falls back to slot 0. The delegates are rebuilt because the new set may
		// switch between fly and direct attacks.
		if(m_weapon_atk_set[idx] != null)
		{
			m_weapon_atk_set_idx = idx;
		}
		else
		{
			m_weapon_atk_set_idx = 0;
		}
		this.SetupAttackShot();
	}

	/**
	 * 攻撃モーションをクロスフェードするかどうか.
	 **/
	protected virtual bool IsAtkMotionCrossFade()
	{
		return true;
	}

	public void SetWeaponCondition()
	{		
		// CHARA_SKILL changes nothing. The job-skill types first reset to set 0, and then, if the
		// first cannoneer is alive and has the matching unit type, job levels 1 to 3 pick sets 1
		// to 3. For example, level 2 picks set 2, or set 0 if slot 2 is null.
		switch(m_wepn_data.condition_type)
		{
		case WEAPON_CONDITION_TYPE.CHARA_SKILL:															
			break;
		case WEAPON_CONDITION_TYPE.JOB_SKILL_SUPPORT:
		case WEAPON_CONDITION_TYPE.JOB_SKILL_CANNONEER:
			CharaHero[] cannoneers = GetCannoneers();
			this.SetWeaponAttackSet(0);

			if(cannoneers != null && cannoneers[0] != null && cannoneers[0].IsLive())
			{//攻撃対象に応じて条件追加.
				if( m_wepn_data.condition_type == WEAPON_CONDITION_TYPE.JOB_SKILL_SUPPORT	&& cannoneers[0].m_cl_unit_type_data.unit_type != UNIT_TYPE.SUPPORT)
				{
					break;
				}
				if( m_wepn_data.condition_type == WEAPON_CONDITION_TYPE.JOB_SKILL_CANNONEER	&& cannoneers[0].m_cl_unit_type_data.unit_type != UNIT_TYPE.CANNONEER)
				{
					break;
				}								

				switch(cannoneers[0].m_user_hero_data.job_level)
				{
				case 1:
					this.SetWeaponAttackSet(1);
					break;
				case 2:
					this.SetWeaponAttackSet(2);
					break;
				case 3:
					this.SetWeaponAttackSet(3);
					break;
				default:
					this.SetWeaponAttackSet(0);
					break;
				}
			}
			break;
		}
	}	

	//-----------------------------------------------------
	//攻撃対象取得系処理.
	//-----------------------------------------------------
	public override BtlObject GetTarget()
	{
		return m_attack_target;
	}

	//-----------------------------------------------------
	//攻撃処理のデリゲート.
	//-----------------------------------------------------
	private System.Func<float> m_CalcAtkTargetRotY;
	/// <summary>
	/// Chosen by SetupAttackShot and run in this order by AttackShot.
	/// </summary>
	private Action m_AttackShot_Find;
	private Action m_AttackShot_Attack;

	//-----------------------------------------------------
	//攻撃状態.
	//-----------------------------------------------------
	private bool m_atk_mot_flg;

	/// <summary>
	/// Read from the define data in Init and used by GetAttackTime.
	/// </summary>
	private float hero_cannon_atk_spd_coefficient = 0;	//英雄=>砲撃係数.

	/// <summary>
	/// Index into m_weapon_atk_set. It is set only by Init and SetWeaponAttackSet.
	/// </summary>
	private int m_weapon_atk_set_idx = 0;

	/**	キャノネアを持っていないクエスト	*/
	private static readonly List<int> NO_CANNOER_QUEST_IDS = new List<int>()
	{
		501,718,720,721,11302,11773,1000501,1000718,//オオワシ島.
		2001020,2001021,
		12132,12133,
		13422
	};

}
