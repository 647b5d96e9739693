/*
 * Turns taps, presses and drags on the battle view into cannon fire orders, character skill
 * requests and skill aim changes, and shows or hides the battle hint labels. The handlers wired in
 * Init (OnClick, OnPress, OnDragMove) do not act on the battle directly. Instead they fill one of
 * five reusable ReplayCommand fields, stamp it with the current frame and pass it to the replay
 * controller. ExecCommand later runs whichever commands are set, in the order cannon, skill,
 * battle start, battle end, and each is emptied with Init afterwards. In replay mode
 * ExecCreateCommand first copies the recorded commands for the current frame into those same
 * fields. The raycast result m_hit is shared by several methods, and FireCannon reads the hit that
 * OnClick has just produced.
 */
using UnityEngine;

public class UIBtlTouchOperator : BtlUIComponent
{
	public UILabel msgNotSpawnPoint;		//「出撃できる幕がありません」
	public UILabel msgHaveNoUnit; 			//「配置できるユニットがありません」
	public UILabel msgHowTo; 				//「戦艦をタップして砲弾を撃とう」
	public UILabel msgTapEnemyShip; 		//「敵東を補足して砲撃を開始せよ」
	public UILabel msgTapCharaSkill; 		//「上執を顔アイコンでえらんで使おう」

	enum MsgType {
		Howto,		//「どこかをタップして＊＊操作フェーズを始めよう」
		NotSpawnPoint,	//「出撃できる幕がありません」
		HaveNoUnit, 	//「配置できるユニットがありません」
		TapEnemyShip,		//「敵東を補足して砲撃を開始せよ」
		TapCharaSkill,		//「上執を顔アイコンでえらんで使おう」
	};

	//キャッシュ
	private Camera m_camera;
	private UICamera m_ui_camera;
	private BtlCamera m_btl_camera;
	private UIShipCommand m_ship_command;
	private UIShipSelector m_ship_selector;
	private BtlCannonTargetManager m_cannon_target;
	/// <summary>
	/// Shared raycast result. OnClick, TryGetScreenToTapArea, PressSkillYajirusi and
	/// DragSkillYajirusi all overwrite it, and FireCannon reads the collider and point left by the
	/// OnClick raycast in the same call.
	/// </summary>
	private RaycastHit m_hit;

	/// <summary>
	/// Static, so the value cached by Start is shared by every instance and is the one OnPress
	/// restores on release.
	/// </summary>
	private static float s_def_click_threshold;
	/// <summary>
	/// Click threshold applied to both touch and mouse while a finger is down; 40 by default and
	/// can be overridden in the inspector.
	/// </summary>
	[SerializeField] private float CLICK_THRESHOLD = 40f;
	/// <summary>
	/// OnClick drops any click that arrives sooner than this many real-time seconds after the press
	/// began.
	/// </summary>
	[SerializeField] private float INVALID_CLICK_SEC = 0.05f; // 誤爆防止の為、ポケットから出して直ぐを弾く。

	/* param for replay controller */
	private ReplayCommand m_command_ship_cannon;
	private ReplayCommand m_command_chara_skill;
	private ReplayCommand m_command_battle_start;
	private ReplayCommand m_command_battle_end;
	private ReplayCommand m_command_chara_skill_ext;

	//画面表示用
	private float m_tap_enemy_ship_draw_timer;


	/// <summary>
	/// スキル矢印表示エフェクト
	/// </summary>
	private SkillAttackRangeStraight	m_skill_yajirusi;

	/// <summary>
	/// サークル範囲表示エフェクト
	/// </summary>
	private SkillAttackRangeCircle		m_skill_circle;

	/// <summary>
	/// 押し始め時刻。
	/// </summary>
	private float	press_start_time;

	//============================================================
	//
	//	初期化
	//
	//============================================================
	void Awake()
	{
		// All five hint labels start hidden; Exec and the tap handlers turn individual ones back
		// on.
		ShowMsg(MsgType.HaveNoUnit, false);
		ShowMsg(MsgType.NotSpawnPoint, false);
		ShowMsg(MsgType.TapEnemyShip, false);
		ShowMsg(MsgType.Howto, false);
		ShowMsg(MsgType.TapCharaSkill, false);

		m_hit = new RaycastHit();

		// Each command object is allocated once and reused: the SetCommand* calls fill it by ref,
		// ExecCommand consumes it, and Init empties it again.
		m_command_ship_cannon = new ReplayCommand();
		m_command_chara_skill = new ReplayCommand();
		m_command_battle_start = new ReplayCommand();
		m_command_battle_end = new ReplayCommand();
		m_command_chara_skill_ext = new ReplayCommand();
	}

	void Start()
	{
		Camera[] cams = Camera.allCameras;
		for(int i=0; i<cams.Length; i++)
		{
			if(cams[i].gameObject.layer == LayersDefine.UI_MAIN)
			{
				m_ui_camera = cams[i].GetComponent<UICamera>();
				// The default threshold is cached once from the first camera on the UI_MAIN layer.
				// OnPress restores it on every release, so Start must run before the first press. If
				// no camera on that layer is found, m_ui_camera stays null and OnPress will throw.
				s_def_click_threshold = m_ui_camera.touchClickThreshold;
				break;
			}
		}
	}

