/*
 * Keeps one hero's skill slots and runs the active skill's cooldown, request and attack choice,
 * along with the passive-skill effects. Load fills parallel slot-indexed arrays in this order: the
 * given skills (slot 0 must be the active one), one trait slot, then the job-change skills. It
 * resolves table data for each slot, validates skill types, and gathers every hit and fly record
 * of the active skill and its alternates. Init then seeds the timers, and Exec ticks them each
 * frame until the skill is ready or is requested automatically. The recursive *One helpers follow
 * sub_skill_id chains, with at most SUB_SKILL_COUNT links after the root.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharaSkillController {

	/// <summary>
	/// Caps the sub_skill_id links followed from one root skill. The counter starts at 0 and the
	/// root is not counted, so the root plus up to 5 sub skills are processed. A sixth link logs a
	/// warning and stops the chain.
	/// </summary>
	public const int SUB_SKILL_COUNT = 5;

	public const int ACTIVE_SKILL_IDX = 0;
	public const int TOKUSEI_SKILL_COUNT = 1;//特性枠
	/// <summary>
	/// Set in Load to the length of the given skill array, so the trait slot comes right after
	/// those skills and the job-change slots follow it. Example: 4 given skills and 2 job-change
	/// ids make 7 slots, with the trait at index 4 and job-change skills at 5 and 6.
	/// </summary>
	public int TOKUSEI_SKILL_IDX;//0番目がアクティブ

	public CharaHero m_owner = null;

	/// <summary>
	/// Remaining interval before the active skill is ready again. It is only counted down once
	/// m_wait_timer has reached zero; m_wait_timer holds the first wait after Init.
	/// </summary>
	public float	m_skill_timer = 0;
	public float	m_wait_timer = 0;
	/// <summary>
	/// Raised by SetSkillReq and cleared by ResetSkill. While it is true, Exec stops ticking timers
	/// and IsRequestMotion reports the skill motion.
	/// </summary>
	public bool		m_skill_req = false;

	/// <summary>
	/// Sprite-list index returned by SetSkillCursor, or -1 when no cursor is shown. Whoever
	/// releases the cursor must put this back to -1, so that ResetSkillCursor is not called twice.
	/// </summary>
	public int		m_skill_cursor_idx;

	public bool		m_skill_ready_ok = false;

	/// <summary>
	/// These four arrays share one length and one slot index. A slot whose skill id is 0 leaves its
	/// entries in the three lookup arrays null.
	/// </summary>
	public ClHeroSkillData[]	m_soldier_skill_data = null;
	public SkillOneData[]		m_skill_one_data = null;

	public AttackData[]			m_skill_attack_data = null;
	/// <summary>
	/// Alternate attack for each slot. GetActiveSkillAttackData returns it in place of the normal
	/// one when m_condition_ok for that slot is true.
	/// </summary>
	public AttackData[]			m_skill_attack_data_cond = null;

	/// <summary>
	/// Written by SetSkillTimer: it gets the draw_off argument once the first wait has elapsed, and
	/// true when both timers are spent. Init and the player cursor path in Exec clear it.
	/// </summary>
	public bool				m_first_wait_draw_off = false;

	/// <summary>
	/// Scratch lists that are cleared and refilled on each random passive roll. A skill can be
	/// added more than once across rolls, but the lists never outlive one call.
	/// </summary>
	public List<int>		m_random_passive_idx = null;
	public List<ClHeroSkillData>		m_random_passive_skill = null;

	/// <summary>
	/// Computed in Init from CheckSkillTarget. When true, Exec never advances the cooldown, so the
	/// active skill never becomes ready through ticking.
	/// </summary>
	public bool				m_active_not_use = false;

	/// <summary>
	/// Per-slot result of CalcSkillCondition. Init resets every entry to false, and only slots
	/// whose skill has a condition attack or a ship weapon index are ever written afterwards.
	/// </summary>
	public bool[]				m_condition_ok = null;

	/// <summary>
	/// Every hit and fly record reachable from the active skill and all of its alternates. These
	/// lists are built once in Load and searched by key id to tell whether a landed hit or a
	/// projectile belongs to the active skill.
	/// </summary>
	public List<AttackHitData>	m_skill_attack_hit_list = null;
	public List<AttackFlyData>	m_skill_attack_fly_list = null;

	/// <summary>
	/// Maps a skill id to the full data bundle for that active skill. ChangeActiveSkill copies an
	/// entry into slot 0, and m_use_active_skill_count records that entry's position in key
	/// enumeration order.
	/// </summary>
	public Dictionary<int , BtlActiveSkillData>		m_active_skill_data_dic = null;
	public int								m_use_active_skill_count = 0;




	//----------------------------------------------------
	//----------------------------------------------------
	//スキルチェック
	//
	public void Load( CharaHero owner , SkillOneData[] skill_one_data , SkillOneData skill_one_data_tokusei , int[] job_change_skill_id ){
		// Load must run before any other member, since every method reads the arrays it allocates.
		// Init is the next call expected.
		m_owner = owner;
		TOKUSEI_SKILL_IDX = skill_one_data.Length;
		// Total slots are the given skills, plus the single trait slot, plus one per job-change
		// id.
		int max_skill_count = skill_one_data.Length + TOKUSEI_SKILL_COUNT + job_change_skill_id.Length;

		m_skill_one_data = new SkillOneData[ max_skill_count ];
		m_soldier_skill_data = new ClHeroSkillData[ m_skill_one_data.Length ];
		m_skill_attack_data = new AttackData[ m_skill_one_data.Length ];
		m_skill_attack_data_cond = new AttackData[ m_skill_one_data.Length ];

		m_random_passive_idx = new List<int>();
		m_random_passive_skill = new List<ClHeroSkillData>();

		m_condition_ok = new bool[ m_skill_one_data.Length ];

		m_skill_attack_hit_list = new List<AttackHitData>();
		m_skill_attack_fly_list = new List<AttackFlyData>();

		m_active_skill_data_dic
			= new Dictionary<int, BtlActiveSkillData>();


		for( int idx = 0 ; idx < max_skill_count ; ++idx ){
			// スキルテーブルから値を持ってくる
			SkillOneData sk_data = null;
			// The slot source is chosen by position: indexes below the trait index come from the
			// given array, the trait index takes the trait argument, and everything after maps to
			// job-change ids.
			if( idx < TOKUSEI_SKILL_IDX ){
				sk_data = skill_one_data[ idx ];
			}
			else if( idx == TOKUSEI_SKILL_IDX ){
				sk_data = skill_one_data_tokusei;
			}
			else{
				// Job-change skills get a synthetic record with no awaken requirement, level 1 and
				// crew 0. CheckSkillRestrictOK therefore only needs the hero to be at least level
				// 1 with a slot count of 0 or more. With the trait at index 4, slot 5 reads
				// job-change element 0.
				sk_data = new SkillOneData();
				sk_data.skill_id = job_change_skill_id[ idx - TOKUSEI_SKILL_IDX - 1 ];
				sk_data.awaken = 0;
				sk_data.level = 1;
				sk_data.crew = 0;
			}

			m_skill_one_data[ idx ] = sk_data;

			// スキルIDから参照して戦闘に必要な値を拾ってくる
			if( m_skill_one_data[ idx ].skill_id != 0 ){

				// A skill id of 0 skips the lookups, leaving the skill, attack and
				// condition-attack entries null; most later methods guard slot 0 against this.
				// Attack ids of 0 likewise leave their attack entries null.
				m_soldier_skill_data[ idx ] 
					= DataTableManager.GetData<ClHeroSkillData>( sk_data.skill_id );

				if( m_soldier_skill_data[ idx ].attack_id != 0 ){
					m_skill_attack_data[ idx ] 
						= DataTableManager.GetData<AttackData>( m_soldier_skill_data[ idx ].attack_id );
				}
				if( m_soldier_skill_data[ idx ].condition_attack != 0 ){
					m_skill_attack_data_cond[ idx ] 
						= DataTableManager.GetData<AttackData>( m_soldier_skill_data[ idx ].condition_attack );
				}
			}

		}

		// Validation has to wait until every slot and its attack data are resolved, because it
		// checks slot 0 for attack data.
		CheckSkill();
		
		// Slot 0 is bundled so that GetChangeActiveSkillData can return every active skill this
		// hero can switch to. Its result replaces the empty dictionary created above.
		BtlActiveSkillData main_skill_data = new BtlActiveSkillData();
		main_skill_data.soldier_skill_data
			= m_soldier_skill_data[ ACTIVE_SKILL_IDX ];

		main_skill_data.skill_one_data
			= m_skill_one_data[ ACTIVE_SKILL_IDX ];

		main_skill_data.skill_attack_data
			= m_skill_attack_data[ ACTIVE_SKILL_IDX ];

		main_skill_data.skill_attack_data_cond
			= m_skill_attack_data_cond[ ACTIVE_SKILL_IDX ];

		this.m_active_skill_data_dic
			= main_skill_data.GetChangeActiveSkillData();



		this.m_use_active_skill_count
			= 0;//先頭インデックスを使う

		// The lists are cleared and then rebuilt from every alternate, so a hit from any
		// switchable active skill is recognised whichever one is current.
		m_skill_attack_hit_list.Clear();
		foreach( KeyValuePair<int , BtlActiveSkillData> pair in m_active_skill_data_dic ){
			SetActiveSkillData( pair.Value.skill_attack_data );
			if( pair.Value.skill_attack_data_cond != null ){				
				SetActiveSkillData( pair.Value.skill_attack_data_cond );
			}
		}

	}

	/// <summary>
	/// Only reports problems through warnings and debug breaks; it changes no state. Slot 0 must be
	/// ACTIVE or ACTIVE_SELF and must have attack data, and every other non-null slot must not be
	/// an active type.
	/// </summary>
	public void CheckSkill()
	{
		// 所属キャラのスキルの種類をチェック

		for( int cnt = 0 ; cnt < m_soldier_skill_data.Length ; cnt++ ){
			if( m_soldier_skill_data[ cnt ] != null ){
				if( cnt == ACTIVE_SKILL_IDX ){//0番目はアクティブでなければならない
					if( IsActiveSkill( m_soldier_skill_data[ cnt ].skill_type ) == false ){
						BtlFunc.DEBUG_WARNING( "アクティブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ cnt ].skill_id );
						BtlFunc.DEBUG_BREAK();
					}
					if( m_skill_attack_data[ cnt ] == null ){
						BtlFunc.DEBUG_WARNING( "アクティブスキルに攻撃IDがついていない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ cnt ].skill_id );
						BtlFunc.DEBUG_BREAK();
					}
				}
				else{//0番目以下はアクティブじゃなければならない
					if( IsActiveSkill( m_soldier_skill_data[ cnt ].skill_type ) == true ){
						BtlFunc.DEBUG_WARNING( "パッシブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ cnt ].skill_id );
						BtlFunc.DEBUG_BREAK();
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets per-battle skill state after Load. When slot 0 holds a skill, the interval starts at
	/// 0 and the wait starts at the server first_wait_time. Example: a first wait of 10 leaves the
	/// skill not ready, with m_skill_timer raised to one frame's time by SetSkillTimer. A first
	/// wait of 0 makes the skill ready at once.
	/// </summary>
	public void Init(){
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];
			m_skill_timer = 0.0f;
			m_wait_timer = sv_data.first_wait_time;
		}

		m_skill_req = false;

		m_skill_cursor_idx = -1;

		m_skill_ready_ok = false;

		m_first_wait_draw_off = false;

		// Passing true hides the first-wait drawing when the skill starts with no first wait.
		SetSkillTimer( m_skill_timer , m_wait_timer , true );

		// Any result other than OK, such as a ship-type mismatch, locks the active skill for the
		// battle. Exec checks this flag before ticking.
		m_active_not_use = ( CheckSkillTarget() != CHECK_SKILL_TARGET_TYPE.OK );

		// Every condition flag is cleared, but only slot 0 is re-evaluated here. Passive slots are
		// evaluated when they fire.
		for( int cnt = 0 ; cnt < m_condition_ok.Length ; cnt++ ){
			m_condition_ok[ cnt ] = false;
		}
		CalcSkillCondition( CharaSkillController.ACTIVE_SKILL_IDX );
	}

	/// <summary>
	/// Applies new timer values and derives the readiness flags from them. Readiness needs both
	/// timers at zero or below.
	/// </summary>
	public void SetSkillTimer( float skill_timer , float wait_timer , bool draw_off )
	{
		m_skill_timer = skill_timer;
		m_wait_timer = wait_timer;

		if( m_wait_timer <= 0.0f ){
			m_first_wait_draw_off = draw_off;
		}

		if( ( m_wait_timer <= 0.0f )
		&&  ( m_skill_timer <= 0.0f ) ){
			m_skill_ready_ok = true;

			m_first_wait_draw_off = true;
		}
		else{
			m_skill_ready_ok = false;
		}

		// A spent interval is bumped to one frame's time. On the next Exec the interval branch
		// then ticks once, crosses zero and runs the ready and cursor logic again, rather than
		// falling straight through to the auto-request branch.
		if( m_skill_timer <= 0.0f ){
			m_skill_timer = BtlFunc.GetFrameTime( false );
		}
	}

	/// <summary>
	/// Adds time to whichever phase is running: the first wait while it is positive, otherwise the
	/// interval. A negative value shortens it, and the result is clamped to [0, phase length].
	/// Example: interval 30, remaining 5, time -10 gives -5, which clamps to 0, and SetSkillTimer
	/// then marks the skill ready.
	/// </summary>
	public void SetSkillTimerChangeValue( float time )
	{
		float skill_timer = m_skill_timer;
		float wait_timer = m_wait_timer;

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];

			if( wait_timer > 0.0f ){
				wait_timer += time;
				wait_timer = Mathf.Clamp( wait_timer , 0.0f , (float)sv_data.first_wait_time );
			}
			else{
				skill_timer += time;
				skill_timer = Mathf.Clamp( skill_timer , 0.0f , (float)sv_data.interval );
			}

			SetSkillTimer( skill_timer , wait_timer , false );
		}
	}

	/// <summary>
	/// ACTIVE_SELF counts as active here, although Exec only auto-requests the plain ACTIVE type.
	/// </summary>
	public static bool IsActiveSkill( BTL_SKILL_TYPE skill_type )
	{
		if( ( skill_type == BTL_SKILL_TYPE.ACTIVE ) || ( skill_type == BTL_SKILL_TYPE.ACTIVE_SELF ) ){//自身強化
			return true;
		}

		return false;
	}

	/// <summary>
	/// The motion is reset to NONE on every call. A skill motion is reported only while a request
	/// is pending and slot 0 is an active skill with a motion set.
	/// </summary>
	public bool IsRequestMotion( ref BTL_MOTION motion )
	{
		bool req = false;
		motion = BTL_MOTION.NONE;

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null
			&& IsActiveSkill( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type )
			&& ( m_skill_req == true )
			&& ( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion != BTL_MOTION.NONE ) ){//アクティブスキル
			motion = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion;
			req = true;
		}

		return req;
	}

	/// <summary>
	/// Per-frame cooldown step. Nothing happens while a request is pending or while the skill is
	/// locked. The owner's reload rate scales frame time, so a rate of 2 halves both waits.
	/// </summary>
	public void Exec(){
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return;
		}

		if( ( IsActiveSkill( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type ) == true )
			&& ( m_skill_req == false )
			&& ( m_active_not_use == false ) ){//アクティブスキル
			if( m_wait_timer > 0.0f ){//初回Waitタイム
				m_wait_timer -= BtlFunc.GetFrameTime( false ) * m_owner.GetSkillReloadRate();
			}
			else if( m_skill_timer > 0.0f ){//次回Waitタイム
				// When the interval crosses zero, readiness rises once. Player heroes also get a
				// cursor sprite and, outside test mode, an enabled skill button.
				m_skill_timer -= BtlFunc.GetFrameTime( false ) * m_owner.GetSkillReloadRate();
				if( m_skill_timer <= 0.0f ){
					m_skill_ready_ok = true;

					// 敵はスキル使用カーソルを出さない
					if( ( BtlFunc.IsPlayer( m_owner.m_pl_idx ) == true ) ){
						m_skill_cursor_idx = BtlMain.GetBtlMain().m_sprite_manager.SetSkillCursor( m_owner );//スプライトリストのIdxが戻ってくる
						m_first_wait_draw_off = false;
						if(TestDefine.TEST_MODE == false ){
							BtlUI.Instance.shipSelector.SetSkillButton( m_owner.m_my_ship_idx ,  m_owner.m_team_idx , true );//アビリティー使用可のボタンを表示
						}
					}
			
				}
			}
			else if( (m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type == BTL_SKILL_TYPE.ACTIVE) && CheckTargetSkill( m_owner.m_tgt_object ) == true ){//アクティブでターゲット居る
				// This branch is reached only when both timers are spent, so it fires on the frame
				// after readiness. It needs a plain ACTIVE skill and a target that passes
				// CheckTargetSkill.
				SetSkillReq();
			}
		}
	}

	/// <summary>
	/// Once the skill is ready, this keeps the player's button effect in step with
	/// IsSkillConditionOK. It only calls the UI when the state differs, so calling it every frame
	/// is cheap.
	/// </summary>
	public void CheckAndSetSkillButton()
	{
		if( m_skill_ready_ok ){
			if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) ){
				bool condition_ok = m_owner.IsSkillConditionOK();
				if( condition_ok != BtlUI.Instance.shipSelector.IsSkillButtonActive( m_owner.m_my_ship_idx , m_owner.m_team_idx ) ){
					BtlUI.Instance.shipSelector.SetSkillButtonEff( m_owner.m_my_ship_idx , m_owner.m_team_idx , condition_ok );
				}
			}
		}
	}

	/// <summary>
	/// Releases the cursor sprite if one is shown and marks the index as free.
	/// </summary>
	public void DisableSkillCursor()
	{
		if( m_skill_cursor_idx != -1 ){
			BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
			m_skill_cursor_idx = -1;
		}
	}


	public bool IsSkillReady()
	{
		return m_skill_ready_ok;
	}

	/// <summary>
	/// Starts a skill use. The interval restarts at full length, the request is raised, readiness
	/// is cleared, any cursor is released, and the targets are told they are being hit. An explicit
	/// target is used only in selectable-icon mode; otherwise every last skill target gets the
	/// notice. A skill id of 0 in slot 0 makes the call do nothing.
	/// </summary>
	public void SetSkillReq( BtlObject selected_skill_tgt = null ){
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return;
		}

		if( m_skill_one_data[ ACTIVE_SKILL_IDX ].skill_id != 0 ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];
			m_skill_timer = sv_data.interval;
			m_skill_req = true;
			m_skill_ready_ok = false;

			// Clears any queued motion, so the skill motion reported by IsRequestMotion is not
			// overridden.
			m_owner.m_next_motion_id = BTL_MOTION.NONE;
			//----------------------------------------------------
			if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) == false ){
				// For non-player heroes, the condition is evaluated and the weapon attack set is
				// chosen here, at request time.
				CalcSkillCondition( CharaSkillController.ACTIVE_SKILL_IDX );
				int sub_skill_count = 0;
				SetWeaponAttackSetReqOne( skill_data , ref sub_skill_count );	
			}

			//----------------------------------------------------
			if( m_skill_cursor_idx != -1 ){
				BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
				m_skill_cursor_idx = -1;
			}

			//----------------------------------------------------
			if( BtlMain.GetBtlMain().m_skill_manager.IsSelectableIconMode == true
				&& selected_skill_tgt != null )
			{
				m_owner.m_icon_select_skill_tgt = selected_skill_tgt;
				m_owner.m_icon_select_skill_tgt.NotifyAttackedSkill( m_owner );
			}
			else{
				BtlObject[] tgt_object = m_owner.GetLastSkillTargetAll();
				if( tgt_object != null ){
					for( int idx = 0 ; idx < tgt_object.Length ; ++idx ){
						if( tgt_object[ idx ] != null )
						{
							tgt_object[ idx ].NotifyAttackedSkill( m_owner );
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// For each skill in the chain that names a ship skill weapon, the weapon is rotated into
	/// position, and set 1 or set 0 is picked from slot 0's condition result. Sub skills also use
	/// slot 0's flag. Weapons with their own condition_type are left alone.
	/// </summary>
	public void SetWeaponAttackSetReqOne( ClHeroSkillData skill_data , ref int sub_skill_count){
		if( skill_data.ship_skill_attack_idx != -1 ){
			Ship	ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx , m_owner.m_my_ship_idx );
			ShipObjectWeaponSkill	skill_weapon = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( skill_weapon != null ){
				skill_weapon.SetRotationBeforeSkill();

				if( skill_weapon.m_wepn_data.condition_type == WEAPON_CONDITION_TYPE.NONE ){
					if( m_condition_ok[ ACTIVE_SKILL_IDX ] == true ){//条件が OK
						skill_weapon.SetWeaponAttackSet( 1 );
					}
					else{//通常
						skill_weapon.SetWeaponAttackSet( 0 );
					}
				}
			}
		}

		if( skill_data.sub_skill_id != 0 ){
			if( sub_skill_count < SUB_SKILL_COUNT ){
				sub_skill_count++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetWeaponAttackSetReqOne( sub_skill_data , ref sub_skill_count );
			}
			else{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}
	public bool IsActiveSkillMotion( BTL_MOTION motion_id )
	{
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return false;
		}

		if( motion_id == m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// True only while a request is pending and the given motion is the active skill's motion. This
	/// lets the caller know the finished motion belonged to the skill.
	/// </summary>
	public bool IsResetSkill( BTL_MOTION motion_id )
	{
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return false;
		}

		if( m_skill_req == true )
		{
			return IsActiveSkillMotion( motion_id );
		}

		return false;
	}

	//スキルリセット
	public void ResetSkill(){
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return;
		}
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];
		m_skill_req = false;
		m_skill_timer = sv_data.interval;
	}

	/// <summary>
	/// need_target equal to 1 requires a non-null target; any other value passes. The result is
	/// false only when slot 0 is empty or a required target is missing.
	/// </summary>
	public bool CheckTargetSkill( BtlObject tgt_obj )
	{
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null ){
			return false;
		}
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].need_target == 1 ){
			if( tgt_obj != null ){
				return true;
			}
		}
		else{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the passive effects of every non-active slot whose awaken, level and crew
	/// restrictions are met. Each root starts its own sub-skill count at 0.
	/// </summary>
	public void SetPassiveSkillAll(){
		for( int idx = 0 ; idx < m_soldier_skill_data.Length ; idx++ ){
			if( m_soldier_skill_data[ idx ] != null	//使用中のパッシブスキル
				&& (idx != ACTIVE_SKILL_IDX ) //アクティブではないスキル
				&& CheckSkillRestrictOK( idx ) ){

				int sub_skill_count = 0;
				SetPassiveSkillOne( m_soldier_skill_data[ idx ] , ref sub_skill_count  );
			}
		}
	}
	/// <summary>
	/// Handles each passive entry of one skill, then recurses into its sub skill. Entries with
	/// neither a passive type nor a status change are skipped.
	/// </summary>
	private void SetPassiveSkillOne( ClHeroSkillData skill_data
	, ref int sub_skill_count )
	{//サブスキルが自身へのパッシブ効果を持つ事は出来ない
		for( int cnt = 0 ; cnt < skill_data.passive_data.Length ; cnt++ ){
			SkillPassiveOneData	pass_one = skill_data.passive_data[ cnt ];
			if( pass_one == null	//パッシブスキルなし
			||	(	pass_one.passive_type == PASSIVE_TYPE.NONE//パッシブスキルなし
				&&  pass_one.passive_status_change == 0 ) //状態変化なし
			){
				continue;
			}

			// Entries are classified by the text of the enum name. Names containing DEFEAT are
			// only registered as on-defeat effects and are never applied directly.
			string type_string = BtlFunc.GetPassiveTypeString( pass_one.passive_type );

			//死亡時に効果を起こすパッシブ
			if( type_string.Contains("DEFEAT") ){
				m_owner.SetPassiveEffectWhenDefeat( pass_one );
			}
			else{

				// Attack-hit passives are registered, and they still fall through to the normal
				// application below.
				if( BtlFunc.IsAttackHitPassive( pass_one.passive_type ) ){
					//敵を敗北した時に何かの効果を起こすパッシブ
					m_owner.SetPassiveEffectWhenKnockBack( pass_one );
				}

				// When the ship requirement fails, no target receives this entry. The defeat and
				// attack-hit registrations above are unaffected.
				if( CheckSkillShipTypeCondition( skill_data ) ){

					BtlObject[] tgt_objects = BtlTargetSearch.SearchPassiveSkillBtlObject( pass_one.passive_tgt , m_owner );//条件で検索

					for( int cnt_ch = 0 ; cnt_ch < tgt_objects.Length ; cnt_ch++ ){
						if( tgt_objects[ cnt_ch ] == null ){
							continue;
						}

						if( pass_one.passive_type != PASSIVE_TYPE.NONE ){

							float  rate = pass_one.passive_value;
							// The rate is passed by reference, so the UI number and the status
							// text show the value the target actually applied.
							tgt_objects[ cnt_ch ].SetPassiveEffect( pass_one.passive_type , ref rate , pass_one.passive_status_change );

							if( TestDefine.TEST_MODE == false ){
								BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set( tgt_objects[ cnt_ch ] , pass_one.passive_type ,
																							  rate);
								BtlUI.Instance.defeatInfo.RequestStatusChangeText( tgt_objects[ cnt_ch ] , pass_one.passive_type , rate , 1.0f );
							}

							//スタックはここで consumeを使いたくてForで回すから
							//スタックだったらST_CHANGEは無効
							if( pass_one.passive_type == PASSIVE_TYPE.STACK ){
								// A STACK entry skips the status change on this target and moves
								// to the next one.
								continue;
							}
						}

						// A status change is applied even when the passive type is NONE; that was
						// the second half of the skip test.
						if( pass_one.passive_status_change != 0 ){
							string skill_name = null;
							// The name stays null when the server list has no entry for this
							// skill.
							if(BaseDataManager.GetBaseData().heroSkillList.ContainsKey(skill_data.key.id)){
								skill_name = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ].name;
							}
							tgt_objects[ cnt_ch ].SetStatusChange( pass_one.passive_status_change , m_owner , skill_name  );

						}

					}
				}

			}
		}

		if( skill_data.sub_skill_id != 0 ){
			if( sub_skill_count < SUB_SKILL_COUNT ){
				sub_skill_count++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetPassiveSkillOne( sub_skill_data , ref sub_skill_count );
			}
			else{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	/// <summary>
	/// True while either phase has time left.
	/// </summary>
	public bool IsSkillReloading()
	{
		if( ( m_skill_timer > 0.0f ) || ( m_wait_timer > 0.0f ) ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fraction of the current phase already elapsed. Example: interval 20 with 5 left gives 1 -
	/// 5/20 = 0.75. A zero-length phase or an empty slot 0 gives 0.
	/// </summary>
	public float GetReloadAmount()
	{
		float max = 0.0f;
		float result = 0.0f;

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];

			if( m_wait_timer > 0.0f ){
				max = (float)sv_data.first_wait_time;
				if( max > 0.0f ){
					result = 1.0f - ( m_wait_timer / max );
				}
			}
			else{
				max = (float)sv_data.interval;
				if( max > 0.0f ){
					result = 1.0f - ( m_skill_timer / max );
				}
			}
		}

		return result;
	}
	/// <summary>
	/// Length of the phase running now: the first wait while it has time left, otherwise the
	/// interval. An empty slot 0 gives 0.
	/// </summary>
	public float GetReloadMaxTime(  )
	{
		float max = 0.0f;

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];

			if( m_wait_timer > 0.0f ){
				max = (float)sv_data.first_wait_time;
			}
			else{
				max = (float)sv_data.interval;
			}
		}

		return max;

	}

	/// <summary>
	/// Like GetReloadMaxTime, but is_active_skill forces the interval. A use is about to start the
	/// interval, whatever phase is running now.
	/// </summary>
	public float GetReloadMaxTimeNext( bool is_active_skill  )
	{
		float max = 0.0f;

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
			SvHeroSkillData sv_data = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ];

			if(is_active_skill || m_wait_timer <= 0.0f){
				max = (float)sv_data.interval;
			}else{
				max = (float)sv_data.first_wait_time;
			}
		}

		return max;

	}

	/// <summary>
	/// Only skills that name a ship skill weapon index trigger a ship attack. An empty slot 0 or an
	/// index of -1 makes this a no-op.
	/// </summary>
	public void SetShipSkillAttack(){
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		if( skill_data == null ){
			return;
		}
		if( skill_data.ship_skill_attack_idx == -1 ){
			return;
		}

		int sub_skill_count = 0;
		SetShipSkillAttackOne( skill_data , ref sub_skill_count );
	}
	public void SetShipSkillAttackOne( ClHeroSkillData skill_data , ref int sub_skill_count){

		// A dead ship is skipped, but the sub-skill chain is still walked.
		if( m_owner.CheckShipDead( m_owner.m_pl_idx , m_owner.m_my_ship_idx ) == false ){
			Ship	ship = m_owner.GetBtlPlayer(m_owner.m_pl_idx).m_ship[ m_owner.m_my_ship_idx ];
			ship.SetSkillAttack( m_owner , skill_data.ship_skill_attack_idx , m_owner.IsNoTimeStop() );

			if( m_owner.IsNoTimeStop() == true ){
				BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
			}
		}

		if( skill_data.sub_skill_id != 0 ){
			if( sub_skill_count < SUB_SKILL_COUNT ){
				sub_skill_count++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetShipSkillAttackOne( sub_skill_data , ref sub_skill_count );
			}
			else{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	//--------------
	public int CalcPassiveSkillNormalAttackIDIdx()
	{
		int idx = -1;

		m_random_passive_idx.Clear();

		for( int cnt = 0 ; cnt < m_soldier_skill_data.Length ; cnt++ ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ cnt ];
			if( ( skill_data != null )
				&& CheckSkillRestrictOK( cnt )
				&& ( skill_data.psv_atk_id != 0 ) ){
			
				AttackData attack_data = DataTableManager.GetData<AttackData>( skill_data.psv_atk_id );
				if( CheckSkillShipTypeCondition( skill_data )
					&& CheckSkillTargetOK( attack_data , m_owner , m_owner.m_tgt_object ) ){

					// The roll modulo 100 is compared with the probability times the owner's rate.
					// Example: probability 30 with rate 1.5 gives a threshold of 45, so a roll of
					// 44 passes and 45 fails.
					int rand_100 = BtlFunc.BTL_RAND_I( -1 , -1 ) % 100;
					float rand_prob = skill_data.psv_atk_prob * m_owner.GetPassiveSkillProbRate();

					if( rand_100 < rand_prob ){
						//かぶり有り
						m_random_passive_idx.Add( cnt );
					}
				}

			}
		}

		if( m_random_passive_idx.Count > 0 ){
			int random = BtlFunc.BTL_RAND_I( -1 , -1 ) % m_random_passive_idx.Count;
			idx = m_random_passive_idx[ random ];
		}

		return idx;
	}

	/// <summary>
	/// Chooses at most one passive ship-weapon skill in the same roll-then-pick way. It appends the
	/// weapon indexes of that skill and its sub chain to the caller's list, shows the skill name,
	/// and sets the weapon's attack set from that slot's condition. With no ship, the call returns
	/// after clearing the scratch list.
	/// </summary>
	public void CalcPassiveSkillCannoneerShotIdx( List<int> passive_shot_idx ){

		m_random_passive_skill.Clear();

		Ship ship = m_owner.GetMyShip();
		if( ship == null ){
			return;
		}
		BtlObject body = ship.GetBasicFacility();
		ShipObject ship_obj = body as ShipObject;

		for( int idx = 0 ; idx < m_soldier_skill_data.Length ; idx++ ){
			ClHeroSkillData skill_data = m_soldier_skill_data[ idx ];
			if( skill_data == null ){
				continue;
			}
			if( CheckSkillRestrictOK( idx ) == false ){
				continue;
			}
			if( skill_data.psv_ship_weapon_idx == -1 ){
				continue;
			}
			// The skill's index selects an entry in the ship object's passive weapon table, and an
			// id of 0 means the ship has no weapon there.
			int shop_skill_wepn_id = ship_obj.m_cl_ship_obj_data.psv_skill_weapon_id[ skill_data.psv_ship_weapon_idx ];
			if( shop_skill_wepn_id == 0 ){
				continue;
			}
			ShipObjectWeaponData wepn_data = DataTableManager.GetData<ShipObjectWeaponData>( shop_skill_wepn_id );
			if( wepn_data == null ){
				continue;
			}


			AttackData attack_data = DataTableManager.GetData<AttackData>( wepn_data.attack );
			BtlObject my_ship_tgt_object = m_owner.GetMyShipTargetObject();

			if( CheckSkillShipTypeCondition( skill_data )
			&& CheckSkillTargetOK( attack_data , m_owner , my_ship_tgt_object ) ){
				int rand_100 = BtlFunc.BTL_RAND_I( -1 , -1 ) % 100;
				float rand_prob = skill_data.psv_ship_weapon_prob * m_owner.GetPassiveSkillProbRate();

				if( rand_100 < rand_prob ){
					//かぶり有り
					m_random_passive_skill.Add( skill_data );
				}
			}
		}

		if( m_random_passive_skill.Count > 0 ){
			int random = BtlFunc.BTL_RAND_I( -1 , -1 ) % m_random_passive_skill.Count;

			int sub_skill_count = 0;
			SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx , m_random_passive_skill[ random ] , ref sub_skill_count );


			ClHeroSkillData skill_data = m_random_passive_skill[ random ];
			string heroSkillName = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ].name; 
			BtlUI.Instance.defeatInfo.SetPassiveSkillText( m_owner.m_pl_idx , m_owner.m_name , heroSkillName );


			// The chosen slot is found again by matching key id, taking the first match, so that
			// its condition flag can be evaluated and read.
			int skill_idx = -1;
			for( int cnt = 0 ; cnt < m_soldier_skill_data.Length ; cnt++ ){
				if( m_soldier_skill_data[ cnt ] == null ){
					continue;
				}
				if( m_soldier_skill_data[ cnt ].key.id == skill_data.key.id ){
					skill_idx = cnt;
					break;
				}
			}
			CalcSkillCondition( skill_idx );
			ShipObjectWeaponSkillPsv	skill_weapon = ship_obj.GetShipObjectWeaponSkillPsv( skill_data.psv_ship_weapon_idx );
			if( skill_weapon != null ){
				if( skill_weapon.m_wepn_data.condition_type == WEAPON_CONDITION_TYPE.NONE ){
					if( m_condition_ok[ skill_idx ] == true ){//条件が OK
						skill_weapon.SetWeaponAttackSet( 1 );
					}
					else{//通常
						skill_weapon.SetWeaponAttackSet( 0 );
					}
				}
			}
		}
	}
	/// <summary>
	/// Appends the weapon index of each skill in the chain, root first. It stops at a null skill or
	/// when the chain limit is hit.
	/// </summary>
	private void SetPassiveSkillCannoneerShotIdxSub( List<int> passive_shot_idx , ClHeroSkillData skill_data
		, ref int sub_skill_count)
	{
		if( skill_data == null ){
			return;
		}

		passive_shot_idx.Add( skill_data.psv_ship_weapon_idx );

		if( skill_data.sub_skill_id != 0 ){
			if( sub_skill_count < SUB_SKILL_COUNT ){
				sub_skill_count++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx , sub_skill_data , ref sub_skill_count );
			}
			else{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	/// <summary>
	/// True when any non-zero hit entry of the attack would accept the target. Each check writes
	/// the shared static search parameter before testing, so the value from the previous check is
	/// never reused.
	/// </summary>
	public static bool CheckSkillTargetOK( AttackData attack_data , CharaHero owner , BtlObject tgt_object )
	{
		if( attack_data == null ){
			return false;
		}
		if( tgt_object == null ){
			return false;
		}

		bool ok = false;
		for( int hit_cnt = 0 ; hit_cnt < BtlDef.ATTACK_HIT_ONE_MAX ; hit_cnt++ ){
			if( attack_data.hit[ hit_cnt ] == 0 ){
				continue;
			}

			AttackHitData my_ship_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ hit_cnt ] );
			BtlTargetSearch.CalcSearchParam( ref BtlTargetSearch.s_work_search_param
				, BtlFunc.GetHitTgtString( my_ship_hit_data.hit_target )
				, attack_data.fly_hit
				, BtlObject.IsFlyAttack( attack_data )
				, my_ship_hit_data.hit_param_1
				, my_ship_hit_data.hit_param_2
				, BtlFunc.IsTargetLiveState( my_ship_hit_data ) );
			
			if( BtlTargetSearch.IsTarget( BtlTargetSearch.s_work_search_param , owner , tgt_object ) ){
				ok = true;
				break;
			}
		}
		return ok;
	}

	/// <summary>
	/// A slot is usable only when all three gates pass: awaken, level and crew. Example: a skill
	/// needing level 20 on a level 15 hero fails. A negative index, such as the not-found -1, gives
	/// false.
	/// </summary>
	public bool CheckSkillRestrictOK( int idx ){
		if( idx < 0 ){
			return false;
		}

		if( (m_skill_one_data[ idx ].awaken == 1)	
		&& ( m_owner.m_awaken == false ) ){
			return false;
		}
		if( m_owner.m_unit_data.lv < m_skill_one_data[ idx ].level ){
			 return false;
		}

		if( m_owner.m_unit_data.user_hero_data.slot_num < m_skill_one_data[ idx ].crew ){
			return false;
		}

		return true;
	}

	/// <summary>
	/// True when slot 0 exists and names a ship skill weapon. This switches attack lookup to the
	/// ship's weapon.
	/// </summary>
	public bool IsCannoneerActiveSkill()
	{
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		if( skill_data == null ){
			return false;
		}
		if( skill_data.ship_skill_attack_idx == -1 ){
			return false;
		}

		return true;
	}

	//--------------
	public static bool IsRotSkillOK( ClHeroSkillData skill_data , AttackData attack_data )
	{
		if( attack_data == null ){
			return false;
		}
		if( skill_data == null ){
			return false;
		}

		AttackFlyData fly_data;
		bool fly = BtlObject.IsFlyAttack( out fly_data , attack_data );
		if( fly == true ){

			string tgt_type_str = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );
			if( tgt_type_str.Contains("MAX_HP")
				|| tgt_type_str.Contains("MIN_HP")
				|| tgt_type_str.Contains("MAX_DISTANCE")
				|| tgt_type_str.Contains("MIN_DISTANCE") ){
				return false;
			}
		}

		if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD
			|| skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS ){
			return true;
		}
		else if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT ){
			if( attack_data.hit[ 0 ] != 0 ){
				AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ 0 ] );
				float off_pos_all = 0.0f;
				off_pos_all += BtlFunc.BtlAbsF( hit_data.off_x );
				off_pos_all += BtlFunc.BtlAbsF( hit_data.off_z );

				if( off_pos_all > 0.0f ){//中心にひっついていない
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// True for fly attacks whose target-type name contains ALL or RANDOM. Non-fly and null attacks
	/// give false.
	/// </summary>
	public static bool IsRotFlyObjectTarget( AttackData attack_data )
	{
		if( attack_data == null ){
			return false;
		}

		AttackFlyData fly_data;
		bool fly = BtlObject.IsFlyAttack( out fly_data , attack_data );
		if( fly == true ){

			string tgt_type_str = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );
			if( tgt_type_str.Contains("ALL") ){
				return true;
			}
			if( tgt_type_str.Contains("RANDOM") ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// rot_y is changed only when IsRotSkillOK approves; otherwise the caller's value stays.
	/// </summary>
	public void CalcFlyAttackRotY( ref float rot_y )
	{
		AttackData attack_data = GetActiveSkillAttackData();
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		if( CharaSkillController.IsRotSkillOK( skill_data , attack_data ) == true ){
			rot_y = m_owner.GetRotY();
		}
	}


	public enum CHECK_SKILL_TARGET_TYPE{
		OK = 0,
		NO_TARGET,
		NO_SHIP_OBJ,
		NO_SHIP_TYPE,
	};

	/// <summary>
	/// Checks run in order: an empty skill, then the ship requirement, then, for ship-weapon skills
	/// only, the ship body and whether the weapon slot exists. A skill with no ship weapon is OK
	/// once the ship requirement holds.
	/// </summary>
	public CHECK_SKILL_TARGET_TYPE CheckSkillTarget(){
		ClHeroSkillData skill_data = m_owner.m_skill_controller.GetActiveSkill();
		if( skill_data == null ){
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}
		if( CheckSkillShipTypeCondition( skill_data ) == false ){
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_TYPE;
		}
		if( m_owner.m_skill_controller.IsCannoneerActiveSkill() == false ){
			return CHECK_SKILL_TARGET_TYPE.OK;
		}
		Ship ship = m_owner.GetMyShip();
		BtlObject body = ship.GetBasicFacility();
		ShipObject ship_obj = body as ShipObject;
		if( ship_obj == null ){
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}

      if (!ship_obj.CheckWeaponSkill (skill_data.ship_skill_attack_idx)) {
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}

		return CHECK_SKILL_TARGET_TYPE.OK;
	}


	public ClHeroSkillData GetActiveSkill(){
		return m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
	}

	/// <summary>
	/// The key id of the current attack, or -1 when there is none.
	/// </summary>
	public int GetActiveSkillAttackID()
	{
		AttackData attack_data = GetActiveSkillAttackData();
		if( attack_data != null ){
			return attack_data.key.id;
		}
		return -1;
	}
	/// <summary>
	/// Ship-weapon skills get their attack from the ship's weapon. Ship color values 3 and 5 each
	/// exclude one hero color type, which then gets null. Other skills return the condition attack
	/// when slot 0's condition holds, else the normal attack.
	/// </summary>
	public AttackData GetActiveSkillAttackData(){
		if( IsCannoneerActiveSkill() ){
			ClHeroSkillData skill_data = GetActiveSkill();
			if( skill_data == null ){
				return null;
			}

			Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx , m_owner.m_my_ship_idx );
			if( ship.m_sv_ship_data.color == 3 ){
				// スキルの2色エラバナイといけない
				if( m_owner.GetColorType() == ColorTypeDef.WHITE )
				{
					return null;
				}
			}
			else if( ship.m_sv_ship_data.color == 5 ){
				// スキルの2色エラバナイといけない
				if( m_owner.GetColorType() == ColorTypeDef.RED )
				{
					return null;
				}
			}

			ShipObjectWeaponSkill	skill_weapon = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( skill_weapon != null ){
				return skill_weapon.GetWeaponAttackData();
			}

			return null;
		}

		if( m_condition_ok[ ACTIVE_SKILL_IDX ] == true ){
			return m_skill_attack_data_cond[ ACTIVE_SKILL_IDX ];
		}
		return m_skill_attack_data[ ACTIVE_SKILL_IDX ];
	}

	//----------------------------------------------------
	public static int GetSkillAttackID( ClHeroSkillData skill_data , bool active , bool condition_ok ){
		if( condition_ok == true ){
			if( skill_data.condition_attack == 0 ){
				BtlFunc.DEBUG_WARNING( "条件付きスキルなのにATTACK_IDがついていない : SKILL_ID = " + skill_data.key.id );
				BtlFunc.DEBUG_BREAK();
			}
			return skill_data.condition_attack;
		}

		if( active ){
			return skill_data.attack_id;
		}

		//パッシブ
		return skill_data.psv_atk_id;
	}

	/// <summary>
	/// The condition range applies only when the condition holds and a range other than NONE is
	/// set; otherwise the base range is used.
	/// </summary>
	public static SKILL_ATTACK_RANGE_TYPE GetSkillAttackRangeType( ClHeroSkillData skill_data , bool condition_ok )
	{
		if( ( condition_ok == true )
		&&	( skill_data.condition_skill_range_type != SKILL_ATTACK_RANGE_TYPE.NONE ) ){
			return skill_data.condition_skill_range_type;
		}
		return skill_data.skill_range_type;
	}

	/// <summary>
	/// Evaluates all conditions of a slot that are not NONE as an AND, stopping at the first
	/// failure. If every entry is NONE, the result stays false. Slots without a condition attack or
	/// ship weapon index keep their previous flag untouched.
	/// </summary>
	public void CalcSkillCondition( int idx )
	{
		if( m_soldier_skill_data[ idx ] == null ){
			return ;
		}

		if( ( m_soldier_skill_data[ idx ].condition_attack != 0 )
			|| ( m_soldier_skill_data[ idx ].psv_ship_weapon_idx != -1 )	//キャノには使われない
			|| ( m_soldier_skill_data[ idx ].ship_skill_attack_idx != -1 )	//キャノには使われない
		)//パッシブでも使う
		{
			bool  condition_ok = false;
			for( int cntcond = 0 ; cntcond < m_soldier_skill_data[ idx ].condition_types.Length ; ++cntcond ){

				if( m_soldier_skill_data[ idx ].condition_types[ cntcond ] == SKILL_CONDITION.NONE ){
					continue;
				}

				if( CalcSkillConditionOne( m_soldier_skill_data[ idx ].condition_types[ cntcond ] , m_soldier_skill_data[ idx ].condition_vals[ cntcond ] ) ){
					condition_ok = true;
				}
				else{
					condition_ok = false;
					break;//条件AND
				}
			}

			m_condition_ok[ idx ] = condition_ok;
		}
	}

	private bool CalcSkillConditionOne( SKILL_CONDITION condition_type , float condition_val )
	{
		// Dispatch depends on the text of the condition name. Substrings are tested in order and
		// the first match wins, so any name containing HP is handled as an HP check. Names that
		// match nothing fail.
		string skleton_condi_str = BtlFunc.GetSkillConditionString( condition_type );

		if( skleton_condi_str.Contains("HP") ){	//HP条件引用
			return CalcSkillConditionOne_HP( condition_type , condition_val , skleton_condi_str );
		}
		else if( skleton_condi_str.Contains("COUNT") ){	//生き残りの数
			return CalcSkillConditionOne_COUNT( condition_type , condition_val , skleton_condi_str );
		}
		else if( skleton_condi_str.Contains("SHIP_TYPE") ){	//船の属性で変わるレンジの処理
			return CalcSkillConditionOne_SHIP( condition_type , condition_val );
		}
		else if( skleton_condi_str.Contains("JOB_LEVEL") ){
			return CalcSkillConditionOne_JOB_LEVEL( condition_type , condition_val );
		}
		else if( skleton_condi_str.Contains("SHIP_NAME") ){
			return CalcSkillConditionOne_SHIP_NAME( condition_type , condition_val );
		}
		else if( skleton_condi_str.Contains("SHIP_COLOR") ){
			return CalcSkillConditionOne_SHIP_COLOR( condition_type , condition_val );
		}

		return false;
	}

	private bool CalcSkillConditionOne_HP( SKILL_CONDITION condition_type , float condition_val , string skill_condition_str )
	{
		// HP as a percentage of maximum. Example: 300 of 1200 gives 25, which fails a HIGH
		// threshold of 30 and passes a low threshold of 30. Both comparisons are inclusive.
		float hp_rate = ( m_owner.m_param.hp / m_owner.GetMaxHP() )*100.0f;
		if( skill_condition_str.Contains("HIGH") ){
			return hp_rate >= condition_val;
		}

		return hp_rate <= condition_val;
	}

	private bool CalcSkillConditionOne_COUNT( SKILL_CONDITION condition_type , float condition_val , string skill_condition_str )
	{
		// MIKATA picks the hero's own side, and every other name checks the enemy side.
		BtlPlayer check_player = null;	
		if( skill_condition_str.Contains("MIKATA") ){	
			check_player = m_owner.m_my_player;	
		}
		else{				
			check_player = m_owner.m_en_player;	
		}

		if(check_player != null){
			int value = 0;
			// The counted value is the live heroes, the owner's stack count, or, by default, the
			// live ships. STACK still requires the chosen side to exist.
			if( skill_condition_str.Contains("HERO") ){	
				value = check_player.CalcLiveHeroCount();	
			}
			else if( skill_condition_str.Contains("STACK") ){	
				value = m_owner.GetStackCount();	
			}
			else{				
				value = check_player.CalcLiveShipCount();	
			}

			if( skill_condition_str.Contains("HIGH") ){	
				return value >= condition_val;
			}

			return value <= condition_val;
		}
		return false;
	}

	private bool CalcSkillConditionOne_SHIP( SKILL_CONDITION condition_type , float condition_val )
	{
		Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx , m_owner.m_my_ship_idx );//自分の船のタイプ

		return BtlFunc.CalcSkillConditionOne_SHIP( condition_type , condition_val , ship.m_cl_ship_data.ship_type );
	}

	private bool CalcSkillConditionOne_SHIP_NAME( SKILL_CONDITION condition_type , float condition_val )
	{
		Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx , m_owner.m_my_ship_idx );

		return BtlFunc.CalcSkillConditionOne_SHIP_NAME( condition_type , condition_val , ship.m_cl_ship_data.ship_name );
	}

	private bool CalcSkillConditionOne_SHIP_COLOR( SKILL_CONDITION condition_type , float condition_val )
	{
		Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx , m_owner.m_my_ship_idx );

		return BtlFunc.CalcSkillConditionOne_SHIP_COLOR( condition_type , condition_val , ship.m_sv_ship_data.color );//MstShipColorTableをみるのよ
	}

	private bool CalcSkillConditionOne_JOB_LEVEL( SKILL_CONDITION condition_type , float condition_val )
	{
		// Passes when the hero's job level is at least the condition value.
		return m_owner.m_user_hero_data.job_level >= condition_val;
	}

	/// <summary>
	/// Ship requirement of a skill: a ship type, ship name or ship color that must match exactly.
	/// Any other requirement kind passes.
	/// </summary>
	private bool CheckSkillShipTypeCondition( ClHeroSkillData skill_data )
	{
		bool check = true;
		Ship ship = m_owner.GetMyShip();

		if( skill_data.necessary_condition == SKILL_NECESSARY_CONDITION.BTL_SHIP_TYPE ){
			if( ship.m_cl_ship_data.ship_type != (BTL_SHIP_TYPE)skill_data.necessary_val ){
				check = false;
			}
		}
		else if( skill_data.necessary_condition == SKILL_NECESSARY_CONDITION.BTL_SHIP_NAME ){
			if( ship.m_cl_ship_data.ship_name != (BTL_SHIP_NAME)skill_data.necessary_val ){
				check = false;
			}
		}else if( skill_data.necessary_condition == SKILL_NECESSARY_CONDITION.SHIP_COLOR ){
			int ship_color = ship.GetColorType();
			if( ship_color != skill_data.necessary_val ){
				check = false;
			}
		}

		return check;
	}

	/// <summary>
	/// Takes charge_sec off the running phase, but only while reloading. The first wait floors at
	/// 0, while the interval floors at one frame's time. Example: 3 left and a charge of 5 leaves
	/// one frame, so Exec still crosses zero itself and fires the ready logic.
	/// </summary>
	public void ChargeActiveSkillTime( float charge_sec ){

		if( IsSkillReloading() == false ){//クールタイムになっていなければ
			return;
		}

		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null ){
			if( m_wait_timer > 0.0f ){//初回Waitタイム
				m_wait_timer -= charge_sec;
				if( m_wait_timer <= 0.0f ){
					m_wait_timer = 0.0f;
				}
			}
			else if( m_skill_timer > 0.0f ){//次回Waitタイム
				m_skill_timer -= charge_sec;			
				if( m_skill_timer <= 0.0f ){
					m_skill_timer = BtlFunc.GetFrameTime( true );
				}
			}
		}

	}

	/// <summary>
	/// Adds to the shared lists the record of each non-zero hit with its change hit, each fly
	/// record, and the hits of any bomb attack a fly record carries. The lists keep duplicates.
	/// </summary>
	private void SetActiveSkillData( AttackData attack_data )
	{
		if( attack_data == null ){
			return;
		}

		for( int cnt_hit = 0 ; cnt_hit < attack_data.hit.Length ; ++cnt_hit ){
			if( attack_data.hit[ cnt_hit ] == 0 ){
				continue;
			}
			AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ cnt_hit ] );

			m_skill_attack_hit_list.Add( attack_hit_data );

			if( attack_hit_data.change_hit_id != 0 ){
				AttackHitData change_hit_data = DataTableManager.GetData<AttackHitData>( attack_hit_data.change_hit_id );
				m_skill_attack_hit_list.Add( change_hit_data );
			}
		}

		for( int cnt_fly = 0 ; cnt_fly < attack_data.fly.Length ; ++cnt_fly ){

			AttackFlyData attack_fly_data = DataTableManager.GetData<AttackFlyData>( attack_data.fly[ cnt_fly ] );

			m_skill_attack_fly_list.Add( attack_fly_data );

			AttackData top_bom_data = BtlObject.GetFlyBomAttackData( attack_fly_data );
			if( top_bom_data == null ){
				continue;
			}

			for( int cnt_hit = 0 ; cnt_hit < top_bom_data.hit.Length ; ++cnt_hit ){
				if( top_bom_data.hit[ cnt_hit ] == 0 ){
					continue;
				}
				AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>( top_bom_data.hit[ cnt_hit ] );

				m_skill_attack_hit_list.Add( attack_hit_data );

				if( attack_hit_data.change_hit_id != 0 ){
					AttackHitData change_hit_data = DataTableManager.GetData<AttackHitData>( attack_hit_data.change_hit_id );
					m_skill_attack_hit_list.Add( change_hit_data );
				}


				for( int cnt_fly2 = 0 ; cnt_fly2 < attack_data.fly.Length ; ++cnt_fly2 ){
					AttackFlyData attack_fly_data2 = DataTableManager.GetData<AttackFlyData>( attack_data.fly[ cnt_fly2 ] );
					m_skill_attack_fly_list.Add( attack_fly_data2 );
				}
			}
		}
	}

	/// <summary>
	/// Only the first non-zero hit that resolves is checked, and the method returns that hit's
	/// answer. An attack with no such hit gives false.
	/// </summary>
	public bool IsActiveSkillAttackHitData( AttackData attack_data )
	{
		for( int cnt_hit = 0 ; cnt_hit < BtlDef.ATTACK_HIT_ONE_MAX ; ++cnt_hit ){//アタックヒット
			if( attack_data.hit[ cnt_hit ] == 0 )
			{
				continue;
			}

			AttackHitData attack_hit_data
				= DataTableManager.GetData<AttackHitData>( attack_data.hit[ cnt_hit ] );
			if( attack_hit_data == null )
			{
				continue;
			}

			return IsActiveSkillAttackHitData( attack_hit_data );
		}
		return false;//撃ってないよ便
	}

	/// <summary>
	/// A linear search by key id through the records gathered in Load.
	/// </summary>
	public bool IsActiveSkillAttackHitData( AttackHitData hit_data )
	{
		foreach( AttackHitData check_hit in m_skill_attack_hit_list )
		{
			if( hit_data.key.id == check_hit.key.id ){
				return true;
			}
		}
		return false;
	}

	public bool IsActiveSkillFlyData( AttackFlyData fly_data )
	{
		foreach( AttackFlyData check_fly in m_skill_attack_fly_list )
		{
			if( fly_data.key.id == check_fly.key.id ){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Copies the bundle for skill_id into slot 0 of all four arrays. Timers, condition flags and
	/// the hit and fly lists are left as they were. An unknown id changes nothing and returns
	/// false.
	/// </summary>
	public bool ChangeActiveSkill( int skill_id )//0オリジナルスキル
	{
		List<int> keyList = new List<int> (m_active_skill_data_dic.Keys);

		for( int cnt = 0 ; cnt < keyList.Count ; ++cnt ){
			if( keyList[ cnt ] != skill_id ){
				continue;
			}

			BtlActiveSkillData change_data = m_active_skill_data_dic[ skill_id ];


			m_skill_one_data[ ACTIVE_SKILL_IDX ]
				= change_data.skill_one_data;

			m_soldier_skill_data[ ACTIVE_SKILL_IDX ]
				= change_data.soldier_skill_data;

			m_skill_attack_data[ ACTIVE_SKILL_IDX ]
				= change_data.skill_attack_data;

			m_skill_attack_data_cond[ ACTIVE_SKILL_IDX ]
				= change_data.skill_attack_data_cond;

			// Stores the key's position in the dictionary's enumeration order, not the skill id.
			m_use_active_skill_count = cnt;

			return true;
		}

		return false;
	}

	/// <summary>
	/// True when more than one active skill is available to switch between.
	/// </summary>
	public bool IsChangeActiveSkill()
	{
		if( m_active_skill_data_dic.Count > 1 ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Builds, from raw slot data, every skill id that could serve as this hero's active skill. It
	/// collects active-type skills, plus the target ids of active-skill-change status effects found
	/// in passive entries and in the hits of the normal attack. Duplicates are kept, and null or
	/// zero entries are skipped.
	/// </summary>
	public static List<int> GetActiveSkillIDList( SkillOneData[] skill_one_data )
	{
		List<int> skill_id_list = new List<int>();

		for( int cnt = 0 , cnt_max = skill_one_data.Length ; cnt < cnt_max ; ++cnt ){
			SkillOneData one_data = skill_one_data[ cnt ];

			if( one_data == null ){
				continue;
			}

			if( one_data.skill_id == 0 ){
				continue;
			}

			ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>( one_data.skill_id );
			if( skill_data == null ){
				continue;
			}

			if( skill_data.skill_type == BTL_SKILL_TYPE.ACTIVE 
				|| skill_data.skill_type == BTL_SKILL_TYPE.ACTIVE_SELF ){
				skill_id_list.Add( one_data.skill_id );
			}

			for( int cntps = 0 ; cntps < skill_data.passive_data.Length ; ++cntps ){
				int status_id = skill_data.passive_data[ cntps ].passive_status_change;
				StatusChangeData status_data = DataTableManager.GetData<StatusChangeData>( status_id );
				if( status_data == null ){
					continue;
				}
				if( status_data.st_type != STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE ){
					continue;
				}
				if( status_data.val2 == 0 ){
					continue;
				}

				skill_id_list.Add( status_data.val2 );
			}

			AttackData attack_data = DataTableManager.GetData<AttackData>( skill_data.attack_id );
			if( attack_data == null ){
				continue;
			}

			for( int hit_cnt = 0 ; hit_cnt < BtlDef.ATTACK_HIT_ONE_MAX ; ++hit_cnt ){

				if( attack_data == null ){
					continue;
				}

				if( attack_data.hit[ hit_cnt ] == 0 )
				{
					continue;
				}

				AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ hit_cnt ] );
				if( attack_hit_data == null ){
					continue;
				}

				StatusChangeData	st_data = DataTableManager.GetData<StatusChangeData>( attack_hit_data.status_change );
				if( st_data == null ){
					continue;
				}
				if( st_data.st_type != STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE ){
					continue;
				}
				if( st_data.val2 == 0 ){
					continue;
				}

				skill_id_list.Add( st_data.val2 );
			}
		}

		return skill_id_list;
	}

}
