/*
 * Drives the first RTS intro battle tutorial. The drama script sends command names to
 * OnTutorialCommand, which builds one nested command object into m_current, and TutorialRTSBase
 * polls that object on each Update until it reports done or end. Several commands create a
 * FocusCircle and PointingArrow on the shared tutorial and aim them at a battle button or an enemy
 * ship. When the focus is tapped, they raise the click handler of the object it hands back and
 * destroy both overlays. Some commands depend on earlier ones: CannonShip reuses the focus and
 * arrow left by CannonShipFocus, and HeroSkill_1 lifts the lock that HeroSkillWait puts on the
 * hero button.
 */
using UnityEngine;

/// <summary>
/// RTS 0 チュートリアル
/// </summary>
public class TutorialRTS0 : TutorialRTSBase
{
	/// <summary>
	/// Index 2 selects both the button in shipSelector.heroShipButtons and the hero in the player's
	/// m_hero, so both arrays must hold the same character at that slot.
	/// </summary>
	public static int CHARA_SKILL_IDX_0   = 2;  // 一回目の演出に使用するキャラスキルのシップインデックス
	public static int CHARA_SKILL_IDX_1;        // 二回目の演出に使用するキャラスキルのシップインデックス
	/// <summary>
	/// Index into the enemy player's m_ship array used by CannonShipFocus and CannonShip; 1 is the
	/// second enemy ship.
	/// </summary>
	public static int SHIP_TAP_IDX        = 1;  // 演出に使用する敵艦シップインデックス

	//---コントローラ基本付帯抽象クラス定義---//

	// 定数定義&変数定義
	protected override string DramaFilePath { 
		get { 
			return "Tutorial/intro/rts_00"; 
		} 
	}
	public override int PhaseNumber { 
		get { 
			return 2;
		} 
	}
	public override TutorialType TutorialType { 
		get { 
			return TutorialType.Intro;
		} 
	}
	// コマンド初期化用メソッド定義(DramaScript.Pase)
	protected override void OnTutorialCommand (string param)
	{
		base.OnTutorialCommand (param);
		
		// Once the battle has reached NEXT_SCENE, no command is built, so no new focus or arrow is
		// created after the base has torn the overlays down.
		if( BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE )
		{
			return;
		}

		// Each known name replaces m_current with a fresh command; an unknown name only logs a
		// warning and leaves m_current as it was.
		switch (param) {
		case "battle_start":  m_current = new TutorialRTS0_BattleStart (this);   break;
		case "battle_stop1":  m_current = new TutorialRTS0_BattleStop1 (this);   break;
		case "battle_stop0":  m_current = new TutorialRTS0_BattleStop0 (this);   break;
		case "cannon_ship_focus":   m_current = new TutorialRTS0_CannonShipFocus (this);   break;
		case "cannon_ship":   m_current = new TutorialRTS0_CannonShip (this);   break;
		case "hero_skill_wait":  m_current = new TutorialRTS0_HeroSkillWait (this);   break;
		case "hero_skill_1":  m_current = new TutorialRTS0_HeroSkill_1 (this);   break;
		case "hero_skill_2":  m_current = new TutorialRTS0_HeroSkill_2 (this);   break;
		case "hero_skill_reload":  m_current = new TutorialRTS0_HeroSkillReload (this);   break;
		case "result_wait":  m_current = new TutorialRTS0_ResultWait (this);   break;
		case "result_tap_wait":  m_current = new TutorialRTS0_ResultTapWait (this);   break;
		default:    TutorialCommandWarning (param);   break;
		}
	}
	// 初期化(共通)
	public override void Begin (System.Action callbackDone)
	{
		// Set before base.Begin because the base passes m_quest_id to QuestUtil.SetLastQuest and
		// BtlStart.StartQuestBattle, and DummyCommunication later loads these three JSON names.
		m_quest_id		= 101;
		m_battle_start_json  = "RTS0_START";
		m_battle_end_json  = "RTS0_END";
		m_battle_result_json  = "RTS0_RESULT";

		base.Begin (callbackDone);

		// Must follow base.Begin, which replaces GameWork.s_btl_start_data with a fresh
		// BtlStartData; a write made earlier would be lost. Slot 1 gets the
		// TUTORIAL_RTS0_ENEMY_NAME text.
		GameWork.s_btl_start_data.player_data[ 1 ].name = Localization.Get( "TUTORIAL_RTS0_ENEMY_NAME" );
	}