	public override void Init()
	{
		// Caches the battle camera and UI parts, so this must run before any tap. GetTouchPoint
		// returns false while m_camera is null, and the other handlers use the other cached parts.
		m_camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		m_ship_command = BtlUI.Instance.shipCommand;
		m_ship_selector = BtlUI.Instance.shipSelector;
		m_cannon_target = BtlUI.Instance.cannonTargetMng;

		m_btl_camera = m_camera.GetComponent<BtlCamera>();
		//タップイベントの接続
		m_btl_camera.eventClick += OnClick;
		m_btl_camera.eventPress += OnPress;

		FingerGestures.OnDragMove += OnDragMove;

		m_command_ship_cannon.Init();
		m_command_chara_skill.Init();
		m_command_battle_start.Init();
		m_command_battle_end.Init();
		m_command_chara_skill_ext.Init();

		// Time budget for the tap-enemy-ship hint; Exec counts it down only while
		// IsShowTapEnemyShipMsg allows it.
		m_tap_enemy_ship_draw_timer = 5f;

		// Zero means no press yet, so a click before any press is measured against time zero.
		press_start_time = 0;
	}

	public void ReleaseTapEvent()
	{
		// OnDestroy calls this as well, so the handlers are removed when the object is destroyed.
		m_btl_camera.eventClick -= OnClick;
		m_btl_camera.eventPress -= OnPress;

		FingerGestures.OnDragMove -= OnDragMove;
	}

	private void OnDestroy()
	{
		ReleaseTapEvent();
	}

	public override void Exec()
	{
		// The how-to hint is re-shown every frame in BATTLE mode until the battle timer starts;
		// FireCannon and SetAllAttack hide it.
		if( BtlMain.GetBtlMain().m_mode == BATTLE_MODE.BATTLE && !BtlMain.GetBtlMain().IsTimerStarted() )
		{
			ShowMsg( MsgType.Howto, true );
		}

		//「敵東を補足して砲撃を開始せよ」チュートリアルメッセージ
		if( m_ship_command != null )
		{
			if( IsShowTapEnemyShipMsg() )
			{
				// The timer drains only while the hint is allowed, whether or not a cannon is
				// selected. With the initial 5, the hint lasts for 5 units of GetFrameTime(false)
				// of eligible time.
				m_tap_enemy_ship_draw_timer -= BtlFunc.GetFrameTime(false);

				// Even while the timer runs, the label is visible only while a cannon button is
				// selected in the ship command UI.
				ShowMsg(MsgType.TapEnemyShip, m_ship_command.IsSelected);
			}
			else
			{
				ShowMsg(MsgType.TapEnemyShip, false);
			}
		}
	}

