/*
 * Runs a hero unit in battle on top of CharaBase. Load reads the hero's master and user data and
 * loads its textures, weapons, skills, motions and materials; it must run before Init, which
 * resets the per-battle skill state and hooks the ocean callbacks. SetParam scales stats by battle
 * mode, and SetHeroParamAddCrewParam then adds crew skill and crew stat bonuses. Each cycle,
 * ExecActionOneCycle runs the skill AI and CharaSkillController, the motion-change hooks start
 * skill effects, voice and camera, and the attack hooks resolve active, passive and normal
 * attacks, following sub-skill chains at most five levels deep. Static path helpers list every
 * asset a hero needs so it can be preloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most skill lookups here use slot 0 of m_skill_controller.m_soldier_skill_data as the active
/// skill; the other slots are scanned only for passive attacks.
/// </summary>
public class CharaHero : CharaBase
{
	#region CONST	
	/// <summary>
	/// GetScale applies this as the last factor, so a hero scale of 1.2 with a motion scale of 1.0
	/// gives a final local scale of 0.9.
	/// </summary>
	private const float MODEL_SCALING = 0.75f;	// キャラモデル は 0.75 でスケーリングされて出力されています。
	/// <summary>
	/// SetSkillEffect picks one of these four activation effects by side (player or enemy) and by
	/// whether the hero is a legend.
	/// </summary>
	private const int EFFECT_PLAY_SKILL_ACTIVATE_PL			= 90;
	private const int EFFECT_PLAY_SKILL_ACTIVATE_EN			= 91;
	private const int EFFECT_PLAY_SKILL_ACTIVATE_PL_LEGEND	= 594;
	private const int EFFECT_PLAY_SKILL_ACTIVATE_EN_LEGEND	= 595;
	/// <summary>
	/// HitOcean starts the ripple and Jump ends it, in both cases only for units whose move type is
	/// not FLY.
	/// </summary>
	private const int EFFECT_PLAY_SWIM_RIPPLE		= 92;
	private const int EFFECT_PLAY_UNIT_RARITY_STAR	= 277;
	private const int EFFECT_PLAY_CHAIN_CHARGE_SKILL	= 396;	// チェインゲージ回復スキル発動
	/// <summary>
	/// SetJobEffect tests HeroUtil.IsJobChanged before job levels 2 and 1, so the level-3 effect
	/// wins whenever that check passes.
	/// </summary>
	private const int EFFECT_PLAY_UNIT_JOB_LEVEL_1	= 400;	// ユニットジョブレベル表示(一次就職済み)
	private const int EFFECT_PLAY_UNIT_JOB_LEVEL_2	= 401;	// ユニットジョブレベル表示(二次就職済み)
	private const int EFFECT_PLAY_UNIT_JOB_LEVEL_3	= 397;	// ユニットジョブレベル表示(転生5)
	/// <summary>
	/// SetHeroParamAddCrewParam applies this status change once all crew bonuses are summed, and
	/// only when percent_auto_heal ends up above zero.
	/// </summary>
	private const int STATUS_CHNAGE_ID_CREW_ATUO_HEAL		= 430;	// (クルー回復:HP長音、ブラハの回復スキルのエフェクトを、流用しています。)
	#endregion

	#region MEMBER VAL
	/// <summary>
	/// Load creates the controller and AI for both sides, and Init resets them, so Load must come
	/// first.
	/// </summary>
	public CharaSkillController	m_skill_controller;
	public CharaSkillAI			m_skill_ai;
	public SvHeroData 			m_sv_hero_data;
	public SvUserHeroData 		m_user_hero_data;
	public GameObject[] 		m_buki_mdl;
	public Texture2D			m_chara_tex;
	public Texture2D			m_cutin_tex;
	/// <summary>
	/// Master-data key used for the hero list lookup, voices, event effect factors and legend
	/// checks.
	/// </summary>
	public int					m_hero_id;
	public bool					m_awaken;	// 覚醒済みかのフラグ

	public BtlEffect			m_skill_effect;
	/// <summary>
	/// Passive attack id and skill index come in request/current pairs: SetNormalAttackMotion fills
	/// the requests, ChangeMotionAfterAttack promotes them to the current values, and
	/// ChangeMotionBefore clears the current values on every motion change; -1 means no skill
	/// index.
	/// </summary>
	public int					m_psv_attack_id_now;
	public int					m_psv_attack_id_req;
	public int					m_skill_idx_req;
	public int					m_skill_idx_now;
	/// <summary>
	/// StartSkill sets this from the skill's total stop-clear frames. ExecActionOneCycle counts it
	/// down, and in the cycle it reaches zero it applies any pending active-skill change.
	/// </summary>
	public float				m_skill_play_timer;						// スキル発動演出タイマー
	public CharaMaterialSwitcher m_mat_switcher;
	public const float			VOICE_WAIT_TIME	= 5.0f;					// 秒間のあいだに2回以上 発声しないようにするためのウエイト
	/// <summary>
	/// Init resets this to 0 and ExecVoiceWait decrements it each cycle; it may go below zero
	/// because only positive values are decremented.
	/// </summary>
	public float				m_voice_wait_timer;						// ヴォイス発生時にウエイト開始：アクションゲージとウエイトゲージを同時に開始する(同名HEROのとき)
	
	public long					m_user_hero_id;
	/// <summary>
	/// SkillAttackRange sets the skill target, and the SKILL branch of ChangeMotionAfterAttack
	/// consumes it and sets it back to null.
	/// </summary>
	public BtlObject			m_tgt_object_skill;
	/// <summary>
	/// Copy of the skill target that is not cleared after the attack; CalcFlyAttackSkillRotZ uses
	/// it to aim projectiles later in the motion.
	/// </summary>
	public BtlObject			m_tgt_object_skill_last;
	/// <summary>
	/// Filled in Load from SetEnableJobChangeSkillID and passed to the skill controller's Load.
	/// </summary>
	public int[]				m_job_change_skill_id;					// 派生後有効となるスキルID

	public AttackData			m_counter_attack_data;					// ダメージを受けたときのカウンター攻撃

	/// <summary>
	/// Init sets this to true; InOcean plays the underwater effect only on the change from true to
	/// false.
	/// </summary>
	public bool					is_out_ocean;

	/// <summary>
	/// Shared by every hero: the last player-side hero whose skill activation effect started, so
	/// that the next player skill can cut that effect short.
	/// </summary>
	private static CharaHero	s_skill_eff_chara = null;
	#endregion
	#region MEMBER FUNC
	/// <summary>
	/// The order matters. The hero data is set before the textures are loaded, m_model_base is used
	/// only after base.Load, the job-change skill ids are computed before the controller's Load
	/// receives them, and SetLoadFly follows the controller's Load because it reads the loaded
	/// skill slots.
	/// </summary>
	public void Load(BtlPlayer my_player, BtlPlayer en_player, int hero_id, int pl_idx, int ship_idx, int idx, int team_hero_idx, long user_hero_id, SvUserHeroData user_hero_data)
	{
		m_hero_id = hero_id;
		m_user_hero_id = user_hero_id;
		
		m_sv_hero_data = GetSvHeroData(hero_id);
		m_user_hero_data = user_hero_data;
		m_awaken = IsAwokenHero(user_hero_data);

		string tex_path = GetTexPath(m_sv_hero_data, m_awaken);
		m_chara_tex = (Texture2D)ResourceLoader.Load(tex_path);
		// The cut-in texture defaults to the battle texture; a second texture is loaded only for
		// the player side, and only when the cut-in path differs from the battle texture's path.
		m_cutin_tex = m_chara_tex;
		if (BtlFunc.IsPlayer(m_pl_idx) == true) {
			string cutin_path = GetSkillCutInTexPath(m_sv_hero_data, m_awaken);
			if (tex_path != cutin_path) {
				m_cutin_tex = (Texture2D)ResourceLoader.Load(cutin_path);
			}
		}

		base.Load( my_player, en_player, hero_id, m_sv_hero_data.unit_type, pl_idx, ship_idx, idx );
		
		// Scale is reapplied in ChangeMotionAfter because GetScale also folds in the current
		// motion's scale; when there is no motion data yet, it uses the hero scale times
		// MODEL_SCALING.
		m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();
		
		m_skill_controller = new CharaSkillController();					// スキルは プレイヤー だろうが 敵だろうが、すべて同じ動作(プログラム上で自動発動可能な状態のほうが、テストプレイしやすいので)		
		m_job_change_skill_id = SetEnableJobChangeSkillID(m_user_hero_data.job_level);
		LoadWeapon();
		m_skill_controller.Load(this, m_sv_hero_data.skill_data, m_sv_hero_data.tokusei_data, m_job_change_skill_id);
		m_skill_ai = new CharaSkillAI();
		m_name = HeroUtil.GetName(m_sv_hero_data.id);											// [メモ]キャラ画像が出力されない場合、ここで エラーになることがある
		SetLoadFly();
		SetMotionSet(m_cl_unit_type_data, m_model_base.m_mdl);
		// Adds the material switcher to the model, loads it for this hero and awakening state, and
		// applies the material with is_normal set to true.
		m_mat_switcher = m_model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
		m_mat_switcher.Load(m_sv_hero_data, m_awaken);
		m_mat_switcher.SetMaterial(m_model_base.m_mdl.transform, true);
	}

	/// <summary>
	/// Slot 0 holds the right-hand weapon, attached to node 2, and slot 1 the left-hand weapon,
	/// attached to node 3. A weapon name of "none" leaves its slot null, which is why every loop
	/// over m_buki_mdl checks for null.
	/// </summary>
	public void LoadWeapon()
	{
		m_buki_mdl = new GameObject[2];

		// A missing hand node only raises a debug warning and break; loading continues.
		if( m_model_base.m_node_trans[ 2 ] == null ) {
			BtlFunc.DEBUG_WARNING( "武器ノード(右手)がありません。 HERO_ID : " + m_hero_id.ToString() );
			BtlFunc.DEBUG_BREAK();
		}
		if( m_model_base.m_node_trans[ 3 ] == null ) {
			BtlFunc.DEBUG_WARNING( "武器ノード(左手)がありません。 HERO_ID : " + m_hero_id.ToString() );
			BtlFunc.DEBUG_BREAK();
		}

		// 自前で XML 管理するようになったので、名前一致検索は、不要になった。
		if( m_sv_hero_data.right_weapon != "none" ){
			// The path depends on job level, so a job-changed hero may get the "A" variant of the
			// weapon model (see GetBukiMdlPath).
			string buki_right_path = GetBukiMdlPath(m_sv_hero_data, BUKI_TYPE.RIGHT, m_user_hero_data.job_level);
			GameObject buki_right_obj = ResourceLoader.Load(buki_right_path) as GameObject;
			m_buki_mdl[ 0 ] = SceneManager.Instantiate(buki_right_obj) as GameObject;
			m_buki_mdl[ 0 ].transform.parent = m_model_base.m_node_trans[ 2 ];
			// Resetting the local position, scale and rotation makes the weapon sit exactly at the
			// hand node's origin and follow its orientation.
			m_buki_mdl[ 0 ].transform.localPosition = Vector3.zero;
			m_buki_mdl[ 0 ].transform.localScale = Vector3.one;
			m_buki_mdl[ 0 ].transform.localRotation = Quaternion.identity;
		}

		if (m_sv_hero_data.left_weapon != "none") {
			string buki_left_path = GetBukiMdlPath(m_sv_hero_data, BUKI_TYPE.LEFT, m_user_hero_data.job_level);
			GameObject buki_left_obj = ResourceLoader.Load(buki_left_path) as GameObject;
			m_buki_mdl[ 1 ] = SceneManager.Instantiate(buki_left_obj) as GameObject;
			m_buki_mdl[ 1 ].transform.parent = m_model_base.m_node_trans[ 3 ];
			m_buki_mdl[ 1 ].transform.localPosition = Vector3.zero;
			m_buki_mdl[ 1 ].transform.localScale = Vector3.one;
			m_buki_mdl[ 1 ].transform.localRotation = Quaternion.identity;
		}	
	}

	/// <summary>
	/// Returns null for an id not in the hero list; Load dereferences the result right away, so the
	/// id must exist.
	/// </summary>
	public static SvHeroData GetSvHeroData( int unit_id )
	{
		Dictionary<int,SvHeroData> sv_hero_data = BaseDataManager.GetBaseData().heroList;
		if (sv_hero_data.ContainsKey (unit_id)) {
			return sv_hero_data[ unit_id ];
		}
		return null;
	}

	/// <summary>
	/// Requires Load to have run, because m_skill_controller and m_skill_ai are created there.
	/// </summary>
	public override void Init()
	{
		base.Init();
		m_skill_controller.Init();
		m_skill_ai.Init(this);
		m_psv_attack_id_now = 0;
		m_psv_attack_id_req = 0;
		m_skill_idx_req = -1;
		m_skill_idx_now = -1;
		m_skill_play_timer = 0.0f;
		m_voice_wait_timer = 0.0f;
		
		// A hero starts each battle counted as out of the ocean, so the first InOcean call plays
		// the underwater effect.
		is_out_ocean = true;
		
		// The move controller calls these delegates when the hero enters or leaves the water.
		m_move_controller.m_InOceanDelegate = this.InOcean;
		m_move_controller.m_OutOceanDelegate = this.OutOcean;
	}

	public override int GetDebugHpParam( int lv )
	{
		return GetDebugHpParam( lv, m_sv_hero_data.init_hp, m_sv_hero_data.max_hp );
	}

	/// <summary>
	/// Interpolates linearly from init_hp at level 1 to max_hp at level 100, truncating to an int.
	/// For example, with init 1000 and max 1990, each level adds 990/99 = 10, so level 50 gives
	/// 1000 + 49 × 10 = 1490. Levels at or below 0 count as 1, and levels above 100 are not
	/// clamped, so they go past max_hp.
	/// </summary>
	static public int GetDebugHpParam( int lv, int init_hp, int max_hp )
	{
		int hp = init_hp;
		int add_paramter = max_hp - init_hp;
		int max_lv = 100;
		float add_one = (float)add_paramter / (float)( max_lv - 1 );
		if (lv <= 0) {
			lv = 1;
		}
		
		hp += (int)( add_one * ( lv-1 ) );
		return hp;
	}

	public override int GetDebugAtkParam( int lv )
	{
		return GetDebugAtkParam( lv, m_sv_hero_data.init_atk, m_sv_hero_data.max_atk );
	}

	/// <summary>
	/// Same linear formula as GetDebugHpParam, applied to attack.
	/// </summary>
	static public int GetDebugAtkParam( int lv, int init_atk, int max_atk )
	{
		int atk = init_atk;
		int add_paramter = max_atk - init_atk;
		int max_lv = 100;
		float add_one = (float)add_paramter / (float)( max_lv - 1 );
		if (lv <= 0) {
			lv = 1;
		}		
		atk += (int)( add_one * ( lv-1 ) );
		return atk;
	}

	/// <summary>
	/// After the base stats are set, the AI type is clamped to 0..3 and then every battle-mode
	/// multiplier is applied in turn. The checks are independent, so the factors compound when more
	/// than one mode flag is true, and each step truncates to an int before the next.
	/// </summary>
	public override void SetParam(BtlUnitOneData unit_one_data, float remain_hp_rate)
	{
		base.SetParam(unit_one_data, remain_hp_rate);
		SKILL_AI_TYPE type = ( SKILL_AI_TYPE )BtlFunc.Clampi( m_unit_data.ai_type, 0, 3 );
		m_skill_ai.SetAIType( type );

		// Each mode step sets max_hp to the scaled hp, so after SetParam the current and maximum
		// HP match.
		SetGAModeRatio(ref m_param);
		SetGvgModeRatio(ref m_param);
		SetAreaModeRatio(ref m_param);
		SetRegulationModeRatio(ref m_param);
		SetConquestModeRatio(ref m_param);
	}

	/// <summary>
	/// Uses per-hero rates from master data. For example, an hp_rate of 1.5 on 2000 HP gives 3000,
	/// and max_hp becomes 3000 too.
	/// </summary>
	private void SetGAModeRatio(ref CharaSoldierParam param)
	{
		if(BtlMain.GetBtlMain().IsGABattle() == false) { return; }

		m_param.hp	= (int)(m_param.hp * m_sv_hero_data.ga_hp_rate);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * m_sv_hero_data.ga_atk_rate);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * m_sv_hero_data.ga_cannon_skill_rate);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * m_sv_hero_data.ga_cannon_interval_rate);
	}

	private void SetGvgModeRatio( ref CharaSoldierParam param )
	{
		// Applies only in GvG chain battles, and only when the start data has a bonus for this
		// hero's color; one multiplier scales all four stats.
		if (BtlMain.GetBtlMain().IsGvGChainBattle() == false || GameWork.s_btl_start_data.color_bonus_hero.ContainsKey (m_sv_hero_data.color) == false) { return; }
		// 開始時のボーナス補正
		float modify_val = GameWork.s_btl_start_data.color_bonus_hero [m_sv_hero_data.color];
		m_param.hp	= (int)(m_param.hp * modify_val);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * modify_val);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * modify_val);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * modify_val);
	}
	
	/// <summary>
	/// In quest battles, uses the DEFAULT event effect factors from HeroUtil, one factor for each
	/// of the four stats.
	/// </summary>
	private void SetAreaModeRatio( ref CharaSoldierParam param )
	{
		if (BtlMain.GetBtlMain().IsQuestBattle() == false) { return; }

		float hp, atk, ship_atk, ship_speed;
		
		// アイテムによる補正値を取得
		HeroUtil.GetEventEffectValue_Param( out hp, out atk, out ship_atk, out ship_speed, m_hero_id, HeroUtil.EventEffectValueType.DEFAULT );

		m_param.hp = (int)(m_param.hp * hp);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * atk);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * ship_atk);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * ship_speed);
	}

	/// <summary>
	/// Uses the same DEFAULT factors as the quest step, so a battle flagged as both quest and
	/// regulation multiplies by them twice.
	/// </summary>
	private void SetRegulationModeRatio( ref CharaSoldierParam param )
	{
		if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle == false) { return; }

		float hp, atk, ship_atk, ship_speed;

		// アイテムによる補正値を取得
		HeroUtil.GetEventEffectValue_Param( out hp, out atk, out ship_atk, out ship_speed, m_hero_id, HeroUtil.EventEffectValueType.DEFAULT );
		
		m_param.hp = (int)(m_param.hp * hp);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * atk);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * ship_atk);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * ship_speed);
	}

	/// <summary>
	/// Same as the other event steps but with the CONQUEST factor set.
	/// </summary>
	private void SetConquestModeRatio( ref CharaSoldierParam param )
	{
		if (BtlMain.GetBtlMain().IsConquestBattle() == false) { return; }

		float hp, atk, ship_atk, ship_speed;
		
		
		// アイテムによる補正値を取得
		HeroUtil.GetEventEffectValue_Param( out hp, out atk, out ship_atk, out ship_speed, m_hero_id, HeroUtil.EventEffectValueType.CONQUEST );
		
		m_param.hp = (int)(m_param.hp * hp);
		m_param.max_hp = m_param.hp;
		m_param.atk = (int)(m_param.atk * atk);
		m_param.ship_atk_power = (int)(m_param.ship_atk_power * ship_atk);
		m_param.ship_atk_speed = (int)(m_param.ship_atk_speed * ship_speed);
	}
	/// <summary>
	/// Looks up the saved state from the previous battle by user hero id, using the player or enemy
	/// dictionary by side. Returns null when that dictionary is null or has no entry.
	/// </summary>
	public SvSaveHero GetSvExpeditionSaveHero()
	{
		BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;
		SvSaveHero sv_save_hero = null;

		// プレイヤーであるか
		if( BtlFunc.IsPlayer( m_pl_idx ) ) {
			if( start_data.save_my_hero != null &&
				start_data.save_my_hero.ContainsKey( m_user_hero_id ) ) {
				sv_save_hero = start_data.save_my_hero[ m_user_hero_id ];
			}
		}
		// 敵であるか
		else {
			if( start_data.save_enemy_hero != null &&
				start_data.save_enemy_hero.ContainsKey( m_user_hero_id ) ) {
				sv_save_hero = start_data.save_enemy_hero[ m_user_hero_id ];
			}
		}
		return sv_save_hero;
	}
	
	/// <summary>
	/// The saved hp and skill timers are stored in thousandths. A saved hp of 500 halves the
	/// current HP, and a saved hp of 0 or less kills the hero at once through ForceDead, with no
	/// other changes.
	/// </summary>
	public override void ApplyPassiveEffect_HP()
	{
		base.ApplyPassiveEffect_HP();

		// 前戦の記録を適用
		SvSaveHero sv_saved_hero = GetSvExpeditionSaveHero(); 
		if( sv_saved_hero != null ) {
			// 前の戦いでは、死亡していた場合は、初期状態のままにして、即座に強制死亡させる
			if( sv_saved_hero.hp <= 0 ) {
				ForceDead();
			}
			else {
				// 生きていた場合は、HP を復元する.
				m_param.hp = (int)(m_param.hp * ( sv_saved_hero.hp / 1000f ) );
				// The saved skill and skill_wait are also divided by 1000 before they are handed
				// to the controller.
				m_skill_controller.SetSkillTimer( sv_saved_hero.skill / 1000f, sv_saved_hero.skill_wait / 1000f, false );
			}
		}
	}
	
	/// <summary>
	/// Overrides the AI type that SetParam chose: TYPE_1 when auto is on, NONE when it is off.
	/// Resurrection calls this.
	/// </summary>
	public void SetAutoMode(bool flag)
	{
		if (flag == true) {
			m_skill_ai.SetAIType(SKILL_AI_TYPE.TYPE_1);
		}
		else {
			m_skill_ai.SetAIType(SKILL_AI_TYPE.NONE);
		}
	}

	/// <summary>
	/// Job-changed heroes (job_level above 0) show a job-level effect instead of the rarity star;
	/// Resurrection repeats the same choice.
	/// </summary>
	public override void Setup(CharaBaseSetupData setup_data)
	{
		base.Setup(setup_data);
		if(m_user_hero_data.job_level > 0) {
			SetJobEffect();
		}
		else {
			SetHighRarity();
		}
	}

	/// <summary>
	/// Runs the player-side skill AI only while the hero is neither AI-stopped nor skill-stopped.
	/// </summary>
	public override void ExecSkillAuto()
	{
		if( IsNotAiStop() == true && IsSKillStop() == false ) {	// ステータスガード
			m_skill_ai.ExecPlayer();
		}
	}

	/// <summary>
	/// The presentation timer counts down even under status effects. The active-skill change is
	/// checked only in the cycle the timer crosses zero, because the decrement happens only while
	/// it is still positive, so it runs once per skill.
	/// </summary>
	public override void ExecActionOneCycle()
	{
		// スキル発動演出中か
		if( m_skill_play_timer > 0.0f ) {
			m_skill_play_timer -= GetFrameTime();			// ステータスガードしない(演出)
			if( m_skill_play_timer <= 0.0f ) {
				if( IsChangeActiveSkill() == true ) {
					for( int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++ ){
						// Scans the status slots for the first one whose data has type
						// ACTIVE_SKILL_CHANGE; empty slots (id 0) and other types are skipped.
						if( m_status_change[ i ].id == 0 ) { continue; }
						
						StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>( m_status_change[ i ].id );
						if( st_data == null || st_data.st_type != STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE ) { continue; }

						// val2 of the status data is the skill to switch to. On success the status
						// ends and both the controller and the AI reset, so the new skill starts
						// fresh.
						if (m_skill_controller.ChangeActiveSkill(st_data.val2) == true) {
							EndStatusChange(i, false);
							m_skill_controller.ResetSkill();
							m_skill_ai.Reset();
						}
						// The loop stops at the first matching status whether or not the change
						// succeeded.
						break;
					}
				}
			}
		}
		
		// The base cycle runs before the skill logic, so the skill AI sees this cycle's base
		// updates.
		base.ExecActionOneCycle();

		BtlFunc.PROFILE_START("CHARA SKILL", BtlFunc.PROFILE_LV_CLASS);

		// スキルの AI
		m_skill_ai.ExecSkillProbRand();
		// ExecSkillProbRand has already run unconditionally; the enemy AI and the controller's
		// Exec are held back while the hero is AI-stopped or skill-stopped.
		if( IsNotAiStop() == true && IsSKillStop() == false ) {	// ステータスガード
			m_skill_ai.ExecEnemy();
			m_skill_controller.Exec();
		}
		
		// スキルのモーション
		BTL_MOTION req_motion = BTL_MOTION.NONE;
		// A skill motion requested by the controller replaces the current motion at once instead
		// of waiting for a queue.
		if( m_skill_controller.IsRequestMotion( ref req_motion ) == true ) {
			// 即時モーション反映
			SetForceMotion( req_motion, false );
		}
		
		// スキルボタンのチェック 
		m_skill_controller.CheckAndSetSkillButton();

		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
		
		// ヴォイス発声ウエイト処理
		ExecVoiceWait();
		
		// Triggers added through NotifyAttackedSkill since the previous cycle have been visible to
		// this cycle's AI calls and are dropped here.
		m_skill_ai.ClearSkillAiTrigger();
	}

	/// <summary>
	/// After the base death handling, the skill cursor is hidden and the death voice plays.
	/// </summary>
	public override void SetDead( float dead_timer )
	{
		base.SetDead( dead_timer );

		m_skill_controller.DisableSkillCursor();
		HeroUtil.PlayHeroVoice(m_hero_id, HERO_VOICE_ID.BATTLE_DEAD);
		
		// A player hero marks its slot as dead in the ship selector UI; an enemy hero is recorded
		// as defeated, together with its level.
		if (BtlFunc.IsPlayer(m_pl_idx) == true) {
			BtlUI.Instance.shipSelector.SetHeroDead(m_my_ship_idx, m_team_idx);

		}
		else {
			BtlMain.GetBtlMain().m_game_param.AddDefeatHero(m_hero_id, m_unit_data.lv);
		}
	}

	public override void SetGameClear(bool win)
	{
		base.SetGameClear(win);
		m_skill_controller.DisableSkillCursor();
	}

	/// <summary>
	/// Clears the current passive attack and skill index before any motion change, so no skill
	/// state carries into an unrelated motion; the request fields are kept.
	/// </summary>
	public override BTL_MOTION ChangeMotionBefore(BTL_MOTION motion_id)
	{
		m_psv_attack_id_now = 0;
		m_skill_idx_now = -1;
		return base.ChangeMotionBefore(motion_id);
	}
	
	public override void ChangeMotionAfter(BTL_MOTION motion_id)
	{
		base.ChangeMotionAfter(motion_id);
		
		// Rescales because the new motion's scale factors into GetScale.
		m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();
		
		// When the controller reports that a skill motion has started, the skill state is reset
		// and then, in order: the presentation timer and skill manager are started, the ship skill
		// attack is set, and the activation effect and camera begin.
		if( m_skill_controller.IsResetSkill( motion_id ) == true ) {
			// モーション中は行わない
			m_skill_controller.ResetSkill();
			StartSkill();
			m_skill_controller.SetShipSkillAttack();
			SetSkillEffect();
			StartSkillCamera();
		}
		
		// weapon_off equal to 0 shows the weapons and any other value hides them; SetActive is
		// called only when a weapon's state differs.
		int vis = m_motion_data.weapon_off == 0 ? 1 : 0;
		for (int i = 0; i < m_buki_mdl.Length; i++) {
			if (m_buki_mdl[i] != null && m_buki_mdl[i].gameObject.activeSelf != (vis == 1)) {
				m_buki_mdl[i].gameObject.SetActive(vis == 1);		// off から on にする時
			}
		}
	}

	/// <summary>
	/// Only the player side tracks s_skill_eff_chara. The previous holder's effect is ended with a
	/// 0.1 fade only if it is still playing the same effect id chosen here, so a legend effect does
	/// not cut a normal one or the reverse.
	/// </summary>
	private void SetSkillEffect()
	{
		int effect = 0;
		if( BtlFunc.IsPlayer( m_pl_idx ) ) {
			if (HeroUtil.IsLegendByHeroId(m_hero_id) == true) {
				effect = EFFECT_PLAY_SKILL_ACTIVATE_PL_LEGEND;
			}
			else {
				effect = EFFECT_PLAY_SKILL_ACTIVATE_PL;
			}
		}
		else {
			if (HeroUtil.IsLegendByHeroId(m_hero_id) == true) {
				effect = EFFECT_PLAY_SKILL_ACTIVATE_EN_LEGEND;
			}
			else {
				effect = EFFECT_PLAY_SKILL_ACTIVATE_EN;
			}
		}

		// 自陣のスキルの場合は、前回の敵のスキル発動エフェクトを止める。
		if( BtlFunc.IsPlayer( m_pl_idx ) ) {
			if( s_skill_eff_chara != null && s_skill_eff_chara.IsEffectPlay( effect ) ) {
				s_skill_eff_chara.EndEffectPlayImmediate( effect, 0.1f );
			}
			// The static slot is taken before the new effect starts, so the next player skill can
			// end this one.
			s_skill_eff_chara = this;
			SetEffectPlay( effect, GetRotY(), 0.0f, true );
		}
		// 敵陣の場合は、描画順の関係で 注視エフェクトが、表示面でハッキリさせるため.
		else {
			// Enemy effects are started with false for the last argument and never recorded in
			// s_skill_eff_chara.
			SetEffectPlay( effect, GetRotY(), 0.0f, false );
		}		
	}
	
	private void StartSkill()
	{
		// Converts the sum of stop_clear_frame and stop_clear_damage_frame of skill slot 0 into
		// seconds at BtlDef.EXCEL_FRAME_RATE.
		m_skill_play_timer = BtlFunc.ChangeFrame2Sec( GetActiveSkillStopClearTotalFrame(), BtlDef.EXCEL_FRAME_RATE );

		// Enemy heroes set the timer but do not register with the skill manager.
		if ( BtlFunc.IsEnemy( m_pl_idx ) ) { return; }

		BtlMain.GetBtlMain().m_skill_manager.PlaySkill(this);
	}
	
	/// <summary>
	/// Only player heroes start the skill camera.
	/// </summary>
	private void StartSkillCamera()
	{
		if( BtlFunc.IsEnemy( m_pl_idx ) ) { return; }
		
		StopCoroutine( _StartSkillCamera() );
		StartCoroutine( _StartSkillCamera() );
	}
	
	/// <summary>
	/// Decides what the skill camera follows and how many frames it waits, based on skill slot 0.
	/// Icon-select skills follow the icon target or the first of the last targets, ship weapon
	/// skills follow their first projectile or wait for the first hit's start frame, and attack
	/// skills do the same with the hero's own projectile or hit data. Without a match, the target
	/// stays null and the wait stays 0.
	/// </summary>
	private IEnumerator _StartSkillCamera()
	{
		// スキルカメラ時に、ターゲットにするものを探す。
		Transform camera_target = null;

		// ターゲットに合わせて、カメラが動くスキルか、あらかじめターゲットが決まっているスキルの場合は、演出開始が遅れる可能性がある。
		int wait_frame = 0;

		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		// スキルタッチでターゲット選択の場合
		if( skill_data.camera_type == BTL_CAMERA.SKILL_SELECT_ICON ) {
			SkillManager skill_mgr = BtlMain.GetBtlMain().m_skill_manager;
			// In selectable-icon mode, a target picked by touch wins; otherwise the first entry of
			// m_last_skill_targets is used.
			if( skill_mgr.IsSelectableIconMode == true ) {
				// スキルタッチでターゲット選択した場合は、それが対象
				if( m_icon_select_skill_tgt != null ) {
					camera_target = m_icon_select_skill_tgt.transform;
				}
				// 選択できない場合、最初のターゲットを対象にする。
				else if( m_last_skill_targets != null && LinqWrapper.Linq.Any<BtlObject>( m_last_skill_targets ) ) {
					camera_target = m_last_skill_targets[ 0 ].transform;
				}
			}
			else {
				// スキルタッチでないスキルの場合、最初のターゲットを対象にする。
				if( m_last_skill_targets != null && LinqWrapper.Linq.Any<BtlObject>( m_last_skill_targets ) ) {
					camera_target = m_last_skill_targets[ 0 ].transform;
				}
			}
		}
		// 特殊移動カメラがある場合
		else if( skill_data.ship_skill_attack_idx != -1 ) {
			// Ship weapon skills take their timing from the ship's weapon object instead of from
			// the hero.
			Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
			ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );

			if( weapon_skill != null ) {
				WeaponAttackSet weapon_atk_set = weapon_skill.GetWeaponAttackSet();
				if ( weapon_skill != null ) {
					// For projectile attacks the coroutine yields one frame at a time while
					// IsAttackReadyOK is true, then follows the weapon's first projectile and uses
					// that projectile's wait as the delay; a negative first index leaves the
					// target null.
					if( weapon_atk_set.fly_atk == true ) {
						// 飛んでいる間はカメラ開始を遅らせる
						while( weapon_skill.IsAttackReadyOK() == true ) { yield return null; }

						// 最初に飛ぶ飛翔体を探し出す。
						int fly_idx = weapon_skill.m_first_fly_idx;
						if( fly_idx >= 0 ) {
							FlyObject fly_obj = BtlMain.GetBtlMain().m_fly_manager.m_fly_obj[ fly_idx ];
							camera_target = fly_obj.transform;
							wait_frame = fly_obj.m_fly_data.wait;
						}
					}
					else {
						AttackData attack_data = weapon_atk_set.atk_data;
						// スキルデータの発動フレームの設定から、注視対象開始までの時間を取得
						for( int i = 0 ; i < BtlDef.ATTACK_HIT_ONE_MAX ; i++ ) {
							// Zero entries are empty hit slots; the first slot whose hit data
							// exists gives the delay in frames.
							if( attack_data.hit[ i ] == 0 ) { continue; }
							AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ i ] );
							if ( hit_data != null ) { 
								wait_frame = hit_data.start_f;
								break;
							}
						}
					}
				}
			}
		}
		// 飛翔体がある場合
		else if( skill_data.attack_id != 0 ) {
			// A non-negative m_first_fly_idx means the attack has already spawned a projectile for
			// the camera to follow; otherwise the delay comes from the first valid hit's start
			// frame.
			if( m_first_fly_idx >= 0 ) {
				FlyObject fly_obj = BtlMain.GetBtlMain().m_fly_manager.m_fly_obj[ m_first_fly_idx ];
				camera_target = fly_obj.transform;
				wait_frame = fly_obj.m_fly_data.wait;
			}
			else {
				AttackData attack_data = DataTableManager.GetData<AttackData>( skill_data.attack_id );
				// スキルデータの発動フレームの設定から、注視対象開始までの時間を取得
				for( int i = 0 ; i < BtlDef.ATTACK_HIT_ONE_MAX ; i++ ) {
					if( attack_data.hit[ i ] == 0 ) { continue; }
					AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ i ] );
					if ( hit_data != null ) { 
						wait_frame = hit_data.start_f;
						break;
					}
				}
			}
		}			
		// The camera is called even when camera_target is null; the hero's own transform is always
		// passed as the source.
		BtlMain.GetBtlMain().m_btl_camera.SetCameraForSkill(skill_data.camera_type, wait_frame, transform, camera_target);
	}
	
	public override void ChangeMotionAfterAttack()
	{
		// スキルの場合
		if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// An active skill motion always uses slot 0, so the request index is forced to 0
			// rather than taken from SetNormalAttackMotion, and the attack runs with active set to
			// true.
			m_psv_attack_id_now = 0;
			m_psv_attack_id_req = 0;
			m_skill_idx_req = 0; 
			int sub_skill_count = 0;
			bool active = true;

			m_skill_idx_now = m_skill_idx_req;
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ];
			if (skill_data != null) {		// スキルチェックを追加
				ChangeMotionAfterAttackSkill( m_tgt_object_skill, skill_data, sub_skill_count, active, m_skill_controller.m_condition_ok[ m_skill_idx_now ] );
			}
			// The skill target is used only for this motion; SkillAttackRange sets it again for
			// the next skill.
			m_tgt_object_skill = null;
		}
		else if ( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK && m_psv_attack_id_req != 0 && m_skill_idx_req != -1) {
			// A passive attack runs only when SetNormalAttackMotion left both a nonzero attack id
			// and a skill index. They are promoted to the current values here so that
			// ExeCalcAttackHit and GetNowMotionAttackData can read them later in the motion.
			m_psv_attack_id_now = m_psv_attack_id_req;
			m_psv_attack_id_req = 0;
			int sub_skill_count = 0;
			
			m_skill_idx_now = m_skill_idx_req;
			bool active = false;
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ];
			if ( skill_data != null ) {	// スキルチェックを追加
				// パッシブスキルの表示
				string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
				// Shows the passive skill name in the defeat info UI for this side before the
				// attack is processed against the normal target.
				BtlUI.Instance.defeatInfo.SetPassiveSkillText( m_pl_idx, m_name , skill_name );
				ChangeMotionAfterAttackSkill( m_tgt_object, skill_data, sub_skill_count, active, m_skill_controller.m_condition_ok[ m_skill_idx_now ] );
			}
		}
		// 通常攻撃の場合
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ||
					m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK2 || 
					m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.COUNTER_ATTACK ) {
			// Normal, second and counter attacks take their data from GetNowMotionAttackData and
			// hit m_tgt_object.
			AttackData attack_data = GetNowMotionAttackData();
			ChangeMotionAfterAttackData( attack_data, m_tgt_object );
		}
		
		// Plays the skill's voice for the index promoted above; for normal attacks the index is
		// still -1 from ChangeMotionBefore, so no voice plays.
		SetSkillVoice(m_skill_idx_now);
		
		// ここでスキルの条件チェックは終了．
		m_skill_idx_req = -1;
	}

	/// <summary>
	/// Plays nothing for index -1, an empty slot or a skill whose voice id is NONE.
	/// </summary>
	private void SetSkillVoice(int skill_idx)
	{
		if (skill_idx == -1) { return; }
		
		ClHeroSkillData sd = m_skill_controller.m_soldier_skill_data [skill_idx];
		if (sd != null) {		// スキルチェックを追加
			if (sd.hero_voice_id != HERO_VOICE_ID.NONE) {
				HeroUtil.PlayHeroVoice(m_hero_id, sd.hero_voice_id);
			}
		}
	}

	/// <summary>
	/// スキルに紐付いた攻撃モーションの開始時に呼ばれる処理
	/// </summary>
	/// <param name="tgt_object">ターゲットのオブジェクト</param>
	/// <param name="skill_data">チェックするユニットのスキルデータ</param>
	/// <param name="sub_skill_count">呼び出される累積回数</param>
	/// <param name="active">アクティブスキルかどうか</param>
	/// <param name="condition_ok">条件を満たしているかどうか(初回は呼び出し元で計算する必要があるので注意)</param>
	private void ChangeMotionAfterAttackSkill( BtlObject tgt_object, ClHeroSkillData skill_data, int sub_skill_count, bool active, bool condition_ok )
	{
		// スキルによる攻撃があるかどうか
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, active, condition_ok );
		// An attack id of 0 means the skill has no attack for this active/condition pair; then
		// neither it nor its sub-skills are processed here.
		if (attack_id != 0) {
			AttackData attack_data = DataTableManager.GetData<AttackData>( attack_id );
			ChangeMotionAfterAttackData( attack_data, tgt_object );

			// 子分スキル
			if (skill_data.sub_skill_id != 0) {
				// sub_skill_count starts at 0 at the root and goes up by one for each level, so at
				// most five sub-skill levels run; a skill at level 5 that still names a sub-skill
				// only raises a warning.
				if( sub_skill_count < 5 ) {
					sub_skill_count++;
					ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );

					// 親分スキルの条件を満たしているかどうか
					if( IsSkillAttackIDOK( sub_skill_data, condition_ok ) == true ) {
						// IsSkillAttackIDOK lets the sub-skill through when the condition is not
						// met, or when it is met and the sub-skill has a condition_attack; a met
						// condition without a conditional attack stops the chain.
						ChangeMotionAfterAttackSkill( tgt_object, sub_skill_data, sub_skill_count, active, condition_ok );
					}
				}
				else {
					// The warning path returns at once; any attacks already applied above stay in
					// effect.
					BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
					return;
				}
			}
		}
	}

	/// <summary>
	/// The swim ripple is attached when the hero lands in water, except for flying unit types.
	/// </summary>
	public override void HitOcean()
	{
		base.HitOcean();
		// 飛行キャラ以外
		if (m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY) {
			SetEffectPlay( EFFECT_PLAY_SWIM_RIPPLE, 0.0f, 0.0f, IsNoTimeStop(), false, -1.0f, false );
		}
	}

	public override void Jump()
	{
		base.Jump();
		// 飛行キャラ以外
		if (m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY) {
			EndEffectPlay( EFFECT_PLAY_SWIM_RIPPLE );
		}
	}

	/// <summary>
	/// The order of checks sets priority: a SKILL motion always uses the active skill's attack,
	/// then any current passive attack id wins over the plain motion type, then ATTACK, ATTACK2 and
	/// COUNTER_ATTACK use their own data, and every other case returns null.
	/// </summary>
	public override AttackData GetNowMotionAttackData()
	{
		// スキルは、スキルの攻撃データ.
		if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			return m_skill_controller.GetActiveSkillAttackData();
		}
		// パッシブスキルは、攻撃IDを使用して取得
		else if( m_psv_attack_id_now != 0 ) {
			return DataTableManager.GetData<AttackData>( m_psv_attack_id_now );
		}
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			// 通常モーションは、生成データの攻撃データにする
			return GetNormalAttackData();
		}
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK2 ) {
			return m_attack_data2;
		}
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.COUNTER_ATTACK ) {
			return m_counter_attack_data;
		}
		return null;
	}
	
	public override void CalcFlyAttackRotY(ref float rot_y)
	{
		//スキル攻撃であるか
		if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			m_skill_controller.CalcFlyAttackRotY(ref rot_y);
		}
		else {
			base.CalcFlyAttackRotY( ref rot_y );
		}
	}

	/// <summary>
	/// For a skill with a target, the yaw toward the target is adjusted by the skill controller and
	/// applied as the hero's rotation; all other cases, including a null target, fall back to the
	/// base.
	/// </summary>
	public override void SetFlyAttackRotY(BtlObject tgt_object)
	{
		//スキル攻撃であるか
		if( tgt_object != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			float angle = BtlFunc.CalcTargetDeg(GetPosition(), tgt_object.GetPosition());
			m_skill_controller.CalcFlyAttackRotY(ref angle);
			transform.rotation = Quaternion.Euler(0.0f, angle, 0.0f);
		}
		else {
			base.SetFlyAttackRotY( tgt_object );
		}
	}
	
	/// <summary>
	/// Resolves hits by the same priority as GetNowMotionAttackData. Skill and passive hits walk
	/// the sub-skill chain of the current skill index; normal, second and counter attacks use the
	/// base; any other motion type does nothing.
	/// </summary>
	public override void ExeCalcAttackHit()
	{
		//スキル攻撃であるか
		if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// さるヒットランのとき 、HEROちゃんが、モーション終了時に強制的にダメージ処理してしまう々をスキップする。
			if (BaseDataManager.GetDefineData(DefineDataType.MODIFIED_MANTIS_NO_14403) == BtlDef.BTL_MODIFIED_MANTIS_FLG_ON && m_motion_timer == 0.0f) {
				// With that define flag on, a skill motion whose timer is exactly 0 skips damage,
				// which is the end-of-motion case described above.
				return;
			}
			
			int sub_skill_count = 0;
			bool active = true;
			// m_skill_idx_now is 0 here because ChangeMotionAfterAttack forced it for skill
			// motions.
			SubSkillAttackHit( m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ], sub_skill_count, active, m_skill_controller.m_condition_ok[ m_skill_idx_now ] );
		}
		else if ( m_psv_attack_id_now != 0 ) {
			int sub_skill_count = 0;
			bool active = false;
			// A current passive attack id means ChangeMotionAfterAttack promoted a passive skill,
			// so its hits run with active set to false.
			SubSkillAttackHit( m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ], sub_skill_count, active, m_skill_controller.m_condition_ok[ m_skill_idx_now ] );
		}
		//通常攻撃であるか
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			base.ExeCalcAttackHit();
		}
		//攻撃モーション２か
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK2 ) {
			base.ExeCalcAttackHit();
		}
		//カウンター攻撃であるか
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.COUNTER_ATTACK ) {
			base.ExeCalcAttackHit();
		}
	}

	/// <summary>
	/// Unlike ChangeMotionAfterAttackSkill, sub-skills here are still visited when this level has
	/// no attack, as long as IsSkillAttackIDOK allows them.
	/// </summary>
	private void SubSkillAttackHit( ClHeroSkillData skill_data, int sub_skill_count, bool active, bool condition_ok )
	{
		if( skill_data == null ) {
			return;
		}
		// スキルによる攻撃があるかどうかをチェック
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, active, condition_ok );
		if( attack_id != 0 ) {

			AttackData attack_data = DataTableManager.GetData<AttackData>( attack_id );
			// A target picked by touch replaces the normal target, and the flag passed on tells
			// CalcAttackHit which one it got.
			bool is_icon_target = ( m_icon_select_skill_tgt != null );
			BtlObject tgt_object = is_icon_target ? m_icon_select_skill_tgt : m_tgt_object;
			
			// Each chain level gets its own block of unique attack ids, stepping down by
			// ATTACK_HIT_ONE_MAX: the root uses m_attack_uniq − 1, the first sub-skill
			// m_attack_uniq − ATTACK_HIT_ONE_MAX − 1, and so on.
			CalcAttackHit( tgt_object, attack_data ,m_attack_uniq - ( sub_skill_count * BtlDef.ATTACK_HIT_ONE_MAX ) - 1, m_motion_timer, is_icon_target );
		 }
		
		// 子分スキル
		if( skill_data.sub_skill_id != 0 ) {
			// Same limit of five levels as the other sub-skill walks.
			if( sub_skill_count < 5 ) {
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				sub_skill_count++;
				// 親分スキルの条件を満たしているかどうか
				if( IsSkillAttackIDOK( sub_skill_data, condition_ok ) == true ) {
					SubSkillAttackHit( sub_skill_data, sub_skill_count, active, condition_ok );
				}
			}
			else {
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}
	
	/// <summary>
	/// Registers every projectile the hero's skills can spawn. Slot 0 is loaded as an active skill,
	/// in its conditional form as well when condition_attack is set. Then every slot with a passive
	/// attack, slot 0 included, is loaded as passive. An empty slot 0 returns early and skips the
	/// passive loop too.
	/// </summary>
	public override void SetLoadFly()
	{
		base.SetLoadFly();

		int sub_skill_cnt = 0;
		bool active = true;
		if (m_skill_controller.m_soldier_skill_data[0] == null) {	//スキルデータ作成のチェック時追加
			return;
		}
		SetLoadFlySkill(m_skill_controller.m_soldier_skill_data[0], sub_skill_cnt, active, false);
		if (m_skill_controller.m_soldier_skill_data[0].condition_attack != 0) {
			SetLoadFlySkill(m_skill_controller.m_soldier_skill_data[0], sub_skill_cnt, active, true);
		}

		// 特性スキルは、複数ある。
		for ( int i = 0;i < m_skill_controller.m_soldier_skill_data.Length ;i++ ) {
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ i ];
			if (skill_data == null) {	//スキルデータ作成のチェック時追加
				continue;
			}
			// Skills with no passive attack id spawn nothing, so they are skipped.
			if (skill_data.psv_atk_id == 0) { continue; }	// 攻撃なしの特性は飛翔体ロードなし.
			
			sub_skill_cnt = 0;
			active = false;
			SetLoadFlySkill(skill_data, sub_skill_cnt, active, false);
			if (skill_data.condition_attack != 0) {
				SetLoadFlySkill(skill_data, sub_skill_cnt, active, true);
			}
		}
	}
	
	private void SetLoadFlySkill( ClHeroSkillData skill_data, int sub_skill_count, bool active, bool condition_ok )
	{
		if( skill_data == null ) {
			return;
		}
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, active, condition_ok );
		if (attack_id == 0) { 
			return;
		}
		
		AttackData attack_data = DataTableManager.GetData<AttackData>( attack_id );
		
		// Registers the attack's projectile data with the fly manager for this hero's side; then
		// the same capped sub-skill walk follows.
		BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID( attack_data, m_pl_idx );
		
		// 子分スキル
		if( skill_data.sub_skill_id != 0 ) {
			if( sub_skill_count < 5 ) {
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				sub_skill_count++;
				// 親分スキルの条件を満たしているかどうか
				if( IsSkillAttackIDOK( sub_skill_data, condition_ok ) == true ) {
					SetLoadFlySkill( sub_skill_data, sub_skill_count, active, condition_ok );
				}
			}
			else {
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}
	
	/// <summary>
	/// スキルに条件を満たした攻撃があるかチェック
	/// </summary>
	/// <returns><c>true</c>, 次に進める, <c>false</c>  次に進めない</returns>
	/// <param name="skill_data">チェックするスキルデータ</param>
	/// <param name="condition_ok">条件を満たしているかどうか</param>
	static private bool IsSkillAttackIDOK( ClHeroSkillData skill_data, bool condition_ok)
	{
		// 条件を満たしていない場合(return true)
		if( condition_ok == false ) { return true; }
		// 条件を満たしていて、条件を満たした場合の攻撃がある場合(return true)
		else if( condition_ok == true && skill_data.condition_attack != 0 ) { return true; }
		
		// 上記条件を満たしていない場合は、とりあえず攻撃なし(return false)
		return false;
	}
	
	public override string GetMdlName( int pl_idx )
	{
		AD_TYPE ad_type = GetMyAD();
		return GetMdlName(m_sv_hero_data, ad_type, pl_idx, m_awaken);
	}

	static public string GetMdlName( SvHeroData hero_data, AD_TYPE ad_type, int pl_idx, bool awaken )
	{
		// The side, AD type and awakening arguments are not used; the name always comes from
		// model_name.
		return hero_data.model_name;
	}

	/// <summary>
	/// Heroes always show an HP gauge, and on damage they switch it to the hero gauge sprite for
	/// their side.
	/// </summary>
	public override bool IsHPDisp()
	{
		return true;
	}
	
	public override void DamageHPDisp()
	{
		SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, true));
	}

	public override bool IsHero()
	{
		return true;
	}

	/// <summary>
	/// These three accessors read the master skill entry for slot 0 and return an empty string or 0
	/// when that slot is empty.
	/// </summary>
	public string GetSkillName()
	{
		ClHeroSkillData	skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data == null ) { return string.Empty; }
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
		return skill_name;
	}

	public string GetSkillExplanation()
	{
		ClHeroSkillData	skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data == null ) { return string.Empty; }
		string skill_explanation = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].explanation;
		return skill_explanation;
	}

	public float GetSkillInterval()
	{
		ClHeroSkillData	skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data == null ) { return 0; }
		return BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].interval;
	}

	/// <summary>
	/// Moves the camera focus forward from the hero along the skill's yaw by the skill's reach,
	/// clamped to 50. Line skills measure the reach from the range center to the computed line end,
	/// gradient lines use a fixed 100 (clamped to 50) to keep the camera angle steady, and any
	/// other range type leaves the reach at 0, so the hero's position is returned unchanged.
	/// </summary>
	public Vector3 GetSkillReadyCameraPos()
	{
		ClHeroSkillData	skill_data = m_skill_controller.GetActiveSkill();
		SKILL_ATTACK_RANGE_TYPE range_type = skill_data.skill_range_type;

		float range = 0.0f;
		
		// ライン類はカメラ演出時に、線の大きさのベクトルから カメラの座標を決定する
		if( range_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || 
			range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || 
			range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || 
			range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS ) {
			int atk_id = skill_data.attack_id;
			
			BtlObject tgt_object = null;
			// 艦スキルであるか
			if( skill_data.ship_skill_attack_idx != -1 ) {
				// Ship weapon skills aim at the weapon's own attack target; hero attack skills use
				// m_tgt_object_skill from SkillAttackRange.
				Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
				ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
				if( weapon_skill != null ) {
					tgt_object = weapon_skill.m_attack_target;
				}
			}
			else {
				if( atk_id != 0 ) {
					tgt_object = m_tgt_object_skill;
				}
			}
			Vector3 hero_pos = GetPosition();
			float hero_rot_y = GetRotY();
			AttackData attack_data = DataTableManager.GetData<AttackData>( atk_id );
			AttackFlyData fly_data;
			BtlObject.IsFlyAttack( out fly_data, attack_data );
			Vector3 range_center_pos = BtlObject.GetSkillAttackRangeCenterPos( tgt_object, range_type, attack_data, hero_pos, hero_rot_y );
			// The reach is the length from the range center to the line end; for example, a center
			// 30 units from the end gives a 30-unit offset, and 80 would be clamped to 50.
			Vector3 range_end_pos = CalcRangeLineEndPos( tgt_object, fly_data, range_center_pos, hero_rot_y);
			Vector3 range_vec = range_end_pos - range_center_pos;
			range = range_vec.magnitude;
		}
		else if( range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ || 
					range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD ||
					range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS ) {
			// とりあえずそれなりにでかい値を入れて、カメラの角度が変わらないようにしておく
			// grad は、高さに関係する
			range = 100.0f;
		}

		Vector3 pos = GetPosition();
		if( range > 0.0f ) {
			range = Mathf.Clamp( range, 0.0f, 50.0f );
			float rot_y = GetSkillRotY();
			Vector3 offset = BtlFunc.CalcOffsetXZ( rot_y, range );
			pos.x += offset.z;
			pos.z += offset.x;
		}
		return pos;
	}
	
	/// <summary>
	/// Both add and subtract go to the same controller call; the subtract passes the negated time.
	/// Nothing happens before the controller exists.
	/// </summary>
	public override void AddSkillTimeChangeValue( float time )
	{
		if (m_skill_controller != null) {
			m_skill_controller.SetSkillTimerChangeValue(time);
		}
	}
	
	public override void SubSkillTimeChangeValue( float time )
	{
		if (m_skill_controller != null) {
			m_skill_controller.SetSkillTimerChangeValue(-time);
		}
	}
	
	/// <summary>
	/// Builds CHARA_MDL_PATH + model name + ".prefab", with the AD type read for the given side.
	/// </summary>
	static public string GetMdlPath( SvHeroData cl_hero_data, int pl_idx, bool awaken )
	{
		AD_TYPE ad_type = BtlMain.GetBtlMain().GetADType(pl_idx);
		string mdl_name = GetMdlName( cl_hero_data, ad_type, pl_idx, awaken);
		string mdl_path = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";
		return mdl_path;
	}
	
	/// <summary>
	/// Builds the weapon prefab path for one hand. For a job-changed level, each pass of a loop
	/// over HERO_WEAPON_NUM_MAX splits the path on '_' and parses the second-to-last segment as a
	/// number.
	/// </summary>
	static public string GetBukiMdlPath( SvHeroData hero_data, BUKI_TYPE buki_type, int job_level )
	{
		int weapon_num_max = (int)BaseDataManager.GetDefineData(DefineDataType.HERO_WEAPON_NUM_MAX);
		
		string weapon_path = string.Empty;
		if (buki_type == BUKI_TYPE.RIGHT) {
			weapon_path = BtlDef.WEAPON_MDL_PATH + hero_data.right_weapon;
		} else {
			weapon_path = BtlDef.WEAPON_MDL_PATH + hero_data.left_weapon;
		}
		
		// 武器のIDの部分 (_xx　or _xxA) だけ消して、必要に応じて変換する
		if (HeroUtil.IsJobChanged(job_level) == true) {
			for (int i = 0; i < weapon_num_max; i++) {
				// The path is split again on every pass, because an earlier pass may already have
				// changed it.
				string[] weapon_path_tmp = weapon_path.Split( '_' );
				string weapon_id_string = weapon_path_tmp[ weapon_path_tmp.Length - 2 ];
				
				int weapon_id = i;
				if (int.TryParse(weapon_id_string, out weapon_id) == true) {
					string current_weapon_id = string.Empty;
					// For ids below 10, the token searched for is "_0" followed by the pass index.
					// With a path whose only such token is "_03", passes 0–2 match nothing and
					// pass 3 turns it into "_03A". After that the segment "03A" no longer parses,
					// so later passes change nothing.
					if (weapon_id < 10) {
						current_weapon_id = "_0" + i.ToString();
					} else {
						current_weapon_id = weapon_id.ToString();
					}
					
					string change_weapon_id = current_weapon_id + "A";
					// Replace changes every occurrence of the token in the full path, not only the
					// parsed segment.
					weapon_path = weapon_path.Replace(current_weapon_id, change_weapon_id);
				}
			}
		}
		
		// 下一就職前提の武器なのに、二次就職前の武器IDだった場合は、通常武器を表示
		weapon_path += ".prefab";		
		// When ABD.IsDataExist reports the prefab missing, every "A" suffix built by the same
		// token rule is removed again, so "_03A" returns to "_03" and the base weapon model is
		// used.
		if (ABD.IsDataExist( weapon_path ) == false ) {
			for (int i = 0; i < weapon_num_max; i++) {
				int weapon_id = i;

				string current_weapon_id = string.Empty;
				if (weapon_id < 10) {
					current_weapon_id = "_0" + i.ToString();
				} else {
					current_weapon_id = weapon_id.ToString();
				}					
				
				string revert_weapon_id = current_weapon_id + "A";
				weapon_path = weapon_path.Replace( revert_weapon_id, current_weapon_id );
			}
		}
		
		return weapon_path;
	}

	/// <summary>
	/// Battle textures use the M size; the awaken flag picks the awakening texture variant.
	/// </summary>
	static public string GetTexPath( SvHeroData hero_data, bool awaken )
	{
		return GetTexPath(hero_data, awaken, CharacterData.CHARA_TEX_SIZE.M_SIZE);
	}
	
	static private string GetTexPath( SvHeroData hero_data, bool awaken, CharacterData.CHARA_TEX_SIZE tex_size )
	{
		HeroAwakeningTypeDef awaken_type = awaken ? HeroAwakeningTypeDef.Awakening : HeroAwakeningTypeDef.Normal;
		return HeroUtil.GetTexturePath(hero_data.chara_id, tex_size, awaken_type);
	}
	
	/// <summary>
	/// The cut-in uses the L size only when the first listed skill has cut_in_type 1; otherwise the
	/// path matches GetTexPath, and Load then reuses the battle texture.
	/// </summary>
	static public string GetSkillCutInTexPath( SvHeroData hero_data, bool awaken )
	{
		CharacterData.CHARA_TEX_SIZE tex_size = CharacterData.CHARA_TEX_SIZE.M_SIZE;
		if (hero_data.skill_data != null && hero_data.skill_data.Length > 0) {
			ClHeroSkillData cl_hero_skill_data = DataTableManager.GetData<ClHeroSkillData>( hero_data.skill_data[ 0 ].skill_id );
			if (cl_hero_skill_data != null && cl_hero_skill_data.cut_in_type == 1) {
				tex_size = CharacterData.CHARA_TEX_SIZE.L_SIZE;
			}
		}

		return GetTexPath(hero_data, awaken, tex_size);
	}
	
	static public string GetMotionSetPath( ClUnitTypeData cl_unit_type_data )
	{
		// モーションデータセットのパス
		string motion_set_path = BtlDef.MOTION_SET_PATH + cl_unit_type_data.motion_set + ".prefab";
		return motion_set_path;
	}
	
	/// <summary>
	/// Instantiates the motion-set prefab for the unit type and copies into the model's Animation
	/// every clip whose name matches a BtlMotionData entry with an id from 0 to 33, keyed by that
	/// name. Ids without table data or without a clip are skipped, and the temporary instance is
	/// destroyed afterwards.
	/// </summary>
	static public void SetMotionSet( ClUnitTypeData cl_unit_type_data, GameObject mdl_obj )
	{
		// モーションデータセットは、ここでロードしないと他の部分に影響するため、ここに書く.
		// 歩行タイプのとおりにモーションを取得
		string motion_set_path = GetMotionSetPath( cl_unit_type_data );
		GameObject motion_obj = ResourceLoader.Load(motion_set_path) as GameObject;
		GameObject motion_work = SceneManager.Instantiate( motion_obj ) as GameObject;

		// Animation の値を取得して、モデルにコピーする
		Animation motion_anim = motion_work.GetComponentInChildren<Animation>();
		
		// 34番目までモーションが存在する.
		for( int mo_cnt = 0 ; mo_cnt < 34 ; mo_cnt++ ) {
			BtlMotionData bmod = DataTableManager.GetData<BtlMotionData>( mo_cnt );
			if (bmod == null) { continue; }

			AnimationClip temp_clip = motion_anim.GetClip( bmod.name );
			if (temp_clip != null) {
				mdl_obj.GetComponent<Animation>().AddClip(temp_clip, bmod.name);
			}
		}

		// テストなら、破棄する。
		if (TestDefine.TEST_MODE) {
			// Test mode destroys the temporary instance at once; otherwise it is destroyed through
			// the usual deferred Destroy.
			GameObject.DestroyImmediate(motion_work);
		}
		else {
			GameObject.Destroy(motion_work);
		}
	}
	
	/// <summary>
	/// Collects every asset path a hero may need, so that they can be loaded before battle. The
	/// list holds the model, the textures (the cut-in only for the player side), the materials, the
	/// motion set, the projectiles of the normal attack, of active skills and of passive skills,
	/// including job-change skills, and both the normal and the high-grade weapon variants.
	/// Duplicate paths are not removed.
	/// </summary>
	static public List<string> GetAssetPathAll( SvHeroData hero_data, ClUnitTypeData cl_unit_type_data, int pl_idx, bool awaken )
	{
		List<string> asset_path = new List<string>();
		asset_path.Add( GetMdlPath( hero_data, pl_idx, awaken ) );
		asset_path.Add( GetTexPath( hero_data, awaken ) );
		if ( BtlFunc.IsPlayer( pl_idx ) ) {
			asset_path.Add( GetSkillCutInTexPath( hero_data, awaken ) );
		}
		asset_path.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( hero_data) );
		asset_path.Add( GetMotionSetPath( cl_unit_type_data ) );
		asset_path.AddRange( FlyObject.GetFlyMdlPath( cl_unit_type_data.attack_id ) );
		
		// スキルの飛翔体あり分をロードする
		// 可廷スキルを取得
		List<int> active_skill_idlist = CharaSkillController.GetActiveSkillIDList( hero_data.skill_data );
		// For active skills, the root's projectile uses its attack_id, and any sub-skill chain is
		// added through GetAssetPathSubSkill with active set to true.
		for( int i = 0 ; i < active_skill_idlist.Count ; i++ ) {
			ClHeroSkillData	skill_data = DataTableManager.GetData<ClHeroSkillData>( active_skill_idlist[ i ] );
			asset_path.AddRange( FlyObject.GetFlyMdlPath( skill_data.attack_id ) );
			if (skill_data.sub_skill_id != 0) {
				int sub_skill_count = 0;
				bool active = true;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				asset_path.AddRange( GetAssetPathSubSkill(sub_skill_data, sub_skill_count, active) );
			}
		}
				
		// スキルデータの数分確認
		for( int i = 0 ; i < hero_data.skill_data.Length ; i++ ) {
			// Every listed skill with a passive attack contributes its projectile and sub-skill
			// chain; ids with no table entry are skipped.
			int skill_id = hero_data.skill_data[ i ].skill_id;			

			// 能力値上昇などのスキルなので、次へ
			ClHeroSkillData	skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_id );
			if (skill_data == null) {//スキルが空の場合、例外が起きるのでチェックを追加
				continue;
			}
			if (skill_data.psv_atk_id == 0) { continue; }	// 攻撃がないスキルはダメージ発生時に処理しないのでスルー
			
			asset_path.AddRange( FlyObject.GetFlyMdlPath( skill_data.psv_atk_id ) );
			if (skill_data.sub_skill_id != 0) {
				int sub_skill_count = 0;
				bool active = false;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				asset_path.AddRange( GetAssetPathSubSkill(sub_skill_data, sub_skill_count, active) );
			}
		}		
		
		// 二次就職スキルなどが行えるようになった時用に備えておく
		for( int i = 0 ; i < hero_data.job_change_skills.Length ; i++ ) {
			// All job-change skills are scanned, whatever this hero's job level, so any of them
			// can be used without loading assets mid-battle.
			int skill_id = hero_data.job_change_skills[ i ];			
			
			// 能力値上昇などのスキルなので、次へ
			ClHeroSkillData	skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_id );
			if (skill_data == null) {//スキルが空の場合、例外が起きるのでチェックを追加
				continue;
			}
			if (skill_data.psv_atk_id == 0) { continue; }	// 攻撃がないスキルはダメージ発生時に処理しないのでスルー
			
			asset_path.AddRange( FlyObject.GetFlyMdlPath( skill_data.psv_atk_id ) );
			if (skill_data.sub_skill_id != 0) {
				int sub_skill_count = 0;
				bool active = false;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				asset_path.AddRange( GetAssetPathSubSkill(sub_skill_data, sub_skill_count, active) );
			}
		}

		// しかし 、一次就職によって持ち物が変化するので、持ち物
		if( hero_data.right_weapon != "none" ) {
			// Both weapon variants are listed because GetBukiMdlPath gives different paths for job
			// level 0 and the high-grade level.
			asset_path.Add(GetBukiMdlPath( hero_data, BUKI_TYPE.RIGHT, 0 ));	// 通常
			asset_path.Add(GetBukiMdlPath( hero_data, BUKI_TYPE.RIGHT, (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) ));	// 進化後
		}
		if( hero_data.left_weapon != "none" ) {
			asset_path.Add(GetBukiMdlPath( hero_data, BUKI_TYPE.LEFT, 0 ));	// 通常
			asset_path.Add(GetBukiMdlPath( hero_data, BUKI_TYPE.LEFT, (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) ));	// 進化後
		}
		
		return asset_path;
	}
	
	/// <summary>
	/// Adds a sub-skill's normal projectile and, when condition_attack is set, its conditional one
	/// too. It then recurses into its own sub-skill with the count raised by one. Unlike the
	/// battle-time walks, it applies no IsSkillAttackIDOK filter, so every branch that could fire
	/// is covered.
	/// </summary>
	static public List<string> GetAssetPathSubSkill( ClHeroSkillData skill_data, int sub_skill_count, bool active )
	{
		List<string> asset_path = new List<string>();
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, active, false );
		asset_path.AddRange( FlyObject.GetFlyMdlPath( attack_id ) );

		// 条件を満たした場合の弾があるかどうか
		bool condition_attack = ( skill_data.condition_attack != 0 );
		if( condition_attack == true ) {
			// 条件を満たしたスキルの攻撃
			int condition_attack_id = CharaSkillController.GetSkillAttackID( skill_data, active, true );
			asset_path.AddRange( FlyObject.GetFlyMdlPath( condition_attack_id ) );
		}
		
		// 子分スキルがあるかどうか
		if( skill_data.sub_skill_id != 0 ) {
			if( sub_skill_count < 5 ) {
				sub_skill_count++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				asset_path.AddRange( GetAssetPathSubSkill( sub_skill_data, sub_skill_count, active ) );
			}
			else {
				// At the limit, the paths gathered so far are returned with a warning.
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return asset_path;
			}
		}
		return asset_path;
	}
	
	/// <summary>
	/// Finds and shows the target area for the slot-0 skill. Any earlier touch target is cleared
	/// first. Ship weapon skills show their own range, while hero attack skills search out to the
	/// hero's attack range and store the chosen target. When recalc is false, the hero also turns
	/// to face that target.
	/// </summary>
	public void SkillAttackRange( bool recalc )
	{
		ClHeroSkillData	skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if (skill_data == null) {//スキルが空の場合、例外が起きるのでチェックを追加
			return;
		}

		m_icon_select_skill_tgt = null;
		bool condition_ok = m_skill_controller.m_condition_ok[ 0 ];
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, true, condition_ok );
		SKILL_ATTACK_RANGE_TYPE range_type = CharaSkillController.GetSkillAttackRangeType( skill_data, condition_ok );

		// A ship weapon skill takes this branch even when it also has an attack id.
		if( skill_data.ship_skill_attack_idx != -1 ) {
			Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
			ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( weapon_skill != null ) {
				weapon_skill.ShowSkillAttackRange( skill_data, range_type, recalc, condition_ok );
			}
		}
		else if( attack_id != 0 ) {
			AttackData attack_data = DataTableManager.GetData<AttackData>( attack_id );
			bool result = false;
			if( attack_data != null ) {
				result = IsFlyAttack( attack_data );
			}
			// The search data depends on whether the attack is a projectile; an unknown attack id
			// counts as not a projectile.
			TargetGetData target_get_data = GetTargetGetData( result );
			target_get_data.search_range_out = GetAttackRange();
			m_tgt_object_skill = CalcSkillAttackRange( skill_data, attack_id, range_type, m_tgt_object, target_get_data, recalc, condition_ok );
			
			// モーションフレームで使いますが、マルチやタッチ移動時に m_tgt_object が、死亡すると、NULL になる。
			m_tgt_object_skill_last = m_tgt_object_skill;
			
			// Facing the target happens only on the first, non-recalc call, so recalculations
			// while aiming do not spin the hero.
			if( recalc == false && m_tgt_object_skill != null ) {
				float _deg = BtlFunc.CalcTargetAngleXZ( m_tgt_object_skill.GetPosition(), GetPosition() );
				transform.rotation = Quaternion.Euler(0.0f, _deg, 0.0f);
			}
		}
		// Registers the hero with the skill manager and records the recalc flag, whichever branch
		// ran.
		BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( this.gameObject );
		BtlMain.GetBtlMain().m_skill_manager.m_skill_recalc = recalc;
	}

	/// <summary>
	/// Returns the weapon's last targets for ship weapon skills, m_last_skill_targets for hero
	/// attack skills, and null when slot 0 is empty or neither applies.
	/// </summary>
	public BtlObject[] GetLastSkillTargetAll()
	{
		ClHeroSkillData	skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if ( null == skill_data ) { return null; }

		bool condition_ok = m_skill_controller.m_condition_ok[ 0 ];
		int attack_id = CharaSkillController.GetSkillAttackID( skill_data, true, condition_ok );
		if( skill_data.ship_skill_attack_idx != -1 ) {
			Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
			ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( weapon_skill != null ) {
				return weapon_skill.GetLastSkillTargetAll();
			}
		}
		else if( attack_id != 0 ) {
			return m_last_skill_targets;
		}
		return null;
	}
	
	public override void SetDefeatText( BtlObject atk_object )
	{
		// 撃破したときのお知らせ
		BtlUI.Instance.defeatInfo.SetDefeatTextChara( atk_object, this );
	}
	
	/// <summary>
	/// クルーの加算ステータスをHEROに加算する
	/// </summary>
	public void SetHeroParamAddCrewParam()
	{
		// Works in three phases. First it sums each crew member's four skill slots by effect id
		// into stat rates. Then SetCrewSpecialist applies the other effects to m_passive_param.
		// Finally, raw crew stats are added, scaled by add_crew_status_rate, which the second
		// phase may raise through effect 35, so the phases must stay in this order.
		Ship ship						= m_my_player.m_ship[ m_my_ship_idx ];
		SvShipAllData sv_ship_all_data	= ship.m_ship_all_data;
		SvSoldierTeamObj soldier_team	= sv_ship_all_data.soldiers[ m_team_idx ];

		//
		// クルースキル
		//
		float add_max_hp_crew_skill			= 0.0f;
		float add_atk_crew_skill			= 0.0f;
		float add_ship_atk_power_crew_skill	= 0.0f;
		float add_ship_atk_speed_crew_skill	= 0.0f;
		float add_max_barrier_hp_crew_skill	= 0.0f;
		float add_atk_minus_rate_hero		= 0.0f;
		float add_ship_atk_power_hero		= 0.0f;
		// Null crew entries are skipped; each non-null member adds its skill1, skill2, skill3 and
		// skillex rates to each summed effect.
		for( int i = 0 ; i < soldier_team.crew_list.Length ; i++ ) {
			if( soldier_team.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = soldier_team.crew_list[ i ];
				// 効果ID１
				add_max_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill1_id, 1 );
				add_max_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill2_id, 1 );
				add_max_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill3_id, 1 );
				add_max_hp_crew_skill += GetCrewSpecialistRate( crew_data.skillex_id, 1 );

				add_atk_crew_skill += GetCrewSpecialistRate( crew_data.skill1_id, 2 );
				add_atk_crew_skill += GetCrewSpecialistRate( crew_data.skill2_id, 2 );
				add_atk_crew_skill += GetCrewSpecialistRate( crew_data.skill3_id, 2 );
				add_atk_crew_skill += GetCrewSpecialistRate( crew_data.skillex_id, 2 );
				
				add_ship_atk_power_crew_skill += GetCrewSpecialistRate( crew_data.skill1_id, 3 );
				add_ship_atk_power_crew_skill += GetCrewSpecialistRate( crew_data.skill2_id, 3 );
				add_ship_atk_power_crew_skill += GetCrewSpecialistRate( crew_data.skill3_id, 3 );
				add_ship_atk_power_crew_skill += GetCrewSpecialistRate( crew_data.skillex_id, 3 );
				
				add_ship_atk_speed_crew_skill += GetCrewSpecialistRate( crew_data.skill1_id, 4 );
				add_ship_atk_speed_crew_skill += GetCrewSpecialistRate( crew_data.skill2_id, 4 );
				add_ship_atk_speed_crew_skill += GetCrewSpecialistRate( crew_data.skill3_id, 4 );
				add_ship_atk_speed_crew_skill += GetCrewSpecialistRate( crew_data.skillex_id, 4 );

				add_max_barrier_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill1_id, 33 );
				add_max_barrier_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill2_id, 33 );
				add_max_barrier_hp_crew_skill += GetCrewSpecialistRate( crew_data.skill3_id, 33 );
				add_max_barrier_hp_crew_skill += GetCrewSpecialistRate( crew_data.skillex_id, 33 );

				add_atk_minus_rate_hero += GetCrewSpecialistRate( crew_data.skill1_id, 36 );
				add_atk_minus_rate_hero += GetCrewSpecialistRate( crew_data.skill2_id, 36 );
				add_atk_minus_rate_hero += GetCrewSpecialistRate( crew_data.skill3_id, 36 );
				add_atk_minus_rate_hero += GetCrewSpecialistRate( crew_data.skillex_id, 36 );

				add_ship_atk_power_hero += GetCrewSpecialistRate( crew_data.skill1_id, 37 );
				add_ship_atk_power_hero += GetCrewSpecialistRate( crew_data.skill2_id, 37 );
				add_ship_atk_power_hero += GetCrewSpecialistRate( crew_data.skill3_id, 37 );
				add_ship_atk_power_hero += GetCrewSpecialistRate( crew_data.skillex_id, 37 );
			}
		}
		
		// HERO の能力値に、個別効果を加算する
		int add_max_hp_crew_skill_val			= (int)(m_param.max_hp * add_max_hp_crew_skill);
		// Effects 36 and 37 move value between attack and ship attack power. With atk 1000, ship
		// power 500, rate 36 at 0.1 and rate 37 at 0.2, attack changes by −100 + 100 and ship
		// power by +100 − 100, so neither moves. All deltas are computed from the stats before any
		// are added.
		int add_atk_crew_skill_val				= (int)(m_param.atk * add_atk_crew_skill) - ( int )( m_param.atk * add_atk_minus_rate_hero ) + ( int )( m_param.ship_atk_power * add_ship_atk_power_hero );
		int add_ship_atk_power_crew_skill_val	= (int)(m_param.ship_atk_power * add_ship_atk_power_crew_skill) + ( int )( m_param.atk * add_atk_minus_rate_hero ) - ( int )( m_param.ship_atk_power * add_ship_atk_power_hero );
		int add_ship_atk_speed_crew_skill_val	= (int)(m_param.ship_atk_speed * add_ship_atk_speed_crew_skill);
		int add_max_barrier_hp_crew_skill_val	= (int)(m_param.max_barrier_hp * add_max_barrier_hp_crew_skill);
		
		m_param.max_hp			+= add_max_hp_crew_skill_val;
		m_param.hp				+= add_max_hp_crew_skill_val;
		m_param.atk				+= add_atk_crew_skill_val;
		m_param.ship_atk_power	+= add_ship_atk_power_crew_skill_val;
		m_param.ship_atk_speed	+= add_ship_atk_speed_crew_skill_val;
		m_param.max_barrier_hp	+= add_max_barrier_hp_crew_skill_val;
		m_param.barrier_hp		+= add_max_barrier_hp_crew_skill_val;
		
		// 個別スキル
		for( int i = 0 ; i < soldier_team.crew_list.Length ; i++ ) {
			// Second pass: each nonzero crew skill id is applied on its own, so effects that the
			// summing pass ignores still take effect here.
			if( soldier_team.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = soldier_team.crew_list[ i ];
				// HERO に各効果を加算する
				if( crew_data.skill1_id != 0 ) {
					SetCrewSpecialist( crew_data.skill1_id );
				}
				if( crew_data.skill2_id != 0 ) {
					SetCrewSpecialist( crew_data.skill2_id );
				}
				if( crew_data.skill3_id != 0 ) {
					SetCrewSpecialist( crew_data.skill3_id );
				}
				if( crew_data.skillex_id != 0 ) {
					SetCrewSpecialist( crew_data.skillex_id );
				}
			}
		}
		
		//
		// クルーステータス
		//
		int add_hp			= 0;
		int add_atk			= 0;
		int add_skill		= 0;
		int add_skill_wait	= 0;
		// Raw crew stats add up directly across all members, with no legend check.
		for( int i = 0 ; i < soldier_team.crew_list.Length ; i++ ) {
			if( soldier_team.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = soldier_team.crew_list[ i ];
				// HERO に各効果を加算する
				add_hp			+= crew_data.hp;
				add_atk			+= crew_data.atk;
				add_skill		+= crew_data.cannon_skill;
				add_skill_wait	+= crew_data.cannon_interval;
			}
		}

		// HERO の能力値に、個別効果を加算する
		int add_max_hp_crew_stat			= (int)(add_hp			* m_passive_param.add_crew_status_rate);
		int add_atk_crew_stat				= (int)(add_atk			* m_passive_param.add_crew_status_rate);
		int add_ship_atk_power_crew_stat	= (int)(add_skill		* m_passive_param.add_crew_status_rate);
		int add_ship_atk_speed_crew_stat	= (int)(add_skill_wait	* m_passive_param.add_crew_status_rate);
		m_param.max_hp			+= add_max_hp_crew_stat;
		m_param.hp				+= add_max_hp_crew_stat;
		m_param.atk				+= add_atk_crew_stat;
		m_param.ship_atk_power	+= add_ship_atk_power_crew_stat;
		m_param.ship_atk_speed	+= add_ship_atk_speed_crew_stat;

		// Floors after all additions: max HP, HP, attack and max barrier HP are kept at 1 or more;
		// ship attack power, ship speed and barrier HP at 0 or more.
		m_param.max_hp			= ( int )BtlFunc.Maxf( m_param.max_hp, 1.0f );
		m_param.hp				= ( int )BtlFunc.Maxf( m_param.hp, 1.0f );
		m_param.atk				= ( int )BtlFunc.Maxf( m_param.atk, 1.0f );
		m_param.ship_atk_power	= ( int )BtlFunc.Maxf( m_param.ship_atk_power, 0.0f );
		m_param.ship_atk_speed	= ( int )BtlFunc.Maxf( m_param.ship_atk_speed, 0.0f );
		m_param.max_barrier_hp	= ( int )BtlFunc.Maxf( m_param.max_barrier_hp, 1.0f );
		m_param.barrier_hp		= ( int )BtlFunc.Maxf( m_param.barrier_hp, 0.0f );

		// この処理は 加算が終わったあとでやる
		if( m_passive_param.percent_auto_heal > 0.0f ) {
			// 回復(HP長音、ブラハの回復スキルのエフェクトを、流用しています。)
			SetStatusChange( STATUS_CHNAGE_ID_CREW_ATUO_HEAL, this, null );
		}
	}
	
	/// <summary>
	/// クルースキルのステータスを取得
	/// </summary>
	/// <returns>The crew specialist rate.</returns>
	/// <param name="crew_skill_id">Crew skill identifier.</param>
	/// <param name="effect_id">Effect identifier.</param>
	private float GetCrewSpecialistRate( int crew_skill_id, int effect_id ) {
		// Returns 0 for an unknown skill, for one that fails the legend check against this hero's
		// personal id, or for one whose effect id differs from the one asked for.
		SvCrewSkillData crew_specialist_skill = BaseDataManager.GetCrewSkillData( crew_skill_id );
		if (crew_specialist_skill == null) {
			return 0.0f;
		}
		
		// ユニークスキルとのレジェンド度が合致するかどうか
		if (HeroUtil.IsValidLegendSkill(m_sv_hero_data.personal_id, crew_skill_id) == false) {
			return 0.0f;
		}
		
		float val = 0.0f;
		// effect_param is a percentage: 25 becomes 0.25.
		if( effect_id == crew_specialist_skill.effect_id ) {
			val = crew_specialist_skill.effect_param * 0.01f;
		}
		return val;
	}

	/// <summary>
	/// クルースキルを加算適用する
	/// </summary>
	/// <param name="crew_skill_id">Crew skill identifier.</param>
	private void SetCrewSpecialist( int crew_skill_id ) {
		// Uses the same guards as GetCrewSpecialistRate and then adds the skill's effect to the
		// passive parameters by effect id; effect_param is again read as a percentage.
		SvCrewSkillData crew_specialist_skill = BaseDataManager.GetCrewSkillData( crew_skill_id );

		if (crew_specialist_skill == null) {
			return;
		}
		
		// ユニークスキルとのレジェンド度が合致するかどうか
		if (HeroUtil.IsValidLegendSkill(m_sv_hero_data.personal_id, crew_skill_id) == false) {
			return;
		}
		
		switch( crew_specialist_skill.effect_id ) {
		case 0:break;
		// Effects 1–4, 36 and 37 are left out here because the summing pass already added them to
		// the stats; 0 and 15 do nothing.
		case 1:break;	// 最大HPは、先で加算処理として、設定されています。
		case 2:break;	// 攻撃力は、先で加算処理として、設定されています。
		case 3:break;	// 母艦主砲威力は、先で加算処理として、設定されています。
		case 4:break;	// 母艦砲撃間隔は、先で加算処理として、設定されています。
		case 5:	// 全属性ダメージ増加量
			m_passive_param.damage_rate[ 0 ]	+= crew_specialist_skill.effect_param * 0.01f;
			break;
		case 6:	// 火属性ダメージ増加量
			m_passive_param.damage_rate[ 1 ]	+= crew_specialist_skill.effect_param * 0.01f;
			break;
		case 7:	// 無属性ダメージ増加量
			m_passive_param.damage_rate[ 2 ]	+= crew_specialist_skill.effect_param * 0.01f;
			break;
		case 8:	// 全属性ダメージカット率
			// Cut rates are lowered by the percentage and floored at 0. For example, 0.9 with
			// effect_param 20 becomes 0.7, and 0.1 with 20 becomes 0.
			m_passive_param.damage_cut_rate[ 0 ] = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_rate[ 0 ] - crew_specialist_skill.effect_param * 0.01f);
			break;
		case 9:	// 火属性ダメージカット率
			m_passive_param.damage_cut_rate[ 1 ] = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_rate[ 1 ] - crew_specialist_skill.effect_param * 0.01f);
			break;
		case 10:	// 無属性ダメージカット率
			m_passive_param.damage_cut_rate[ 2 ] = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_rate[ 2 ] - crew_specialist_skill.effect_param * 0.01f);
			break;
		case 11:	// スキル時間加算量
			m_passive_param.skill_reload_rate	+= crew_specialist_skill.effect_param * 0.01f;
			break;
		case 12:	// 陸海
			// Speed rates can go down as well as up, but they never drop below 0.
			m_passive_param.move_speed_rate = BtlFunc.Maxf(0.0f, m_passive_param.move_speed_rate + crew_specialist_skill.effect_param * 0.01f );
			break;
		case 13:	// 水中
			m_passive_param.swim_speed_rate = BtlFunc.Maxf(0.0f, m_passive_param.swim_speed_rate + crew_specialist_skill.effect_param * 0.01f );
			break;
		case 14:	// HERO クリティカル率
			m_passive_param.critical += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 15:break;
		case 16:	// パラライズ耐性
			m_passive_param.paralysis_resist += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 17:	// ダメージ耐性
			m_passive_param.poison_resist += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 18:	// デバフ耐性
			m_passive_param.debuff_resist += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 19:	// チェイン回復
			m_passive_param.chain_kaihuku += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 20:	// 無属性HERO防御スキル無効確率を上昇させる
			// Effects 20 and 23 add to both entries of their array, while 21/22 and 24/25 each add
			// to a single entry.
			m_passive_param.damage_cut_ignore_prob[ 0 ] += crew_specialist_skill.effect_param * 0.01f;
			m_passive_param.damage_cut_ignore_prob[ 1 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 21:	// 火属性HERO、無属性敵 防御スキル無効確率を上昇させる
			m_passive_param.damage_cut_ignore_prob[ 1 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 22:	// 無属性HERO、火属性敵 防御スキル無効確率を上昇させる
			m_passive_param.damage_cut_ignore_prob[ 0 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 23:	// 無属性艦、防御スキル無効確率を上昇させる
			m_passive_param.damage_cut_ignore_prob_ship[ 0 ] += crew_specialist_skill.effect_param * 0.01f;
			m_passive_param.damage_cut_ignore_prob_ship[ 1 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 24:	// 火属性艦、無属性敵 防御スキル無効確率を上昇させる
			m_passive_param.damage_cut_ignore_prob_ship[ 1 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 25:	// 無属性艦、火属性敵 防御スキル無効確率を上昇させる
			m_passive_param.damage_cut_ignore_prob_ship[ 0 ] += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 26:	// ドレイン
			m_passive_param.life_drain += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 27:	// HEROへのドレイン
			m_passive_param.life_drain_hero += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 28:	// 艦へのドレイン
			m_passive_param.life_drain_ship += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 29:	// ダメージを確率でカット
			m_passive_param.percent_damage_cut += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 30:	// ダメージを確率で上昇
			m_passive_param.percent_damage_add += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 31:	// 自動回復
			m_passive_param.percent_auto_heal += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 32:	// クリティカルダメージ減少
			m_passive_param.critical_damage_cut_rate = BtlFunc.Maxf(0.0f, m_passive_param.critical_damage_cut_rate - crew_specialist_skill.effect_param * 0.01f );
			break;
		case 33:	// バリアHP変動
			m_passive_param.hp_barrier_rate = BtlFunc.Maxf(0.0f, m_passive_param.hp_barrier_rate + crew_specialist_skill.effect_param * 0.01f );
			break;
		case 34:	// 移動速度
			m_passive_param.add_speed_rate = BtlFunc.Maxf( 0.0f, m_passive_param.add_speed_rate + crew_specialist_skill.effect_param * 0.01f );
			break;
		case 35:	// クルーステータス加算量
			// Effect 35 raises the rate used in the crew-stat phase of SetHeroParamAddCrewParam.
			m_passive_param.add_crew_status_rate = BtlFunc.Maxf( 0.0f, m_passive_param.add_crew_status_rate + crew_specialist_skill.effect_param * 0.01f );
			break;
		case 36:break;	// 攻撃力から母艦主砲威力への振替は、先で加算処理として、設定されています。
		case 37:break;	// 母艦主砲威力から攻撃力への振替は、先で加算処理として、設定されています。
		case 38:	// エンペラードライブの艦HP増加
			m_passive_param.add_ship_hp_rate += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 39:	// ドック応急処置クリティカルダメージ可算量(増加量)
			m_passive_param.critical_damage_rate += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 40:	// 攻撃速度増加スキル
			m_passive_param.add_atk_spd_rate += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 41:	// 炎状態耐性
			m_passive_param.flame_resist += crew_specialist_skill.effect_param * 0.01f;
			break;
		case 42:	// あらゆる状態異常を、回復した時回復量アップ
			m_passive_param.add_healed_rate += crew_specialist_skill.effect_param * 0.01f;
			break;
		// An unknown effect id raises a debug warning and break, and changes nothing.
		default:
			BtlFunc.DEBUG_WARNING( "子分スキルIDの新たな実装がされています。" );
			BtlFunc.DEBUG_BREAK();
			break;
		}
	}

	/// <summary>
	/// Weapon models are added to the skill camera objects together with the body, so they show
	/// during the skill camera.
	/// </summary>
	public override void SetSkillCameraObject()
	{
		base.SetSkillCameraObject();
		
		for (int i = 0; i < m_buki_mdl.Length; i++) {
			if (m_buki_mdl[i] != null) {
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_buki_mdl[i].gameObject);
			}
		}
	}

	public int GetActiveSkillStopClearFrame()
	{
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];

		if(skill_data != null) {
			return skill_data.stop_clear_frame;
		}
		
		return 0;
	}

	public int GetActiveSkillStopClearDamageFrame()
	{
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null ) {
			return skill_data.stop_clear_damage_frame;
		}
		return 0;
	}

	/// <summary>
	/// StartSkill uses this total; for example, 40 stop-clear frames plus 20 damage frames gives 60
	/// frames.
	/// </summary>
	public int GetActiveSkillStopClearTotalFrame()
	{
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null ) {
			return skill_data.stop_clear_frame + skill_data.stop_clear_damage_frame;
		}
		return 0;
	}

	/// <summary>
	/// Returns false while the hero is AI-stopped or skill-stopped, or while a motion of ATTACK
	/// priority or higher is playing. For ship weapon skills, it also returns false when the hero
	/// is not on its own ship, the ship is dead or the ship's basic facility has its AI stopped.
	/// </summary>
	public bool IsSkillConditionOK()
	{
		// 進行不能なので戻る
		if( IsNotAiStop() == false || IsSKillStop() == true ) { return false; }

		// モーション優先度がスキル以上なので戻る
		if( m_motion_data.prio >= BTL_MOT_PRIO.ATTACK ){ return false; }

		// 艦スキル兵器
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null && skill_data.ship_skill_attack_idx != -1 ) {
			// 艦に乗っていないので戻る
			if( m_pl_idx != m_ship_pl_idx || m_my_ship_idx != m_ship_idx ) {
				return false;
			}
			// 艦が死んでるので戻る
			if( CheckShipDead( m_pl_idx, m_my_ship_idx ) == true ) {
				return false;
			}
			// 艦の施設が、AI 停止しているので戻る
			if( CheckShipBasicFacilityAiStop( m_pl_idx, m_my_ship_idx ) == true ) {
				return false;
			}
		}
	
		return true;
	}

	/// <summary>
	/// An index of -1 means no ship and gives false; true only when the basic facility is a
	/// ShipObject whose AI is stopped.
	/// </summary>
	private bool CheckShipBasicFacilityAiStop( int ship_pl_idx, int ship_idx )
	{
		if( ship_pl_idx != -1 && ship_idx != -1 ) {
			Ship ship			= GetBtlPlayer( ship_pl_idx ).m_ship[ ship_idx ];
			if( ship != null ) {
				BtlObject obj		= ship.GetBasicFacilityObject();
				ShipObject ship_obj = obj as ShipObject;
				if( ship_obj != null && ship_obj.IsNotAiStop() == false ) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 通常攻撃モーションをセットする
	/// </summary>
	public override void SetNormalAttackMotion()
	{
		// スキルチェック
		m_skill_idx_req = m_skill_controller.CalcPassiveSkillNormalAttackIDIdx();
		
		// A passive skill found by the controller replaces the normal attack with its own motion.
		// Its condition is evaluated and its attack id stored as the request, for
		// ChangeMotionAfterAttack to promote when the motion starts.
		if( m_skill_idx_req != -1 ) {
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_req ];
			if( skill_data.psv_atk_motion != BTL_MOTION.NONE ) {
				SetNextMotion( skill_data.psv_atk_motion, true );
			}
			else {
				// 現状では、１つのスキルに対して、１種類しかデータがないので、攻撃ID　か モーションのどちらかのみ設定する。
				BtlFunc.DEBUG_WARNING( "パッシブスキルに攻撃モーションが設定されていません。SKILL_ID : " + skill_data.key.id.ToString() );
				BtlFunc.DEBUG_BREAK();
			}
			// If the passive skill has no motion, only a warning is raised and no motion is queued
			// here, but the request fields are still set.
			m_skill_controller.CalcSkillCondition( m_skill_idx_req );
			m_psv_attack_id_req = CharaSkillController.GetSkillAttackID( skill_data, false, m_skill_controller.m_condition_ok[ m_skill_idx_req ] );
		}
		// ボクサーの時、通常モーションを飛行ユニットモーションに変更する。
		else if (IsBoxerFlyTarget()) {
			// A boxer uses its special attack motion against a flying target.
			SetNextMotion(BTL_MOTION.ATTACK_BOXER, true);
		}
		else {
			// スキル状態異常ではない場合は、そのまま 通常攻撃モーションをセットする
			SetNextMotion(BTL_MOTION.ATTACK_01, true);
		}
	}

	private bool IsBoxerFlyTarget()
	{
		// True only when this hero is a BOXER, its target is a CharaHero of FLY unit type, and
		// that target's status-change time at index 105 is zero.
		if (m_cl_unit_type_data.unit_type == UNIT_TYPE.BOXER && m_tgt_object != null) {
			CharaHero hero = m_tgt_object as CharaHero;
			if (hero != null && hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY && hero.m_st_change_time[ 105 ] == 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ヴォイス発声のウエイト処理
	/// 秒間のあいだに2回以上 発声しないようにするためのウエイト
	/// </summary>
	public void ExecVoiceWait()
	{
		// Counts down by frame time; the timer may finish slightly below zero.
		if (m_voice_wait_timer > 0.0f) {
			m_voice_wait_timer -= BtlFunc.GetFrameTime(false);
		}
	}

	/// <summary>
	/// Multiplies the hero scale, the current motion's scale when there is one, and MODEL_SCALING.
	/// </summary>
	public override float GetScale()
	{
		if (m_motion_data != null) {
			return m_sv_hero_data.scale * m_motion_data.scale * MODEL_SCALING;
		}
		return m_sv_hero_data.scale * MODEL_SCALING;
	}

	/// <summary>
	/// 覚醒済みのHEROであるか
	/// </summary>
	/// <returns>The awoken hero.</returns>
	static public bool IsAwokenHero(SvUserHeroData user_hero_data)
	{
		// Casts the stored awakening type to the enum and lets HeroUtil decide.
		return HeroUtil.IsAwoken((HeroAwakeningTypeDef)user_hero_data.awakening_type);
	}

	public bool IsHighRarity()
	{
		return HeroUtil.IsHighRarity(m_unit_data.rarity);
	}

	public void SetHighRarity()
	{
		// The star effect plays only when HeroUtil reports this unit's rarity as high.
		if( IsHighRarity() == true ) {
			SetEffectPlay( EFFECT_PLAY_UNIT_RARITY_STAR, 0.0f, 0.0f, IsNoTimeStop(), false );
		}
	}

	public void SetJobEffect()
	{
		// Job level 3 is expected to pass HeroUtil.IsJobChanged; levels 2 and 1 get their own
		// effects, and any other value plays nothing.
		if(HeroUtil.IsJobChanged(m_user_hero_data.job_level)) {
			SetEffectPlay( EFFECT_PLAY_UNIT_JOB_LEVEL_3, 0.0f, 0.0f, IsNoTimeStop(), false );
		}
		else if(m_user_hero_data.job_level == 2) {
			SetEffectPlay( EFFECT_PLAY_UNIT_JOB_LEVEL_2, 0.0f, 0.0f, IsNoTimeStop(), false );
		}
		else if(m_user_hero_data.job_level == 1) {
			SetEffectPlay( EFFECT_PLAY_UNIT_JOB_LEVEL_1, 0.0f, 0.0f, IsNoTimeStop(), false );
		}
	}

	/// <summary>
	/// HEROのカラータイプを返す
	/// </summary>
	/// <returns>The color type.</returns>
	public override ColorTypeDef GetColorType()
	{
		return (ColorTypeDef)m_sv_hero_data.color;
	}

	/// <summary>
	/// 進化可能なスキルIDを取得する
	/// </summary>
	/// <returns>The enable job change skill I.</returns>
	public int[] SetEnableJobChangeSkillID(int job_change_type)
	{
		// Picks the job-change skills unlocked by the job level. Level 1 gives
		// job_change_skills[0], level 2 gives [1], and level 3 gives [1] and [2]; any other value
		// gives an empty array. Despite the name, it stores nothing itself: Load keeps the result.
		int[] ids = null;
		if(job_change_type == 3) {
			ids = new int[2];
			ids[0] = m_sv_hero_data.job_change_skills[1];
			ids[1] = m_sv_hero_data.job_change_skills[2];
		}
		else if(job_change_type == 2) {
			ids = new int[1];
			ids[0] = m_sv_hero_data.job_change_skills[1];
		}
		else if(job_change_type == 1) {
			ids = new int[1];
			ids[0] = m_sv_hero_data.job_change_skills[0];
		}
		else {
			ids = new int[0];
		}

		return ids;
	}

	public void ChargeActiveSkillTime(float charge_sec)
	{
		// Dead heroes gain no skill time.
		if (IsLive() == false) { return; }
		m_skill_controller.ChargeActiveSkillTime(charge_sec);
	}

	public void ChargeActiveSkillTimeWhenChain()
	{
		if (IsLive() == false) { return; }
		
		// Adds the passive chain charge in seconds and plays the chain charge effect, but only
		// when the charge is positive.
		float charge_sec = m_passive_param.chain_charge_skill;
		if( charge_sec > 0.0f ) {
			ChargeActiveSkillTime(charge_sec);
			SetEffectPlay( EFFECT_PLAY_CHAIN_CHARGE_SKILL, 0.0f, 0.0f, IsNoTimeStop(), false );
		}
	}

	override protected System.Action<BtlObject, AttackHitData> GetDefeatEventByStatusChangeData(StatusChangeData st_data, float coef)
	{
		System.Action<BtlObject, AttackHitData> func = null;
		// Builds the callback run when this hero defeats something; null for any status type not
		// handled here.
		switch (st_data.st_type) {
		// スキルタイムを直接変更する場合
		case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE:
			if (this is CharaHero) {
				// The fixed variant computes val × coef once, when the callback is built, and adds
				// that many seconds on each matching defeat.
				float val = st_data.val * coef;
				func = (defeat_obj, hit_data) => {
					if( IsDefeatTgt( st_data.defeat_tgt_type, defeat_obj ) && IsDefeatAtk( st_data.defeat_atk_type, hit_data ) ) {
						ChargeActiveSkillTime(val);
					}
				};
			}
			break;

		// スキルタイムを最大値の割合を基準に変更する場合
		// スキルタイムを直接変更する 割合を基準にするもの
		case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE_RATE:
			func = (defeat_obj, hit_data) => {
				if( IsDefeatTgt( st_data.defeat_tgt_type, defeat_obj ) && IsDefeatAtk( st_data.defeat_atk_type, hit_data ) ) {
					float reload_time_max = m_skill_controller.GetReloadMaxTimeNext( m_skill_controller.IsActiveSkillAttackHitData( hit_data ) );
					// The rate variant works at defeat time as a fraction of the next reload
					// maximum. For example, val 0.1, coef 1 and a 30-second maximum add 3 seconds.
					float charge_sec = st_data.val * coef * reload_time_max;
					ChargeActiveSkillTime(charge_sec);
				}
			};
			break;
		default:
			break;
		}
		
		return func;
	}
	
	override protected bool IsDefeatAtk(DEFEAT_ATK_TYPE defeat_atk_type, AttackHitData hit_data)
	{
		// ALL matches any hit, NORMAL matches only hits that are not active-skill hits, and SKILL
		// matches only active-skill hits; any other value logs, breaks and returns false.
		switch( defeat_atk_type ) {
			case DEFEAT_ATK_TYPE.ALL:
				return true;
			case DEFEAT_ATK_TYPE.NORMAL:
				return ( m_skill_controller.IsActiveSkillAttackHitData( hit_data ) == false ) ? true : false;
			case DEFEAT_ATK_TYPE.SKILL:
				return m_skill_controller.IsActiveSkillAttackHitData( hit_data );
			default:
				BtlFunc.DEBUG_LOG( "ステータスチェンジデータに誤りがあります. TYPE:DEFEATなのに,DEFEAT_ATK_TYPEが設定されていません.");
				BtlFunc.DEBUG_BREAK();
				break;
		}
		return false;
	}
	
	override protected System.Action<BtlObject> GetDeadEventByStatusChangeData( StatusChangeData st_data, float coef )
	{
		System.Action<BtlObject> func = null;
		switch (st_data.st_type) {
		case STATUS_CHANGE_TYPE.DEAD_ACTION:
			// The dead-event callback runs only when the dead object is a CharaHero.
			func = (deadobj) => {
				// 艦へのダメージイベントに入りっぱなし場合に発動させない為にここで判定を挟む
				if( deadobj as CharaHero == null ) { return; }
				ActionDeadEventByStatusChangeData( deadobj, st_data, coef ); 
			};
			break;
		}
		
		return func;
	}

	override public float GetHitRangeRate(AttackHitData hit_data)
	{
		// Decides whether the hit belongs to the active skill, then applies the matching
		// status-change rate.
		bool active_skill = m_skill_controller.IsActiveSkillAttackHitData(hit_data);
		return GetHitRangeRate( active_skill );
	}

	override public float GetHitRangeRate( bool active_skill )
	{
		// Starts from the base rate for non-skill hits and then multiplies by status-change slot
		// 17 for active-skill hits or slot 18 for all others.
		float rate = base.GetHitRangeRate( false );
		if( active_skill == true ) {
			// アクティブスキルの攻撃力は、スキルの攻撃半径が変化する
			rate *= m_st_change_rate[ 17 ];
		}
		else {
			// 通常攻撃(非アクティブスキル)の攻撃力
			rate *= m_st_change_rate[ 18 ];
		}
		return rate;
	}
	
	override public float GetHitRangeRate( AttackFlyData fly_data )
	{
		bool active_skill = m_skill_controller.IsActiveSkillFlyData(fly_data);
		return GetHitRangeRate( active_skill );
	}
	
	override public float GetHitRangeRate( AttackData attack_data )
	{
		// The first hit slot whose data exists decides the rate; when there is none, the attack
		// counts as non-active.
		for(int i=0; i<BtlDef.ATTACK_HIT_ONE_MAX;i++) {
			if(attack_data.hit[i] == 0) { continue; }
			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[i] );
			if (hit_data != null) {
				return GetHitRangeRate( hit_data );
			}
		}
		
		return GetHitRangeRate( false );
	}
	
	override protected System.Action<BtlObject, AttackHitData> GetKnockBackEventByStatusChangeData(StatusChangeData st_data, float coef)
	{
		System.Action<BtlObject, AttackHitData> func = null;
		// Knock-back callback: adds val × coef seconds of skill time when the attacker and the
		// hit's action type match.
		switch (st_data.st_type) {
		case STATUS_CHANGE_TYPE.KNOCK_BACK_SKILL_TIME_CHANGE:
			if (this is CharaHero) {
				float val = st_data.val * coef;
				func = (attack_obj, hit_data) => {
					if( IsAttackHitTgt( st_data.attack_tgt_type, attack_obj ) &&
						IsSkillTgtActionAtk( st_data.attack_action_type, hit_data ) ) {
						ChargeActiveSkillTime(val);
					}
				};
			}
			break;
		}
		
		return func;
	}

	override protected bool IsSkillTgtActionAtk(ATTACK_ACTION_TYPE attack_action_type, AttackHitData hit_data)
	{
		// Uses the same ALL / NORMAL / SKILL split as IsDefeatAtk.
		switch( attack_action_type ) {
			case ATTACK_ACTION_TYPE.ALL:
				return true;
			case ATTACK_ACTION_TYPE.NORMAL:
				return ( m_skill_controller.IsActiveSkillAttackHitData( hit_data ) == false ) ? true : false;
			case ATTACK_ACTION_TYPE.SKILL:
				return m_skill_controller.IsActiveSkillAttackHitData( hit_data );
			default:
				BtlFunc.DEBUG_LOG( "スキルにATTACK_ACTION_TYPEの指定がありません.");
				BtlFunc.DEBUG_BREAK();
				break;
		}
		return false;
	}

	/// <summary>
	/// 飛翔体攻撃のときの Z軸回転を計算する
	/// </summary>
	override public float CalcFlyAttackSkillRotZ(int eff_play_id)
	{
		float rot_z = 0.0f;

		// Uses the last skill target, which stays set after m_tgt_object_skill is cleared. It
		// returns 0 when there is none or when CheckFlyRotXRange rejects the height and distance
		// pair.
		if( m_tgt_object_skill_last != null ) {
			Vector3 tgt_pos = m_tgt_object_skill_last.GetPosition();
			Vector3 own_pos = GetPosition();
			Vector3 vec     = tgt_pos - own_pos;
			float diffY     = vec.y;
			float diffXZ    = vec.magnitude;
		
			// 計算できない場合は 0.0 を返す
			if( BtlFunc.CheckFlyRotXRange( diffXZ, diffY ) == true ) {
				// マイナスにするのは、元々は計算がこの方式だったため
				rot_z = - BtlFunc.CalcTargetRotX( tgt_pos, own_pos );
			}
		}
		return rot_z;
	}
	
	public void InOcean()
	{
		// The underwater effect plays only on entry from outside, not on every call while already
		// in the water.
		if( is_out_ocean ) {
			PlayUnderWaterEffect(true);
		}
		is_out_ocean = false;
	}
	
	public void OutOcean()
	{
		is_out_ocean = true;
		
		// Leaving the water stops the status change effects.
		StopStatusChangeEffect(true);
	}
	
	public override void NotifyAttackedSkill( BtlObject skill_owner )
	{
		// A hero's own skill is ignored. Another hero's skill becomes an ally trigger when both
		// share pl_idx and an enemy trigger otherwise, and ExecActionOneCycle clears it at the end
		// of the cycle.
		if ( skill_owner == this ) { return; }
		
		SKILL_AI_TRIGGER_TYPE trigger = ( skill_owner.m_pl_idx == m_pl_idx ) ? ( 
			SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_MIKATA
			) : ( 
			SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_TEKI
		);
		m_skill_ai.AddSkillAiTrigger( trigger );
	}

	public override void ChangeMaterial(bool is_normal)
	{
		// Delegates to the material switcher that Load attached to the model.
		m_mat_switcher.SetMaterial(m_model_base.m_mdl.transform, is_normal);
	}

	public override void Resurrection()
	{
		// Shows the same job or rarity effect that Setup chose.
		base.Resurrection();
		if(m_user_hero_data.job_level > 0) {
			SetJobEffect();
		}
		else {
			SetHighRarity();
		}

		// AIをリセットしたHEROのみリセット実行
		if (BtlFunc.IsPlayer(m_pl_idx) == true || m_is_resurrection_setup_ai == false) {
			// Player heroes always reset to the battle's auto mode; enemies do so only when
			// m_is_resurrection_setup_ai is false.
			SetAutoMode(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.ON);
		}
	}

	/// <summary>
	/// スキルがリクエストされているか
	/// </summary>
	/// <returns>The skill requested.</returns>
	public override bool IsSkillRequested()
	{
		// Reports the controller's request flag directly.
		return m_skill_controller.m_skill_req;
	}
	#endregion
}
