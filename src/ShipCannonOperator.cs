/*
 * Runs a ship's cannon group. Load binds the owner, the cannon array and the master and level
 * tables. Init needs that data and resets each cannon, the shot count, the reload and the first
 * attack delay. Each frame Exec counts the reload down and drives every cannon, while ExecAuto
 * searches for a target and fires once ammo, the attack delay and the reload all allow it.
 * FireCannons charges one shot and a full reload per volley, then starts the Fire coroutine, which
 * shoots the cannons in turn and repeats the sweep when a cannoneer hero is aboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------
// @brief 砲台オペレーター
//----------------------------------------------------------
public class ShipCannonOperator : MonoBehaviour
{
	//------------------------------------------------------
	/* member
	//------------------------------------------------------*/
	private const float FIRE_INTERVAL_SEC = 0.12f;

	public bool				m_auto_firing;		// 自動砲撃中か.
	/// <summary>
	/// Counts volleys, not single cannon shots: FireCannons takes one per call whatever the cannon
	/// count, and RecoverShot adds back.
	/// </summary>
	private int				m_shot_ramain;		// 残りの砲撃数.

	/// <summary>
	/// Seconds until the next volley may fire, with zero meaning loaded; Exec counts it down and
	/// FireCannons sets it back to m_reload_time_max.
	/// </summary>
	private float			m_reload_time_remain;// リロード中の時間.
	private float			m_reload_time_max;	// リロード時間.

	private ShipBase		m_owner;			// 船本体.
	private ShipCannon[]	m_cannons;			// 実体砲台.
	private ClShipCannonData	m_cl_cannon_data;	// 砲台マスタ.
	private SvShipCannonLevelData	m_sv_cannon_level_data;		// 砲台データ.

	private float			m_reload_time;		// リロード.
	/// <summary>
	/// Seconds before auto fire may search again; ExecAutoCannon counts it down and resets it from
	/// GetAttackTime once a target is found.
	/// </summary>
	private float			m_attack_timer;		// アタックタイマー.

	/// <summary>
	/// Reused search object; GetTargetGetData rewrites its fields before every automatic search, so
	/// it holds the settings of the latest one.
	/// </summary>
	public TargetGetData	m_last_tgt_get_data;	// 最後に検索したターゲット情報

	//------------------------------------------------------
	public ShipCannon[] Cannons
	{
		get {
			return m_cannons;
		}
	}
	public int CannonID
	{
		get {
			return m_cannons[0].CannonID;	// 各砲台IDは制限しているのでむしろ参照が正しい.
		}
	}
	public float ReloadTimeRemain
	{
		get { return m_reload_time_remain; }
	}
	public float ReloadTimeRatio
	{
		// Runs from 1 right after a volley down to 0 when loaded; ExecAutoCannon treats any value
		// above 0 as still reloading.
		get { return (m_reload_time_remain / m_reload_time_max); }
	}
	public int ShotRemain {
		get { return m_shot_ramain; }
	}
	public int AmmoInit {
		get { return m_sv_cannon_level_data.ammo_init; }
	}

	//------------------------------------------------------
	/*!
		@brief 砲台情報読み込み.
	*/
	//------------------------------------------------------
	public void Load(ShipBase owner, ShipCannon[] cannons, int cannon_id, int level)
	{
		// Load must come before Init, which reads the cannons and level data stored here.
		m_owner = owner;
		m_cannons = cannons;

		// リピートするだけのので読みっぱなしでおk
		m_cl_cannon_data		= DataTableManager.GetData<ClShipCannonData>( cannon_id );
		// Level data supplies the ammo, reload seconds, attack frames and search ranges used
		// further down.
		m_sv_cannon_level_data	= BaseDataManager.GetSvShipCannonLevelData( cannon_id, level );

		// 最後の検索データを作成.
		m_last_tgt_get_data = new TargetGetData();
	}

	//------------------------------------------------------
	/*!
		@brief 初期化.
	*/
	//------------------------------------------------------
	public void Init()
	{
		foreach(ShipCannon cannon in m_cannons) {
			if(cannon != null) {
				cannon.Init();
			}
		}
		m_shot_ramain = m_sv_cannon_level_data.ammo_init;

        // チェーンバトルで再出撃時、弾数の引き継ぎ.
        if (BtlMain.GetBtlMain().IsChainBattle() && !BtlMain.GetBtlMain().IsGvGChainBattle() && GameWork.s_btl_start_data.chain_mother_bullet != -1)
        {
            m_shot_ramain = GameWork.s_btl_start_data.chain_mother_bullet;
            // Reset to -1 so the carried count is used only by the first Init that sees it.
            GameWork.s_btl_start_data.chain_mother_bullet = -1;
        }
        
		m_reload_time_remain = 0.0f;
		m_reload_time_max = m_sv_cannon_level_data.reload_sec;

		// ExecAutoCannon fires nothing until these 5 seconds of frame time have been counted down.
		m_attack_timer = 5.0f;		// 開始時は少し余裕を入れておく

		// チュートリアルの準備フェーズは敵艦に弾を撃たせない記事
		if( TutorialManager.IsIntroDone == false )
		{
			// An enemy ship in quest 101 before the intro is done starts with no shots, so
			// ExecAutoCannon stops at its ammo check.
			if(		BtlFunc.IsEnemy( m_owner.m_pl_idx ) == true
				&&	QuestUtil.GetLastQuestId() == 101 )
			{
				m_shot_ramain = 0;
			}
		}
	}

	//------------------------------------------------------
	/*!
		@brief 実行.
	*/
	//------------------------------------------------------
	public void Exec()
	{
		// リロード中.
		if(0.0f < m_reload_time_remain)
		{
			m_reload_time_remain -= BtlFunc.GetFrameTime();
			// With the value itself as the upper bound, the clamp only lifts negatives to zero;
			// e.g. 0.01 left minus a 0.016 frame gives 0, not -0.006.
			m_reload_time_remain = Mathf.Clamp( m_reload_time_remain, 0.0f, m_reload_time_remain );
		}

		// Cannons tick every frame whether reloading or not; null slots are skipped here, in Init
		// and in Fire.
		foreach(ShipCannon cnnn in m_cannons)
		{
			if(cnnn != null)
			{
				cnnn.Exec();
			}
		}
	}

	//------------------------------------------------------
	/*!
		@brief 自動で機能する.
	*/
	//------------------------------------------------------
	public void ExecAuto()
	{
		ExecAutoCannon();
	}

	//------------------------------------------------------
	/*!
		@brief 砲台撃ち.
		@param index 船のインデックス.
		@param tgt_pos 目標位置.
	*/
	//------------------------------------------------------
	public void FireCannons( int index, Vector3 tgt_pos, Ship enemy_ship )
	{
		// StartCoroutine runs Fire up to its first wait, so the first cannon shoots now and the
		// rest follow in later frames; the ammo and reload below are charged once for the whole
		// volley.
		StartCoroutine(Fire(m_cannons, tgt_pos, enemy_ship));

		m_shot_ramain -= 1;
		m_reload_time_remain = m_reload_time_max;
		// Pushes the next auto search back by the attack delay, also when FireCannons is called
		// from outside ExecAutoCannon.
		m_attack_timer = GetAttackTime();
	}

	//------------------------------------------------------
	private IEnumerator Fire( IEnumerable<ShipCannon> cannons, Vector3 tgt_pos, Ship enemy_ship )
	{
		// 目標が艦の場合はオフセット位置を指定して、移動差分を加味する.
		Vector3 offset_pos = Vector3.zero;
		float offset_rot_y = 0.0f;
		if(enemy_ship != null) {
			// The target point is kept as an offset from the enemy ship, together with the ship's
			// Y rotation at fire time, so each cannon can aim at the same spot on that ship.
			offset_pos = tgt_pos - enemy_ship.GetShipPosition();
			offset_rot_y = enemy_ship.GetShipRotY();
		}

		// 砲台を発射.
		foreach(var cn in cannons)
		{
			if(cn != null)
			{
				cn.Shoot( tgt_pos, offset_pos, offset_rot_y, enemy_ship, 0.0f );
				// Each shot is followed by a FIRE_INTERVAL_SEC wait, so the cannons fire one after
				// another in array order.
				yield return new WaitForSeconds(FIRE_INTERVAL_SEC);
			}
		}
		
		// 砲撃手ボーナス判定.
		bool check = CheckMotherShipOnCannoneer();
		if(check)
		{
			// 発射タイミングを変え、重複しないようにする
			int bonus = GetCannonerBonus();
			// Each bonus point repeats a full sweep; e.g. 3 cannons and a bonus of 1 give 6 shots
			// over about 0.72 s, still costing one shot from m_shot_ramain.
			for( int i  = 0; i < bonus; i++)
			{
				// 砲台を発射2.
				foreach(var cn in cannons)
				{
					if(cn != null)
					{
						// Bonus shots pass FIRE_INTERVAL_SEC as the last argument, where the first
						// sweep passes 0.
						cn.Shoot( tgt_pos, offset_pos, offset_rot_y, enemy_ship, FIRE_INTERVAL_SEC );
						yield return new WaitForSeconds(FIRE_INTERVAL_SEC);
					}
				}
			}
		}
	}

	//---------------------------------------------------------
	/*!
	 * @brief	親艦のスキルに砲撃手が存在しているかのチェック.
	 */
	//---------------------------------------------------------
	private bool CheckMotherShipOnCannoneer()
	{
		// Only a Ship carries assigned heroes; any other ShipBase gets no bonus.
		Ship ship = m_owner as Ship;
		if(ship == null)
			return false;

		foreach( CharaHero hero in ship.AssignHeroes.Values )
		{
			// One cannoneer among the assigned heroes is enough, and more do not raise the bonus.
			if(hero.IsCannoneer())
			{
				return true;
			}
		}

		return false;
	}

	//---------------------------------------------------------
	/*!
	 * @brief	砲撃手判定に加算する砲撃数を取得.
	 */
	//---------------------------------------------------------
	private int GetCannonerBonus()
	{
		// Bonus sweeps per volley come from the owner ship's table, not the cannon's; 0 adds none.
		return m_owner.m_cl_ship_data.add_cannon_by_cannoner;
	}	
	
	//------------------------------------------------------
	/*!
		@brief 砲撃数の回復.
	*/
	//------------------------------------------------------
	public void RecoverShot( int add )
	{
		// No upper limit is applied here, so the count can rise above ammo_init.
		m_shot_ramain += add;
	}	

	//------------------------------------------------------
	/*!
		@brief 砲台の親の変更.
	*/
	//------------------------------------------------------
	public void ChangeTransform( Transform[] change_to )
	{
		for( int i = 0 ; i < m_cannons.Length; i++ )
		{
			// Pairs cannon i with transform i and stops at the shorter array; e.g. 3 cannons and 2
			// transforms move only the first two, and the third keeps its parent.
			if( i >= change_to.Length ){ break; }
			m_cannons[i].transform.parent = change_to[ i ];
		}
	}	

	//------------------------------------------------------
	/*!
		@brief 攻撃範囲を表示
	*/
	//------------------------------------------------------
	public void ShowAttackRange()
	{
		// The circle is keyed by the owner's index and drawn with the level data's outer and inner
		// search ranges.
		AttackRangePool.ShowAttackRangeCircle( m_owner.m_index, m_owner.GetShipPosition(), m_sv_cannon_level_data.search_range_out, m_sv_cannon_level_data.search_range_in );
	}

	//------------------------------------------------------
	/*!
		@brief 自動砲撃処理
	*/
	//------------------------------------------------------
	private void ExecAutoCannon()
	{
		// タイマーが回ってない.
		if(BtlMain.GetBtlMain().IsTimerStarted() == false)
		{
			// Gates run in order: battle timer started, ammo left, NPC allowed to auto fire,
			// attack delay over, reload done; failing any of them skips this frame.
			return;
		}

		// 残弾がない.
		if(ShotRemain < 1)
		{
			return;
		}

		// NPCかつ自動迎撃できない.
		bool is_npc_ship	= BtlFunc.IsPlayer( m_owner.m_pl_idx ) == false;
		// Player ships pass this gate; an NPC ship needs def_atk_on other than 0 in its cannon
		// master.
		if(	true == is_npc_ship &&
			m_cl_cannon_data.def_atk_on == 0 )
		{
			return;
		}

		// 攻撃ディレイ処理
		if(m_attack_timer > 0.0f)
		{
			// ディレイ減算.
			m_attack_timer -= BtlFunc.GetFrameTime();
		}
		else
		{
			// リロード中はなにもしない.
			if(this.ReloadTimeRatio > 0.0f)
			{
				// The delay is only counted down on frames where it is still positive, so the
				// search starts the frame after it runs out and then waits here for the reload.
				return;
			}
			

			// ターゲット検索準備.
			int my_pl_idx			= m_owner.m_pl_idx;
			Vector3 my_pos			= m_owner.GetShipPosition();
			BtlPlayer tgt_player	= BtlMain.GetBtlMain().GetOppositeBtlPlayer(my_pl_idx);
			var tgt_get_data		= GetTargetGetData();
			// Overrides the NEAREST that GetTargetGetData sets, so the target is picked at random
			// among the matches.
			tgt_get_data.search_type= SEARCH_TYPE.RANDOM;			// ターゲットをランダムで返す.

			// 敵艦が出てない
			if(tgt_player.m_ship_manager.LiveCount < 1)
			{
				// 全検索に切り替える.
				tgt_get_data.find_type	= OBJ_FIND_TYPE.ALL;
				// With no live enemy ships, the search widens from opposing ships to every object
				// of unit type.
				tgt_get_data.tgt_type	= BTL_TGT_TYPE.UNIT;
			}

			// ターゲット取得
			BtlObject tgt_obj = BtlTargetSearch.GetDistAngleBtlObject( tgt_player.m_index, m_cannons[0],
																		my_pos, tgt_get_data );
			// ターゲット確認.
			if(tgt_obj != null)
			{
				int tgt_pl_idx		= tgt_obj.m_ship_pl_idx;
				int tgt_ship_idx	= tgt_obj.m_ship_idx;
				Vector3 tgt_pos	= tgt_obj.GetPosition();
				Ship tgt_ship		= null;

				// Indices of -1 mark a target that is not a ship; it is fired on without the
				// checks below, and tgt_ship stays null.
				if( tgt_pl_idx > -1 &&
					tgt_ship_idx > -1 )
				{
					// ターゲットが自兄弟艦だった場合
					if(	tgt_pl_idx == m_owner.m_pl_idx &&
						tgt_ship_idx == m_owner.m_index )
					{
						// The search returned the owner itself.
						return;
					}

					// 取得したターゲット艦を保持しておく
					tgt_ship = BtlMain.GetBtlMain().GetShip( tgt_pl_idx, tgt_ship_idx );

					// 移動中の艦.
					if(tgt_ship.IsMove()) {
						// This and the return above leave m_attack_timer at or below zero, so the
						// search simply repeats next frame.
						return;
					}
				}

				// 自動迎撃は撃っていい.
				if(is_npc_ship == true)
				{
					FireCannons( 0, tgt_pos,  tgt_ship );
				}
				else if( BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.OFF )
				{
					// Player auto fire goes through the touch operator and is skipped in replays
					// unless IsGABattle is true; the delay below is reset even when nothing is
					// fired, including with auto mode off.
					if(GameWork.s_btl_start_data.replay == false || BtlMain.GetBtlMain().IsGABattle())
					{
						// プレイヤーの自動迎撃はタッチオペレータを通す.
						BtlUI.Instance.touchOperator.TapFireCannon( tgt_pl_idx, tgt_ship_idx, tgt_pos, tgt_pos );
					}
				}

				// 次の攻撃までのディレイを設定.
				m_attack_timer = GetAttackTime();
			}
		}
	}

	//------------------------------------------------------
	// @brief ターゲット検索用データを取得.
	//------------------------------------------------------
	private TargetGetData GetTargetGetData()
	{
		// ターゲットは接近した近艦ではなくランダムで返して
		// 偏りを減らす. 

		m_last_tgt_get_data.atk_type			= ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type		= BTL_MOVE_TYPE.SHIP_OBJ;
		// ExecAutoCannon overwrites this with RANDOM right after the call.
		m_last_tgt_get_data.search_type			= SEARCH_TYPE.NEAREST;	// 近接固定.

		// Target type comes from the cannon master; ExecAutoCannon may switch it to UNIT.
		m_last_tgt_get_data.tgt_type			= m_cl_cannon_data.def_tgt_type;

		m_last_tgt_get_data.tgt_any				= true;	// こいつはhide持ち艦がいても平気できます.
		m_last_tgt_get_data.find_type			= OBJ_FIND_TYPE.OPPOSITE_SHIP;
		m_last_tgt_get_data.find_color_type     = ColorTypeDef.ALL;
		m_last_tgt_get_data.search_range_out	= m_sv_cannon_level_data.search_range_out;
		m_last_tgt_get_data.search_range_in		= m_sv_cannon_level_data.search_range_in;
		m_last_tgt_get_data.search_h_max		= m_sv_cannon_level_data.search_range_height;
		m_last_tgt_get_data.search_h_min		= m_sv_cannon_level_data.search_range_low;
		m_last_tgt_get_data.deg					= -1.0f;
		m_last_tgt_get_data.my_rot_y			= 0.0f;

		return m_last_tgt_get_data;
	}

	//------------------------------------------------------
	// @brief 攻撃ディレイ時間を取得.
	//------------------------------------------------------
	private float GetAttackTime()
	{
		// attack_frame is a frame count at BtlDef.EXCEL_FRAME_RATE, turned into seconds for
		// m_attack_timer.
		return BtlFunc.ChangeFrame2Sec( m_sv_cannon_level_data.attack_frame, BtlDef.EXCEL_FRAME_RATE );
	}
}