	/// <summary>
	/// 開戦コマンドコール
	/// </summary>
	public void SetBattleStart()
	{
		// Only records the start for the current frame; the battle actually starts in
		// CalcBattleStart when ExecCommand runs.
		BtlMain.GetBtlMain().m_replay_controller.SetCommandBattleStart( ref m_command_battle_start, BtlMain.GetBtlMain().m_game_param.GetFrame() );
		BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_battle_start );
	}

	/// <summary>
	/// 撤退コマンドコール
	/// </summary>
	public void SetBattleEnd()
	{
		// Same pattern as SetBattleStart; CalcBattleEnd then performs the retreat through
		// CalcBattleEnd_core.
		BtlMain.GetBtlMain().m_replay_controller.SetCommandBattleEnd( ref m_command_battle_end, BtlMain.GetBtlMain().m_game_param.GetFrame() );
		BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_battle_end );
	}

	public void SetAllAttack()
	{
		if( BtlMain.GetBtlMain() == null )
			return;

		// Besides the selector's all-attack action, this hides the no-spawn-point hint, the how-to
		// hint and the start button.
		m_ship_selector.OnClickAllAttack();

		//出撃できる幕がありませんメッセージ非表示
		ShowMsg(MsgType.NotSpawnPoint, false);

		//操作説明メッセージ非表示
		ShowMsg(MsgType.Howto, false);

		//開戦ボタン非表示
		BtlUI.Instance.m_start_btn.gameObject.SetActive(false);
	}

	//============================================================
	//
	//	指タップイベント
	//
	//============================================================
	private void OnPress(bool sw)
	{
		if( sw )
		{
			// During a press the threshold of 40 replaces the cached default, so a little finger
			// movement still counts as a click; release restores the value Start cached.
			m_ui_camera.touchClickThreshold = CLICK_THRESHOLD;
			m_ui_camera.mouseClickThreshold = CLICK_THRESHOLD;
			press_start_time = Time.realtimeSinceStartup;
		}
		else
		{
			m_ui_camera.touchClickThreshold = s_def_click_threshold;
			m_ui_camera.mouseClickThreshold = s_def_click_threshold;

			// マルチタップは「複数スキル発動」を発生させてしまう要因になる為、強制的に無効にする。
			m_ui_camera.allowMultiTouch = false;
		}

		// Runs on both press and release, so the skill range display is grabbed on press and let
		// go on release.
		PressSkillYajirusi(sw);
	}

	public void OnClick()
	{
		// Example: a press at 12.00 s followed by a click at 12.03 s gives 0.03 < 0.05, so the
		// click is ignored.
		if( Time.realtimeSinceStartup - press_start_time < INVALID_CLICK_SEC )
		{
			return;
		}

		/*
		 * targets
		 */
		int layer_msk = ( 1 << LayersDefine.BTL_SHIP );		//戦艦
		// BTL_SHIP and layer 12 pick enemy ship parts for cannon fire; BTL_CHARA and BTL_NO_COLLISION
		// are also included so a tap that misses a ship can still reach the skill cursor and icon
		// branches below.
		layer_msk += ( 1 << 12 );
		layer_msk += ( 1 << LayersDefine.BTL_CHARA );
		layer_msk += ( 1 << LayersDefine.BTL_NO_COLLISION );

		// Raycasts from the last touch position through the battle camera, up to 1000 units; a
		// miss ends the click with nothing done.
		if( !GetTouchPoint( ref m_hit, layer_msk ) )
			return;

		// GA battles and replays return after the raycast, so taps never add commands there.
		if( BtlMain.GetBtlMain().IsGABattle() )
			return;
		if( GameWork.s_btl_start_data != null &&
			GameWork.s_btl_start_data.replay )
		{
			return;
		}

		// 戦艦の上を押下したら砲撃順を追加する
		int target_layer = m_hit.collider.gameObject.layer;
		switch( target_layer )
		{
		// Fire needs NO_STOP mode and a started timer. An empty magazine or a reload shows a
		// message instead, and nothing fires unless a cannon button is selected.
		case LayersDefine.BTL_SHIP:
		case 12:	// BtlShipObject_Layer
			// 戦場滞留中のみ発動可能
			if( BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP &&
				BtlMain.GetBtlMain().IsTimerStarted() )
			{
				// 弾数0
				if( m_ship_command.IsBulletZero )
				{
					// 弾数回復メッセージ
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("BTL_MSG_TAP_NO_BULLET") );
				}
				// 充填中である(砲撃不可)
				else if( m_ship_command.IsBulletReloading )
				{
					// 充填中メッセージ
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("BTL_MSG_TAP_BULLET_RELOADING") );
				}
				// 通常発動
				else if( m_ship_command.IsSelected )
				{
					FireCannon();				//砲撃指令
				}
			}
			break;
		default:
			break;
		}

		// 特殊発動
		if( BtlMain.GetBtlMain().m_skill_manager.IsSelectableIconMode )
		{
			// In icon-selection mode the tap goes to the 3D hero icons and is not treated as a
			// character tap.
			TapSkillTargetIcon();
		}
		// 特殊発動対象以外は、ターゲット選択（リヴァイズ時のAIターゲット変更）とみなす。
		else
		{
			// A tap that did not hit a BtlSkillCursor leaves hero null. TapChara then cancels the
			// skill list in stop mode and does nothing in play mode.
			BtlSkillCursor cursor = m_hit.collider.gameObject.GetComponent<BtlSkillCursor>();
			CharaHero hero = null;
			if( cursor != null )
			{
				hero = cursor.m_owner;
			}
			// Cleared before the tap is routed. CalcCharaSkill saves and restores this flag around
			// EndSkill, so the value set here carries through the later skill request.
			BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai = false;
			TapChara(hero, true);
		}
	}

	private void OnDragMove(Vector2 pos, Vector2 delta)
	{
		// Has an effect only after PressSkillYajirusi has grabbed a skill display; otherwise
		// DragSkillYajirusi returns at once.
		DragSkillYajirusi(pos, delta);
	}

	private Vector3 CalcDragMoveVector(Vector2 pos, Vector2 delta)
	{
		Vector3 start_pos = Vector3.zero;
		Vector3 end_pos = Vector3.zero;
		// The vector points from the previous touch position (pos - delta) to the current one,
		// both projected onto the BTL_TAP_AREA layer with y flattened to 0. If either raycast misses,
		// it returns zero.
		if(TryGetScreenToTapArea(pos, out start_pos) && TryGetScreenToTapArea(pos - delta, out end_pos))
		{
			return start_pos - end_pos;
		}
		return Vector3.zero;
	}

	private bool TryGetScreenToTapArea(Vector2 pos, out Vector3 tap_area_point)
	{
		var layer_msk = new LayerMask();
		// Masks to the BTL_TAP_AREA layer only; the hit point's y is then zeroed, so the result
		// lies on the ground plane.
		layer_msk = ( 1 << LayersDefine.BTL_TAP_AREA );

		// Uses Camera.main, unlike the tap handlers, which use the cached battle camera, and
		// writes into the shared m_hit.
		var ray = Camera.main.ScreenPointToRay(pos);
		if(Physics.Raycast(ray, out m_hit, Mathf.Infinity, layer_msk))
		{
			tap_area_point = m_hit.point;
			tap_area_point.y = 0f;
			
			return true;
		}

		tap_area_point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// The default mask covers only the ship layers; OnClick passes a wider one that also includes
	/// character and no-collision objects.
	/// </summary>
	private bool GetTouchPoint(ref RaycastHit hit, int layerMask = (1 << LayersDefine.BTL_SHIP) + (1 << 12))
	{
		if(m_camera == null)
		{
			return false;
		}

		// UICamera.lastTouchPosition is the screen point of the latest touch or click, so the ray
		// follows the finger and not an event argument.
		var ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);

		var maxRayDistance = 1000f;
		if (!Physics.Raycast(ray, out hit, maxRayDistance, layerMask))
		{
			return false;
		}

		return true;
	}

	//
	// 砲撃指令
	//
	private void FireCannon()
	{
		int pl_idx = -1;
		int ship_idx = -1;

		// mark_pos keeps the raw hit point for the target marker, while fire_pos may be snapped to
		// a grid cell below.
		Vector3 fire_pos = m_hit.point;
		Vector3 mark_pos = fire_pos;

		/* とりあえず、当たった物体からブロックが割り出せる */
		TapCollider tap_collider = m_hit.collider.gameObject.GetComponent<TapCollider>();
		// Both branches return when the player's own mother ship is tapped, so that tap fires
		// nothing.
		if( tap_collider )
		{
			// 自陣母艦をタップしたらスルー
			if( BtlFunc.IsPlayer( tap_collider.Owner.m_pl_idx ) &&
				BtlMain.GetBtlMain().IsMotherShip( tap_collider.PlIndex, tap_collider.ShipIndex ) )
				return;

			// When the collider has neither component, pl_idx and ship_idx stay -1 and
			// CalcCannonShip then fires with a null ship.
			pl_idx = tap_collider.PlIndex;
			ship_idx = tap_collider.ShipIndex;
		}
		else
		{
			ShipObjectBasic ship_ball = m_hit.collider.gameObject.GetComponent<ShipObjectBasic>();
			if( ship_ball )
			{
				// 自陣母艦をタップしたらスルー
				if( BtlFunc.IsPlayer( ship_ball.m_pl_idx ) &&
					BtlMain.GetBtlMain().IsMotherShip( ship_ball.m_pl_idx, ship_ball.m_ship_idx ) )
					return;

				// 当たった点から補正する
				int block = ship_ball.m_owner.Grid.GetNearestCellIndex( fire_pos, false );
				fire_pos = ship_ball.m_owner.Grid.GetCellCenter( block );

				pl_idx = ship_ball.m_pl_idx;
				ship_idx = ship_ball.m_ship_idx;
			}
		}

		// 砲撃指示したら隠す
		ShowMsg( MsgType.Howto, false );

		TapFireCannon( pl_idx, ship_idx, fire_pos, mark_pos );
	}

	/// <summary>
	/// Public, so callers can issue a fire order with explicit indices. The command is always
	/// filled for the current frame with the selected cannon index, but it is handed to the replay
	/// controller only outside GA battles.
	/// </summary>
	public void TapFireCannon( int ship_pl_idx, int ship_idx, Vector3 fire_pos, Vector3 mark_pos )
	{
		//砲撃指令をconsoleに登録
		BtlMain.GetBtlMain().m_replay_controller.SetCommandShipCannon(
			ref m_command_ship_cannon,
			BtlMain.GetBtlMain().m_game_param.GetFrame(),
			m_ship_command.SelectedIndex,
			ship_pl_idx,
			ship_idx,
			fire_pos,
			mark_pos
			);

		BtlFunc.DEBUG_WARNING("__CANNON : FRAME = " + BtlMain.GetBtlMain().m_game_param.GetFrame());

		// GAは録画しない
		if( !BtlMain.GetBtlMain().IsGABattle() )
		{
			//砲撃指令をconsoleに登録
			BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_ship_cannon );
		}
	}

	//
	// 特技発動
	//
	public bool TapChara(CharaHero hero, bool one_tap)
	{
		// Any mode other than NO_STOP goes to the stop-mode path, which confirms or cancels a
		// stopped skill; NO_STOP records the skill directly. Returns true only when a skill
		// command was filled.
		bool request = false;
		if( BtlMain.GetBtlMain().m_stop_mode != STOP_MODE.NO_STOP )
		{
			request = TapCharaStopMode(hero);
		}
		else
		{
			request = TapCharaPlayMode(hero, one_tap);
		}
		return request;
	}

	private bool TapCharaStopMode(CharaHero hero)
	{
		bool request = false;
		SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;

		if (hero != null)
		{
			// スキル発動判定
			if(sm.CheckStopSkillCharacter(hero) )
			{
				//スキルターゲット方向位置ＯＫ
				if (sm.CheckSkillTargetOK())
				{
					// The frame is read once, so the skill command and its ext command carry the
					// same frame and ExecCreateCommand can fetch both in one replay frame.
					int frame = BtlMain.GetBtlMain().m_game_param.GetFrame();
					float rot_y = hero.GetSkillRotY();
					// スキル発動コマンド（コンソールに登録）
					BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill( ref m_command_chara_skill,
																				   frame,
																				   hero.m_pl_idx, hero.m_index,
																				   rot_y, BtlMain.GetBtlMain().m_skill_manager.m_skill_recalc );
					if( sm.IsSelectableIconMode )
					{
						BtlObject target = sm.m_icon_select_skill_tgt;
						int tgt_pl_idx = target.m_pl_idx;
						// A ship index of -1 marks a character target; CalcCharaSkill uses it to
						// look in the player's soldiers instead of a ship's objects.
						int tgt_ship_idx = ( target is CharaHero ) ? -1 : target.m_ship_idx;
						int tgt_index = target.m_index;
						BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkillExt( ref m_command_chara_skill_ext, frame, tgt_pl_idx, tgt_ship_idx, tgt_index );
					}
					// GAは録画しない
					if( !BtlMain.GetBtlMain().IsGABattle() )
					{
						// スキル発動コマンド（コンソールに登録）
						BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_chara_skill );
						if( sm.IsSelectableIconMode )
						{
							BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_chara_skill_ext );
						}
					}

					// Set to true even in GA battles, where the command is filled but not handed
					// to the replay controller.
					request = true;
				}
				//スキルターゲット方向位置はＮＧ
				else
				{
					// スキル操作を案内するメッセージ
					string msg_key = BtlMain.GetBtlMain().m_skill_manager.IsSelectableIconMode ? "BTL_SKILL_NO_TARGET_ICON" : "BTL_SKILL_NO_TARGET";
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get(msg_key) );
				}
			}
			// 停止モード対象外 かつ ロックオン済み（停止モード対象にフォーカスから移動）であれば、クリックチェンジ。
			else
			{
				// A hero that is not a stop-skill candidate but is currently stop-focused has its
				// skill ended and its focus dropped.
				bool is_stop_focus = sm.IsStopAndForcus(hero);
				if( is_stop_focus )
				{
					// スキル停止
					sm.EndSkill(hero, false);
					sm.StopAndForcus(hero, false);
				}
			}
		}
		else
		{
			// Tapping empty ground cancels the skill list and the skill camera, but only when no
			// skill is playing.
			if( !sm.IsSkillPlaying() )
			{
				// スキル一覧をキャンセル
				sm.CancelSkill(false);
				sm.ClearCharaSkillInfo();
				// スキルカメラをキャンセル
				BtlMain.GetBtlMain().m_btl_camera.CancelSkill();
			}
		}

		return request;
	}

	private bool TapCharaPlayMode(CharaHero hero, bool one_tap)
	{
		bool request = false;
		SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;

		if (hero != null)
		{
			// スキル発動指令のコンソール登録
			if( one_tap )
			{
				float rot_y = hero.GetSkillRotY();
				BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill( ref m_command_chara_skill,
																			   BtlMain.GetBtlMain().m_game_param.GetFrame(),
																			   hero.m_pl_idx, hero.m_index,
																			   rot_y, BtlMain.GetBtlMain().m_skill_manager.m_skill_recalc );

				// GAのときは録画しない
				if( !BtlMain.GetBtlMain().IsGABattle() )
				{
					// スキル発動コマンド（コンソールに登録）
					BtlMain.GetBtlMain().m_replay_controller.SetCommand( m_command_chara_skill );
				}

				request = true;
			}
			else
			{
				// スキル発動対象ＯＫ状態で押した場合
				bool is_stop_focus = sm.IsStopAndForcus(hero);
				if( is_stop_focus )
				{
					// スキル停止
					sm.StopAndForcus(hero, false);

					// 発動可能説明メッセージ（タップでスキル発動選択）
					if( sm.IsSelectableIconMode )
					{
						SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("BTL_SKILL_SELECT_ICON"), ColorType.InstMessage_Accept );
					}
				}
			}
		}
		return request;
	}

	//============================================================
	//
	//	メッセージに関する
	//
	//============================================================
	private void ShowMsg( MsgType msg, bool show )
	{
		// NotSpawnPoint and HaveNoUnit play the message tween when shown; the other three only
		// toggle visibility. Labels that are not assigned are skipped.
		if( msg == MsgType.NotSpawnPoint )
		{
			if( msgNotSpawnPoint != null )
			{
				msgNotSpawnPoint.gameObject.SetActive( show );
				if( show ) BtlUI.PlayMsgTween( msgNotSpawnPoint.gameObject );	
			}
		}
		if( msg == MsgType.HaveNoUnit )
		{
			if( msgHaveNoUnit != null )
			{
				msgHaveNoUnit.gameObject.SetActive( show );
				if( show ) BtlUI.PlayMsgTween( msgHaveNoUnit.gameObject );
			}
		}
		else if( msg == MsgType.Howto )
		{
			if( msgHowTo != null )
			{
				msgHowTo.gameObject.SetActive( show );
			}
		}
		else if( msg == MsgType.TapEnemyShip )
		{
			if(msgTapEnemyShip != null)
			{
				msgTapEnemyShip.gameObject.SetActive(show);
			}
		}
		else if( msg == MsgType.TapCharaSkill )
		{
			if(msgTapCharaSkill != null)
			{
				msgTapCharaSkill.gameObject.SetActive(show);
			}
		}
	}

	//============================================================
	//
	//	コマンド
	//
	//============================================================
	/* 戦闘開始時に持たせておく */
	public void ExecCreateCommand()
	{
		// Runs only in replay. It copies the recorded commands for the current frame into the
		// command fields, so ExecCommand plays them like live input and must run after this in the
		// same frame.
		if( BtlMain.GetBtlMain().m_replay_controller.GetReplayMode() == REPLAY_MODE.REPLAY )
		{
			int frame = BtlMain.GetBtlMain().m_game_param.GetFrame();

			/* コマンドを検索してコピる */
			SetRequestCommand( ref m_command_ship_cannon, frame, REPLAY_CMD_TYPE.SHIP_CANNON );
			SetRequestCommand( ref m_command_chara_skill, frame, REPLAY_CMD_TYPE.CHARA_SKILL );
			SetRequestCommand( ref m_command_chara_skill_ext, frame, REPLAY_CMD_TYPE.CHARA_SKILL_EXT );
			SetRequestCommand( ref m_command_battle_start, frame, REPLAY_CMD_TYPE.BATTLE_START );
			SetRequestCommand( ref m_command_battle_end, frame, REPLAY_CMD_TYPE.BATTLE_END );
		}
	}


	/*
	 * 検索して文字通りコピー
	 */
	private void SetRequestCommand( ref ReplayCommand command, int frame, REPLAY_CMD_TYPE cmd_type )
	{
		// A frame with no recorded command of this type leaves the field as it was.
		ReplayCommand request = BtlMain.GetBtlMain().m_replay_controller.SearchCommand( frame, cmd_type );

		if( request != null )
		{
			command.Copy( request );
		}
	}

	/// <summary>
	/// Each Calc method checks its own command with IsSetup, acts, and clears it, so a command runs
	/// once per fill.
	/// </summary>
	public void ExecCommand()
	{
		//砲撃指令があれば発射
		CalcCannonShip();
		CalcCharaSkill();
		CalcBattleStart();
		CalcBattleEnd();
	}

	//砲撃指示
	private void CalcCannonShip()
	{
		if( m_command_ship_cannon.IsSetup() )
		{
			BtlFunc.DEBUG_WARNING("__CANNON CMD : FRAME = " + BtlMain.GetBtlMain().m_game_param.GetFrame());
			// Reads back the layout: [0] target player, [1] target ship, [2] cannon index from the
			// ship command; tmp_pos is the fire position and tmp_pos_2 the marker position.
			int ship_pl_idx = m_command_ship_cannon.tmp_idx[0];
			int ship_idx = m_command_ship_cannon.tmp_idx[1];
			int attr_idx = m_command_ship_cannon.tmp_idx[2];

			Vector3 fire_pos = m_command_ship_cannon.tmp_pos;
			Vector3 mark_pos = m_command_ship_cannon.tmp_pos_2;

			/* キャラではありえないが一応ガード */
			Ship ship = null;
			// Indices of -1, from a tap on a collider with neither TapCollider nor
			// ShipObjectBasic, leave ship null.
			if( ship_pl_idx > -1 &&
				ship_idx > -1 )
			{
				ship = BtlMain.GetBtlMain().GetBtlPlayer( ship_pl_idx ).m_ship[ship_idx];
			}

			//砲撃ボタンをEffectifに（レディ状態にしておく）
			m_ship_command.UseSelected();

			//ターゲット表示
			m_cannon_target.ShowCannonTarget(mark_pos, ship_pl_idx, ship_idx );

			//砲撃開始
			Ship attacker = BtlMain.GetBtlMain().GetMotherShip( PLAYER_TYPE.PLAYER );
			// The shot is fired by the PLAYER side's mother ship, using the recorded cannon index
			// and the possibly snapped fire position.
			attacker.GetShipCannonManager().FireCannons( attr_idx, fire_pos, ship );

			//コマンド破棄
			m_command_ship_cannon.Init();
		}
	}

	//間欠パワー開始
	private void CalcCharaSkill()
	{
		if( m_command_chara_skill.IsSetup() )
		{
			BtlFunc.DEBUG_WARNING("__SKILL CMD : FRAME = " + BtlMain.GetBtlMain().m_game_param.GetFrame());

			// The player and soldier indices written by SetCommandCharaSkill in the tap handlers.
			int player_idx = m_command_chara_skill.tmp_idx[0];
			int chara_idx = m_command_chara_skill.tmp_idx[1];

			BtlPlayer player = BtlMain.GetBtlMain().m_player[ player_idx ];
			CharaBase chara_base = player.m_soldier[chara_idx];
			// A hero that is missing or dead discards the command, and the method returns before
			// any skill work.
			CharaHero hero = chara_base.GetComponent<CharaHero>();	//スキル使用キャラ

			//もし、発動しようとしたキャラクターがいなかったり、死んでいたら情報破棄しちゃう
			if( hero == null )
			{
				BtlFunc.DEBUG_WARNING("コマンドを使用しようとしたキャラが存在しません");
				m_command_chara_skill.Init();
				return;
			}
			else
			{
				if( !hero.IsLive() )
				{
					BtlFunc.DEBUG_WARNING("コマンドを使用しようとしたキャラが死亡しています");
					m_command_chara_skill.Init();
					return;
				}
			}

			//範囲型の特技用のターゲット設定処理
			BtlObject target_object = null;
			// The ext command exists only when the skill was confirmed in icon-selection mode.
			// Ship index -1 selects a soldier; any other value selects an object on that ship.
			if( m_command_chara_skill_ext.IsSetup() )
			{
				int cext_player_idx	= m_command_chara_skill_ext.tmp_idx[0];
				int cext_ship_idx	= m_command_chara_skill_ext.tmp_idx[1];
				int cext_chara_idx	= m_command_chara_skill_ext.tmp_idx[2];
				if( cext_ship_idx == -1 )
				{
					BtlPlayer tgt_player = BtlMain.GetBtlMain().m_player[ cext_player_idx ];
					target_object = tgt_player.m_soldier[ cext_chara_idx ];
				}
				else
				{
					Ship tgt_ship = BtlMain.GetBtlMain().GetShip( cext_player_idx, cext_ship_idx );
					target_object = tgt_ship.GetShipObject()[ cext_chara_idx ];
				}

				// A missing target clears only the ext command and returns before the skill is
				// requested.
				if( target_object == null )
				{
					BtlFunc.DEBUG_WARNING("コマンドを使用しようとしたスキル対象が存在しません");
					m_command_chara_skill_ext.Init();
					return;
				}
			}

			//スキルの方向を再設定
			BtlMain.GetBtlMain().m_skill_manager.SetSkillRotYSub( hero, m_command_chara_skill.tmp_pos.x );

			//非停止モードならスキルにターゲットが存在してて終了できていないことがあるので終わらせてやる
			if( BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP )
			{
				//もしAI移動中にタップされても移動中止なのでフラグを戻してやる。
				bool play_ai = BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai;
				BtlMain.GetBtlMain().m_skill_manager.EndSkill( hero, false );
				BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai = play_ai;
			}
			//ストップモードならターゲット方向へ向かせてカーソル合わせ状態にしてやる
			if( BtlMain.GetBtlMain().m_stop_mode != STOP_MODE.STOP )
			{
				// A positive tmp_pos.y selects the focus with the icon set. This block runs in
				// every mode except STOP, including NO_STOP.
				bool setSelectedIcon = (m_command_chara_skill.tmp_pos.y > 0.0f);
				BtlMain.GetBtlMain().m_skill_manager.StopAndForcus( hero, setSelectedIcon );
			}

			//情報クリアー
			// ２連続スキル起動対応によるクリアー位置変更
			// スキル発動中に、現状のスキル追加(特殊発動をさせるなど)すると
			// ターゲットを外す判定用引数がクリアー済みになってしまう・・・
			BtlMain.GetBtlMain().m_skill_manager.ClearCharaSkillInfo();

			//スキル発動（スキルスイッチ紐付け or AI起動）
			BtlMain.GetBtlMain().m_skill_manager.TapCharaSkillRequest( hero, target_object );

			//スキルボタンをteffectifに
			m_ship_selector.SetSkillButton( hero.m_my_ship_idx, hero.m_team_idx, false );

			//コマンド破棄
			m_command_chara_skill.Init();
			// The skill command and its ext command are cleared together, so neither carries over
			// into a later frame.
			m_command_chara_skill_ext.Init();
		}
	}

	//開戦ボタン
	private void CalcBattleStart()
	{
		if( m_command_battle_start.IsSetup() )
		{
			SeManager.PlaySpecialSelect();

			// PushBattleStartButton performs the actual start; the sound effect plays just before
			// it.
			BtlMain.GetBtlMain().PushBattleStartButton();

			//コマンド破棄
			m_command_battle_start.Init();
		}
	}

	//
	//撤退完了させよう
	//リプレイ中の撤退もこれ使っていい
	//
	public void CalcBattleEnd_core()
	{
		// Public, so a retreat can also be finished without a command. The three flags are set for
		// every battle type before the mode changes.
		BtlMain.GetBtlMain().m_game_param.m_is_give_up_end = true;
		BtlMain.GetBtlMain().m_game_param.m_is_give_up_end_menu = true;
		BtlMain.GetBtlMain().m_game_param.m_clicked_btl_end_btn = true;
		// GA, PvP and GvG chain battles move to PRODUCT, skipped if already there; every other
		// battle goes straight to RESULT.
		if( BtlMain.GetBtlMain().IsGABattle() ||
			BtlMain.GetBtlMain().IsPvPBattle() ||
			BtlMain.GetBtlMain().IsGvGChainBattle() )
		{
			//GABattleの撤退はこれだけでよい
			if( BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT )
			{
				BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.PRODUCT );
			}
		}
		else
		{
			BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
		}
	}
	private void CalcBattleEnd()
	{
		if( m_command_battle_end.IsSetup() )
		{
			CalcBattleEnd_core();

			//コマンド破棄
			m_command_battle_end.Init();
		}
	}


	/// <summary>
	/// スキル矢印表示を押下した(離した)時
	/// </summary>
	/// <param name="sw"></param>
	private void PressSkillYajirusi(bool sw)
	{
		if( sw == false )
		{
			// Camera drag is re-enabled only if a display had been grabbed; both references are
			// then dropped, so later drags do nothing.
			if( m_skill_yajirusi != null || m_skill_circle != null )
			{
				//スキル表示が切り替わったので、カメラドラッグOKにする
				m_btl_camera.DragMovable = true;
			}
			if( m_skill_yajirusi != null )
			{
				m_skill_yajirusi = null;
			}
			if( m_skill_circle != null )
			{
				m_skill_circle = null;
			}
		}
		else
		{
			SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;
			// A grab is possible only for stop-mode skills whose direction can be set.
			if( !sm.IsSkillStopMode() )
			{
				// 停止スキルのみ
				return;
			}

			if(!sm.IsRotSkillOK())
			{
				// 現在のスキルで方向を入力できないならスルー
				return;
			}

			var ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
			var layer_msk = (1 << LayersDefine.BTL_SKILL_YAJIRUSI); //スキル表示
			// Only a press on the skill range display (the BTL_SKILL_YAJIRUSI layer) grabs it. The camera
			// drag stays disabled until release.
			if (Physics.Raycast((ray), out m_hit, 1000.0f, layer_msk))
			{
				// The collider may carry either component; the one it lacks stays null, and
				// DragSkillYajirusi works with either.
				m_skill_yajirusi = ( m_hit.collider.gameObject.GetComponent<SkillAttackRangeStraight>() );
				m_skill_circle = ( m_hit.collider.gameObject.GetComponent<SkillAttackRangeCircle>() );
				//スキル表示を掴んだ瞬間なので、
				//カメラが動かないように設定しておく
				m_btl_camera.DragMovable = false;
			}
		}
	}

	//
	private void DragSkillYajirusi(Vector2 pos, Vector2 delta)
	{
		if( m_skill_yajirusi == null &&
			m_skill_circle == null)
		{
			return;
		}

		// Aims with lastTouchPosition, not the pos argument, against the layer 19 mask.
		Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
		var layer_msk = ( 1 << 19 ); //タップ可能領域
		if (Physics.Raycast((ray), out m_hit, 1000.0f, layer_msk))
		{
			Vector3 dir = m_hit.point;

			// Only the arrow display receives SetDrag; a circle display changes only the skill
			// rotation below.
			if( m_skill_yajirusi != null )
			{
				//スキル矢印表示
				m_skill_yajirusi.SetDrag( dir ); 
			}

			//スキルの回転方向を移動方向にあわせる
			SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;
			// The rotation follows the hit point for both display kinds.
			sm.SetSkillRotY( dir );
		}
	}

	// スキル特殊発動時のタップ対象選択
	private void TapSkillTargetIcon()
	{
		// スキル停止中のみスキルターゲット選択/キャンセル許可
		SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;
		// Target selection and cancel happen only in skill stop mode.
		if( !sm.IsSkillStopMode() )
		{
			return;
		}

		RaycastHit hit;
		// Uses Camera.main on the UI_3D layer with unlimited distance. A hit HeroIcon invokes its
		// eventClicked handler, if one is set, and the method returns.
		var ray = Camera.main.ScreenPointToRay(UICamera.lastTouchPosition);
		var layer_msk = new LayerMask();
		layer_msk = ( (1 << LayersDefine.UI_3D) );		//スキルアイコンモード時
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layer_msk))
		{
			GameObject obj = hit.collider.gameObject;
			if( obj != null )
			{
				HeroIcon icon = obj.GetComponent<HeroIcon>();
				if( icon )
				{
					if( icon.eventClicked != null )
					{
						icon.eventClicked( icon );
					}
					return;
				}
			}
		}

		// お気に入りスキル一覧を開いてるだけのケースのキャンセル
		if( !sm.IsSkillPlaying() )
		{
			// スキル一覧をキャンセル
			sm.CancelSkill(false);
			sm.ClearCharaSkillInfo();
			// スキルカメラをキャンセル
			BtlMain.GetBtlMain().m_btl_camera.CancelSkill();
		}
	}

	/// <summary>
	/// 敵戦艦をタップして砲撃をするメッセージ
	/// 
	/// バトルチュートリアルのバトル開始時に表示し、5秒表示します。<br />
	/// </summary>
	private bool IsShowTapEnemyShipMsg()
	{
		// チュートリアルが終わっていたらスルー
		if( !DramaDataManager.IsFinished )
		{
			return false;
		}
		// GABattle
		if( BtlMain.GetBtlMain().IsGABattle() )
		{
			return false;			
		}
		// リプレイ
		if( GameWork.s_btl_start_data != null &&
			GameWork.s_btl_start_data.replay )
		{
			return false;
		}

		return m_tap_enemy_ship_draw_timer > 0;
	}
}