	//---シークエンス内部コマンド定義---//
	#region シークエンス内部コマンド定義

	// バトル開始コマンド
	class TutorialRTS0_BattleStart : TutorialRTSCommandBase
	{
		public TutorialRTS0_BattleStart( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			// The focus setup runs from the first Update, not the constructor; the step then
			// clears itself so it runs only once.
			m_proc.Func = SetBattleStartFocus;
		}
		// バトルスタートボタンをフォーカスし、スタートボタンを押すまで待つ
		void SetBattleStartFocus()
		{
			GameObject start_btn = BtlUI.Instance.m_start_btn.gameObject;
			m_tutorial.m_arrow.SetTarget (start_btn.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0,0,0));  // ボタンが押せない可能性もあるので、タップしたら矢印を消す事。
			BoxCollider box_col = start_btn.GetComponent<BoxCollider> ();
			// The focus is twice the collider, truncated by the int cast: a 121×41 collider gives
			// 242×82. Tapping it calls WaitBattleStart.
			m_tutorial.m_focus.SetTarget (start_btn, (int)(box_col.size.x * 2), (int)(box_col.size.y * 2), Vector3.zero, this.WaitBattleStart);  // ボタンが押せない可能性もあるので、タップしたら画面を戻す。

			// 次のシークエンスへ
			m_proc.Func = null;
		}
		// スタートボタンを押すのを今か今かと待つ
		void WaitBattleStart(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			// The start button's onClick is raised directly before the overlays go, so the battle
			// starts even if the tap only reached the focus.
			Object.Destroy (m_tutorial.m_arrow.gameObject);
			Object.Destroy (m_tutorial.m_focus.gameObject);

			// 次のシークエンスへ
			m_proc.Func = null;
			m_done = true;  // ここでスタートボタンを押したことにして次のシークエンスへ
		}
	}
	/// <summary>
	/// Finishes inside its constructor: the battle is stopped, UI animations switch to their own
	/// time scale while battle animations stop, and m_done is already true at the first poll.
	/// </summary>
	class TutorialRTS0_BattleStop1 : TutorialRTSCommandBase {
		public TutorialRTS0_BattleStop1( TutorialRTS0 tutorial ) : base( tutorial )
		{
			// 戦闘停止
			BtlFunc.SetGameStop();
			
			// UI を動かす
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			m_btl_main.m_ui_anim_time_scale.SetFlag( true );
			m_btl_main.m_anim_time_scale.SetFlag( false );

			m_done = true;
		}
	}
	/// <summary>
	/// Reverses BattleStop1 in its constructor: battle speed returns to rate 1, battle animations
	/// resume, and the separate UI time scale is switched off.
	/// </summary>
	class TutorialRTS0_BattleStop0 : TutorialRTSCommandBase {
		public TutorialRTS0_BattleStop0( TutorialRTS0 tutorial ) : base( tutorial )
		{
			// 戦闘を動かす
			BtlFunc.SetGameSpeedRate( 1 );
				
			// UI を止める
			m_btl_main.m_ui_anim_time_scale.SetFlag( false );
			m_btl_main.m_anim_time_scale.SetFlag( true );

			m_done = true;
		}
	}
	/// <summary>
	/// Points the arrow 20 units above the cannon button with its rotation set to Top. It rings the
	/// button with a focus 2.5 times its collider and passes no tap callback. The command is done
	/// as soon as that one step runs.
	/// </summary>
	class TutorialRTS0_CannonUI : TutorialRTSCommandBase {
		public TutorialRTS0_CannonUI( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			m_proc.Func = SetCannonUIFocus;
		}
		// キャノンのUIをフォーカスする
		void SetCannonUIFocus()
		{
			// アニメーション計算
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
				
			// フォーカスを当てる
			GameObject cannon_btn = BtlUI.Instance.shipCommand.cannon_btn.gameObject;
			m_tutorial.m_arrow.SetTarget (cannon_btn.GetComponent<UIWidget>(), UIAnchor.Side.Top, new Vector3(0,20,0));
			m_tutorial.m_arrow.SetArrowRotation( UIAnchor.Side.Top );
			BoxCollider box_col = cannon_btn.GetComponent<BoxCollider>();
			// With the 2.5 factor, a 40×30 collider gives a 100×75 focus.
			m_tutorial.m_focus.SetTarget( cannon_btn, (int)(box_col.size.x * 2.5f), (int)(box_col.size.y * 2.5f), Vector3.zero, null );

			m_proc.Func = null;

			// 次のシークエンスへ
			m_done = true;
		}
	}
	/// <summary>
	/// Only shows the arrow and focus on the enemy ship and completes at once. Both overlays stay
	/// alive in the shared fields so that CannonShip can reuse them.
	/// </summary>
	class TutorialRTS0_CannonShipFocus : TutorialRTSCommandBase {
		GameObject ship_box_col_obj = null;
		public TutorialRTS0_CannonShipFocus( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			m_proc.Func = SetCannonShipFocus;
		}
		// キャノンのシップをフォーカスする
		void SetCannonShipFocus()
		{
			// フォーカスを当てる
			Ship ship = m_btl_main.GetBtlPlayer( PLAYER_TYPE.ENEMY ).m_ship[ SHIP_TAP_IDX ];

			m_tutorial.m_arrow.SetTarget_3D( ship.gameObject, new Vector3( 0, -5, 0 ) );
			m_tutorial.m_arrow.SetArrowRotation( UIAnchor.Side.Bottom );
			
			// The tap collider must be a BoxCollider, or this cast throws InvalidCastException.
			BoxCollider box_col = (BoxCollider)ship.TapCollider.BaseCollider;
			ship_box_col_obj = box_col.gameObject;
			// The sizes scale the collider unevenly. A 2×1 collider gives 24×40 for the first size
			// pair and 24×22 for the second, both with offset (0,5,0).
			m_tutorial.m_focus.SetTarget_3D( ship_box_col_obj, (int)(box_col.size.x * 12), (int)(box_col.size.y * 40), new Vector3( 0, 5, 0 ), (int)(box_col.size.x * 12), (int)(box_col.size.y * 22), null );

			m_proc.Func = null;
			
			// 次のシークエンスへ
			m_done = true;
			
			// アニメーション計算
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
		}
	}
	/// <summary>
	/// Uses m_tutorial.m_focus and m_arrow without creating them, so it must follow
	/// CannonShipFocus. The constructor sets no step, and the command waits only for the focus tap.
	/// </summary>
	class TutorialRTS0_CannonShip : TutorialRTSCommandBase {
		GameObject ship_box_col_obj = null;
		public TutorialRTS0_CannonShip( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_proc.Func = null;

			Ship ship = m_btl_main.GetBtlPlayer( PLAYER_TYPE.ENEMY ).m_ship[ SHIP_TAP_IDX ];
			BoxCollider box_col = (BoxCollider)ship.TapCollider.BaseCollider;
			ship_box_col_obj = box_col.gameObject;
			// OnShipClick is hooked to the ship collider's listener, so raising that listener's
			// onClick forwards a click to the touch operator.
			ship_box_col_obj.AddComponent<UIEventListener> ();
			UIEventListener.Get (ship_box_col_obj).onClick += this.OnShipClick;

			m_tutorial.m_focus.SetTarget_3D( ship_box_col_obj, (int)(box_col.size.x * 12), (int)(box_col.size.y * 40), new Vector3( 0, 5, 0 ), (int)(box_col.size.x * 12), (int)(box_col.size.y * 22), this.WaitCannonShip );
		}
		void OnShipClick( GameObject go )
		{
			BtlUI.Instance.touchOperator.OnClick();  // なかばむりやりクリック
			// Unsubscribing keeps the forced click from being handled more than once.
			UIEventListener.Get (ship_box_col_obj).onClick -= this.OnShipClick;
		}
		// クリックを待つ
		void WaitCannonShip(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			// After onClick on the object handed back by the focus has run OnShipClick, the
			// overlays made by CannonShipFocus are destroyed.
			Object.Destroy (m_tutorial.m_arrow.gameObject);
			Object.Destroy (m_tutorial.m_focus.gameObject);
			
			// 次のシークエンスへ
			m_done = true;  // ここで完了
		}
	}
	class TutorialRTS0_HeroSkillWait : TutorialRTSCommandBase {
		public TutorialRTS0_HeroSkillWait( TutorialRTS0 tutorial ) : base( tutorial )
		{
			// This step is never cleared, so every Update repeats it: the hero button stays
			// inactive and tutorial-locked until IsSkillReady returns true.
			m_proc.Func = SetHeroSkillWait;
		}
		// チャージが完了するまで待つ
		void SetHeroSkillWait()
		{
			// 一旦止める
			UIBtlHeroShipButton hero_ship_button_30 = BtlUI.Instance.shipSelector.heroShipButtons[ CHARA_SKILL_IDX_0 ];
			hero_ship_button_30.IsActive = false;
			hero_ship_button_30.m_tutorial_lock = true;

			CharaHero skill_hero = m_btl_main.GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero[ CHARA_SKILL_IDX_0 ];
			if( skill_hero.m_skill_controller.IsSkillReady() )
			{
				m_done = true;
			}
		}
	}
	class TutorialRTS0_HeroSkillReload : TutorialRTSCommandBase {
		public TutorialRTS0_HeroSkillReload( TutorialRTS0 tutorial ) : base( tutorial )
		{
			// Reports done as soon as the owner polls it.
			m_done = true;
		}
		// チャージが完了するまで待つ
		void SetHeroSkillWait()
		{
			// Would be done once any player hero with a skill controller reports a ready skill;
			// null heroes and null controllers are skipped.
			for( int i = 0; i < m_btl_main.GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero.Length; i++ )
			{
				CharaHero skill_hero = m_btl_main.GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero[ i ];
				if( skill_hero != null && skill_hero.m_skill_controller != null && skill_hero.m_skill_controller.IsSkillReady() )
				{
					m_done = true;
				}
			}
		}
	}
	class TutorialRTS0_HeroSkill_1 : TutorialRTSCommandBase {
		CharaHero m_skill_hero = null;
		GameObject m_hero_ship_button = null;
		public TutorialRTS0_HeroSkill_1( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			// Runs once on the first Update, aiming at the hero button for CHARA_SKILL_IDX_0 and
			// waiting for the focus tap.
			m_proc.Func = SetHeroSkillFocus;
		}
		// ヒーローチャージキャラをフォーカスし、ヒーローチャージキャラのアイコンを押すまで待つ
		void SetHeroSkillFocus()
		{
			// UI をアニメーションさせる
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();

			m_skill_hero = m_btl_main.GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero[ CHARA_SKILL_IDX_0 ];
			m_hero_ship_button = BtlUI.Instance.shipSelector.heroShipButtons[ CHARA_SKILL_IDX_0 ].gameObject;

			// チュートリアルの為、そのまま通るように改造する
			UIBtlHeroShipButton hero_ship_button_30 = BtlUI.Instance.shipSelector.heroShipButtons[ CHARA_SKILL_IDX_0 ];
			// Lifts the lock set by HeroSkillWait, so the button responds again.
			hero_ship_button_30.IsActive = true;
			hero_ship_button_30.m_tutorial_lock = false;

			BoxCollider hero_box_col = m_hero_ship_button.GetComponent<BoxCollider> ();
			// The arrow is offset upward by the collider's height; a 60-high collider gives
			// (0,60,0).
			m_tutorial.m_arrow.SetTarget (m_hero_ship_button, new Vector3(0, hero_box_col.size.y,0));
			m_tutorial.m_arrow.SetArrowRotation( UIAnchor.Side.Top );
			m_tutorial.m_focus.SetTarget( m_hero_ship_button, (int)(hero_box_col.size.x * 2.5f), (int)(hero_box_col.size.y * 2.5f), Vector3.zero, this.WaitHeroSkill );  // チャージボタンを強制的に押す。

			m_hero_ship_button.AddComponent<UIEventListener> ();
			UIEventListener.Get (m_hero_ship_button).onClick += this.OnHeroIconClick;  // 今か今かと待つ。

			m_proc.Func = null;
		}
		void OnHeroIconClick( GameObject go )
		{
			// Selects the hero through the touch operator's TapChara, then unsubscribes so this
			// runs once per command.
			BtlUI.Instance.touchOperator.TapChara( m_skill_hero, false );
			UIEventListener.Get (m_hero_ship_button).onClick -= this.OnHeroIconClick;
		}
		// クリックを待つ
		void WaitHeroSkill(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			// Raising onClick on the focused icon runs OnHeroIconClick before both overlays are
			// destroyed.
			Object.Destroy (m_tutorial.m_arrow.gameObject);
			Object.Destroy (m_tutorial.m_focus.gameObject);
			
			// 次のシークエンスへ
			m_proc.Func = null;
			m_done = true;  // ここでヒーローチャージがクリックされたことにして次のシークエンスへ
		}
	}
	class TutorialRTS0_HeroSkill_2 : TutorialRTSCommandBase {
		CharaHero m_skill_hero = null;
		GameObject m_skill_play_button = null;
		/// <summary>
		/// Follows the same pattern as HeroSkill_1 but on the skill play button. The arrow sits 30
		/// units below the button and the focus is twice its collider. A tap again selects the hero
		/// at CHARA_SKILL_IDX_0 through TapChara.
		/// </summary>
		public TutorialRTS0_HeroSkill_2( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			m_proc.Func = SetHeroSkillFocus;
		}
		// ヒーローチャージキャラをフォーカスし、ヒーローチャージキャラのアイコンを押すまで待つ
		void SetHeroSkillFocus()
		{
			// UI をアニメーションさせる
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			
			m_skill_hero = m_btl_main.GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero[ CHARA_SKILL_IDX_0 ];
			m_skill_play_button = BtlUI.Instance.m_skill_play_button.gameObject;

			BoxCollider box_col = m_skill_play_button.GetComponent<BoxCollider> ();
			m_tutorial.m_arrow.SetTarget (m_skill_play_button, new Vector3(0, -30, 0));
			m_tutorial.m_arrow.SetArrowRotation( UIAnchor.Side.Bottom );
			m_tutorial.m_focus.SetTarget( m_skill_play_button, (int)(box_col.size.x * 2f), (int)(box_col.size.y * 2f), Vector3.zero, this.WaitHeroSkill );  // チャージボタンを強制的に押す。

			// No UIEventListener is added first here; UIEventListener.Get attaches one if the
			// button has none.
			UIEventListener.Get (m_skill_play_button).onClick += this.OnHeroIconClick;  // 今か今かと待つ。

			m_proc.Func = null;
		}
		void OnHeroIconClick( GameObject go )
		{
			BtlUI.Instance.touchOperator.TapChara( m_skill_hero, false );
			UIEventListener.Get (m_skill_play_button).onClick -= this.OnHeroIconClick;
		}
		// クリックを待つ
		void WaitHeroSkill(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			Object.Destroy (m_tutorial.m_arrow.gameObject);
			Object.Destroy (m_tutorial.m_focus.gameObject);
			
			// 次のシークエンスへ
			m_proc.Func = null;
			m_done = true;  // ここでヒーローチャージがクリックされたことにして次のシークエンスへ
		}
	}
	class TutorialRTS0_ResultWait : TutorialRTSCommandBase {
		public TutorialRTS0_ResultWait( TutorialRTS0 tutorial ) : base( tutorial )
		{
			// Polls on every Update until the battle reaches RESULT mode, then clears the step and
			// reports done.
			m_proc.Func = WaitResultEnd;
		}
		// クリアを待つ
		void WaitResultEnd()
		{
			if( m_btl_main.m_mode == BATTLE_MODE.RESULT )
			{
			
				// 次のシークエンスへ
				m_proc.Func = null;
				m_done = true;
			}
		}
	}
	class TutorialRTS0_ResultTapWait : TutorialRTSCommandBase {
		public TutorialRTS0_ResultTapWait( TutorialRTS0 tutorial ) : base( tutorial )
		{
			m_proc.Func = SetNextButtonFocus;
			// Only a focus is created, with no arrow, so WaitNextButton destroys only the focus.
			m_tutorial.m_focus = FocusCircle.Create ();
		}
		// NEXT ボタンを押し、クリアを待つ
		void SetNextButtonFocus()
		{
			// フォーカスを当てる
			BoxCollider box_col = BtlMain.GetBtlMain().m_ui_result.m_next_button.GetComponent<BoxCollider> ();
			// The focus around the result screen's next button is 2.5 times its collider, and a
			// tap raises that button's click through WaitNextButton.
			m_tutorial.m_focus.SetTarget ( BtlMain.GetBtlMain().m_ui_result.m_next_button.gameObject, (int)(box_col.size.x * 2.5f), (int)(box_col.size.y * 2.5f), Vector3.zero, this.WaitNextButton );  // ボタンを強制的に押す。
		
			// 次のシークエンスへ
			m_proc.Func = WaitResultEnd;
		}
		// クリアを待つ
		void WaitResultEnd()
		{
			if( m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE )
			{
			
				// 次のシークエンスへ
				m_proc.Func = null;
				m_done = true;  // ここでNextボタンがクリックされたことにして次のシークエンスへ
				// m_end makes TutorialRTSBase call End() instead of just moving to the next drama
				// command.
				m_end = true;
			}
		}
		// NEXTボタンの演出
		void WaitNextButton(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			// The tap does not mark the command done; completion waits for NEXT_SCENE.
			Object.Destroy (m_tutorial.m_focus.gameObject);
		}
	}
	#endregion
}
