/*
 * Defines the shared battle behaviour for one character on a ship or in the sea: loading its model
 * and unit data, taking damage, dying and coming back, choosing targets, and driving motions,
 * attacks and projectiles. Exec runs once per update and moves through death timing, model
 * movement, motion selection, AI, movement and attack, in that order, and only while the character
 * exists and its model is active. Damage, FixedDamage and DamageKaihuku all change HP through
 * SetHPDamage and report the HP difference to the game parameters. Motion requests are queued with
 * SetNextMotion and applied by ExecMotion, while ChangeMotion applies one at once and fires any
 * projectiles the new motion's attack data defines. Subclasses supply the model name and can
 * override the hooks for skills, AI and motions.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class CharaBase : BtlObject
{
	/// <summary>
	/// Subclasses return the model name for the given player index; Load appends it to the
	/// character model path and adds ".prefab" to find the prefab.
	/// </summary>
	public abstract string GetMdlName(int pl_idx);
	private const int EFFECT_PLAY_UNIT_WATERPOLE  = 89;
	private const int EFFECT_PLAY_DAMAGE_UNIT_STRONG = 13;

	/// <summary>
	/// ON while the character takes part in the battle; Init sets OFF, Setup and Resurrection set
	/// ON, and the end of the death sequence or ForceDead sets OFF again.
	/// </summary>
	public CHARA_EXIST m_exist;
	public CharaSoldierParam m_param;
	public CModelBase m_model_base;
	/// <summary>
	/// LIVE, DEAD, DEAD_WAIT or LIVE_WAIT; IsLive needs both LIVE and m_exist ON, and ExecDead and
	/// ExecLiveWait move between these states when their timers run out.
	/// </summary>
	public CHARA_STATE m_state;

	public float m_attack_timer;
	public float m_dead_timer;
	/// <summary>
	/// Counts down in ExecLiveWait while the state is LIVE_WAIT; when it reaches zero, Resurrection
	/// runs.
	/// </summary>
	public float m_reserection_timer;

	public int m_unit_id;
	public int m_unit_type_id;
	
	public int    m_move_bridge_idx;          // 移動する船sbのインデックス
	
	public CHARA_MOVE_STATE m_move_state;
	
	public BTL_MOTION m_motion_id;
	/// <summary>
	/// Motion queued by SetNextMotion and picked up by ExecMotion; NONE means no request is
	/// waiting.
	/// </summary>
	public BTL_MOTION m_next_motion_id;

	public bool m_cross_fade;
	public float  m_motion_timer;
	/// <summary>
	/// Set while an attack motion with attack data is running, so ExecAiCore does not search for a
	/// new target in the middle of the attack; ChangeMotionBefore clears it on every motion change.
	/// </summary>
	public bool m_attack_tgt_lock;
	/// <summary>
	/// Counts down in ExecAiCore; once it reaches zero, m_tgt_recalc is raised and a new target
	/// search is allowed.
	/// </summary>
	public float m_tgt_recalc_timer;
	public bool m_is_attack_state;
	public bool m_tgt_recalc;
	public bool m_debug_draw_tgt = true;
	public float m_dead_rot_z;
	public CharaMoveController m_move_controller;
	public CharaMoveControllerGround m_move_cont_ground;
	public CharaMoveControllerFly m_move_cont_fly;
	public Transform m_common_animation;
	public bool				   m_cannoneer_mode;

	/// <summary>
	/// Target search settings refilled by GetTargetGetData each time they are needed.
	/// </summary>
	public TargetGetData m_last_tgt_get_data;

	public BtlObject m_tgt_object;
	/// <summary>
	/// Eight neighbour cell slots filled by the ship grid in CalcNextCell; -1 marks an empty slot,
	/// and Init resets all eight.
	/// </summary>
	public int[] m_pass_neighbor_cell_idx;
	bool m_target_cursor_displayed;
	public string m_play_anim_name;
	bool m_damage_anim_playing;
	
	public Vector3 m_old_trans_pos;				// １フレーム前の移動位置
	public Vector3 m_now_trans_pos;				// 現在フレームの移動位置

	/// <summary>
	/// Offsets from the character position to the bottom, centre and top of the skinned mesh,
	/// indexed by OBJ_PART_TYPE and filled in Setup; GetPartPos adds them to the current position.
	/// </summary>
	Vector3[] m_part_pos_offset;
	
	public Team         m_team;                     // 属性
	public int          m_team_idx;                 // チームインデックス
	
	public BtlUnitOneData m_unit_data;
	
	public bool m_ai_stop;

	public BtlMotionData m_motion_data;
	public AttackData m_attack_data;
	public AttackData m_attack_data2;
	public AttackData m_attack_data_for_status_change;
	public ClUnitTypeData m_cl_unit_type_data;
	public SvUnitTypeData m_sv_unit_type_data;

	public bool m_item_drop;
	public bool m_debug_draw_move;
	public float m_chest_rot_x;
	public float m_tgt_chest_rot_x;
	public int  m_first_fly_idx;

	public int m_se_end_frame;
	
	/// <summary>
	/// Parry status types Damage checks one by one against the hit's status change and against any
	/// extra status change an attack carries.
	/// </summary>
	readonly STATUS_CHANGE_TYPE[] debuff_parry_type_list = new STATUS_CHANGE_TYPE[]
	{
		STATUS_CHANGE_TYPE.PARRY_DEBUFF,
		STATUS_CHANGE_TYPE.PARRY_PARALYSIS,
		STATUS_CHANGE_TYPE.PARRY_POISON,
		STATUS_CHANGE_TYPE.PARRY_BURN,
		STATUS_CHANGE_TYPE.PARRY_LACERATION,
		STATUS_CHANGE_TYPE.PARRY_BLIND
	};
	
	protected CharaBase()
	{
	}

	public override int GetEffectPlayStockMax()
	{
		return (BtlDef.EFF_STOCK_CHARA_MAX);
	}

	/// <summary>
	/// Action queued by the revive path in Damage and run once by Resurrection, which then sets it
	/// back to null.
	/// </summary>
	public System.Action eventReserection;
	/// <summary>
	/// Set by the queued revive action: true when the hit data's target_live_state is -1, false
	/// otherwise.
	/// </summary>
	public bool m_is_resurrection_setup_ai;
	
	/// <summary>
	/// Has to run once before Init and Setup, because both use the model, the move controller and
	/// the unit type data created here. The model starts hidden and is shown only by Setup. An
	/// attack id of zero leaves that AttackData null.
	/// </summary>
	public virtual void Load(BtlPlayer my_player, BtlPlayer en_player, int unit_id, int unit_type, int pl_idx, int ship_idx, int idx)
	{
		base.Load(my_player, en_player, BTL_OBJ_TYPE.CHARA, pl_idx, ship_idx, idx);
		
		m_unit_id = unit_id;
		m_unit_type_id = unit_type;

		m_param = new CharaSoldierParam();
		m_model_base = new CModelBase();

		// The model is parented under the "CommonAnimation" child, and SetDamageMotion later plays
		// damage clips on that same node.
		m_common_animation = gameObject.transform.Find("CommonAnimation");

		m_cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit_type);
		// Must run before LoadCharaMoveController, which passes this character into the
		// controller's Load.
		m_sv_unit_type_data = GetSvUnitTypeData(unit_type);

		string file_name = BtlDef.CHARA_MDL_PATH + GetMdlName(pl_idx) + ".prefab";
		m_model_base.Load(file_name, m_common_animation.transform);
		m_model_base.SetActive(false);

		{
			Vector3 local_pos = Vector3.zero;
			
			m_model_base.m_mdl.transform.localPosition = local_pos;
		}
		
		m_pass_neighbor_cell_idx = new int[8];
		m_last_tgt_get_data = new TargetGetData();
		
		LoadCharaMoveController();

		if (m_cl_unit_type_data.attack_id != 0)
		{
			m_attack_data = DataTableManager.GetData<AttackData>(m_cl_unit_type_data.attack_id);
		}

		if (m_cl_unit_type_data.attack_id2 != 0)
		{
			m_attack_data2 = DataTableManager.GetData<AttackData>(m_cl_unit_type_data.attack_id2);
		}

		m_attack_data_for_status_change = null;
		
		// Every damage event is forwarded to the sprite manager's OnDamaged handler, which shows
		// the damage number.
		eventDamaged += BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.OnDamaged;
	}

	/// <summary>
	/// Looks up server-side unit type data with two fallbacks: test mode returns a fresh object, an
	/// unknown id falls back to unit type 1, and if that is missing too a default object is
	/// returned. The result is never null.
	/// </summary>
	public SvUnitTypeData GetSvUnitTypeData(int unit_type_id)
	{
		if (TestDefine.TEST_MODE)
		{
			return new SvUnitTypeData();
		}
		
		var dict = BaseDataManager.GetBaseData().unitTypeList;
		
		if (dict.ContainsKey(unit_type_id))
		{
			return dict[unit_type_id];
		}

		unit_type_id = 1;
		
		if (dict.ContainsKey(unit_type_id))
		{
			return dict[unit_type_id];
		}

		return new SvUnitTypeData();
	}
	
	public virtual bool IsHero()
	{
		return false;
	}
	
	public int GetRarity()
	{
		return m_unit_data.rarity;
	}
	
	public virtual void SetLoadFly()
	{
		BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_attack_data, m_pl_idx);
	}

	/// <summary>
	/// Flying unit types get the fly controller and all others the ground controller;
	/// m_move_controller points to whichever one was created, so the rest of the class works only
	/// through that base reference.
	/// </summary>
	public void LoadCharaMoveController()
	{
		if (m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY)
		{
			m_move_cont_fly = new CharaMoveControllerFly();
			m_move_controller = m_move_cont_fly;
		}
		else
		{
			m_move_cont_ground = new CharaMoveControllerGround();
			m_move_controller = m_move_cont_ground;
		}
		
		m_move_controller.Load(this);
	}
	
	/// <summary>
	/// Resets per-battle state to a hidden, living, not-yet-placed character; Setup must follow
	/// before the character takes part.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		m_exist = CHARA_EXIST.OFF;
		m_state = CHARA_STATE.LIVE;
		
		m_model_base.SetActive(false);
		m_attack_timer = 0.0f;
		m_dead_timer = 0.0f;
		m_reserection_timer = 0.0f;

		m_tgt_object = null;
		
		gameObject.layer = LayersDefine.BTL_CHARA;
		m_motion_id = BTL_MOTION.IDLE;
		m_motion_data = DataTableManager.GetData<BtlMotionData>((int)m_motion_id);
		m_next_motion_id = BTL_MOTION.NONE;
		m_attack_tgt_lock = false;
		// Spreads the first target search across characters by index; for example, index 5 starts
		// at 0.05 and index 20 at 0.2, so they do not all search in the same update.
		m_tgt_recalc_timer = 0.0f + (m_index * 0.01f);
		m_is_attack_state = false;
		m_tgt_recalc = false;
		m_play_anim_name = null;
		m_target_cursor_displayed = false;
		
		m_old_trans_pos = Vector3.zero;
		m_now_trans_pos = Vector3.zero;

		m_dead_rot_z = 0.0f;
		m_ai_stop = false;
		m_cross_fade = false;
		m_cannoneer_mode = false;
		m_tgt_chest_rot_x = 0.0f;
		m_chest_rot_x = 0.0f;
		
		// -1 means no projectile from the current attack has been recorded yet; SetFirstFlyIdx
		// stores only the first one.
		m_first_fly_idx = -1;
		
		m_se_end_frame = -1;
		
		eventReserection = null;
		
		m_move_controller.Init();

		m_attack_power = m_cl_unit_type_data.attack_power;
		
		m_team = null;
		m_team_idx = -1;

		m_hp_disp_time = m_cl_unit_type_data.hp_disp_time;
		
		for (int ii = 0; ii < 8; ++ii)
		{
			m_pass_neighbor_cell_idx[ii] = -1;
		}
	}

	/// <summary>
	/// Only the height is taken from the cell centre; X and Z stay as they are, and the second
	/// SetPosition argument keeps the controller from attaching the character to that cell.
	/// </summary>
	void SetCellPosAttach(int ship_pl_idx, int ship_idx, int cell_idx)
	{
		Vector3 cell_pos = GetShipCellCenterPosition(ship_pl_idx, ship_idx, cell_idx);
		Vector3 position = GetPosition();
		position.y = cell_pos.y;
		m_move_controller.SetPosition(position, true);			// 位置だけ、セルの位置変更をしない。セルにアタッチされてしまう
	}

	/// <summary>
	/// Turns the unit's configured AI restriction into a plain stop flag. ALL always stops, ATTACK
	/// and DEFENSE stop only when the character's own attack/defence side matches, and NONE never
	/// stops.
	/// </summary>
	public bool SetUnitAIStop(UNIT_AI_STOP unit_ai_stop)
	{
		bool out_ai_stop = false;
		
		switch (unit_ai_stop)
		{
			case UNIT_AI_STOP.NONE:					// 制限なし
				break;

			case UNIT_AI_STOP.ALL:					// 進行防衛全部AIをストップさせる
			{
				out_ai_stop = true;
				break;
			}

			case UNIT_AI_STOP.ATTACK:				// 進行AIをストップさせる
			{
				if (GetMyAD() == AD_TYPE.ATTACK)
				{
					out_ai_stop = true;
				}

				break;
			}

			case UNIT_AI_STOP.DEFENSE:				// 防衛AIをストップさせる
			{
				if (GetMyAD() == AD_TYPE.DEFENSE)
				{
					out_ai_stop = true;
				}

				break;
			}
		}
		
		return (out_ai_stop);
	}
	
	/// <summary>
	/// Places a loaded character into the battle. It shows the model, parents and positions it,
	/// applies rotation and the AI stop setting, optionally puts it on a mast, registers its ship
	/// cell, measures the body parts and sets its stats.
	/// </summary>
	public virtual void Setup(CharaBaseSetupData setup_data)
	{
		m_model_base.SetActive(true);
		m_exist = CHARA_EXIST.ON;
		transform.parent = setup_data.parent;
		SetForcePosition(setup_data.pos);
		m_ship_pl_idx = setup_data.ship_pl_idx;
		m_ship_idx = setup_data.ship_idx;
		m_my_ship_idx = setup_data.ship_idx;
		m_radius = m_cl_unit_type_data.col_radius;
		m_obj_mast_data.Init();

		m_ai_stop = SetUnitAIStop(m_cl_unit_type_data.unit_ai_stop);

		{
			transform.rotation = Quaternion.Euler(0.0f, setup_data.rot_y, 0.0f);
		}

		m_cannoneer_mode = IsCannoneerMode();
		
		// Both a mast index and a yard index are needed to start on a mast; the character then
		// waits there and has character-to-character collision turned off.
		if (setup_data.mast_idx != -1 && setup_data.mast_yard_idx != -1)
		{
			m_obj_mast_data.mast_state = MAST_STATE.WAIT;
			m_obj_mast_data.mast_idx = setup_data.mast_idx;
			m_obj_mast_data.yard_idx = setup_data.mast_yard_idx;
			m_obj_mast_data.node_idx = setup_data.node_idx;
			m_move_controller.m_chara_col_nasi = true;
		}
		
		int cell_idx = GetShipCellIdx(m_ship_pl_idx, m_ship_idx, setup_data.def_pos);
		m_move_controller.Setup(cell_idx);

		// A position outside every cell gives -1; the character then keeps its height as given
		// instead of snapping to a cell.
		if (cell_idx != -1)
		{
			SetCellPosAttach(m_ship_pl_idx, m_ship_idx, cell_idx);
		}
		
		// 体のパーツの座標取得
		m_part_pos_offset = new Vector3[(int)OBJ_PART_TYPE.MAX];
		SkinnedMeshRenderer sm = m_model_base.m_mdl.GetComponentInChildren<SkinnedMeshRenderer>();	// 最初に認識したsmのみ対応
		if (sm != null)
		{
			m_part_pos_offset[(int)OBJ_PART_TYPE.BOTTOM] = Vector3.zero;
			// The centre offset is the mesh bounds centre relative to the root. TOP uses the same
			// offset raised by half the bounds height, so a mesh 2 units tall has TOP 1 unit above
			// CENTER.
			m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER      ] = sm.bounds.center - GetPosition();
			m_part_pos_offset[(int)OBJ_PART_TYPE.TOP      ] = m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER];	// (仮)Z成分は回転して正面を向いてる時ズレるのであえて計算してない
			m_part_pos_offset[(int)OBJ_PART_TYPE.TOP      ].y += sm.bounds.extents.y;						// 前後左右は腰と同じだが、top側に入っているので、y座標だけ足す
		}

		m_team = setup_data.team;
		m_team_idx = setup_data.team_idx;
		m_unit_data = setup_data.unit_data;
		m_item_drop = setup_data.item_drop;

		// Height equals the collision radius, matching the sphere collision type set next.
		m_height = m_radius;
		m_coli_type = BTL_OBJ_COLI_TYPE.SPHERE;
		
		// Must come after m_unit_data is assigned, because the stats are read from it.
		SetParam(m_unit_data, setup_data.remain_hp_rate);
	}

	/// <summary>
	/// When the ship the character stands on has sunk, the character leaves it. The ship indices
	/// become -1, the controller switches to ocean mode, and the character moves to the battle
	/// world root at ocean height.
	/// </summary>
	public void SetMyShipDeadCondition()
	{
		if (CheckShipDead(m_ship_pl_idx, m_ship_idx))
		{
			m_ship_idx     = -1;
			m_ship_pl_idx  = -1;

			m_move_controller.SetOcean(true);
			transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
			Vector3 position = GetPosition();
			position.y = BtlMain.GetBtlMain().GetOceanHeight();
			SetForcePosition(position);
		}
	}
	
	public virtual int GetDebugHpParam(int lv)
	{
		return 100;
	}

	public virtual int GetDebugAtkParam(int lv)
	{
		return 100;
	}
	
	public override void CalcAttackParam()
	{
		m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;
		m_attack_param.bonus = GetAttackBonus();
	}
	
	/// <summary>
	/// A zero HP in the unit data counts as no data: the debug values, 100 for both HP and attack
	/// in this class, are used, and no ratios are applied. Otherwise the hard-mode, quest and
	/// conquest ratios are applied in that order. Each truncates to an int, so HP 1000 with a 1.5
	/// hard ratio and then a 0.9 quest ratio becomes 1500 and then 1350.
	/// </summary>
	public virtual void SetParam(BtlUnitOneData unit_one_data, float remain_hp_rate)
	{
		m_param.Init();
		
		if (unit_one_data.hp == 0)
		{
			m_param.hp = GetDebugHpParam(unit_one_data.lv);
			m_param.max_hp = m_param.hp;
			m_param.atk = GetDebugAtkParam(unit_one_data.lv);
		}
		else
		{
			m_param.hp = unit_one_data.hp;
			m_param.max_hp = m_param.hp;
			m_param.atk = unit_one_data.atk;
			m_param.ship_atk_power = unit_one_data.ship_atk_power;
			m_param.ship_atk_speed = unit_one_data.ship_atk_speed;

			SetHardModeRatio(ref m_param);
			SetQuestBattleRatio(ref m_param);
			SetConquestBattleRatio(ref m_param);
		}
	}

	/// <summary>
	/// Applies only to characters whose player type is ENEMY and only when the battle supplies
	/// hard-mode ratios; max HP is reset to the scaled HP, so the character starts at full health.
	/// </summary>
	void SetHardModeRatio(ref CharaSoldierParam param)
	{
		if (BtlFunc.GetPlayerType(m_pl_idx) != PLAYER_TYPE.ENEMY)
		{
			return;
		}

		var map_data = BtlMain.GetBtlMain().GetHardModeRatioMapData();

		if (map_data == null)
		{
			return;
		}

		m_param.hp  = (int)(m_param.hp * map_data.hero_hp_ratio);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * map_data.hero_atk_ratio);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * map_data.hero_cannon_skill_ratio);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * map_data.hero_cannon_interval_ratio);
	}

	void SetQuestBattleRatio(ref CharaSoldierParam param)
	{
		if (BtlFunc.GetPlayerType(m_pl_idx) != PLAYER_TYPE.ENEMY)
		{
			return;
		}

		var rate_data = BtlMain.GetBtlMain().GetQuestBattleStatusRateData();

		if (rate_data == null)
		{
			return;
		}

		m_param.hp  = (int)(m_param.hp * rate_data.hp_rate);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * rate_data.atk_rate);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * rate_data.cannon_atk_rate);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * rate_data.cannon_atk_speed_rate);
	}

	/// <summary>
	/// Conquest battles apply the player's conquest skill rates first and then the site-effect
	/// rates, and each step truncates to an int.
	/// </summary>
	void SetConquestBattleRatio(ref CharaSoldierParam param)
	{
		if (BtlMain.GetBtlMain().IsConquestBattle() == false)
		{
			return;
		}

		SetConquestBattleSkillRatio(ref param);
		SetConquestBattleSiteRatio(ref param);
	}

	void SetConquestBattleSkillRatio(ref CharaSoldierParam param)
	{
		BtlConquestSkillCalcRate skill_rate = m_my_player.m_conquest_skill_rate;

		if (skill_rate == null)
		{
			return;
		}

		m_param.hp  = (int)(m_param.hp * skill_rate.hp_rate);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * skill_rate.atk_rate);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * skill_rate.cannon_atk_rate);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * skill_rate.cannon_atk_speed_rate);
	}

	/// <summary>
	/// Applies only when the site effect targets this kind of character, as decided by
	/// BtlFunc.IsAvaibleSiteEffect.
	/// </summary>
	void SetConquestBattleSiteRatio(ref CharaSoldierParam param)
	{
		ConquestBattleSiteEffectData data = BtlMain.GetBtlMain().GetConquestBattleSiteEffectData();

		if (data == null)
		{
			return;
		}

		if (BtlFunc.IsAvaibleSiteEffect(this, data.tgt_type) == false)
		{
			return;
		}

		m_param.hp  = (int)(m_param.hp * data.hp_rate);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * data.atk_rate);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * data.cannon_atk_rate);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * data.cannon_atk_speed_rate);
	}

	/// <summary>
	/// Death timing runs for every existing character, but movement, motion, AI and the HP gauge
	/// run only while the model object is active, and AI and the gauge only while the character is
	/// alive.
	/// </summary>
	public override void Exec()
	{
		if (IsExist())
		{
			m_base_scale = SingletonBase<DebugManager>.Instance.GetCharacterScale();
			{
				BtlFunc.PROFILE_START("CHARA BASE", BtlFunc.PROFILE_LV_CLASS);
				base.Exec();
				ExecDead();
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
			}

			if (m_model_base.m_mdl.activeSelf)
			{
				{
					BtlFunc.PROFILE_START("CHARA CONTROL", BtlFunc.PROFILE_LV_CLASS);
					m_move_controller.ExecModelMove();
					BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
				}

				{
					BtlFunc.PROFILE_START("CHARA MOTION", BtlFunc.PROFILE_LV_CLASS);
					ExecMotion();
					BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
				}

				if (IsLive())
				{

					ExecActionOneCycle();
					{
						BtlFunc.PROFILE_START("CHARA HP GAUGE", BtlFunc.PROFILE_LV_CLASS);
						if (IsHPDisp())
						{
							SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, true));
						}

						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
					}
				}
			}
		}
		// Runs even when the character does not exist, so a revive that is pending can still
		// finish after the death sequence has set m_exist OFF.
		ExecLiveWait();
	}

	/// <summary>
	/// Automatic skill use is skipped unless the character exists, is shown and is alive; the skill
	/// logic itself belongs to subclasses through ExecSkillAuto.
	/// </summary>
	public void ExecAuto()
	{
		if (IsExist() == false || !m_model_base.m_mdl.activeSelf || IsLive() == false)
		{
			return;
		}

		ExecSkillAuto();
	}

	public virtual void ExecSkillAuto()
	{

	}

	public virtual bool IsHPDisp()
	{
		return false;
	}
	
	/// <summary>
	/// AI runs only when neither the owning player nor this character has stopped it and none of
	/// the listed status changes has time left; any one of them with positive time stops the AI for
	/// that update.
	/// </summary>
	public bool IsNotAiStop()
	{
		// 垂直方向に移動するバリア移動がストップしている時はAIストップする
		if (m_my_player.m_ai_stop == false &&
		    m_ai_stop == false &&
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.MOVE_VERTICAL_STOP] <= 0.0f &&
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.DAMAGE_HIGH_RANGE_ALL] <= 0.0f && 
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.DAMAGE_HIGH_RANGE_RANDOM] <= 0.0f &&
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.STOP_ALL_SKILL_ALLY] <= 0.0f && 
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.FULL_COUNTER] <= 0.0f &&
		    m_st_change_time[(int)STATUS_CHANGE_TYPE.FORCE_DRAWN] <= 0.0f)
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// Reports whether an enemy-side skill stop is currently active on this character.
	/// </summary>
	public bool IsSKillStop()
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.STOP_ALL_SKILL_ENEMY] > 0.0f)
		{
			return (true);
		}
		
		return (false);
	}
	
	/// <summary>
	/// AI decides the target first, then the move controller moves, and attacks are tried last;
	/// while AI is stopped, movement still runs but attacks do not.
	/// </summary>
	public virtual void ExecActionOneCycle()
	{
		{
			BtlFunc.PROFILE_START("CHARA AI", BtlFunc.PROFILE_LV_CLASS);
			
			if (IsNotAiStop())
			{
				ExecAiCore();
			}
			else
			{
				ExecAiStop();
			}

			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
		}

		{
			BtlFunc.PROFILE_START("CHARA MOVE", BtlFunc.PROFILE_LV_CLASS);
			
			m_move_controller.Exec();
			
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
		}

		{
			BtlFunc.PROFILE_START("CHARA ATTACK", BtlFunc.PROFILE_LV_CLASS);
			if (IsNotAiStop())
			{
				ExecAttack();
			}
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
		}
	}

	public override void LateExec()
	{
		LateExecChestRot();
	}

	/// <summary>
	/// Leans the chest (the hip for flying units) toward m_tgt_chest_rot_x after the animation pose
	/// has been applied. During attack motions the target is clamped to -10..40 for flying units
	/// and -10..30 for others. Each update covers 30% or 20% of the remaining gap, so a target of
	/// 50 on a flying unit starting at 0 gives 12 after one update.
	/// </summary>
	void LateExecChestRot()
	{
		Transform chest = null;
		{
			if (m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY)
			{
				chest = m_model_base.GetNodeTransform("hip");
			}
			else
			{
				chest = m_model_base.GetNodeTransform("chest");
			}
		}
		
		if (m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE)
		{
			if (m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY)
			{
				m_tgt_chest_rot_x = BtlFunc.Clampf(m_tgt_chest_rot_x, -10.0f, 40.0f);
				m_chest_rot_x += (m_tgt_chest_rot_x - m_chest_rot_x) * 0.3f;
			}
			else
			{
				m_tgt_chest_rot_x = BtlFunc.Clampf(m_tgt_chest_rot_x, -10.0f, 30.0f);
				m_chest_rot_x += (m_tgt_chest_rot_x - m_chest_rot_x) * 0.2f;
			}
		}
		else
		{
			m_chest_rot_x += (m_tgt_chest_rot_x - m_chest_rot_x) * 0.2f;
		}
		
		if (chest != null)
		{
			Vector3 rot = Vector3.zero;
			rot.x  = chest.rotation.eulerAngles.x + m_chest_rot_x;
			rot.y  = chest.rotation.eulerAngles.y;
			rot.z  = chest.rotation.eulerAngles.z;
			// The added X angle is applied on top of the animated pose each time, so m_chest_rot_x
			// has to hold the full offset rather than a change per update.
			chest.rotation  = Quaternion.Euler(rot);
		}
	}
	
	public virtual float GetGravity()
	{
		return (m_move_controller.GetGravity());
	}
	
	public bool IsExist()
	{
		return (m_exist == CHARA_EXIST.ON);
	}

	public override Vector3 GetPosition()
	{
		return transform.position;
	}

	/// <summary>
	/// NONE asks the base object for its own node; any other node is looked up on the character
	/// model.
	/// </summary>
	public override Vector3 GetNodePos(BTL_NODE node)
	{
		if (node == BTL_NODE.NONE)
		{
			return (base.GetNodePos(node));
		}

		return (m_model_base.GetNodePos(node));
	}

	public override Quaternion GetNodeRotation(BTL_NODE node)
	{
		if (node == BTL_NODE.NONE)
		{
			return (base.GetNodeRotation(node));
		}

		return (m_model_base.GetNodeRotation(node));
	}

	public override Transform GetNodeTransform(BTL_NODE node)
	{
		if (node == BTL_NODE.NONE)
		{
			return (base.GetNodeTransform(node));
		}
		
		return (m_model_base.GetNodeTransform(node));
	}

	/// <summary>
	/// Records the previous and new positions before moving, so code that compares the two sees
	/// this jump as one step.
	/// </summary>
	public void SetForcePosition(Vector3 pos)
	{
		m_old_trans_pos = transform.position;
		m_now_trans_pos = pos;
		
		transform.position = pos;
	}

	public override Quaternion GetRotation()
	{
		return (transform.rotation);
	}

	public override float GetRadius()
	{
		return (m_radius);
	}

	public override float GetHeight()
	{
		return (m_height);
	}

	/// <summary>
	/// Alive means both existing and in the LIVE state; a character waiting to revive or in any
	/// death state is not alive.
	/// </summary>
	public override bool IsLive()
	{
		if (IsExist() && m_state == CHARA_STATE.LIVE)
		{
			return (true);
		}

		return (false);
	}

	public override Vector3 GetPartPos(OBJ_PART_TYPE part_type)
	{
		// Valid only after Setup has filled m_part_pos_offset.
		return (GetPosition() + m_part_pos_offset[(int)part_type]);
	}

	/// <summary>
	/// Called when the character lands on a ship: it records the ship, ends a knock-back motion,
	/// parents to the ship, and may mark that ship as being fought over.
	/// </summary>
	public void HitShip(int ship_pl_idx, int ship_idx, Transform parent)
	{
		m_ship_idx = ship_idx;
		m_ship_pl_idx = ship_pl_idx;
		
		// 船にレイキャストを使って、ヒットした時はモーションを変更
		SetDamageMotionOnHit();

		transform.parent = parent;

		m_move_controller.HitShip();
		CheckSetFight(ship_pl_idx, ship_idx);
	}

	/// <summary>
	/// Landing on a ship that belongs to another player index tells the enemy player to set that
	/// ship as a fight ship.
	/// </summary>
	void CheckSetFight(int ship_pl_idx, int ship_idx)
	{
		if (m_ship_pl_idx != m_pl_idx)
		{
			m_en_player.SetFightShip(ship_idx);
		}
	}
	
	/// <summary>
	/// Landing in the sea clears the ship indices, moves the character to the world root with only
	/// its Y rotation kept, plays a splash effect, and restores the victory pose if one was
	/// running.
	/// </summary>
	public virtual void HitOcean()
	{
		m_ship_idx = -1;
		m_ship_pl_idx = -1;

		transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
		transform.rotation = Quaternion.Euler(0.0f, GetRotY(), 0.0f);

		m_move_controller.HitOcean();

		// 船にレイキャストを使って、ヒットした時はモーションを変更
		SetDamageMotionOnHit();

		SetEffectPlay(EFFECT_PLAY_UNIT_WATERPOLE, 0.0f, 0.0f, false, false, -1.0f, false);

		if (IsWinMotion())
		{
			SetWinMotion();
		}
	}

	/// <summary>
	/// A live character still in the knock-back motion goes back to idle at once.
	/// </summary>
	public void SetDamageMotionOnHit()
	{
		if (IsLive())
		{
			if (m_motion_id == BTL_MOTION.HUKITOBI)
			{
				SetForceMotion(BTL_MOTION.IDLE, false);
			}
		}
	}

	/// <summary>
	/// Turns a knock-back given as forward (tate), sideways (yoko) and upward (takasa) into a world
	/// velocity rotated by huki_rot_y degrees. At 90 degrees, sin is 1 and cos is 0, so speed.x =
	/// tate and speed.z = -yoko. Zero parts leave that part of the speed unchanged, and nothing
	/// changes while the character is already in the knock-back motion.
	/// </summary>
	public void SetHukitobi(ref Vector3 speed, float tate, float yoko, float takasa, float huki_rot_y)
	{
		float rot_sin = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(huki_rot_y));
		float rot_cos = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(huki_rot_y));

		if (m_motion_id != BTL_MOTION.HUKITOBI)
		{
			if (BtlFunc.BtlAbsF(tate) > 0.0 || BtlFunc.BtlAbsF(yoko) > 0.0)
			{
				speed.x = tate * rot_sin + yoko * rot_cos;
				speed.z = tate * rot_cos - yoko * rot_sin;
			}
			
			if (BtlFunc.BtlAbsF(takasa) > 0.0)
			{
				speed.y = takasa;
			}
		}
	}

	/// <summary>
	/// Main hit handler. It ignores hits aimed at the other live state, hits outside battle mode,
	/// and hits during a stop wait. Then it runs counters and parries, works out damage, may queue
	/// a revive, and applies HP, knock-back, death, effects, status changes and the damage label.
	/// </summary>
	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false)
	{
		bool target_live_state = BtlFunc.IsTargetLiveState(hit_data);
		bool my_live_state = IsLive();

		// Hit data says whether it is meant for living or downed targets, so reviving hits reach
		// only downed characters and normal hits only living ones.
		if (my_live_state != target_live_state)
		{
			return;
		}
		
		if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}

		if (BtlMain.GetBtlMain().m_stop_wait_frame != -1)
		{
			return;
		}

		bool is_parry_attack = false;
		bool is_debuff_parry = false;
		bool is_debuff_damage = false;
		StatusChangeData st_change_attack_data = null;

		// Extra status-change attack data is read only for hits that do damage and are not
		// damage-over-time ticks.
		if (BtlFunc.s_is_on_st_change_attack)
		{
			bool is_damage = hit_data.damage > 0.0f;

			if (is_damage)
			{
				if (is_dot == false)
				{
					st_change_attack_data = atk_object.GetStatusChangeAttackData();
				}
			}
		}

		AttackChange_DefenseCondition(ref hit_data);

		// A full-counter or counter-vanish reaction ends the hit here, so no damage, knock-back or
		// status change is applied.
		if (IsCounterAttack(atk_object, attack_data, hit_data, st_change_attack_data))
		{
			// 反撃系
			if (IsParryAttackAll())
			{
				SetParryAttack(STATUS_CHANGE_TYPE.PARRY_ALL);
				is_parry_attack = true;
				is_debuff_parry = true;
			}

			if (IsParryAttackDamage(attack_data, hit_data))
			{
				SetParryAttack(STATUS_CHANGE_TYPE.PARRY_DAMAGE);
				is_parry_attack = true;
			}

			// 被行為ダメージ発動
			if (IsSufferactionDamage(attack_data, hit_data))
			{
				SetParryAttack(STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE);
			}

			// Each parry type is checked on its own, so several can trigger from one hit; any of
			// them stops the hit's own status change from being applied further down.
			for (int ii = 0; ii < debuff_parry_type_list.Length; ++ii)
			{
				if (IsParryAttackStatusChange(debuff_parry_type_list[ii], hit_data))
				{
					SetParryAttack(debuff_parry_type_list[ii]);
					is_debuff_parry = true;
				}
			}

			if (st_change_attack_data != null && st_change_attack_data.val2 != 0)
			{
				StatusChangeData dirt_st_change_attack_data = DataTableManager.GetData<StatusChangeData>(st_change_attack_data.val2);
				for (int ii = 0; ii < debuff_parry_type_list.Length; ++ii)
				{
					if (IsParryAttackStatusChange(debuff_parry_type_list[ii], dirt_st_change_attack_data))
					{
						SetParryAttack(debuff_parry_type_list[ii]);
						is_debuff_damage = true;
					}
				}
			}
			
			if (IsFullCounterWait())
			{
				SetFullCounterAttack(atk_object, fly_object);
				return;
			}

			if (IsCounterVanishWait())
			{
				SetCounterVanishAttack(atk_object, fly_object);
				return;
			}
		}
		
		float guard_rate = GetGuardRate();
		
		bool is_critical;
		bool is_miss;
		bool is_invalid;
		float damage_point = BtlFunc.CalcDamagePoint(out is_critical, out is_miss, out is_invalid, is_dot, atk_object, this, hit_data, fly_object, is_parry_attack);

		#region ★復活用
		
		// A downed character hit with negative damage (healing) is not healed at once. The state
		// becomes LIVE_WAIT, a wait timer from the define data starts, and the same Damage call is
		// stored in eventReserection. Resurrection replays it while the state is still LIVE_WAIT,
		// so this branch is skipped and the heal raises HP normally.
		if (target_live_state == false && m_param.hp < 1 && damage_point < 0.0f)
		{
			if (m_state == CHARA_STATE.DEAD || m_state == CHARA_STATE.DEAD_WAIT)
			{
				m_dead_timer = 0.0f;
				int resuscitation_hp_per = (int)BaseDataManager.GetDefineData(DefineDataType.WAIT_FRAME_TIME_RESUSCITATION);
				m_reserection_timer = BtlFunc.ChangeFrame2Sec(resuscitation_hp_per, BtlDef.EXCEL_FRAME_RATE);
				m_state = CHARA_STATE.LIVE_WAIT;

				eventReserection = () =>
				{
					Damage(atk_object, atk_type, attack_data, hit_data, fly_object, attack_param, passive_param, huki_rot_y, is_dot);
					
					if (hit_data != null && hit_data.target_live_state == -1)
					{
						m_is_resurrection_setup_ai = true;       // 復活の場合はセットアップを読み直し
					}
					else
					{
						m_is_resurrection_setup_ai = false;
					}
				};
				return;
			}
		}
		
		#endregion

		int org_hp = m_param.hp;
		bool atk_limit_over = atk_object.IsLimitOverDamage();
		
		SetHPDamage(ref m_param.hp, ref m_param.shield_hp, ref m_param.barrier_hp, m_param.max_hp, m_param.max_barrier_hp, (int)damage_point, atk_limit_over, is_dot == false);

		// ダメージ累積メーターに加算
		BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, this, (int)damage_point);

		// ガッツスキルの判定を行う
		bool is_guts = false;
		// Guts can raise HP from 0 or below back to 1 before the HP change is reported, so the
		// reported difference already includes the rescue.
		SetGutsSkill(ref m_param.hp, ref is_guts);
		
		// HP差分を計算して、バトル結果に反映
		int diff_hp = org_hp - m_param.hp;
		BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, -diff_hp);

		bool is_knock_back_ok = IsKnockBackOK(atk_object, this);
		// Misses and invalid hits still change HP and report it above; they only skip the
		// reactions below.
		if (is_miss == false && is_invalid == false)
		{
			// Lethal hits use the d_ fields for the knock-back, while surviving hits use the plain
			// tate, yoko and takasa fields.
			if (m_param.hp <= 0)
			{
				float tate = hit_data.d_tate + BtlDebugParam.DBGPRM.HIT_ADD_TATE;
				float yoko = hit_data.d_yoko + BtlDebugParam.DBGPRM.HIT_ADD_YOKO;
				float takasa = hit_data.d_takasa + BtlDebugParam.DBGPRM.HIT_ADD_TAKASA;
				SetHukitobi(ref m_move_controller.m_speed, tate, yoko, takasa, huki_rot_y);

				if (takasa > 0.0f)
				{
					if (atk_object)
					{
						atk_object.CheckAttackerKnockBackSkill(this, hit_data, fly_object);
					}
				}

				float angle = BtlFunc.BtlATan2(m_move_controller.m_speed.x, m_move_controller.m_speed.z);
				float deg = BtlFunc.RADtoDEG(angle);
				// Turns the body to face against the direction it is now flying, 180 degrees from
				// the knock-back velocity.
				transform.rotation = Quaternion.Euler(0.0f, deg + 180.0f, 0.0f);
				SetDeadCommon(atk_object, attack_data, hit_data, fly_object);
			}
			else
			{
				float tate = hit_data.tate + BtlDebugParam.DBGPRM.HIT_ADD_TATE;
				float yoko = hit_data.yoko + BtlDebugParam.DBGPRM.HIT_ADD_YOKO;
				float takasa = hit_data.takasa + BtlDebugParam.DBGPRM.HIT_ADD_TAKASA;

				if (is_knock_back_ok)
				{
					SetHukitobi(ref m_move_controller.m_speed, tate, yoko, takasa, huki_rot_y);
				}

				// ダメージ演出をやる
				Animation anim = m_model_base.m_mdl.GetComponent<Animation>();
				if (anim != null && anim.isPlaying == false)
				{
					anim.Play();
				}

				if (damage_point > 0.0f)
				{
					SeManager.PlaySE(m_cl_unit_type_data.hit_se);
					
				}
				
				if (IsCounter(atk_object, atk_type))
				{
					m_tgt_object = atk_object;
				}

				SetDamageMotion(hit_data.damage_mot);

				if (is_knock_back_ok)
				{
					if (attack_data.damage_motion != BTL_MOTION.NONE)
					{
						// A knock-back motion with no upward speed would never leave the ground,
						// so after the warning takasa is forced to 0.1 and SetHukitobi runs below.
						if (takasa <= 0.0f && attack_data.damage_motion == BTL_MOTION.HUKITOBI)
						{
							BtlFunc.DEBUG_WARNING("ふきとびモーションが設定されているのにhit_dataのふきとび速度のtakasa設定がゼロになっている。" + "AttackID : " + attack_data.key.id.ToString() + " HitID : " + hit_data.key.id.ToString());
							BtlFunc.DEBUG_BREAK();
							takasa = 0.1f;
						}

						SetWarikomiMotion(attack_data.damage_motion, false);

						// Effects already playing and pending projectiles from this character are
						// cancelled, because the forced damage motion interrupts the attack that
						// produced them.
						m_eff_play_controller.CancelEffectPlay();
						BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject(this);
					}
					
					if (takasa > 0.0f)
					{
						SetHukitobi();

						if (atk_object)
						{
							atk_object.CheckAttackerKnockBackSkill(this, hit_data, fly_object);
						}
					}
				}

				CalcLifeDrainDamage(atk_object, (int)damage_point);

				if (is_dot == false)
				{
					if (damage_point > 0.0f)
					{
						SetLacerationAttack();
					}
				}
			}

			if (is_critical && damage_point > 0.0f)
			{
				SetEffectPlay(EFFECT_PLAY_DAMAGE_UNIT_STRONG, huki_rot_y, 0.0f, atk_object.IsNoTimeStop(), false, -1.0f, false);
			}
			else
			{
				// Hit effect ids of zero are empty slots; a critical hit plays the single
				// strong-hit effect instead of these.
				for (int ii = 0; ii < hit_data.damage_eff_chara.Length; ++ii)
				{
					if (hit_data.damage_eff_chara[ii] == 0)
					{
						continue;
					}
				
					SetEffectPlay(hit_data.damage_eff_chara[ii], huki_rot_y, 0.0f, atk_object.IsNoTimeStop(), false, -1.0f, false);
				}
			}
			
			if (attack_data.hit_se != "NONE")
			{
				SeManager.PlaySE(attack_data.hit_se);
			}

			// Attacks that ignore the time stop also register this character's animation and the
			// character itself, so the hit reaction keeps playing during the stop.
			if (atk_object.IsNoTimeStop())
			{
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_model_base.m_mdl.GetComponent<Animation>());
				BtlMain.GetBtlMain().m_skill_manager.AddNoStopTimeObject(this, NO_TIME_STOP_TYPE.ALL);
				BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
			}
		}
		
		// Status effects from the hit are applied only to survivors, and not when a matching parry
		// already fired.
		if (m_param.hp > 0)
		{
			if (is_debuff_parry == false)
			{
				// 被弾側バッドステータス付与
				SetDamageStatusChange(atk_object, hit_data.status_change, is_knock_back_ok == false);
			}
            
			if (is_debuff_damage == false)
			{
				if (st_change_attack_data != null)
				{
					// 状態変化状態の時の追加ダメージ
					SetDamageStatusChange(atk_object, st_change_attack_data.val2, is_knock_back_ok == false);
				}
			}
		}

		if (eventDamaged != null)
		{
			float passive_rate = BtlFunc.CalcPassiveDamageCutRate(atk_object, this);

			DAMAGE_LABEL_TYPE effect_dmg_type = GetDamageLabelType(atk_object, this, GetPlayerType(), damage_point, guard_rate, passive_rate, is_critical, is_miss, is_invalid, is_guts);
            eventDamaged?.Invoke(this, damage_point, effect_dmg_type, m_cl_unit_type_data.dmg_y);
		}

		// Any hit whose attack data has not_awake at zero also wakes the character from an AI
		// stop.
		if (attack_data.not_awake == 0)
		{
			SetAIStop(false);
		}
		
		SetDamageCutEffect(atk_object);
	}

	/// <summary>
	/// Applies a damage amount already worked out by the caller. It skips critical, parry, counter
	/// and knock-back handling, but still applies guts, reporting and death.
	/// </summary>
	public void FixedDamage(float damage, BtlObject atk_object, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, bool miss, bool invalid)
	{
		if (IsLive() == false)
		{
			return;
		}
		
		if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}

		if (BtlMain.GetBtlMain().m_stop_wait_frame != -1)
		{
			return;
		}
		
		int org_hp = m_param.hp;
		SetHPDamage(ref m_param.hp, ref m_param.shield_hp, ref m_param.barrier_hp, m_param.max_hp, m_param.max_barrier_hp, (int)damage, false, false);

		// ダメージ累積メーターに加算
		BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, this, (int)damage);

		// ガッツスキルの判定を行う
		bool is_guts = false;
		SetGutsSkill(ref m_param.hp, ref is_guts);
		
		// HP差分を計算して、バトル結果に反映
		int diff_hp = org_hp - m_param.hp;
		BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, -diff_hp);

		if (m_param.hp <= 0)
		{
			SetDeadCommon(atk_object, attack_data, hit_data, fly_object);
		}

		if (eventDamaged != null)
		{
			DAMAGE_LABEL_TYPE effect_dmg_type = GetDamageLabelType(atk_object, this, GetPlayerType(), damage, 0.0f, 0.0f, false, miss, invalid, is_guts);
			eventDamaged?.Invoke(this, damage, effect_dmg_type, m_cl_unit_type_data.dmg_y);
		}
	}

	/// <summary>
	/// Applies a given amount through SetHPDamage with no guts check and no death handling, then
	/// shows a damage label with no critical, miss or guts flags.
	/// </summary>
	public override void DamageKaihuku(int damage, BtlObject atk_object)
	{
		if (IsLive() == false)
		{
			return;
		}
		
		if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}

		if (BtlMain.GetBtlMain().m_stop_wait_frame != -1)
		{
			return;
		}
		
		int org_hp = m_param.hp;
		SetHPDamage(ref m_param.hp, ref m_param.shield_hp, ref m_param.barrier_hp, m_param.max_hp, m_param.max_barrier_hp, damage, false, false);

		// ダメージ累積メーターに加算
		BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, this, damage);
		
		// HP差分を計算して、バトル結果に反映
		int diff_hp = org_hp - m_param.hp;
		BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, -diff_hp);

		if (eventDamaged != null)
		{
			DAMAGE_LABEL_TYPE effect_dmg_type = GetDamageLabelType(atk_object, this, GetPlayerType(), damage, 0.0f, 0.0f, false, false, false, false);
			eventDamaged?.Invoke(this, damage, effect_dmg_type, m_cl_unit_type_data.dmg_y);
		}
	}

	/// <summary>
	/// A stage-wide knock-back has the highest priority and is blocked only by the defender's stage
	/// immunity. After that, a forced knock-back from the attacker wins, and only then can the
	/// defender's own knock-back immunity block it.
	/// </summary>
	bool IsKnockBackOK(BtlObject atk_obj, BtlObject def_obj)
	{
		if (atk_obj.IsStageKnockBack())
		{
			if (def_obj.IsStageKnockBackOff())
			{
				return (false);
			}

			return (true);
		}   
		
		if (atk_obj.IsForceKnockBack())
		{
			return (true);
		}
		
		if (def_obj.IsKnockBackOff())
		{
			return (false);
		}
		
		return (true);
	}
	
	/// <summary>
	/// The text "none" means the hit has no damage clip; any other name is played on the
	/// CommonAnimation node.
	/// </summary>
	void SetDamageMotion(string damage_mot)
	{
		if (damage_mot != "none")
		{
			m_common_animation.GetComponent<Animation>().Play(damage_mot);
		}
	}

	/// <summary>
	/// A status change id of zero means none. An AI-stop status is dropped when knock-back was
	/// blocked. A provoke-clearing status drops the current target if a provoke is active. Once the
	/// status is applied, the target is updated to match provoke or target-change effects.
	/// </summary>
	void SetDamageStatusChange(BtlObject atk_object, int status_change, bool knock_back_off)
	{
		if (status_change == 0)
		{
			return;
		}

		StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(status_change);
		if (st_data.st_type == STATUS_CHANGE_TYPE.AI_STOP)
		{
			if (knock_back_off)
			{
				return;
			}
		}

		if (st_data.st_type == STATUS_CHANGE_TYPE.CLEAR_PROVOKE)
		{
			if (IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE))
			{
				m_tgt_object = null;
			}
			
			if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE))
			{
				m_tgt_object = null;
			}
		}

		int sc_idx = SetStatusChange(status_change, atk_object, null);
		
		if (sc_idx != -1)
		{
			if (st_data.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE)
			{
				m_tgt_object = null;
			}
			else if (st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE)
			{
				m_tgt_object = atk_object;
			}
			else if (st_data.st_type == STATUS_CHANGE_TYPE.PROVOKE)
			{
				m_tgt_object = atk_object;
			}
			else if (st_data.st_type == STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT)
			{
				SetTargetChangeMyTgt(atk_object);
			}
		}
	}
	
	public virtual void SetDefeatText(BtlObject atk_object)				// 倒しました
	{

	}

	public virtual void DamageHPDisp()
	{
		SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, false));
	}
	
	/// <summary>
	/// Starts the death sequence: no collision, parent to the world root, HP 0, ship and mast links
	/// cleared, effects and pending projectiles cancelled, and target marks removed. A character
	/// not moving upward gets 0.1 as its timer; otherwise the given time is clamped to 0.1..100.
	/// </summary>
	public virtual void SetDead(float dead_timer)
	{
		gameObject.layer = LayersDefine.BTL_NO_COLLISION;
		transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
		m_state = CHARA_STATE.DEAD;

		if (m_move_controller.m_speed.y <= 0.0f)
		{
			dead_timer = 0.1f;
		}
		m_dead_timer = BtlFunc.Clampf(dead_timer, 0.1f, 100.0f);
		m_param.hp = 0;

		m_ship_idx = -1;
		m_ship_pl_idx = -1;
		m_obj_mast_data.Init();
		StopStatusChangeEffect(false);

		m_eff_play_controller.CancelEffectPlay();
		BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject(this);
		EndEffectPlayAll();
		
		m_move_controller.CancelPathRequest();
		BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(gameObject);

		if (eventDead != null)
		{
			eventDead();
		}
		
		BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark(gameObject);
	}

	public virtual void SetGameClear(bool win)
	{
		m_tgt_object = null;
		
		if (win)
		{
			SetWinMotion();
		}
	}

	public void SetGameClearChain()
	{
		m_move_controller.m_move_chain_win = true;
	}

	/// <summary>
	/// A motion whose priority is RESULT counts as a victory motion, so HitOcean can restore it
	/// after the character falls into the sea.
	/// </summary>
	public bool IsWinMotion()
	{
		return (m_motion_data.prio == BTL_MOT_PRIO.RESULT);
	}

	/// <summary>
	/// Picks the victory motion from two choices, sea or deck and gunner or not, giving four
	/// possible motions.
	/// </summary>
	public void SetWinMotion()
	{
		if (m_move_controller.IsOcean())
		{
			if (IsCannoneer())
			{
				SetForceMotion(BTL_MOTION.WIN_GUNNER_SWIM, true);
			}
			else
			{
				SetForceMotion(BTL_MOTION.WIN_SWIM, true);
			}
		}
		else
		{
			if (IsCannoneer())
			{
				SetForceMotion(BTL_MOTION.WIN_GUNNER, true);
			}
			else
			{
				SetForceMotion(BTL_MOTION.WIN, true);
			}
		}
	}

	/// <summary>
	/// Starts a knock-back flight: no collision, parent to the world root, airborne, ship and mast
	/// links cleared, and any path request cancelled.
	/// </summary>
	void SetHukitobi()
	{
		gameObject.layer = LayersDefine.BTL_NO_COLLISION;
		transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
		m_move_controller.m_air = true;
		
		m_ship_idx = -1;
		m_ship_pl_idx = -1;
		m_obj_mast_data.Init();	
		m_move_controller.CancelPathRequest();
	}

	/// <summary>
	/// Decides whether being hit makes this character turn on its attacker. Many checks refuse at
	/// once, including a reserved move point, a forced target type, the attacker being on the same
	/// side, and fort-sub ships. Close fighters answer close attacks, and answer long ones only
	/// when a boxer is hit by a flying hero. Long-range units answer any attack type, but not while
	/// they already target a character.
	/// </summary>
	public bool IsCounter(BtlObject atk_object, ATK_TYPE atk_type)
	{
		if (m_cl_unit_type_data.do_counter == false)
		{
			return (false);
		}
		
		if (atk_object == null)
		{
			return (false);
		}

		if (m_move_controller.m_reserve_point.IsValid())
		{
			return false;
		}

		if (atk_object.m_pl_idx == m_pl_idx)
		{
			return (false);
		}

		if (atk_object.IsCounterOK() == false)
		{
			return (false);
		}

		if (m_force_tgt_type != BTL_TGT_TYPE.NONE)
		{
			return (false);
		}
		
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.TAUNT_FLY_SUB] > 0.0f && m_st_change_time[(int)STATUS_CHANGE_TYPE.COUNTER_ATTACK] <= 0.0f)
		{
			return (false);
		}

		if (m_passive_param.no_change_target && m_st_change_time[(int)STATUS_CHANGE_TYPE.COUNTER_ATTACK] <= 0.0f)
		{
			return (false);
		}
		
		ShipObject ship_obj = atk_object as ShipObject;

		if (ship_obj != null && ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT_SUB)
		{
			return (false);
		}

		bool ret = false;
		
		if (m_cl_unit_type_data.atk_type == ATK_TYPE.CLOSE)
		{
			if (atk_type == ATK_TYPE.CLOSE)
			{
				ret = true;
			}
			else if (atk_type == ATK_TYPE.LONG)
			{
				ret = false;
				CharaHero atk_chara = atk_object as CharaHero;
				if (atk_chara != null)
				{
					if (atk_chara.m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY && m_cl_unit_type_data.unit_type == UNIT_TYPE.BOXER)
					{
						ret = true;
					}
				}
			}
		}
		else if (m_cl_unit_type_data.atk_type == ATK_TYPE.LONG)
		{
			ret = true;
		}

		if (ret)
		{
			if (m_tgt_object != null)
			{
				if (m_tgt_object.m_obj_type == BTL_OBJ_TYPE.CHARA)
				{
					// カウンター対象があって、兵士だったら何もしない
					ret = false;
				}
			}
		}

		if (atk_object.m_st_change_time[(int)STATUS_CHANGE_TYPE.NOT_COUNTER] > 0.0f)
		{
			ret = false;
		}
		
		return ret;
	}

	/// <summary>
	/// Each update first counts the timer down. In DEAD, when it runs out, death status effects and
	/// the death effect play, the model is hidden, and a 1.0 DEAD_WAIT starts; when that runs out,
	/// m_exist goes OFF. Damage sets the timer to zero to pause this when a revive is queued.
	/// </summary>
	public void ExecDead()
	{
		if (m_dead_timer > 0.0f)
		{
			m_dead_timer -= GetFrameTime();
			if (m_state == CHARA_STATE.DEAD)
			{
				if (m_dead_timer <= 0.0f)
				{
					PlayStatusChangeWhenDead(this);
					
					SetEffectPlay(m_cl_unit_type_data.dead_eff, GetRotY(), 0.0f, false, false, -1.0f, false);
					m_model_base.SetActive(false);
					m_dead_timer = 1.0f;
					m_state = CHARA_STATE.DEAD_WAIT;
				}
			}
			else if (m_state == CHARA_STATE.DEAD_WAIT)
			{
				if (m_dead_timer <= 0.0f)
				{
					m_exist = CHARA_EXIST.OFF;
				}
			}
		}
	}

	/// <summary>
	/// Resurrection runs only if the timer runs out while the state is still LIVE_WAIT.
	/// </summary>
	public void ExecLiveWait()
	{
		if (m_reserection_timer > 0.0f)
		{
			m_reserection_timer -= GetFrameTime();
			if (m_state == CHARA_STATE.LIVE_WAIT)
			{
				if (m_reserection_timer <= 0.0f)
				{
					Resurrection();
				}
			}
		}
	}

	/// <summary>
	/// Removes the character at once with no death timers or effects; player heroes are also marked
	/// dead in the ship selector UI.
	/// </summary>
	public void ForceDead()
	{
		m_param.hp = 0;
		
		m_model_base.SetActive(false);
		m_state = CHARA_STATE.DEAD_WAIT;		// 即消す
		m_exist = CHARA_EXIST.OFF;

		if (BtlFunc.IsPlayer(m_pl_idx))
		{
			BtlUI.Instance.shipSelector.SetHeroDead(m_my_ship_idx, m_team_idx);
		}
	}

	/// <summary>
	/// A hit is active when the motion time lies between the hit's start and end frames, with debug
	/// offsets added and both ends included, after converting frames to seconds at the table frame
	/// rate.
	/// </summary>
	public bool IsHitFrame(AttackHitData hit_data, float motion_timer)
	{
		if (motion_timer >= BtlFunc.ChangeFrame2Sec(hit_data.start_f + BtlDebugParam.DBGPRM.HIT_ADD_START_FRAME, BtlDef.EXCEL_FRAME_RATE) && 
		    motion_timer <= BtlFunc.ChangeFrame2Sec(hit_data.end_f + BtlDebugParam.DBGPRM.HIT_ADD_END_FRAME, BtlDef.EXCEL_FRAME_RATE))
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// Debug switches clear the target and skip AI for the attack or defence side. Otherwise the
	/// target is dropped when it died, no longer needs healing for a heal-type unit, or fails the
	/// recalc checks. A new search runs only when a recalc is due, there is no target and no attack
	/// lock, and it restarts the 1.0 timer.
	/// </summary>
	void ExecAiCore()
	{
		if (BtlDebugParam.DBGPRM.DEBUG_PL_CHR_COM_OFF)
		{
			if (BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx) == AD_TYPE.ATTACK)
			{
				m_tgt_object = null;
				return;
			}
		}
		
		if (BtlDebugParam.DBGPRM.DEBUG_EN_CHR_COM_OFF)
		{
			if (BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx) == AD_TYPE.DEFENSE)
			{
				m_tgt_object = null;
				return;
			}
		}

		if (m_tgt_recalc_timer > 0.0f)
		{
			m_tgt_recalc_timer -= GetFrameTime();
		}
		else
		{
			m_tgt_recalc = true;
		}

		// ターゲットが死んでいたらターゲット更新
		if (m_tgt_object != null)
		{
			if (m_tgt_object.IsLive() == false)
			{
				m_tgt_object = null;
				m_tgt_recalc = true;
				m_move_controller.ClearPathTime();
				
				m_next_motion_id = BTL_MOTION.NONE;
			}
			else if (BtlFunc.IsHealTarget(GetBtlTgtType()) && m_tgt_object.IsHealTarget(IsLimitOverDamage()) == false)
			{
				m_tgt_object = null;
				m_tgt_recalc = true;
				m_move_controller.ClearPathTime();
				
				m_next_motion_id = BTL_MOTION.NONE;
			}
			else if (IsRecalcTarget() && m_tgt_recalc)
			{
				m_tgt_recalc = true;
				m_tgt_object = null;
				m_move_controller.ClearPathTime();
			}
		}

		// A reserved move point stops any new target search during this update.
		if (m_move_controller.m_reserve_point.IsValid())
		{
			m_tgt_recalc = false;
		}

		// ターゲット再検索
		if (m_tgt_recalc &&
		    m_tgt_object == null &&
		    m_attack_tgt_lock == false)
		{
			m_is_attack_state = false;
			m_tgt_recalc = false;
			m_tgt_recalc_timer = 1.0f;
			FindTarget();
		}

		m_cannoneer_mode = IsCannoneerMode();
	}

	void ExecAiStop()
	{

	}
	
	/// <summary>
	/// Returns false without checking distance while a fly-taunt is active, or when the passive
	/// skill forbids target changes and no counter-attack status is active. A forced search always
	/// returns true. After that, the defence or attack rule decides.
	/// </summary>
	bool IsRecalcTarget()
	{
		AD_TYPE ad = GetMyAD();

		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.TAUNT_FLY_SUB] > 0.0f)
		{
			return (false);
		}

		if (m_passive_param.no_change_target && m_st_change_time[(int)STATUS_CHANGE_TYPE.COUNTER_ATTACK] <= 0.0f)
		{
			return (false);
		}
		
		if (IsForceFindTarget())
		{
			return (true);
		}

		if (ad == AD_TYPE.DEFENSE)
		{
			if (IsRecalcDefenseTarget())
			{
				return (true);
			}
		}
		else
		{
			if (IsRecalcAttackTarget())
			{
				return (true);
			}
		}

		return (false);
	}

	/// <summary>
	/// Ship-only find types need a target that is on a ship. A cannoneer whose own ship is still
	/// afloat must also be standing on that ship, or the target is rejected.
	/// </summary>
	bool IsCheckTargetFindType()
	{
		OBJ_FIND_TYPE find_type = CalcFindType();

		if (find_type == OBJ_FIND_TYPE.SHIP ||
		    find_type == OBJ_FIND_TYPE.SAME_SHIP ||
		    find_type == OBJ_FIND_TYPE.MY_SHIP)
		{
			if (m_tgt_object.m_ship_pl_idx == -1 || m_tgt_object.m_ship_idx == -1)
			{
				return (false);
			}

			if (IsCannoneer() && CheckShipDead(m_pl_idx, m_my_ship_idx) == false && IsCheckMyShipBoarding() == false)
			{
				return (false);
			}
		}

		return (true);
	}

	/// <summary>
	/// Provoke-type status changes keep the current target. Otherwise it is dropped when it leaves
	/// the defence range in XZ (compared as squared values), goes above search_height or below
	/// search_low, or cannot be reached by its move type.
	/// </summary>
	bool IsRecalcDefenseTarget()								// 防衛状態の時のみ使用するターゲット再計算
	{
		bool ret = false;

		if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE))
		{
			return (ret);
		}
		
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE))
		{
			return (ret);
		}

		if (IsStatusChangeType(STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT))
		{
			return (ret);
		}

		if (IsCheckTargetFindType() == false)
		{
			return (true);
		}

		Vector3 dis = m_tgt_object.GetPosition() - GetPosition();

		float sqr_dist = dis.x * dis.x + dis.z * dis.z;
		float detect_range = GetDefRange();
		float sqr_detect = detect_range * detect_range;
		if (sqr_dist > sqr_detect || dis.y > m_sv_unit_type_data.search_height || dis.y < m_sv_unit_type_data.search_low)
		{
			ret = true;
		}
		
		if (CheckTargetMoveType(this, m_tgt_object, m_tgt_object.GetMoveType() , GetMoveType(), GetAttackType()) == false)
		{
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Same as the defence check, except that the range is the attack range plus the target's
	/// radius, and a target unreachable because of a keep-out cell is also dropped.
	/// </summary>
	bool IsRecalcAttackTarget()								// 攻撃状態の時のみ使用するターゲット再計算
	{
		bool ret = false;

		if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE))
		{
			return (ret);
		}
		
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE))
		{
			return (ret);
		}
		
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT))
		{
			return (ret);
		}

		if (IsCheckTargetFindType() == false)
		{
			return (true);
		}

		Vector3 dis = m_tgt_object.GetPosition() - GetPosition();
		
		float sqr_dist = dis.x * dis.x + dis.z * dis.z;
		
		float detect_range = GetAttackRange() + m_tgt_object.GetRadius();
		float sqr_detect = detect_range * detect_range;

		if (sqr_dist > sqr_detect || dis.y > m_sv_unit_type_data.search_height || dis.y < m_sv_unit_type_data.search_low)
		{
			ret = true;
		}

		if (CheckTargetMoveType(this, m_tgt_object, m_tgt_object.GetMoveType(), GetMoveType(), GetAttackType()) == false)
		{
			ret = true;
		}

		if (IsKeepOutTarget(m_tgt_object))
		{
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Only ground characters are affected: a flying hero hovering above a ship cell that cannot be
	/// passed counts as out of reach.
	/// </summary>
	bool IsKeepOutTarget(BtlObject tgt_object)
	{
		if (m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY)
		{
			return false;
		}
		
		CharaHero my_chara = tgt_object as CharaHero;

		if (my_chara != null)
		{
			if (my_chara.m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY)
			{
				int pl_idx;
				int ship_idx;
				int cell_idx;
				float offset_y;
				my_chara.m_move_controller.CalcMyFootCellInfo(out pl_idx, out ship_idx, out cell_idx, out offset_y);

				if (pl_idx != -1 && ship_idx != -1 && IsValidIndexRange(pl_idx, ship_idx, cell_idx))
				{
					ShipBase ship = GetBtlPlayer(pl_idx).m_ship[ship_idx];
					if (!ship.Grid.CanPassThrough(cell_idx))
					{
						return (true);
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// A cannoneer restricted to its own ship widens its search to ALL once that ship can no longer
	/// hold it. For the player side that means the ship's base facility is missing or dead; for
	/// others it means the ship has sunk.
	/// </summary>
	public OBJ_FIND_TYPE CalcFindType()
	{
		OBJ_FIND_TYPE find_type = m_cl_unit_type_data.find_type;
		
		if (find_type == OBJ_FIND_TYPE.MY_SHIP && IsCannoneer())
		{
			if (BtlFunc.GetPlayerType(m_pl_idx) == PLAYER_TYPE.PLAYER)
			{
				BtlObject base_object = GetMyShipBaseObject();
				
				if (base_object == null)
				{
					find_type = OBJ_FIND_TYPE.ALL;
				}
				else if (base_object.IsLive() == false)
				{
					find_type = OBJ_FIND_TYPE.ALL;
				}
			}
			else
			{
				if (CheckShipDead(m_pl_idx, m_my_ship_idx))
				{
					find_type = OBJ_FIND_TYPE.ALL;
				}
			}
		}

		return (find_type);
	}

	/// <summary>
	/// A player-side cannoneer whose base facility is missing or dead uses MOVE_ALL_RANGE; every
	/// other case uses the range type from the unit data.
	/// </summary>
	public ATK_RANGE_TYPE GetAttackRangeType()
	{
		if (IsCannoneer())
		{
			if (BtlFunc.GetPlayerType(m_pl_idx) == PLAYER_TYPE.PLAYER)
			{
				BtlObject base_object = GetMyShipBaseObject();
				
				if (base_object == null)
				{
					return (ATK_RANGE_TYPE.MOVE_ALL_RANGE);
				}
				else if (base_object.IsLive() == false)
				{
					return (ATK_RANGE_TYPE.MOVE_ALL_RANGE);
				}
			}
		}
		
		return (m_cl_unit_type_data.atk_range_type);
	}
	
	/// <summary>
	/// Attackers search with the normal search settings. Defenders search out to the defence range
	/// from zero and tell the move controller when they find something.
	/// </summary>
	public virtual void FindTarget()
	{
		m_tgt_object = null;

		BTL_TGT_TYPE tgt_type = GetBtlTgtType();
		int find_pl_idx = BtlFunc.GetFindTargetPlayerIdx(m_pl_idx, tgt_type);
		AD_TYPE ad = GetMyAD();
		TargetGetData target_get_data = GetTargetGetData(false);
		if (ad == AD_TYPE.ATTACK)
		{
			m_tgt_object = BtlTargetSearch.GetDistAngleBtlObject(find_pl_idx, this, GetPosition(), target_get_data);
		}
		else
		{
			target_get_data.search_range_out = GetDefRange();
			target_get_data.search_range_in = 0;
			m_tgt_object = BtlTargetSearch.GetDistAngleBtlObject(find_pl_idx, this, GetPosition(), target_get_data);
			if (m_tgt_object != null)
			{
				m_move_controller.FoundTarget();
			}
		}
	}

	/// <summary>
	/// When the move controller turns the defence range off, the range is unlimited. Long-range
	/// units use their attack range plus the configured defence bonus; others use def_range from
	/// the unit data.
	/// </summary>
	float GetDefRange()
	{
		if (m_move_controller.m_def_range_off)
		{
			return (float.MaxValue);
		}

		if (m_cl_unit_type_data.atk_type == ATK_TYPE.LONG)
		{
			return (GetAttackRange() + BaseDataManager.GetDefineData(DefineDataType.DEFENSE_RANGE_PLUS));
		}
		
		return (m_sv_unit_type_data.def_range);
	}

	/// <summary>
	/// Speed = base speed × (status buff percent × 0.01) × passive rate, where the passive rate is
	/// multiplied by the swim rates or the move rate. For example, base 4 with 150 percent gives 6,
	/// and a passive rate of 0.5 gives 3. A global limit of at least 1 then caps the speed; the
	/// minimum is applied only when the maximum was not hit.
	/// </summary>
	public float GetMoveSpeed(bool swim = false)
	{
		float speed = m_sv_unit_type_data.speed;
		float add_speed_rate = m_passive_param.add_speed_rate;

		if (swim)
		{
			add_speed_rate *= m_passive_param.swim_speed_rate;
			add_speed_rate *= BtlDef.OCEAN_MOVE_RATE;
		}
		else
		{
			add_speed_rate *= m_passive_param.move_speed_rate;
		}
        
		speed *= (BtlFunc.CalcStatusChangeBuffRateAddStageBuffRate(m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_UP], m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_DOWN], m_st_change_rate[(int)STATUS_CHANGE_TYPE.PARALYSIS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.FOG], m_st_change_rate[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.DYSFUNCTION_STATUS], m_st_change_time[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS])) * 0.01f;
		speed *= add_speed_rate;

		if (BtlFunc.s_move_speed_max >= 1.0f)
		{
			if (BtlFunc.s_move_speed_max < speed)
			{
				speed = BtlFunc.s_move_speed_max;
			}
			else if (BtlFunc.s_move_speed_min > speed)
			{
				speed = BtlFunc.s_move_speed_min;
			}
		}

		return (speed);
	}

	/// <summary>
	/// The same status buff percent as for movement, turned into a multiplier where 100 percent is
	/// 1.0.
	/// </summary>
	public float GetSoldierMotionSpeed()
	{
		float speed = 1.0f;
		speed *= (BtlFunc.CalcStatusChangeBuffRateAddStageBuffRate(m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_UP], m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_DOWN], m_st_change_rate[(int)STATUS_CHANGE_TYPE.PARALYSIS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.FOG], m_st_change_rate[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.DYSFUNCTION_STATUS], m_st_change_time[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS])) * 0.01f;
		
		return (speed);
	}

	/// <summary>
	/// The attack cooldown counts down faster when the attack speed rate is higher. When it is
	/// over, the character has not requested a skill, attack is allowed, the target is in range,
	/// and the current motion priority is at most MOVE, it faces the target, queues the normal
	/// attack, restarts the cooldown and drops its path.
	/// </summary>
	public void ExecAttack()
	{
		if (m_tgt_object != null)
		{
			if (m_tgt_object.IsAttackActionOK() == false)
			{
				return;
			}

			if (m_move_controller.IsMastAttackOK() == false)
			{
				return;
			}

			if (m_attack_timer > 0.0f)
			{
				m_attack_timer -= GetFrameTime() * GetAttackSpeedRate();
			}
			else
			{
				Vector3 my_pos = GetPosition();
				Vector3 tgt_pos = m_tgt_object.GetPosition();
				float tgt_radius = m_tgt_object.GetRadius();

				if (IsSkillRequested() == false)
				{
					if (CheckAttackCondition() && CheckAttackRange(my_pos, tgt_pos, tgt_radius))
					{
						if (m_motion_data.prio <= BTL_MOT_PRIO.MOVE)
						{
							Vector3 rel_pos = tgt_pos - my_pos;
							float rad = BtlFunc.BtlATan2(rel_pos.x, rel_pos.z);
							float deg = BtlFunc.RADtoDEG(rad);
							transform.rotation = Quaternion.Euler(0.0f, deg, 0.0f);
							SetNormalAttackMotion();
							m_attack_timer = m_sv_unit_type_data.attack_time;
							m_move_controller.ResetPath();
						}
					}
				}
			}
		}

		// Hit checks for the current motion run even without a target, so an attack already
		// started still resolves.
		if (IsCalcAttackHit())
		{
			ExeCalcAttackHit();
			ExecCalcAttackSE();
		}
	}

	/// <summary>
	/// During a time stop, only characters free of the stop that are playing a skill motion keep
	/// checking hits.
	/// </summary>
	public override bool IsCalcAttackHit()
	{
		if (BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP)
		{
			return (true);
		}
		
		if (IsNoTimeStop())
		{
			if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
			{
				return (true);
			}
		}

		return (false);
	}

	public virtual void SetNormalAttackMotion()
	{
		SetNextMotion(BTL_MOTION.ATTACK_01, true);
	}
	
	/// <summary>
	/// Characters in the sea can attack only if their unit type allows ocean attacks.
	/// </summary>
	public bool CheckAttackCondition()
	{
		if (m_move_controller.IsOcean())
		{
			if (m_cl_unit_type_data.ocean_atk == false)
			{
				return (false);
			}
		}
		
		return (true);
	}
	
	public virtual void ExeCalcAttackHit()
	{
		AttackData attack_data = GetNowMotionAttackData();
		CalcAttackHit(m_tgt_object, attack_data, m_attack_uniq, m_motion_timer);
	}

	public void ExecCalcAttackSE()
	{
		AttackData attack_data = GetNowMotionAttackData();
		if (attack_data != null)
		{
			int current_frame = BtlFunc.ChangeSec2Frame(m_motion_timer, BtlDef.EXCEL_FRAME_RATE);
			ExecPlaySEAttackData(ref m_se_end_frame, attack_data, current_frame);
		}
	}

	public override bool IsMuteki()
	{
		if (m_motion_data.muteki == 1)
		{
			return true;
		}

		return (base.IsMuteki());
	}

	/// <summary>
	/// In range means the XZ distance is below the attack range plus the target radius and the
	/// height difference passes CheckRangeY.
	/// </summary>
	public bool CheckAttackRange(Vector3 my_pos, Vector3 tgt_pos, float tgt_radius)
	{
        Vector3 dist = tgt_pos - my_pos;
		float atk_radius = GetAttackRange();
        float dist_radius = atk_radius + tgt_radius;

		if (CheckRangeXZ(my_pos, tgt_pos, dist_radius) && CheckRangeY(dist.y))			// tgtの中心とmyの中心の間の距離が攻撃距離
		{
			return (true);
		}

		return (false);
	}


	/// <summary>
	/// Accepts dy below attack_height and above -attack_low; a negative attack_low removes the
	/// lower limit. With height 3 and low 1, the window is -1 &lt; dy &lt; 3. Stages flagged as
	/// jump-NG skip the height check entirely.
	/// </summary>
	public bool CheckRangeY(float dy)
	{
		if (BtlMain.GetBtlMain().IsJumpNGMonster())
		{
			return (true);
		}
		
		if (dy < m_sv_unit_type_data.attack_height)
		{
			if (m_sv_unit_type_data.attack_low < 0.0 || dy > -m_sv_unit_type_data.attack_low)
			{
				return (true);
			}
		}
		
		return (false);
	}

	/// <summary>
	/// Compares squared lengths so no square root is needed: radius 2 with dx 1 and dz 1.5 gives
	/// 3.25 &lt; 4, which is in range.
	/// </summary>
	public bool CheckRangeXZ(Vector3 my_pos, Vector3 tgt_pos, float radius)
	{
        Vector3 dist = tgt_pos - my_pos;
        float dist_radius = radius * radius;		// Sqrの除去のため2乗

		float check_dist = (dist.x * dist.x + dist.z * dist.z);
		if (check_dist < dist_radius)
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// Queues a motion only if its priority is at least the current one and it is a different
	/// motion; ExecMotion applies it later.
	/// </summary>
	public virtual void SetNextMotion(BTL_MOTION motion_id, bool cross_fade = false)
	{
		BtlMotionData mot_data = DataTableManager.GetData<BtlMotionData>((int)motion_id);

		if (m_motion_data.prio <= mot_data.prio && motion_id != m_motion_id)
		{
			m_next_motion_id = motion_id;
			m_cross_fade = cross_fade;
		}
	}

	/// <summary>
	/// Bypasses every priority check.
	/// </summary>
	public virtual void SetForceMotion(BTL_MOTION motion_id, bool cross_fade = false)
	{
		ChangeMotion(motion_id, cross_fade);
	}
	
	/// <summary>
	/// Applies the motion at once, but only if its priority is at least that of the motion now
	/// playing.
	/// </summary>
	public virtual void SetWarikomiMotion(BTL_MOTION motion_id, bool cross_fade = false)
	{
		BtlMotionData last_mot_data = DataTableManager.GetData<BtlMotionData>((int)m_motion_id);
		BtlMotionData next_mot_data = DataTableManager.GetData<BtlMotionData>((int)motion_id);
		if (last_mot_data.prio <= next_mot_data.prio)
		{
			ChangeMotion(motion_id, cross_fade);
		}
	}

	/// <summary>
	/// The clip restarts only when the clip name changes, so setting the same motion again each
	/// update does not rewind it.
	/// </summary>
	public void SetAnimation(BTL_MOTION motion_id, float angle, bool cross_fade)
	{
		m_motion_id = motion_id;
        m_motion_data = DataTableManager.GetData<BtlMotionData>((int)m_motion_id);
        if (m_motion_data.name != m_play_anim_name)
        {
			m_play_anim_name = m_motion_data.name;
			SetAnimationPlay(cross_fade);
		}

		if (m_attack_tgt_lock && motion_id == BTL_MOTION.IDLE)
		{
			BtlFunc.DEBUG_WARNING("ロック中なのにここにきた");
			m_attack_tgt_lock = false;
		}
	}

	public virtual void SetAnimationPlay(bool cross_fade)
	{
		Animation anim = m_model_base.m_mdl.GetComponent<Animation>();
		anim[m_play_anim_name].time = 0.0f;
		
		if (cross_fade)
		{
			anim.CrossFade(m_play_anim_name, 0.2f);
		}
		else
		{
			anim.Play(m_play_anim_name);
		}
	}

	/// <summary>
	/// The order matters: Before clears the attack lock, the animation is set, and After resets the
	/// timers and may fire the new motion's attack.
	/// </summary>
	public virtual void ChangeMotion(BTL_MOTION motion_id, bool cross_fade)
	{
		motion_id = ChangeMotionBefore(motion_id);
		SetAnimation(motion_id, GetMotionRotY(motion_id), cross_fade);
		ChangeMotionAfter(motion_id);
	}

	public virtual BTL_MOTION ChangeMotionBefore(BTL_MOTION motion_id)
	{
		m_attack_tgt_lock = false;
		return motion_id;
	}

	/// <summary>
	/// Only normal attack motions carry attack data in this class; every other motion returns null,
	/// so ChangeMotionAfterAttack fires nothing.
	/// </summary>
	public virtual AttackData GetNowMotionAttackData()
	{
		if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
		{
			return GetNormalAttackData();
		}

		return null;
	}
	
	public virtual void ChangeMotionAfter(BTL_MOTION motion_id)
	{
		m_motion_timer = 0.0f;
		m_next_motion_id = BTL_MOTION.NONE;

		m_tgt_chest_rot_x = 0.0f;
		
		m_se_end_frame = -1;
		
		ChangeMotionAfterAttack();
	}

	public virtual void ChangeMotionAfterAttack()
	{
		AttackData attack_data = GetNowMotionAttackData();
		ChangeMotionAfterAttackData(attack_data, m_tgt_object);
	}

	public virtual void CalcAttackUniq()
	{
		if (m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE)	// AttackUniqにいただく事があるため
		{
			m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		}
	}
	
	public virtual void CalcAttackMotionUniq()
	{
		if (m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE)
		{
			m_attack_motion_uniq = BtlFunc.GetIncreaseAttackMotionUniq();
		}
	}
	
	/// <summary>
	/// New attack ids are drawn for any attacking motion. With attack data present, the target is
	/// locked, and for each non-empty projectile slot the targets are searched using the
	/// projectile's own range and height limits. One projectile is fired per target found, or a
	/// single untargeted one if none is found, and then the character turns toward the first target
	/// and plays the attack effects.
	/// </summary>
	public void ChangeMotionAfterAttackData(AttackData attack_data, BtlObject tgt_object)
	{
		CalcAttackUniq();

		CalcAttackMotionUniq();

		if (attack_data != null)
		{
			m_attack_tgt_lock = true;
			m_is_attack_state = true;

			bool is_skill_hit = IsActiveSkillAttackHitData(attack_data);
			if (is_skill_hit)
			{
				m_last_attack_uniq = m_attack_uniq;
				if (m_icon_select_skill_tgt != null)		// アイコンセット発動した時は対象を書き換える
				{
					// A skill started from an icon that chose a target uses that target instead of
					// the current one.
					tgt_object = m_icon_select_skill_tgt;
				}
			}

			m_first_fly_idx = -1;				// フライを飛ばす前に端初期化
			BtlObject first_tgt_obj = null;
			
			for (int ii = 0; ii < BtlDef.ATTACK_FLY_ONE_MAX; ++ii)
			{
				if (attack_data.fly[ii] == 0)
				{
					continue;
				}
				
				float fly_rot_y = GetRotY();
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[ii]);

				// 攻撃フライから範囲探索の実行
				TargetGetData target_get_data = GetTargetGetData(true);
				float search_range = GetAttackRange();
				float search_h_min = target_get_data.search_h_min;		// 意図せぬarray破綻を防ぐため、作業用に使用
				float search_h_max = target_get_data.search_h_max;
				BtlObject.GetFlyRange(ref search_range, ref search_h_min, ref search_h_max, fly_data);
				target_get_data.search_range_out = search_range;
				target_get_data.search_h_min = search_h_min;
				target_get_data.search_h_max = search_h_max;
				BtlObject[] tgt_list = BtlTargetSearch.GetFlyTargetObject(fly_data, this, GetPosition(), target_get_data, tgt_object);
				int tgt_cnt = BtlFunc.CalcTargetObjectCount(tgt_list);
				if (tgt_cnt <= 0)
				{
					// ターゲットがいない時
					// 角度を計算することもターゲットを探す事も必要ないけど、フライを撃つ事が目的なので、撃つだけ撃つ。
					CalcFlyAttackRotY(ref fly_rot_y);
					int fly_idx = SetFlyObject(null, m_attack_motion_uniq, attack_data, attack_data.fly[ii], fly_rot_y);
					SetFirstFlyIdx(fly_idx);
				}
				else
				{
					// ターゲットがいた時
					for (int jj = 0; jj < tgt_list.Length; ++jj)
					{
						// Empty entries in the search result are skipped.
						if (tgt_list[jj] == null)
						{
							continue;		// キーは固定設定だから
						}
						
						fly_rot_y = BtlFunc.CalcTargetDeg(GetPosition(), tgt_list[jj].GetPosition());		// 標的の角度を取得
						CalcFlyAttackRotY(ref fly_rot_y);
						int fly_idx = SetFlyObject(tgt_list[jj], m_attack_motion_uniq, attack_data, attack_data.fly[ii], fly_rot_y);
						SetFirstFlyIdx(fly_idx);
					}

					if (first_tgt_obj == null)
					{
						first_tgt_obj = tgt_list[0];
					}
				}
			}

			// 全フライを撃ち終わった後に向きを再決定
			SetFlyAttackRotY(first_tgt_obj);

			for (int ii = 0; ii < BtlDef.ATTACK_EFF_ONE_MAX; ++ii)
			{
				if (attack_data.eff_play[ii] != 0)
				{
					float rot_z = CalcFlyAttackSkillRotZ(attack_data.eff_play[ii]);
					SetEffectPlay(attack_data.eff_play[ii], 0.0f, rot_z, IsNoTimeStop(), false, -1.0f, is_skill_hit);
				}
			}
		}
	}

	/// <summary>
	/// Subclasses can adjust a projectile's heading before it is fired; in this class it is left
	/// unchanged.
	/// </summary>
	public virtual void CalcFlyAttackRotY(ref float rot_y)
	{

	}

	public virtual void SetFlyAttackRotY(BtlObject tgt_object)
	{
		if (tgt_object == null)
		{
			return;
		}
		
		float deg = BtlFunc.CalcTargetDeg(GetPosition(), tgt_object.GetPosition());
		transform.rotation = Quaternion.Euler(0, deg, 0);								// ターゲット方向に向かせとく
	}

	/// <summary>
	/// Firing at a target also sets the chest lean toward it, which LateExecChestRot then eases the
	/// chest into.
	/// </summary>
	int SetFlyObject(BtlObject tgt_object, int attack_motion_id, AttackData attack_data, int fly_id, float rot_y)
	{
		CharaHero chara_hero = this as CharaHero;
		int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx, this, chara_hero, attack_data, attack_motion_id, fly_id, GetPosition(), rot_y, IsNoTimeStop(), tgt_object, null);
		if (tgt_object != null)
		{
			m_tgt_chest_rot_x = CalcTargetChestRot(tgt_object.GetPosition(), GetPosition());
		}

		return fly_idx;
	}

	void SetFirstFlyIdx(int fly_idx)
	{
		if (m_first_fly_idx < 0)
		{
			m_first_fly_idx = fly_idx;
		}
	}
	
	float CalcTargetChestRot(Vector3 tgt_pos, Vector3 my_pos)
	{
		float rad = 0.0f;
		
		rad = BtlFunc.CalcTargetRotX(tgt_pos, my_pos);

		return rad;
	}

	public virtual bool IsPlayingAnimation()
	{
		bool is_playing = m_model_base.m_mdl.GetComponent<Animation>().isPlaying;

		return is_playing;
	}

	public virtual float GetMotionTimer()
	{
		float motion_timer = m_model_base.m_mdl.GetComponent<Animation>()[m_motion_data.name].time;

		return motion_timer;
	}

	/// <summary>
	/// A waiting request replaces the motion when the current one is not locked. A finished clip
	/// moves on to the waiting request or, if there is none, to the motion's own next motion.
	/// Otherwise the current motion is set again, which keeps it without rewinding. The stored
	/// cross-fade flag is used once and then cleared.
	/// </summary>
	public virtual void ExecMotion()
	{
		bool act_next_mot_change = false;
		BTL_MOTION action_motion_id = BTL_MOTION.NONE;

		m_motion_timer = GetMotionTimer();
		bool is_playing = IsPlayingAnimation();
		bool org_cross_fade = m_cross_fade;
		m_cross_fade = false;

		if (m_motion_data.mot_lock == 0 &&
		    m_next_motion_id != BTL_MOTION.NONE &&
		    m_next_motion_id != m_motion_id)
		{
			action_motion_id = m_next_motion_id;
			act_next_mot_change = true;
		}
		else if (is_playing == false)
		{
			if (m_next_motion_id != BTL_MOTION.NONE &&
			    m_motion_id != m_next_motion_id)
			{
				action_motion_id = m_next_motion_id;
			}
			else
			{
				action_motion_id = m_motion_data.next_motion_id;
			}

			act_next_mot_change = true;
		}
		else
		{
			action_motion_id = m_motion_id;
		}

		if (act_next_mot_change)
		{
			ChangeMotion(action_motion_id, org_cross_fade);
		}
		else
		{
			SetAnimation(action_motion_id, GetMotionRotY(action_motion_id), org_cross_fade);
		}
	}

	/// <summary>
	/// An idle defender with no target faces the attacking side's mother ship; every other case
	/// keeps the current Y rotation.
	/// </summary>
	public float GetMotionRotY(BTL_MOTION motion_id)
	{
		if (motion_id == BTL_MOTION.IDLE)
		{
			if (BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx) == AD_TYPE.DEFENSE)
			{
				if (m_tgt_object == null)
				{
					Vector3 mother_ship_pos = BtlMain.GetBtlMain().GetMotherShip(AD_TYPE.ATTACK).GetShipPosition();
					return (BtlFunc.CalcTargetAngleXZ(mother_ship_pos, GetPosition()));
				}
			}
		}
		
		return (GetRotY());
	}

	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)
	{
		Vector3 offset_pos = Vector3.zero;
		offset_pos.y += m_cl_unit_type_data.hp_pos_y;
		sprite_stock.offset_pos = offset_pos;
		sprite_stock.disp_timer = m_hp_disp_time;
	}

	public override float GetHP()
	{
		return (m_param.hp);
	}

	public override float GetHPShield()
	{
		return (m_param.shield_hp);
	}
	
	public override float GetHPBarrier()
	{
		return (m_param.barrier_hp);
	}

	public override float GetMaxHPBarrier()
	{
		return (m_param.max_barrier_hp);
	}
	
	public override int GetID()
	{
		return (m_unit_id);
	}

	public override float GetMaxHP()
	{
		return (m_param.max_hp);
	}
	/// <summary>
	/// Current HP divided by max HP.
	/// </summary>
	public float GetRemainHPRate()
	{
		return (GetHP() / GetMaxHP());
	}

	public override Vector3 GetTargetCursorPos()
	{
		Vector3 offset_pos = Vector3.zero;
		offset_pos.y += m_cl_unit_type_data.tgt_cursor_pos_y;
		return (offset_pos);
	}
	
	/// <summary>
	/// Missing ship indices stop in debug and then fall back to ship 0 of player 0. The result is
	/// -1 when the position lies outside the grid.
	/// </summary>
	public int GetShipCellIdx(int ship_pl_idx, int ship_idx, Vector3 pos)
	{
		if (ship_pl_idx == -1 || ship_idx == -1)
		{
			BtlFunc.DEBUG_BREAK();
			ship_pl_idx = 0;
			ship_idx = 0;
		}
		
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		int cell_idx = ship.Grid.GetCellIndex(pos);
		return (cell_idx);
	}
	
	/// <summary>
	/// Missing indices give an empty cell, and an out-of-range index gives cell 0, each after a
	/// debug break.
	/// </summary>
	public ShipCell GetShipCell(int ship_pl_idx, int ship_idx, int cell_idx)
	{
		if (ship_pl_idx == -1 || ship_idx == -1)
		{
			BtlFunc.DEBUG_BREAK();
			return (new ShipCell());
		}

		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];

		if (cell_idx < 0 || ship.Grid.ShipCells.Length <= cell_idx)
		{
			BtlFunc.DEBUG_BREAK();
			return (ship.Grid.ShipCells[0]);
		}
		
		return (ship.Grid.ShipCells[cell_idx]);
	}

	public Vector3 GetShipCellCenterPosition(int ship_pl_idx, int ship_idx, int cell_idx)
	{
		if (ship_pl_idx == -1 || ship_idx == -1)
		{
			BtlFunc.DEBUG_BREAK();
			return Vector3.zero;
		}
		
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		
		if (ship.Grid.IsValidIndexRange(cell_idx))
		{
			return (ship.Grid.GetCellCenter(cell_idx));
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
			return (Vector3.zero);
		}
	}

	public bool IsValidIndexRange(int ship_pl_idx, int ship_idx, int cell_idx)
	{
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		return (ship.Grid.IsValidIndexRange(cell_idx));
	}

	/// <summary>
	/// Among the passable neighbour cells, chooses the one whose XZ direction from the character is
	/// closest in angle to its horizontal velocity; returns -1 when there are no neighbours.
	/// </summary>
	public int CalcNextCell(int ship_pl_idx, int ship_idx, int cell_idx)		// 次に登るセルを割り出す。上り坂終了点だと、セルを登れない。
	{
		int out_cell_idx = -1;
		float nearest_kakudo = float.MaxValue;
		Vector3 my_pos = GetPosition();
		Vector3 temp_speed = m_move_controller.m_speed;
		temp_speed.y = 0;
		float speed_kaku = BtlFunc.CalcTargetAngleXZ(temp_speed);
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		ship.Grid.GetPassNeighborCellIdx(ref m_pass_neighbor_cell_idx, cell_idx);

		for (int ii = 0; ii < 8; ++ii)
		{
			if (m_pass_neighbor_cell_idx[ii] == -1)
			{
				continue;
			}
			
			Vector3 cell_center = ship.Grid.GetCellCenter(m_pass_neighbor_cell_idx[ii]);
			Vector3 target_dir = cell_center - my_pos;
			target_dir.y = 0;
			float tgt_kaku = BtlFunc.CalcTargetAngleXZ(target_dir);
			
			float gap_kaku = BtlFunc.BtlAbsF(BtlFunc.CalcKakudoGap(tgt_kaku, speed_kaku));
			if (gap_kaku < nearest_kakudo)
			{
				out_cell_idx = m_pass_neighbor_cell_idx[ii];
				nearest_kakudo = gap_kaku;
			}
		}
		
		return (out_cell_idx);
	}
	
	/// <summary>
	/// The search point is moved half a cell toward my_pos first, so the cell found is on the side
	/// facing the character; when the two points are the same, Vector3.Normalize gives zero and the
	/// point is not moved.
	/// </summary>
	public int GetNearestCellIndex(int ship_pl_idx, int ship_idx, Vector3 pos, Vector3 my_pos)
	{
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		
		Vector3 offset = my_pos - pos;
		Vector3 offset_n = Vector3.Normalize(offset) * BtlDef.CELL_SIZE / 2.0f;
		pos += offset_n;
		
		int cell_idx = ship.Grid.GetNearestCellIndex(pos);
		return (cell_idx);
	}

	/// <summary>
	/// With the same half-cell move, searches around the cell under that point within size_r, or
	/// falls back to the nearest cell in the whole grid when the point is outside the grid.
	/// </summary>
	public int GetNearestNeighborCellIndex(int ship_pl_idx, int ship_idx, Vector3 pos, Vector3 my_pos, int size_r)
	{
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];

		Vector3 offset = my_pos - pos;
		Vector3 offset_n = Vector3.Normalize(offset) * BtlDef.CELL_SIZE / 2.0f;
		pos += offset_n;

		int now_cell_idx = ship.Grid.GetCellIndex(pos);
		int cell_idx = -1;
		
		if (now_cell_idx != -1)
		{
			cell_idx = ship.Grid.GetNearestNeighborCellIndex(pos, now_cell_idx, size_r);
		}
		else
		{
			cell_idx = ship.Grid.GetNearestCellIndex(pos);
		}
		
		return (cell_idx);
	}

	public int GetNearestLandingCellIndex(int ship_pl_idx, int ship_idx, Vector3 pos)
	{
		if (ship_pl_idx == -1 || ship_idx == -1)
		{
			BtlFunc.DEBUG_BREAK();
			return -1;
		}
		
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		int cell_idx = ship.Grid.GetNearestLandingCellIndex(pos);
		return (cell_idx);
	}
	
	public int GetNearestLandingNeighborCellIndex(int ship_pl_idx, int ship_idx, Vector3 pos, int size_r)
	{
		ShipBase ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
		int now_cell_idx = ship.Grid.GetCellIndex(pos);
		int cell_idx = -1;
		
		if (now_cell_idx != -1)
		{
			cell_idx = ship.Grid.GetNearestLandingNeighborCellIndex(pos, now_cell_idx, size_r);
		}
		else
		{
			cell_idx = ship.Grid.GetNearestLandingCellIndex(pos);
		}
		
		return (cell_idx);
	}
	
	/// <summary>
	/// The target cursor sprite is requested only once, the first time a target exists after Init.
	/// </summary>
	protected void DispTargetCursor()
	{
		if (m_target_cursor_displayed == false && m_tgt_object != null)
		{
			m_target_cursor_displayed = true;
			SetDispSprite(BTL_SPRITE.TARGET_CURSOR);
		}
	}
	
	public override bool IsSpriteDisp()
	{
		return (true);
	}

	public virtual void SetFight()
	{
		SetAIStop(false);
		m_move_controller.SetFight();
	}

	public void SetAIStop(bool flag)
	{
		m_ai_stop = flag;
	}

	public virtual void Jump()
	{

	}

	/// <summary>
	/// Missing HP makes the character healable. When limit-over healing is allowed, a shield below
	/// its maximum does too.
	/// </summary>
	public override bool IsHealTarget(bool limit_over)
	{
		int def_hp_value = m_param.max_hp - m_param.hp;
		if (def_hp_value > 0)
		{
			return (true);
		}

		if (limit_over)
		{
			int def_over_hp_value = GetMaxHPShield() - m_param.shield_hp;
			if (def_over_hp_value > 0)
			{
				return (true);
			}
		}
		
		return (false);
	}

	public float GetTargetRadius()
	{
		if (m_tgt_object != null)
		{
			return (m_tgt_object.GetRadius());
		}

		return (0.0f);
	}
	
	/// <summary>
	/// A forced move always clears the AI stop; otherwise the unit's configured restriction is
	/// applied again.
	/// </summary>
	public void GoShip(bool force_move = false)
	{
		if (force_move)
		{
			m_ai_stop = false;
		}
		else
		{
			m_ai_stop = SetUnitAIStop(m_cl_unit_type_data.unit_ai_stop);
		}
	}

	/// <summary>
	/// The forced target type wins over the passive skill's type, which wins over the unit data;
	/// NONE at a level means that level is skipped.
	/// </summary>
	public override BTL_TGT_TYPE GetBtlTgtType()
	{
		if (m_force_tgt_type != BTL_TGT_TYPE.NONE)
		{
			return (m_force_tgt_type);
		}

		if (m_passive_param.tgt_type != BTL_TGT_TYPE.NONE)
		{
			return (m_passive_param.tgt_type);
		}

		return (m_cl_unit_type_data.tgt);
	}

	public override SEARCH_TYPE GetSearchType()
	{
		if (m_force_search_type != SEARCH_TYPE.NONE)
		{
			return (m_force_search_type);
		}

		// パッシブエフェクトで上書き
		if (m_passive_param.search_type != SEARCH_TYPE.NONE)
		{
			return (m_passive_param.search_type);
		}

		return (m_cl_unit_type_data.search_type);
	}

	/// <summary>
	/// True only while standing on the character's own ship, the one it was set up on.
	/// </summary>
	public bool IsCheckMyShipBoarding()
	{
		if (m_ship_pl_idx == m_pl_idx && m_ship_idx == m_my_ship_idx && m_ship_idx != -1)
		{
			return (true);
		}

		return (false);
	}
	
	public bool IsCannoneer()
	{
		return (m_cl_unit_type_data.cannoneer);
	}
	
	/// <summary>
	/// Gunner idle is used only by a cannoneer on its own ship whose base facility is alive, that
	/// has no target, and that is in idle or gunner idle.
	/// </summary>
	public bool IsCannoneerMode()
	{
		if (IsCannoneer() == false)
		{
			return (false);
		}
		
		if (IsCheckMyShipBoarding() == false)
		{
			return (false);
		}

		BtlObject base_object = GetMyShipBaseObject();
		if (base_object == null)
		{
			return (false);
		}
		
		if (base_object.IsLive() == false)
		{
			return (false);
		}

		if (m_tgt_object)
		{
			return (false);			// ターゲットを持っていたらキャノンモーションやらない
		}

		if (m_motion_id != BTL_MOTION.IDLE && m_motion_id != BTL_MOTION.GUNNER_IDLE)
		{
			return (false);
		}

		return (true);
	}

	/// <summary>
	/// Null when the indices are missing or the ship is not alive.
	/// </summary>
	public BtlObject GetMyShipBaseObject()
	{
		if (m_pl_idx != -1 && m_my_ship_idx != -1)
		{
			Ship ship = GetBtlPlayer(m_pl_idx).m_ship[m_my_ship_idx];
			if (ship != null)
			{
				if (ship.IsLive())
				{
					return (ship.GetBasicFacilityObject());
				}
			}
		}

		return (null);
	}
	
	public bool IsCannoneerMotion()
	{
		if (IsCannoneer() == false)
		{
			return (false);
		}
		
		if (IsCheckMyShipBoarding() == false)
		{
			return (false);
		}
		
		if (m_cannoneer_mode == false)
		{
			return (false);
		}

		return (true);
	}

	public void SetCannoneerMotion()
	{
		// gunnerなら
		SetNextMotion(BTL_MOTION.GUNNER_ORDER);
	}

	public bool CheckShipDead(int ship_pl_idx, int ship_idx)
	{
		if (ship_pl_idx != -1 && ship_idx != -1)
		{
			Ship ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
			if (ship.IsLive() == false)
			{
				return (true);
			}
		}

		return (false);
	}

	public bool CheckShipMove(int ship_pl_idx, int ship_idx)
	{
		if (ship_pl_idx != -1 && ship_idx != -1)
		{
			Ship ship = GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
			if (ship.IsStop() == false)
			{
				return (true);
			}
		}

		return (false);
	}
	
	/// <summary>
	/// Scales current HP by the passive rate, rounds down, and makes the result the new maximum, so
	/// 950 × 1.1 gives 1045 for both HP and max HP.
	/// </summary>
	public override void ApplyPassiveEffect_HP()
	{
		float add_hp_rate = m_passive_param.add_hp_rate;
		float apply_hp = m_param.hp;
		apply_hp = apply_hp * add_hp_rate;
		m_param.hp = Mathf.FloorToInt(apply_hp);
		m_param.max_hp = m_param.hp;
	}

	public virtual void SetSkillCameraObject()
	{
		Transform[] transforms = m_model_base.m_mdl.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child_transform in transforms)
		{
			BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(child_transform.gameObject);
		}
	}

	/// <summary>
	/// Attack range from the unit data multiplied by the current range rate.
	/// </summary>
	public float GetAttackRange()
	{
		float range = GetAttackRangeRate();
		return (m_sv_unit_type_data.attack_range * range);
	}
	
	public bool IsMoving()
	{
		if (m_motion_id == BTL_MOTION.WALK)
		{
			return (true);
		}

		if (m_motion_id == BTL_MOTION.SWIM)
		{
			return (true);
		}

		return (false);
	}

	public BtlObject GetMyShipTargetObject()
	{
		if (m_pl_idx != -1 && m_my_ship_idx != -1)
		{
			Ship ship = GetBtlPlayer(m_pl_idx).m_ship[m_my_ship_idx];
			if (ship.IsLive())
			{
				return (ship.GetIsBasicFacilityTarget());
			}
		}

		return (null);
	}

	/// <summary>
	/// Refills m_last_tgt_get_data from the unit data and current overrides and returns it; callers
	/// such as FindTarget change the range afterwards. is_force_fly treats the search as long
	/// range, as projectile searches need.
	/// </summary>
	public TargetGetData GetTargetGetData(bool is_force_fly)
	{
		m_last_tgt_get_data.atk_type = m_cl_unit_type_data.atk_type;
		m_last_tgt_get_data.atk_move_type = m_cl_unit_type_data.move_type;
		m_last_tgt_get_data.search_type = GetSearchType();
		m_last_tgt_get_data.tgt_type = GetBtlTgtType();
		m_last_tgt_get_data.tgt_any = m_cl_unit_type_data.tgt_any;
		m_last_tgt_get_data.find_type = CalcFindType();
		m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
		m_last_tgt_get_data.search_range_out = m_sv_unit_type_data.search_range;
		m_last_tgt_get_data.search_range_in = 0.0f;
		m_last_tgt_get_data.search_h_max = m_sv_unit_type_data.search_height;
		m_last_tgt_get_data.search_h_min = m_sv_unit_type_data.search_low;
		m_last_tgt_get_data.deg = -1.0f;
		m_last_tgt_get_data.my_rot_y = GetRotY();
		m_last_tgt_get_data.all_rot_y = false;
		if (is_force_fly)
		{
			m_last_tgt_get_data.atk_type = ATK_TYPE.LONG;
		}

		return (m_last_tgt_get_data);
	}

	/// <summary>
	/// Ground attackers without long range cannot reach flyers. The exceptions are a boxer hitting
	/// a non-hero flyer or a flying hero outside a keep-out cell, and other attackers hitting a
	/// hero whose CONFOUND3 status time equals exactly 1.0.
	/// </summary>
	public static bool CheckTargetMoveType(BtlObject atk_obj, BtlObject def_obj, BTL_MOVE_TYPE def_move_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		if (def_move_type == BTL_MOVE_TYPE.FLY && atk_move_type != BTL_MOVE_TYPE.FLY && atk_type != ATK_TYPE.LONG)
		{
			CharaHero atk_chara = atk_obj as CharaHero;
			CharaHero def_chara = def_obj as CharaHero;
			if (atk_chara != null && atk_chara.m_cl_unit_type_data.unit_type == UNIT_TYPE.BOXER)
			{
				if (def_chara != null && def_chara.m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY)
				{
					return (false);
				}

				if (atk_chara.IsKeepOutTarget(def_obj))
				{
					return (false);
				}
			}
			else
			{
				if (def_chara == null || def_chara.m_st_change_time[(int)STATUS_CHANGE_TYPE.CONFOUND3] != 1.0f)
				{
					return (false);
				}
			}
		}
		
		return (true);
	}

	/// <summary>
	/// The move-type reachability check comes first. Heal types accept only other characters that
	/// need healing, and the remaining types filter by hero, attack range or flying; any type not
	/// listed is rejected.
	/// </summary>
	public override bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		BTL_MOVE_TYPE def_move_type = GetMoveType();
		
		if (CheckTargetMoveType(search_obj, this, def_move_type, atk_move_type, atk_type) == false)
		{
			return (false);
		}

		if (tgt_type == BTL_TGT_TYPE.HEAL || tgt_type == BTL_TGT_TYPE.HEAL_UNIT)
		{
			if (search_obj != this)
			{
				bool is_over = search_obj.IsLimitOverDamage();
				if (IsHealTarget(is_over))
				{
					return true;
				}
			}
		}
		else
		if (tgt_type == BTL_TGT_TYPE.NONE || tgt_type == BTL_TGT_TYPE.UNIT)
		{
			return (true);
		}
		else
		if (tgt_type == BTL_TGT_TYPE.SOLDIER)
		{
			if (!IsHero())
			{
				return (true);
			}
		}
		else
		if (tgt_type == BTL_TGT_TYPE.HERO)
		{
			if (IsHero())
			{
				return (true);
			}
		}
		else
		if (tgt_type == BTL_TGT_TYPE.RANGE_LONG)
		{
			if (m_cl_unit_type_data.atk_type == ATK_TYPE.LONG)
			{
				return (true);
			}
		}
		else
		if (tgt_type == BTL_TGT_TYPE.RANGE_CLOSE)
		{
			if (m_cl_unit_type_data.atk_type == ATK_TYPE.CLOSE)
			{
				return (true);
			}
		}
		else
		if (tgt_type == BTL_TGT_TYPE.FLY)
		{
			if (m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY)
			{
				return (true);
			}
		}

		return (false);
	}

	public override ATK_TYPE GetAttackType()
	{
		return (m_cl_unit_type_data.atk_type);
	}

	/// <summary>
	/// Standing on a ship that does not allow jumping (not_jump 1, or 2 when it is the character's
	/// own ship) counts as flying unless the character is airborne; flying unit types always count.
	/// </summary>
	public override BTL_MOVE_TYPE GetMoveType()
	{
		if (IsFlyBtlObject())
		{
			return (BTL_MOVE_TYPE.FLY);
		}
		else
		{
			return (m_cl_unit_type_data.move_type);
		}
	}

	/// <summary>
	/// Collision applies only to existing characters without the no-collision flag set during mast
	/// placement.
	/// </summary>
	bool CheckCharaCollision()
	{
		if (IsExist() == false)
		{
			return (false);
		}

		if (m_move_controller.m_chara_col_nasi)
		{
			return (false);
		}

		return (true);
	}

	/// <summary>
	/// A character on an impassable cell or while climbing cannot be pushed; characters off a ship
	/// always can.
	/// </summary>
	public bool IsOidashiOK()
	{
		if (m_ship_pl_idx == -1 || m_ship_idx == -1)
		{
			return (true);	// 飛んでるやつには当たり判定関係無いので逃がしとく
		}
		
		ShipBase ship = GetBtlPlayer(m_ship_pl_idx).m_ship[m_ship_idx];
		if (IsValidIndexRange(m_ship_pl_idx, m_ship_idx, m_move_controller.m_now_cell_idx))
		{
			if (ship.Grid.CanPassThrough(m_move_controller.m_now_cell_idx) == false)
			{
				return (false);
			}

			if (m_move_controller.m_is_climb)
			{
				return (false);
			}
		}

		return (true);
	}
	
	/// <summary>
	/// Two different characters that both allow collision are pushed apart, each with power 0.2 ×
	/// timeScale, or zero for one that cannot be pushed.
	/// </summary>
	public static void CharaCollision(CharaBase chara_1, CharaBase chara_2)
	{
		if (chara_1 == null)
		{
			return;
		}
		
		if (chara_2 == null)
		{
			return;
		}

		if (chara_1.CheckCharaCollision() == false)
		{
			return;
		}
		
		if (chara_2.CheckCharaCollision() == false)
		{
			return;
		}

		if (chara_1.m_pl_idx == chara_2.m_pl_idx && chara_1.m_index == chara_2.m_index)
		{
			return;
		}

		float reaction_power_1 = 0.2f * Time.timeScale;
		float reaction_power_2 = 0.2f * Time.timeScale;
		if (!chara_1.IsOidashiOK())
		{
			reaction_power_1 = 0.0f;
		}

		if (!chara_2.IsOidashiOK())
		{
			reaction_power_2 = 0.0f;
		}
		
		BtlFunc.CalcCharaCollision(chara_1, chara_2, reaction_power_1, reaction_power_2);
	}

	/// <summary>
	/// A hero held still by an active skill keeps its rotation.
	/// </summary>
	public override void SetRotY(float rot_y)
	{
		CharaHero chara_hero = this as CharaHero;
		if (chara_hero == null || BtlMain.GetBtlMain().m_skill_manager.CheckStopSkillCharacter(chara_hero) == false)
		{
			transform.rotation = Quaternion.Euler(0.0f, rot_y, 0.0f);
		}
	}

	/// <summary>
	/// Like GetMoveSpeed, but for mast climbing, and with no swim rates and no global limits.
	/// </summary>
	public float GetSoldierMoveMastSpeed()
	{
		float speed = m_sv_unit_type_data.mast_speed;
		float add_speed_rate = m_passive_param.add_speed_rate;
		
		speed *= (BtlFunc.CalcStatusChangeBuffRateAddStageBuffRate(m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_UP], m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPEED_DOWN], m_st_change_rate[(int)STATUS_CHANGE_TYPE.PARALYSIS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.FOG], m_st_change_rate[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS], m_st_change_rate[(int)STATUS_CHANGE_TYPE.DYSFUNCTION_STATUS], m_st_change_time[(int)STATUS_CHANGE_TYPE.REVERSE_UD_STATUS])) * 0.01f;		// %変換
		speed *= add_speed_rate;
		
		return (speed);
	}
 
	public override float GetAtk()
	{
		return (m_param.atk);
	}

	public bool IsActiveSkillAttackHitData(AttackData attack_data)
	{
		CharaHero chara = this as CharaHero;
		if (chara!=null)
		{
			return chara.m_skill_controller.IsActiveSkillAttackHitData(attack_data);	
		}
		return (false);
	}

	/// <summary>
	/// GetBoardingShip gives the nearest ship or null.
	/// </summary>
	public override bool IsFlyBtlObject()
	{
		Ship ship = GetBoardingShip();       // 一番近い船を入れとく。なければnull
		if (ship != null)
		{
			bool root_change = false;

			switch(ship.m_cl_ship_data.not_jump)
			{
			case 1:
				root_change = true;
				break;
			case 2:
				if (GetMyShip() == ship)
				{
					root_change = true;
				}
				break;
			}

			if (root_change && m_move_controller.m_air == false)
			{
				return (true);
			}
		}
		
		if (m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY)
		{
			return (true);
		}
		
		return (false);
	}

	/// <summary>
	/// The defeat text and death motion come before SetDead, which clears the ship links. The
	/// attack id is taken from the projectile when there is one, otherwise from the attacker's
	/// motion.
	/// </summary>
	void SetDeadCommon(BtlObject atk_object, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object)
	{
		SetDefeatText(atk_object);

		if (attack_data.dead_motion != BTL_MOTION.NONE)
		{
			SetWarikomiMotion(attack_data.dead_motion);
		}
		
		m_move_controller.m_air = true;
		SetDead(attack_data.dead_time);

		int attack_uniq;

		if (fly_object != null)
		{
			attack_uniq = fly_object.m_motion_uniq;
		}
		else
		{
			attack_uniq = atk_object.m_attack_motion_uniq;
		}

		if (atk_object)
		{
			atk_object.Defeat(this, hit_data, attack_uniq);
		}
	}

	/// <summary>
	/// True when any filled hit slot of the attack does non-zero damage.
	/// </summary>
	bool IsCounterAttackDamageCheck(AttackData attack_data)
	{
		for (int ii = 0; ii < BtlDef.ATTACK_HIT_ONE_MAX; ++ii)
		{
			if (attack_data.hit[ii] == 0)
			{
				continue;
			}
            
			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[ii]);
			if (hit_data.damage != 0)
			{
				return (true);
			}
		}

		return (false);
	}

	/// <summary>
	/// Hits from the same player index never trigger counters. Hits that do damage, hits that
	/// inflict a debuff, hits that carry an extra debuff, and barrier count-down hits all do.
	/// </summary>
	bool IsCounterAttack(BtlObject atk_object, AttackData attack_data, AttackHitData hit_data, StatusChangeData st_change_attack_data)
	{
		StatusChangeData sc_data = null;

		if (atk_object.m_pl_idx == m_pl_idx)
		{
			return (false);
		}
		
		// 被反撃 カウンター、バニッシュ、受けた瞬間にカウント減らしたりするスキル用
		if (IsCounterAttackDamageCheck(attack_data))
		{
			return (true);
		}

		if (hit_data.status_change != 0)
		{
			sc_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
			if (sc_data.buff_debuff == 1)
			{
				return (true);
			}
		}

		if (st_change_attack_data != null)
		{
			if (st_change_attack_data.val2 != 0)
			{
				sc_data = DataTableManager.GetData<StatusChangeData>(st_change_attack_data.val2);
				if (sc_data.buff_debuff == 1)
				{
					return (true);
				}
			}
		}

		// バリアの可能性があるバフ/デバフ対策
		if (BtlFunc.IsBarrierCountDownAttack(hit_data))
		{
			return true;
		}
		
		return (false);
	}

	bool IsCounterVanishWait()
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.COUNTER_VANISH] > 0.0f)
		{
			return (true);
		}

		return (false);
	}

	bool IsFullCounterWait()
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.FULL_COUNTER] > 0.0f)
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// Cancels the incoming projectile while a vanish count is present, plays the status's second
	/// effect, and counts the status down unless its count is zero.
	/// </summary>
	void SetCounterVanishAttack(BtlObject atk_object, FlyObject fly_object)
	{
		if (m_st_change_count[(int)STATUS_CHANGE_TYPE.COUNTER_VANISH] >= 0)
		{
			if (fly_object != null)
			{
				fly_object.SetHitForceClear();
			}

			int st_idx = SearchStatusChangeType(STATUS_CHANGE_TYPE.COUNTER_VANISH);
			if (st_idx != -1)
			{
				StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
                if (sc_data.eff_play_2 != 0)
                {
                    SetEffectPlay(sc_data.eff_play_2, 0.0f, 0.0f, IsNoTimeStop());
                }

				if (m_st_change_count[(int)STATUS_CHANGE_TYPE.COUNTER_VANISH] != 0)
				{
					SetStatusChangeCountDown(STATUS_CHANGE_TYPE.COUNTER_VANISH);
				}
			}
		}
	}
	
	/// <summary>
	/// Locks the attacker as the target, queues the counter motion, and ends the full-counter
	/// status after its second effect plays.
	/// </summary>
	void SetFullCounterAttack(BtlObject atk_obj, FlyObject fly_object)
	{
		m_tgt_object = atk_obj;
		SetNextMotion(BTL_MOTION.COUNTER_ATTACK, true);
		
		int st_idx = SearchStatusChangeType(STATUS_CHANGE_TYPE.FULL_COUNTER);
        if (st_idx != -1)
        {
            StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
            if (sc_data.eff_play_2 != 0)
            {
                SetEffectPlay(sc_data.eff_play_2, 0.0f, 0.0f, IsNoTimeStop());
            }

            EndStatusChangeType(STATUS_CHANGE_TYPE.FULL_COUNTER, false);
        }

		if (fly_object != null)
		{
			fly_object.SetHitForceClear();
		}
	}

	/// <summary>
	/// Laceration deals its damage-over-time tick each time damage is taken, rather than only on a
	/// timer.
	/// </summary>
	void SetLacerationAttack()
	{
		int st_idx = SearchStatusChangeType(STATUS_CHANGE_TYPE.LACERATION);
		if (st_idx != -1)
		{
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
			CalcStatusChangeDot(m_status_change[st_idx], st_data);
		}
	}
	
	bool IsParryAttackAll()
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.PARRY_ALL] > 0.0f)
		{
			return (IsParryFromRand(STATUS_CHANGE_TYPE.PARRY_ALL));
		}

		return (false);
	}
	
	bool IsParryAttackDamage(AttackData attack_data, AttackHitData hit_data)
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.PARRY_DAMAGE] > 0.0f)
		{
			if (IsCounterAttackDamageCheck(attack_data))
			{
				return (IsParryFromRand(STATUS_CHANGE_TYPE.PARRY_DAMAGE));
			}
			else if(BtlFunc.IsBarrierCountDownAttack(hit_data))
			{
				return (IsParryFromRand(STATUS_CHANGE_TYPE.PARRY_DAMAGE));
			}
		}
		
		return (false);
	}

	bool IsSufferactionDamage(AttackData attack_data, AttackHitData hit_data)
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE] > 0.0f)
		{
			if (IsCounterAttackDamageCheck(attack_data))
			{
				return (IsParryFromRand(STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE));
			}
			else if(BtlFunc.IsBarrierCountDownAttack(hit_data))
			{
				return (IsParryFromRand(STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE));
			}
		}
		
		return (false);
	}

	bool IsParryAttackStatusChange(STATUS_CHANGE_TYPE st_type, AttackHitData hit_data)
	{
		if (m_st_change_time[(int)st_type] > 0.0f)
		{
			if (hit_data.status_change != 0)
			{
				StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
				return (CheckParryAttackStatusChange(st_type, sc_data));
			}
		}

		return (false);
	}
	 
	bool IsParryAttackStatusChange(STATUS_CHANGE_TYPE st_type, StatusChangeData st_data)
	{
		if (m_st_change_time[(int)st_type] > 0.0f)
		{
			return (CheckParryAttackStatusChange(st_type, st_data));
		}

		return (false);
	}

	/// <summary>
	/// Only debuffs can be parried. PARRY_DEBUFF covers any debuff; each other parry type covers
	/// only its matching status.
	/// </summary>
	bool CheckParryAttackStatusChange(STATUS_CHANGE_TYPE st_type, StatusChangeData st_data)
	{
		if (st_data == null)
		{
			return (false);
		}
		
		if (st_data.buff_debuff == 1)
		{
			switch (st_type)
			{
			case STATUS_CHANGE_TYPE.PARRY_DEBUFF:
				return (IsParryFromRand(st_type));
			case STATUS_CHANGE_TYPE.PARRY_PARALYSIS:
				if (st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS)
				{
					return (IsParryFromRand(st_type));
				}
				break;
			case STATUS_CHANGE_TYPE.PARRY_POISON:
				if (st_data.st_type == STATUS_CHANGE_TYPE.POISON)
				{
					return (IsParryFromRand(st_type));
				}
				break;
			case STATUS_CHANGE_TYPE.PARRY_BURN:
				if (st_data.st_type == STATUS_CHANGE_TYPE.BURN)
				{
					return (IsParryFromRand(st_type));
				}
				break;
			case STATUS_CHANGE_TYPE.PARRY_LACERATION:
				if (st_data.st_type == STATUS_CHANGE_TYPE.LACERATION)
				{
					return (IsParryFromRand(st_type));
				}
				break;
			case STATUS_CHANGE_TYPE.PARRY_BLIND:
				if (st_data.st_type == STATUS_CHANGE_TYPE.BLIND)
				{
					return (IsParryFromRand(st_type));
				}
				break;
			}
		}

		return (false);
	}

	bool IsParryFromRand(STATUS_CHANGE_TYPE st_type)
	{
		int rand = BtlFunc.BTL_RAND_I() % 100;
		int st_par = (int)(m_st_change_rate[(int)st_type] * 100.0f);
		if (rand >= st_par)
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// Fires the attack attached to the parry status with no target and a motion time of 1.0, plays
	/// its effects unless they are already playing, and counts the status down.
	/// </summary>
	void SetParryAttack(STATUS_CHANGE_TYPE type)
	{
		int st_idx = SearchStatusChangeType(type);
		if (st_idx != -1)
		{
			StatusChangeData sc_data   = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
			AttackData       atk_data  = DataTableManager.GetData<AttackData>(sc_data.at_id);
			if (atk_data == null)
			{
				return;
			}
			int attack_uniq = BtlFunc.GetIncreaseAttackMotionUniq();
			CalcAttackHit(null, atk_data, attack_uniq, 1.0f);
			for (int ii = 0; ii < BtlDef.ATTACK_EFF_ONE_MAX; ++ii)
			{
				int eff = atk_data.eff_play[ii];
				if (eff == 0)
				{
					continue;
				}
				if (IsEffectPlay(eff))
				{
					continue;
				}
				SetEffectPlay(eff, 0.0f, 0.0f, IsNoTimeStop());
			}
			
			SetStatusChangeCountDown(sc_data.st_type);
		}
	}

	/// <summary>
	/// Works only when HP has reached zero or below and a guts status exists. A draw from 0 to 99
	/// below rate × 100 leaves 1 HP and counts the status down; with a rate of 0.3, draws 0 to 29
	/// save the character.
	/// </summary>
	void SetGutsSkill(ref int hp, ref bool is_guts)
	{
		if (hp > 0)
		{
			return;		// ダメージが許されている場合は処理しない
		}
		
		int st_idx = SearchStatusChangeType(STATUS_CHANGE_TYPE.GUTS);
		if (st_idx != -1)
		{
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
			int rand = BtlFunc.BTL_RAND_I() % 100;
			int st_par = (int)(m_st_change_rate[(int)st_data.st_type] * 100.0f);
			if (rand >= st_par)
			{
				return;
			}
			hp = 1;
			is_guts = true;
			SetStatusChangeCountDown(st_data.st_type);
		}
	}
	
	public override void SetAttackTarget(BtlObject tgt_object)
	{
		m_tgt_object = tgt_object;
	}

	/// <summary>
	/// The counter-attack motion always blocks knock-back, on top of the base rules.
	/// </summary>
	public override bool IsKnockBackOff()
	{
		return m_motion_id == BTL_MOTION.COUNTER_ATTACK || base.IsKnockBackOff();
	}

	public override bool IsOcean()
	{
		return (m_move_controller.IsOcean());
	}

	/// <summary>
	/// Ground units come back on the ship under them, at the nearest cell centre or at their own XZ
	/// at grid height when that lookup gives a zero vector, or else in the sea at ocean height.
	/// Timed status changes end unless marked immutable. The queued revive action runs while the
	/// state is still LIVE_WAIT, and only then does the state become LIVE.
	/// </summary>
	public override void Resurrection()
	{
		if (m_cl_unit_type_data.unit_type != UNIT_TYPE.FLY)
		{
			if (BtlFunc.IntersectsShipXZ(GetPosition(), ref m_ship_pl_idx, ref m_ship_idx))
			{
				Ship ship = BtlMain.GetBtlMain().GetShip(m_ship_pl_idx, m_ship_idx);
				transform.parent = ship.GetMdlNode();
				
				Vector3 n_c_c_p = ship.Grid.GetNearestCellCenter(GetPosition());
				if (n_c_c_p == Vector3.zero)
				{
					n_c_c_p   = GetPosition();
					n_c_c_p.y = ship.Grid.Origin.y;
				}
				
				SetForcePosition(n_c_c_p);
				m_move_controller.SetOcean(false);
			}
			else
			{
				m_move_controller.SetOcean(true);
				Vector3 position = GetPosition();
				position.y = BtlMain.GetBtlMain().GetOceanHeight();
				SetForcePosition(position);
			}
		}
		
		m_dead_timer = 0.0f;
		m_reserection_timer = 0.0f;
		m_exist = CHARA_EXIST.ON;
		m_ai_stop = false;
		m_tgt_object = null;
		m_move_controller.m_air = false;

		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ++ii)
		{
			if (m_status_change[ii].id == 0)
			{
				continue;
			}

			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[ii].id);
			if (st_data.immutable == 1)
			{
				continue;
			}

			if (st_data.time > 0 && m_status_change[ii].time > 0.0f)
			{
				EndStatusChange(ii, true);
			}
		}
		
		if (m_damage_counter != null)
		{
			m_damage_counter.Reset();
		}
		
		if (eventReserection != null)
		{
			eventReserection();
		}
		
		eventReserection = null;
		
		m_state = CHARA_STATE.LIVE;

		gameObject.layer = LayersDefine.BTL_CHARA;

		m_model_base.SetActive(true);
		Animation anim = m_model_base.m_mdl.GetComponent<Animation>();
		// Turning the Animation component off and on again restarts it before the idle motion is
		// set.
		anim.enabled = false;
		anim.enabled = true;
		ChangeMotion(BTL_MOTION.IDLE, false);

		if (BtlFunc.IsPlayer(m_pl_idx))
		{
			BtlUI.Instance.shipSelector.SetHeroResurrection(m_my_ship_idx, m_team_idx);
		}
	}

	public override bool IsResurrectionWait()
	{
		return (m_state == CHARA_STATE.LIVE_WAIT);
	}

	public virtual bool IsSkillRequested()
	{
		return (false);
	}

	/// <summary>
	/// Checks status changes in slot order and uses the first block that matches. The threshold is
	/// max HP × val percent, so max HP 2000 and val 30 give 600. HIGH blocks damage of 600 or more,
	/// LOW blocks 600 or less; a block counts the status down and plays its second effect.
	/// </summary>
	public override bool ActionBlockingEvent(int damage)
	{
		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ++ii)
		{
			if (m_status_change[ii].id != 0)
			{
				StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[ii].id);
				switch (st_data.st_type)
				{
				case STATUS_CHANGE_TYPE.BLOCKING_HP_HIGH:
					{
						if (m_st_change_time[(int)STATUS_CHANGE_TYPE.BLOCKING_HP_HIGH] > 0.0f)
						{
							int block_value = (int)(m_param.max_hp * st_data.val * 0.01f);
							if (block_value <= damage)
							{
								int eff = st_data.eff_play_2;
								SetStatusChangeCountDown(st_data.st_type);

								if (eff != 0)
								{
									SetEffectPlay(eff);
								}
								return true;
							}
						}
						break;
					}

				case STATUS_CHANGE_TYPE.BLOCKING_HP_LOW:
					{
						if (m_st_change_time[(int)STATUS_CHANGE_TYPE.BLOCKING_HP_LOW] > 0.0f)
						{
							int block_value = (int)(m_param.max_hp * st_data.val * 0.01f);
							if (block_value >= damage)
							{
								int eff = st_data.eff_play_2;
								SetStatusChangeCountDown(st_data.st_type);

								if (eff != 0)
								{
									SetEffectPlay(eff);
								}
								return true;
							}
						}
						break;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Loads and preloads the replacement attack only when its id changes.
	/// </summary>
	public override void SetChangeAttackDataForStatusChange(StatusChangeData st_data)
	{
		if (st_data.val2 != 0)											   // 攻撃方法変更
		{
			if (m_attack_data_for_status_change != null &&
			    m_attack_data_for_status_change.key.id == st_data.val2)
			{
				return;
			}
			
			m_attack_data_for_status_change = DataTableManager.GetData<AttackData>(st_data.val2);			// 攻撃方法変更
			BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_attack_data_for_status_change, m_pl_idx);
		}

	}

	/// <summary>
	/// While the melee-to-range change status is active and a replacement was loaded, that
	/// replacement is used instead of the unit's normal attack.
	/// </summary>
	public AttackData GetNormalAttackData()
	{
		if (m_st_change_time[(int)STATUS_CHANGE_TYPE.CHANGE_MELEE_RANGE_ATTACK] > 0.0f)
		{
			if (m_attack_data_for_status_change != null)
			{
				return m_attack_data_for_status_change;
			}
		}

		return m_attack_data;
	}
}
