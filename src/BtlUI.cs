/*
 * Drives the battle screen's on-screen controls and notices, and hands player input to the battle
 * and touch systems. One instance registers itself as a singleton in Awake, and Start gathers
 * every child BtlUIComponent and pushes the root onto StaticManager. Init must run after Start: it
 * lets each component initialise, then sets the start, auto, speed, point and round widgets
 * according to the kind of battle BtlMain reports. Exec passes each tick on to those components.
 * While currentOpenDialog is non-null, most buttons do nothing. The give-up, continue and
 * mission-failed dialogs call each other back and can lead to spending CP, a server recovery
 * notice and a scene change.
 */
using System;
using UnityEngine;

public class BtlUI : MonoBehaviour
{
    private const int SPEED_LOCK_QUEST_MEDAL = 1;

    [SerializeField]
    public UITimeKeeper timeKeeper;
    [SerializeField]
    public UIShipCommand shipCommand;

    [SerializeField]
    public UIShipSelector shipSelector;
    [SerializeField]
    public BtlCannonTargetManager cannonTargetMng;
    [SerializeField]
    public UISkillInfo skillInfo;
    [SerializeField]
    public UIDefeatInfo defeatInfo;
    [SerializeField]
    public UIBtlTouchOperator touchOperator;
    [SerializeField]
    public UIGvGTreasureIcon gvgTreasureIcon;

    [SerializeField]
    public UIEventListener m_select_btn;
    [SerializeField]
    public UIEventListener m_start_btn;
    [SerializeField]
	public UIButton m_select_button;
	[SerializeField]
	public UIButton m_start_button;
	[SerializeField]
	public UILabel m_select_label;
	[SerializeField]
	public UILabel m_start_btn_label;
	[SerializeField]
	public UILabel m_achive_label;
    [SerializeField]
    public UILabel m_round_label;
    [SerializeField]
	public UIEventListener m_battle_end_btn;
    [SerializeField]
	public UIEventListener m_ga_battle_end_btn;
    [SerializeField]
	public UIButton m_end_btn;
	[SerializeField]
	public UIFightingPower[] m_fighting_power;
	[SerializeField]
	public UIResourceAmount[] m_resource_amount;
	[SerializeField]
	public UIRankPointInfo m_rank_info;
    [SerializeField]
    public UIDecorationPointInfo m_deco_info;
    [SerializeField]
    public GameObject m_warMedalRoot;
    [SerializeField]
    public GameObject m_gvgIconRoot;
	// スキル
	[SerializeField]
	public UIEventListener m_skill_play_button;
	[SerializeField]
	public UIEventListener m_skill_info_button;
	// 速度表示切替
	[SerializeField]
	public UIButton m_speed_button;
	[SerializeField]
	public UIButton m_auto_button;
	[SerializeField]
	public GameObject m_speed_checkmark;
	[SerializeField]
	public GameObject m_auto_checkmark;
	[SerializeField]
	public UILabel m_speed_label;
	[SerializeField]
	public UILabel m_auto_label;
	[SerializeField]
	public Color m_auto_off_color;
	[SerializeField]
	public Color m_auto_on_color;
	[SerializeField]
	public UIBattleMenu battle_menu;
	[SerializeField]
	public GameObject m_campaign_ship_obj;
	[SerializeField]
	public UILabel m_campaign_ship_label;
    [SerializeField]
    public UIShipLife[] m_ship_life;
    // 投了演出
    [SerializeField]
    public GameObject  m_enemy_giveup_prefab;
    // 計略艦破壊演出
    [SerializeField]
    public GameObject  m_win_complete_prefab;
    // 戦術攻撃終了演出
    [SerializeField]
    public GameObject  m_mission_clear_prefab;
    [SerializeField]
    public GameObject  m_round_start_prefab;
    [SerializeField]
    public GameObject  m_round_start_obj;
    // リプレイ
    [SerializeField]
    public GameObject   m_replay_obj;

    [SerializeField]
    public GameObject   m_event_battle_anim_prefab;
    [SerializeField]
    public GameObject   m_event_battle_anim_obj;
    [SerializeField]
    public GameObject   m_anc_bottom;



    /// <summary>
    /// Acts as the input lock: start, auto and speed clicks, and opening the mission-failed or
    /// give-up dialogs, only proceed while this is null.
    /// </summary>
    public DialogBase currentOpenDialog = null;

    /// <summary>
    /// Closes the tracked dialog if there is one; it does not reset currentOpenDialog, which the
    /// give-up callback clears itself.
    /// </summary>
    public void CloseDlialog()
    {
        if (currentOpenDialog != null)
	    {
	    	currentOpenDialog.Close();
	    }
    }
    
    #region シングルトン
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only when the destroyed object is that same
    /// registered instance.
    /// </summary>
    static BtlUI s_instance = null;
    public static BtlUI Instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// True when the continue dialog was opened from the give-up dialog's Deny choice; it decides
    /// whether declining or failing to pay returns the player to a dialog.
    /// </summary>
    private bool m_giveup_continue = false;
    
    /// <summary>
    /// Raised when the give-up or mission-failed dialog opens and lowered when their accept
    /// callbacks end the dialog.
    /// </summary>
    public bool m_is_giveup_open = false;

    #endregion シングルトン

    /// <summary>
    /// Filled in Start with inactive children included, so Init and Exec also reach components that
    /// are currently hidden.
    /// </summary>
    private BtlUIComponent[] components;

    private void Awake()
    {
        // A later instance destroys only this component, not its GameObject, and still runs the
        // selector activation below.
        if (s_instance == null)
        {
            s_instance = this;
        }
        else
        {
            Destroy(this);
        }
        shipSelector.gameObject.SetActive(true);
    }

    private void Start()
    {
        // Init loops over this array, so Init has to be called after Start has filled it.
        components = GetComponentsInChildren<BtlUIComponent>(true);
        SetAchiveText();
        // Paired with StaticManager.Pop in OnDestroy.
        StaticManager.Push(gameObject);
    }

    /// <summary>
    /// Clears the singleton only when the instance being destroyed is the one registered.
    /// </summary>
    private void OnDestroy()
    {
        StaticManager.Pop(gameObject);
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public void Init()
    {
        // Cannon targets load before the components initialise, then the buttons are set before
        // the campaign banner and round-start effects.
        cannonTargetMng.Load();
        foreach (BtlUIComponent component in components)
        {
            component.Init();
        }
        SetButton();
        SetCampaign();
        // The war medal area stays visible only in PvP and arena (GA) battles.
        if (!BtlMain.GetBtlMain().IsPvPBattle() && !BtlMain.GetBtlMain().IsGABattle())
        {
            m_warMedalRoot.SetActive(false);
        }
        if (!BtlMain.GetBtlMain().IsGvGChainBattle())
        {
            m_gvgIconRoot.SetActive(false);
        }
        SetRoundStart();
        if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.replay)
        {
            m_replay_obj.SetActive(true);
        }
        if (!TutorialManager.IsIntroDone)
        {
            m_end_btn.isEnabled = false;
        }
        // The first resource display is always hidden here; SetButton may also hide the second one
        // for conquest battles.
        m_resource_amount[0].gameObject.SetActive(false);
        // Resets the dialog flags so a reused UI doesn't carry give-up state over from the
        // previous battle.
        m_giveup_continue = false;
        m_is_giveup_open = false;
        // Without includeInactive, this refreshes the list with only the ship life widgets that
        // are active at this moment.
        m_ship_life = GetComponentsInChildren<UIShipLife>();
    }

    /// <summary>
    /// Runs each component's Exec in array order, the same order Init used.
    /// </summary>
    public void Exec()
    {
        foreach (BtlUIComponent component in components)
        {
            component.Exec();
        }
    }

    public void OnShipObjBroken(ShipObject obj)
    {
        // The recover row is looked up by the enum's integer value, even for the treasure case,
        // which does not use it.
        RecoverData recover = DataTableManager.GetData<RecoverData>((int)obj.m_cl_ship_obj_data.recover_data);
        // Any recovery type other than ammo or GvG treasure is ignored.
        switch (obj.m_cl_ship_obj_data.recover_data)
        {
            case RECOVER_DATA.AMMO_RECOVER:
                int bullet = (int)recover.val;
                // The bullet count comes from the table value truncated to int, and the ship's
                // position is passed along with it.
                shipCommand.AddBullet(bullet, obj.GetPosition());
                break;
            case RECOVER_DATA.GVG_TREASURE_RECOVER:
                gvgTreasureIcon.AddTreasure();
                break;
        }
    }

    public void OnSkillReady(int ship_idx, int team_idx)
    {
        // A ship index of -1 means there is no ship to update, so the call is ignored.
        if (ship_idx != -1)
        {
            shipSelector.SetSkillButton(ship_idx, team_idx, true);
        }
    }

    /// <summary>
    /// Only reads tweens on go itself, not its children, and restarts each one from the beginning.
    /// </summary>
    public static void PlayMsgTween(GameObject go)
    {
        UITweener[] tweens = go.GetComponents<UITweener>();
            foreach(UITweener tween in tweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
                // Each tween gets the same finish callback, so whichever finishes first
                // deactivates the object and ends the message.
                tween.SetOnFinished(() =>
                {
                go.SetActive(false);
                });
            }
    }

    public static void PlayTween(GameObject go)
    {
        // Unlike PlayMsgTween, this includes child tweens, does not reset them, and adds no finish
        // callback.
        UITweener[] tweens = go.GetComponentsInChildren<UITweener>();
        foreach(UITweener tween in tweens)
        {
            tween.PlayForward();
        }
    }

    public static void FadeOut()
    {
        // Does nothing if no "BattleUIRoot" object is registered.
        GameObject obj = UIManager.GetUIObject("BattleUIRoot");
        if(obj != null)
        {
            UIComponentFader fader = obj.GetComponent<UIComponentFader>();
            // Adds a fader on first use so later calls reuse the same component.
            if (fader == null)
            {
                fader = obj.AddComponent<UIComponentFader>();
            }
            fader.StartFade(UIComponentFader.DIRECTION.OUT);
        }
    }


    /// <summary>
	/// 攻撃開始ボタン.
	/// </summary>
	/// <param name="go">Go.</param>
	public void OnStartButtonClicked(GameObject go)
	{
		// Ignored while a dialog is open. Otherwise the touch operator starts the battle, the
		// point widgets are hidden, and the round label is shown.
		if (currentOpenDialog == null)
		{
			touchOperator.SetBattleStart();
			SetActive_PvPPointInfo(false);
			SetBattleStart();
		}
	}

	/// <summary>
	/// Toggles auto mode between OFF and ON, but not during the in-game tutorial, in arena battles,
	/// or while a dialog is open. Any other mode value leaves the label unchanged.
	/// </summary>
	public void OnAutoButtonClicked(GameObject go)
	{
        if( IsIngameTutorial() ){return;}
		if( BtlMain.GetBtlMain().IsGABattle() ) { return; }	// 闘艦なら切り替えしない
		if (currentOpenDialog == null)
		{
			if (BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.OFF)
			{
				m_auto_checkmark.SetActive(true);
				m_auto_label.text = Localization.Get("BTL_AUTO_ON");
                BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.ON;
			}
			else if (BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.ON)
			{
				m_auto_checkmark.SetActive(false);
				m_auto_label.text = Localization.Get("BTL_AUTO_OFF");
                BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.OFF;
			}

            // Sends the resulting mode to player 0 as a bool; any non-OFF value counts as auto.
            var auto_mode = (BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.OFF) ? true : false;
            BtlMain.GetBtlMain().GetBtlPlayer(0).SetAutoMode(auto_mode);
		}
	}

	/// <summary>
	/// Cycles the speed mode ONE to TWO to THREE and back to ONE, setting the label and BtlFunc
	/// time speed to 1, 2 or 3 to match. For example, a press at TWO gives THREE and speed 3.
	/// </summary>
	public void OnSpeedButtonClicked(GameObject go)
	{
        if( IsIngameTutorial() ){return;}
		if( BtlMain.GetBtlMain().IsGABattle() ) { return; }	// 闘艦なら切り替えしない
		if (currentOpenDialog == null)
		{
			if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.ONE)
			{
				m_speed_checkmark.SetActive(true);
				m_speed_label.text = Localization.Get("BTL_SPEED_TWO");
                BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.TWO;
				BtlFunc.SetTimeSpeed(2);
			}
			else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.TWO)
			{
				m_speed_checkmark.SetActive(true);
				m_speed_label.text = Localization.Get("BTL_SPEED_THREE");
                BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.THREE;
				BtlFunc.SetTimeSpeed(3);
			}
			else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.THREE)
			{
				m_speed_checkmark.SetActive(true);
				m_speed_label.text = Localization.Get("BTL_SPEED_ONE");
                BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.ONE;
				BtlFunc.SetTimeSpeed(1);
			}
		}
	}

	#region 演出系
	/// <summary>
	/// 一撃ボタンに張り替える。
	/// </summary>
	public void SetIntroBtlButton()
	{
		// Turns the start button into the all-attack button, whose click calls AllAttack unless
		// the in-game tutorial is running.
		m_start_btn_label.text = Localization.Get("BTL_BTN_ALL_ATTACK");
		m_start_btn.onClick = (GameObject obj) =>
		{
			if( IsIngameTutorial() ){return;}
			AllAttack();
		};
		this.m_start_btn.gameObject.SetActive(true);
		this.m_select_btn.gameObject.SetActive(false);
		// The button starts disabled, and SetWaitBtlButton enables it again after the delay from
		// GetBtlStartWaitTime.
		m_start_button.isEnabled = false;
        // Invoke finds the method by its string name, so renaming SetWaitBtlButton would silently
        // stop the button from ever enabling.
        Invoke("SetWaitBtlButton", GetBtlStartWaitTime());
	}

    /// <summary>
    /// 演出が再生されたあとに処理待ちに入るまでで発生するホールド時間。
    /// EXCEL-frame
    /// </summary>
    private float GetBtlStartWaitTime()
    {
        // The hold is 0 frames for most battles and 60 frames for monster battles, given in table
        // frames.
        int frames = 0;
        if( BtlMain.GetBtlMain().IsMonsterBattle() )
        {
           frames = 60;
        }
        // The frame count is turned into seconds using the table frame rate; with 0 frames the
        // delay is zero.
        return BtlFunc.ChangeFrame2Sec( frames, BtlDef.EXCEL_FRAME_RATE );
    }

	public void SetWaitBtlButton()
	{
		m_start_button.isEnabled = true;
	}

	/// <summary>
	/// 一撃ボタンのタップ
	/// </summary>
	public void AllAttack()
	{
		touchOperator.SetAllAttack();
	}
	#endregion

	/// <summary>
	/// バトルボタンを設定する。
	/// </summary>
	private void SetButton()
	{
		// Chooses start and select button visibility by battle type, checking conquest, then PvP
		// or arena, then GvG chain, then chain with round above 0, then everything else. After
		// that it wires the end and skill buttons and applies the auto and speed settings.
		if (BtlMain.GetBtlMain().IsConquestBattle())
		{
			m_start_btn.gameObject.SetActive(true);
			m_select_btn.gameObject.SetActive(false);
			m_start_btn.onClick = OnStartButtonClicked;
			
			SetActive_PvPPointInfo(false);
			m_resource_amount[1].gameObject.SetActive(false);
		}
		else if(BtlMain.GetBtlMain().IsPvPBattle() || BtlMain.GetBtlMain().IsGABattle() )
		{
			m_start_btn.gameObject.SetActive(true);
			// In this branch and the GvG branch, the handler is added to the listener's existing
			// onClick instead of replacing it as the other branches do.
			m_start_btn.onClick += OnStartButtonClicked;
			
            if( BtlMain.GetBtlMain().IsGABattle() || BtlMain.GetBtlMain().IsPvPBattle() )		// 編成・PvPポイント・リフレッシュを消す
            {
				// True only when start data exists, the round is 0, and it is not a replay. Later
				// rounds and replays get no start button.
				bool StartBtl1Flag = (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.round == 0 && !GameWork.s_btl_start_data.replay );	// 最初の出撃か？
                m_select_btn.gameObject.SetActive(false);
                m_start_btn.gameObject.SetActive( StartBtl1Flag );
            }
			
			SetActive_PvPPointInfo(true);
		}
		else if (BtlMain.GetBtlMain().IsGvGChainBattle())
		{
			m_start_btn.onClick += OnStartButtonClicked;
			bool isActive = true;
			if( GameWork.s_btl_start_data != null )
			{
				// For example, with start_round 2 and round 3 the start button is hidden; it is
				// also hidden in replays.
				if( GameWork.s_btl_start_data.replay || GameWork.s_btl_start_data.round > GameWork.s_btl_start_data.start_round ) 
				{ 
					isActive = false; 
				}
			}
			m_start_btn.gameObject.SetActive(isActive);
			m_select_btn.gameObject.SetActive(false);
			SetActive_PvPPointInfo(false);

			m_gvgIconRoot.SetActive(true);
			// Sets the treasure icon list to zero before any ship breaks; OnShipObjBroken adds
			// treasure to it later.
			gvgTreasureIcon.SetList(0, 0);
		}
		else if(BtlMain.GetBtlMain().IsChainBattle() && GameWork.s_btl_start_data.round > 0 )		// 演出用
		{
			// Later chain rounds show neither the start nor the select button.
			m_start_btn.gameObject.SetActive(false);
            m_select_btn.gameObject.SetActive(false);
			SetActive_PvPPointInfo(false);
		}
		else
        {
			m_start_btn.gameObject.SetActive(true);
            m_select_btn.gameObject.SetActive(false);
            m_start_btn.onClick = OnStartButtonClicked;
			
			SetActive_PvPPointInfo(false);
        }
		// The end button and both skill buttons are wired for every battle type; the skill buttons
		// and round label start hidden.
		m_battle_end_btn.gameObject.SetActive(true);
		m_battle_end_btn.onClick = OnQuitClicked;

		m_skill_play_button.gameObject.SetActive(false);
		m_skill_play_button.onClick = OnClickSkillPlayButton;
		m_skill_info_button.gameObject.SetActive(false);
		m_skill_info_button.onClick = OnClickSkillInfoButton;
        m_round_label.gameObject.SetActive(false);

		// Auto and speed are set last because both read the battle type and tutorial state again
		// themselves.
		SetButtonAuto();
		SetButtonSpeed();
	}

	/// <summary>
	/// Before the intro tutorial is done, the auto controls are hidden and the mode is left as it
	/// is. Arena forces auto ON for player 0, PvP restores the saved choice except in replays, GvG
	/// chain hides the controls, and other battles depend on IsQuest3baiOK.
	/// </summary>
	private void SetButtonAuto()
	{
        // チュートリアル中は非表示
        if(!TutorialManager.IsIntroDone)
        {
            m_auto_button.gameObject.SetActive(false);
            m_auto_label.gameObject.SetActive(false);
            m_auto_checkmark.SetActive(false);
            return;
        }

		if( BtlMain.GetBtlMain().IsGABattle() ) 		// 闘艦なら切り替えしない
		{ 
			m_auto_button.gameObject.SetActive(false);
			m_auto_label.gameObject.SetActive(false);
			m_auto_checkmark.SetActive(false);
			
			m_auto_label.text = Localization.Get("BTL_AUTO_ON");
			BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.ON;

            // プレイヤーを自動にする
            BtlMain.GetBtlMain().GetBtlPlayer(0).SetAutoMode(true);
		}
		else if( BtlMain.GetBtlMain().IsPvPBattle())		// 対人ならリプレイで操作が出来ない
		{
			// For example, with no start data this flag is true, so the button shows; only a
			// replay hides it.
			bool auto_button_flag = !( GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.replay );	// リプレイか？
			m_auto_button.gameObject.SetActive( auto_button_flag );
			m_auto_label.gameObject.SetActive( auto_button_flag );
			if( auto_button_flag )			// リプレイでないなら操作出来る
			{
				// The saved integer under "btl_skill_auto" (0 if never saved) is cast straight to
				// AUTO_MODE.
				SetAutoMode( ( AUTO_MODE) PlayerPrefs.GetInt("btl_skill_auto", 0) );	// アビリティの自動装填
			}
			else
			{
				SetAutoMode( AUTO_MODE.OFF );
			}
		}
		else if(BtlMain.GetBtlMain().IsGvGChainBattle())
		{
			m_auto_button.gameObject.SetActive(false);
			m_auto_label.gameObject.SetActive(false);
			m_auto_checkmark.SetActive(false);
		}
		else
		{
			// サーバが解放する条件
			// 攻撃倍速開始
			// パーフェクト未設定
			bool auto_ok = IsQuest3baiOK();
			// When auto is not unlocked the controls are hidden, and m_auto_mode keeps whatever
			// value it already had.
			m_auto_button.gameObject.SetActive( auto_ok );
			m_auto_label.gameObject.SetActive( auto_ok );
			if( auto_ok )
			{
				SetAutoMode( ( AUTO_MODE) PlayerPrefs.GetInt("btl_skill_auto", 0) );	// アビリティの自動装填
			}
		}
	}

	/// <summary>
	/// Writes the mode to BtlMain, then sets the checkmark, label and player 0 to match. Every
	/// value other than ON is treated as OFF and stored back as OFF.
	/// </summary>
	private void SetAutoMode(AUTO_MODE auto)
	{
        BtlMain.GetBtlMain().m_auto_mode = auto;

        if(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.ON)
		{
			m_auto_checkmark.SetActive(true);
			m_auto_label.text = Localization.Get("BTL_AUTO_ON");
			BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.ON;

            // プレイヤーを自動にする
            BtlMain.GetBtlMain().GetBtlPlayer(0).SetAutoMode(true);
		}
		else
		{
			m_auto_checkmark.SetActive(false);
			m_auto_label.text = Localization.Get("BTL_AUTO_OFF");
			BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.OFF;

            // プレイヤーを手動にする
            BtlMain.GetBtlMain().GetBtlPlayer(0).SetAutoMode(false);
		}
	}

	/// <summary>
	/// Mirrors SetButtonAuto for speed. Conquest always restores the saved speed, arena takes it
	/// from define data, PvP and GvG chain hide the controls, and other battles restore it only
	/// when IsQuest3baiOK allows.
	/// </summary>
	private void SetButtonSpeed()
	{
        // チュートリアル中は非表示
		if (!TutorialManager.IsIntroDone)
		{
		    m_speed_button.gameObject.SetActive(false);
            m_speed_label.gameObject.SetActive(false);
            m_speed_checkmark.SetActive(false);
			return;
		}

		if (BtlMain.GetBtlMain().IsConquestBattle())
		{
			bool act = true;
			m_speed_button.gameObject.SetActive(act);
			m_speed_label.gameObject.SetActive(act);
			m_speed_checkmark.gameObject.SetActive(act);

			if( act )
			{
				// Without a saved "btl_speed" value, PlayerPrefs returns 0. Any stored value that
				// matches none of ONE, TWO or THREE leaves the label and time speed untouched.
				BtlMain.GetBtlMain().m_speed_mode = (SPEED_MODE)PlayerPrefs.GetInt("btl_speed");
				if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.ONE)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_ONE");
					BtlFunc.SetTimeSpeed(1);
				}
				else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.TWO)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_TWO");
					BtlFunc.SetTimeSpeed(2);
				}
				else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.THREE)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_THREE");
					BtlFunc.SetTimeSpeed(3);
				}
			}
		}
		else if( BtlMain.GetBtlMain().IsGABattle() ) 		// 闘艦なら切り替えしない
		{ 
			m_speed_button.gameObject.SetActive(false);
			m_speed_label.gameObject.SetActive(false);
			m_speed_checkmark.SetActive(false);
			// The arena play speed comes from define data and is cast to int before the checks
			// below.
			int con = (int)BaseDataManager.GetDefineData(DefineDataType.GA_PLAY_SPEED);
			// 0 and 1 both mean 1x, 2 means 2x and 3 means 3x. Any other value leaves the mode and
			// time speed as they were.
			if( con == 1 || con == 0 )		// 等速
			{
				m_speed_label.text = Localization.Get("BTL_SPEED_ONE");
				BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.ONE;
				BtlFunc.SetTimeSpeed(1);
			}
			else if( con == 2 )			// 倍速
			{
				m_speed_label.text = Localization.Get("BTL_SPEED_TWO");
				BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.TWO;
				BtlFunc.SetTimeSpeed(2);
			}
			else if( con == 3 )		// 3倍
			{
				m_speed_label.text = Localization.Get("BTL_SPEED_THREE");
				BtlMain.GetBtlMain().m_speed_mode = SPEED_MODE.THREE;
				BtlFunc.SetTimeSpeed(3);
			}
		}
		else if( BtlMain.GetBtlMain().IsPvPBattle())		// 対人なら等速のまま
		{
			m_speed_button.gameObject.SetActive(false);
			m_speed_label.gameObject.SetActive(false);
			m_speed_checkmark.gameObject.SetActive(false);

			// PvP only resets the label text; the time speed is not changed here.
			m_speed_label.text = Localization.Get("BTL_SPEED_ONE");
		}
		else if(BtlMain.GetBtlMain().IsGvGChainBattle())
		{
			m_speed_button.gameObject.SetActive(false);
			m_speed_label.gameObject.SetActive(false);
			m_speed_checkmark.SetActive(false);
		}
		else
		{
			// サーバが解放する条件
			// 攻撃倍速開始
			// パーフェクト未設定
			bool act = IsQuest3baiOK();
			// The checkmark's visibility follows the unlock flag just like the button and label.
			m_speed_button.gameObject.SetActive(act);
			m_speed_label.gameObject.SetActive(act);
			m_speed_checkmark.gameObject.SetActive(act);

			if( act )
			{
				BtlMain.GetBtlMain().m_speed_mode = (SPEED_MODE)PlayerPrefs.GetInt("btl_speed");
				if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.ONE)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_ONE");
					BtlFunc.SetTimeSpeed(1);
				}
				else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.TWO)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_TWO");
					BtlFunc.SetTimeSpeed(2);
				}
				else if (BtlMain.GetBtlMain().m_speed_mode == SPEED_MODE.THREE)
				{
					m_speed_label.text = Localization.Get("BTL_SPEED_THREE");
					BtlFunc.SetTimeSpeed(3);
				}
			}
		}
	}

	/// <summary>
	/// PvP and arena always return false. Other battles need both the last user quest and its base
	/// quest, and then return true if best_point is at least 1 or the base quest has spd_up equal
	/// to 1.
	/// </summary>
	public bool IsQuest3baiOK()
	{
		if( BtlMain.GetBtlMain().IsPvPBattle() ) 		// 対人なら切り替えしない
		{ 
			return false;
		}
		if( BtlMain.GetBtlMain().IsGABattle() ) 		// 闘艦なら切り替えしない
		{ 
			return false;
		}

		// サーバが解放する条件
		// 攻撃倍速開始
		// パーフェクト未設定
		var Quest	= QuestUtil.GetLastUserQuest();
		// If either quest record is missing, the result is false.
		var BaseQuest	= QuestUtil.GetLastBaseQuest();

		if (Quest != null && BaseQuest != null)
		{
			if (Quest.best_point >= 1)
			{
				return true;
			}
            if (BaseQuest.spd_up == 1)
            {
                return true;
            }
		}

		return false;
	}

	/// <summary>
	/// Called from Start, before Init. It shows the quest's achievement text when there is a base
	/// quest and a fallback text otherwise, and hides the label in replays.
	/// </summary>
	public void SetAchiveText()
	{
		SvQuestData BaseQuest	= QuestUtil.GetLastBaseQuest();
		if(BaseQuest != null)
		{
			// The base quest's achive_condition is used as a text id and turned into display text
			// by DataTableManager.
			m_achive_label.text	= DataTableManager.GetText(BaseQuest.achive_condition);
		}
		else
		{
			// GvG chain shows the GvG text only when gvg_boss_flag is exactly 1; every other
			// battle falls back to the PvP text.
			if(BtlMain.GetBtlMain().IsGvGChainBattle())
			{
				if( GameWork.s_btl_start_data.gvg_boss_flag == 1 ){
					m_achive_label.text = Localization.Get("BTL_GVG_ACHIVE");
				}
				else{
					m_achive_label.text = Localization.Get("BTL_PVP_ACHIVE");
				}
			}
			else
			{
				m_achive_label.text	= Localization.Get("BTL_PVP_ACHIVE");
			}
		}
		// リプレイ中は非表示
		bool flag = true;
		if(GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.replay)
		{
			flag = false;
		}
		m_achive_label.gameObject.SetActive( flag );
	}

	public void SetBtlEndButtonState(bool flag)
	{
		// Has no effect during any tutorial, so the end button keeps the state Init gave it.
		if( TutorialManager.IsTutorial ) { return; }
		m_end_btn.isEnabled = flag;
	}
	
	/// <summary>
	/// Enabling uses the on colour and shows the checkmark only if auto is not OFF. Disabling uses
	/// the off colour and always hides the checkmark.
	/// </summary>
	public void SetAutoButtonState(bool flag)
	{
		m_auto_button.isEnabled = flag;
		//変更中の文字色
		if(flag){
			m_auto_label.color = m_auto_on_color;
			if( BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.OFF )
			{
				m_auto_checkmark.SetActive(true);
			}
		}else{
			m_auto_label.color = m_auto_off_color;
			m_auto_checkmark.SetActive(false);
		}
	}
	public void SetSpeedButtonState(bool flag)
	{
		m_speed_button.isEnabled = flag;
		if(flag){
			// Speed reuses the auto colour pair. Unlike auto, the checkmark shows whenever the
			// button is enabled.
			m_speed_label.color = m_auto_on_color;
			m_speed_checkmark.SetActive(true);
		}else{
			m_speed_label.color = m_auto_off_color;
			m_speed_checkmark.SetActive(false);
		}
	}

	/// <summary>
	/// Only works while the skill manager has a stopped hero. It switches off the skill AI and
	/// replays a tap on that hero, flagged as an intro tap.
	/// </summary>
	public void OnClickSkillPlayButton( GameObject go )
	{
		SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;

		if( sm.m_stop_skill_hero == null ) { return; }

		// アビリティ中断AI停止
		sm.m_skill_play_ai	= false;
	
		bool isIntroDrama	= true;		// ダミータップ、ボタンを押したことにする 
		touchOperator.TapChara( sm.m_stop_skill_hero, isIntroDrama );
	}
	
	public void OnClickSkillInfoButton( GameObject go )
	{
		SkillManager sm = BtlMain.GetBtlMain().m_skill_manager;

		if( sm.m_stop_skill_hero == null ) { return; }
		
		// Opens an info window for the stopped hero. The awakened flag comes from the hero's
		// awakening_type.
		SimpleInfoWindow w = SimpleInfoWindow.Create();

		// 敵味方判定も行いたいし、必ず基底Shipのデータを与えるように
		w.OpenRTS( sm.m_stop_skill_hero.m_user_hero_data, HeroUtil.IsAwoken( (HeroAwakeningTypeDef)sm.m_stop_skill_hero.m_user_hero_data.awakening_type ) );
	}
	
	/// <summary>
	/// バトルシーン離脱時に各エフェクトを全て消す
	/// </summary>
	public void ReleaseTapEvent()
	{
		// Passes straight through to the touch operator.
		touchOperator.ReleaseTapEvent();
	}

	// ポイント演出
	// PvPポイント、所持編成コスト、ランク数、装飾アイテム数
	public void SetActive_PvPPointInfo( bool is_active )
	{
		// Rank, decoration and every fighting power widget change visibility together.
		m_rank_info.SetActive( is_active );
		m_deco_info.SetActive( is_active );
		foreach( UIFightingPower fp in m_fighting_power )
		{
			fp.SetActive( is_active );
		}
	}
	
	/// <summary>
	/// Only opens when no dialog is open. The failure lines come from BattleMission using the
	/// quest, heroes, ships, elapsed time and HP rate passed in.
	/// </summary>
	public void OpenMissionFailedDialog( int quest_id, CharaHero[] heros, Ship[] ships, float passed_time, float now_hp_rate  )
	{
		if (currentOpenDialog== null)
		{
			// 『戦術失敗』のコールバック
			System.Action<WindowResponse.Reply>CallbackMissionFailed = ( rep ) => 
			{
                BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
                m_is_giveup_open = false;
			};

			// NoCancel with one end button, so the only way out is the callback, which moves the
			// battle to RESULT.
			UIDialogData data = new UIDialogData(
				Localization.Get("BATTLE_MISSION_FAILED_DIALOG_TITLE"),
				BattleMission.GetMissionFailedTexts( quest_id, heros, ships, passed_time, now_hp_rate ),
				DialogBase.Type.NoCancel,
				Localization.Get( "BATTLE_MISSION_FAILED_DIALOG_END_BUTTON" ),
				string.Empty ) ;

			// The dialog is stored as currentOpenDialog, so other input stays blocked while it is
			// showing.
			currentOpenDialog	= DialogMessage.Open(data, null, CallbackMissionFailed, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true) ;
			m_is_giveup_open = true;
		}
	}
	
	// 艦隊編成に戻る
	public void OpenGiveUpDialog()
	{
		// When continuing is not allowed, this returns without opening a dialog or changing any
		// flag.
		if (!GameParam.IsContinueOK())
		{
			return;
		}

		if (currentOpenDialog== null)
		{
			// コンティニュー確認
			System.Action<WindowResponse.Reply> YesNoGiveUpContinue = (rep) =>
			{
				// Ok gives up; Deny opens the continue dialog and marks it as coming from give-up.
				// currentOpenDialog is cleared after either reply.
				if (rep == WindowResponse.Reply.Ok)
				{
                    // Compares enum ordinals, so this check depends on the declaration order of
                    // BATTLE_MODE. Giving up only ends the battle up to BATTLE.
                    if( (int)BtlMain.GetBtlMain().m_mode <= (int)BATTLE_MODE.BATTLE ) 
                    {
                        BtlMain.GetBtlMain().m_game_param.m_is_give_up_end	= true;
                        BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
                    }
                    m_is_giveup_open = false;

				}
				else if (rep == WindowResponse.Reply.Deny)
				{
					// Passing true means that declining or failing to pay in the continue dialog
					// leads back here.
					OpenContinueDialog(true);
				}
				currentOpenDialog	= null ;
			};

			// YesNo確認
			currentOpenDialog = DialogMessage.Open(DIALOG_KIND.BATTLE_GIVE_UP_CONTINUE, null, YesNoGiveUpContinue);
			// Cancel and the back key are both disabled, so the player has to choose one of the
			// two buttons.
			currentOpenDialog.m_noYes.m_enable_cancel = false;
			// バックキーで閉じられないように
			currentOpenDialog.m_window.BackKeyLock =true;

            // A battle that ended by time-up gets its own message; otherwise the normal give-up
            // message is used.
            string BattleMsg = "" ;
            if( BtlMain.GetBtlMain().m_game_param.m_is_timeup_end ) {
                BattleMsg = Localization.Get( "DIALOG_CONTEXT_GIVE_UP_BATTLE_TIMEUP" ) ;
            } else {
                BattleMsg = Localization.Get("DIALOG_CONTEXT_GIVE_UP_BATTLE") ;
            }      
           
			currentOpenDialog.SetTexts(
                DialogBase.Type.NoYes, BattleMsg, Localization.Get("DIALOG_TITLE_QUIT_BATTLE"),
                Localization.Get("DIALOG_BUTTON_GIVE_UP"), Localization.Get("BTL_BTN_CONTINUE"),
				NGUIText.Alignment.Left 
				);
			// Set after the texts so the flag only goes up once the dialog has been opened.
			m_is_giveup_open = true;
		}
	}

	// コンテニューダイアログ
	public void OpenContinueDialog( bool giveup_continue )
	{
		// On Ok, pays the continue cost in CP and sends the battle recovery notice, with
		// CallbackContinue and CallbackNotifyBattleRecovery as the two callbacks. On any other
		// reply, it returns to the give-up dialog only when this dialog came from give-up.
		System.Action<WindowResponse.Reply> YesNoContinue = ( rep ) => 
		{
			if ( rep == WindowResponse.Reply.Ok ) 
			{
				ResourceConsumeManager.Consume(ConsumeType.CP,  GetContinueCP(), CallbackContinue, true, RequestNotifyBattleRecovery(), CallbackNotifyBattleRecovery );
			}
			else
			{
				if( m_giveup_continue )
				{
					OpenGiveUpDialog();
				}
			}
		};
		
		// This dialog is not stored in currentOpenDialog, so it does not block the other buttons.
		DialogBase dialog	= DialogMessage.Open(DIALOG_KIND.BATTLE_CONTINUE, null, YesNoContinue) ;

		string text			= GetContinueText() ;
		string yes_text		= GetContinueYesText() ;

		dialog.SetTexts(
						DialogBase.Type.Confirm, text, Localization.Get("BTL_BTN_CONTINUE"), yes_text, string.Empty,
						NGUIText.Alignment.Left
						);

		// Set after opening, which still works because the callbacks only read it once the player
		// replies.
		m_giveup_continue = giveup_continue;
	}

	// yesボタン
	private string GetContinueYesText()
	{

		// The button text is the gem icon tag followed by the cost, for example
		// "<icon=font_gem_icon_24>" plus "5" when the cost is 5.
		int    need_cp  = GetContinueCP() ;
		string yes_text = "<icon=font_gem_icon_24>" + need_cp.ToString() ;

		return yes_text ;
	}

	private string GetContinueText()
	{
		// The {0} placeholder in the localized text becomes the icon tag plus the player's current
		// CP total.
		int    now_cp	= UserDataManager.Cp.cp_total ;
		string text		= Localization.Get("DIALOG_CONTEXT_CONTINUE"); ;
		text	= text.Replace("{0}", "<icon=font_gem_icon_24>" + now_cp.ToString() ) ;

		return text ;
	}

	private int GetContinueCP()
	{
		// The continue price is req_cp_continue from the last base quest.
		var baseQuest          = QuestUtil.GetLastBaseQuest();
		int resource           = baseQuest.req_cp_continue;

		return resource ;
	}

	/// <summary>
	/// If the CP was not spent and this flow came from give-up, the continue dialog opens again.
	/// </summary>
	private void CallbackContinue( bool used )
	{
		// 使えなかった場合はコンティニュー確認を再表示
		if ( used == false ) {
			if( m_giveup_continue ) {
				OpenContinueDialog(m_giveup_continue);
			}
		}
	}

	ServerWebRequestFunctions RequestNotifyBattleRecovery()
	{
		// Uses the map start data's quest battle id with a repeat count of 1.
		var quest_btl_id	= GameWork.s_map_start_data.m_quest_battle_id;
		var repeatCount = 1;

		return GameNotifyBattleRecoveryRequest.Create(quest_btl_id, repeatCount );
	}

	private void CallbackNotifyBattleRecovery(bool success, ServerWebResponse response)
	{
		// Continues only on success with a response of the expected type. It saves continue data,
		// records the server's continue count, and loads the "continue" scene.
		if (success)
		{
			GameNotifyBattleRecoveryResponse res = response as GameNotifyBattleRecoveryResponse;
			if(res != null)
			{
				GameParam.SetContinueData();
				GameWork.s_btl_start_data.continue_count	= res.continue_num;

				SceneManager.ChangeScene("continue", SceneManager.Type.Object );
			}
		}
	}

	private void SetCampaign()
	{
		// PvP and arena battles never show the campaign banner.
		if( BtlMain.GetBtlMain().IsPvPBattle() ) { return; }
		if( BtlMain.GetBtlMain().IsGABattle() ) { return; }
		// 出現キャンペーン艦
		SvCampaignData campaignData;
		bool isBattleCampaign	= CampaignUtil.IsBattleCampaign(out campaignData, CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE) ;
		if( isBattleCampaign )
		{
			m_campaign_ship_obj.SetActive(true);
			
			string text	= campaignData.text;
			int param1	= campaignData.param1;
			// The campaign's param1 replaces {0} in its text, for example a param1 of 3 becomes
			// "3".
			text		= text.Replace("{0}", param1.ToString());
			m_campaign_ship_label.text = text;
		}
	}
	
	/// <summary>
	/// The next-enemy cost is next_ready_cost from the battle start data; arena pays it in food and
	/// all other battles in gold.
	/// </summary>
	private int GetNextEnemyCost()
	{
		return GameWork.s_btl_start_data.next_ready_cost ;
	}

	private ConsumeType GetNextEnemyResource()
	{
		if( BtlMain.GetBtlMain().IsGABattle() ) 	{ return ConsumeType.Food;	}
		return ConsumeType.Gold;
	}

	private void CallbackNextEnemy( bool used )
	{
		if (used == true) 
		{
			// After a successful payment, the end, select and start buttons are locked before
			// BtlMain moves on to the next enemy.
			m_end_btn.isEnabled = false;
			m_select_button.isEnabled = false;
			m_start_button.isEnabled = false;

			BtlMain.GetBtlMain().NextEnemy();
		}
	}
	
	/// <summary>
	/// Arena builds the text with food and its icon; other battles use gold. Both fill {0} of the
	/// same localized key.
	/// </summary>
	private string GetNextEnemyText()
	{
		if( BtlMain.GetBtlMain().IsGABattle() ) 		{	return GetNextEnemyTextFood(); }
		return GetNextEnemyTextGold();
	}

	private string GetNextEnemyTextGold()
	{
		string text	= Localization.Get("DIALOG_CONTEXT_NEXT_ENEMY") ;
		int now_gold = UserDataManager.Param.gold ;
		text = text.Replace("{0}", "<icon=font_gold_icon_24>" + now_gold.ToString() ) ;

		return text;
	}
	private string GetNextEnemyTextFood()
	{
		string text	= Localization.Get("DIALOG_CONTEXT_NEXT_ENEMY") ;
		int now_food = UserDataManager.Param.food;
		text = text.Replace("{0}", "<icon=font_food_icon_24>" + now_food.ToString() );

		return text;
	}

	private string GetNextEnemyYesText()
	{
		if( BtlMain.GetBtlMain().IsGABattle() ) 		{	return GetNextEnemyYesTextFood(); }
		return GetNextEnemyYesTextGold();
	}

	private string GetNextEnemyYesTextGold()
	{
		int need_gold = GetNextEnemyCost();
		string yes_text = "<icon=font_gold_icon_24>" + need_gold.ToString();
		return yes_text;
	}
	private string GetNextEnemyYesTextFood()
	{
		int need_food = GetNextEnemyCost();
		string yes_text = "<icon=font_food_icon_24>" + need_food.ToString();

		return yes_text;
	}

	/// <summary>
	/// 投了演出
	/// </summary>
	public void SetGiveupEnemy()
	{
		// Setting transform.parent keeps the world transform, so the local position, rotation and
		// scale are reset to place the effect at this UI's origin at unit scale.
		GameObject obj = SceneManager.Instantiate(m_enemy_giveup_prefab) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 計略艦破壊演出
	/// </summary>
	public void SetWinComplete()
	{
		// Same instantiate and reparent steps as SetGiveupEnemy, using the win-complete prefab.
		GameObject obj = SceneManager.Instantiate(m_win_complete_prefab) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 戦術攻撃終了演出
	/// </summary>
	public void SetMissionClear()
	{
		// Same steps again, using the mission-clear prefab.
		GameObject obj = SceneManager.Instantiate(m_mission_clear_prefab) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	// チュートリアル専用かどうか
	private bool IsIngameTutorial()
	{
		// True only when the intro is finished and a tutorial is still active; the intro itself is
		// handled by the TutorialManager.IsIntroDone checks.
		return (TutorialManager.IsIntroDone && TutorialManager.IsTutorial);
	}


	/// <summary>
	/// ラウンド開始プレハブ用
	/// </summary>
	private void SetRoundStart()
	{
		//闘艦戦以外は基本生成しない。
		if( BtlMain.GetBtlMain().IsGABattle() ) {
			{
				// Only arena battles create the round-start banner. It is parented under this UI,
				// plays its opening clip and is told the stored round.
				m_round_start_obj = SceneManager.Instantiate(m_round_start_prefab) as GameObject;
				m_round_start_obj.transform.parent			= this.transform;
				m_round_start_obj.transform.localPosition	= Vector3.zero;
				m_round_start_obj.transform.localRotation	= Quaternion.identity;
				m_round_start_obj.transform.localScale		= Vector3.one;
				m_round_start_obj.GetComponent<Animation>().Play("ArenaRoundStart");

				UIRoundStart roundStart = m_round_start_obj.GetComponent<UIRoundStart>();
				roundStart.SetRoundGA( BtlMain.GetBtlMain().m_start_data.round );
			}
		}
		else if(BtlMain.GetBtlMain().IsChainBattle() && GameWork.s_btl_start_data.round > 0)
		{
			// Chain battles past round 0 get the event banner under the bottom anchor instead.
			m_event_battle_anim_obj = SceneManager.Instantiate(m_event_battle_anim_prefab) as GameObject;
			// The prefab's own local position is read before reparenting and written back
			// afterwards, so its layout offset is kept.
			Vector3 pos = m_event_battle_anim_obj.transform.localPosition;
            m_event_battle_anim_obj.transform.parent			= m_anc_bottom.transform;
            m_event_battle_anim_obj.transform.localPosition	= pos;
            m_event_battle_anim_obj.transform.localRotation	= Quaternion.identity;
            m_event_battle_anim_obj.transform.localScale		= Vector3.one;
			m_event_battle_anim_obj.GetComponent<Animation>().Play("EventBattle");

			UIRoundStart roundStart = m_event_battle_anim_obj.GetComponent<UIRoundStart>();
			roundStart.SetRoundChain( BtlMain.GetBtlMain().m_start_data.round );
		}
	}

	/// <summary>
	/// Plays the arena banner's closing clip and hides the chain banner; a banner that was never
	/// created is skipped.
	/// </summary>
	private void SetRoundStartEnd()
	{
		if( m_round_start_obj != null ) 
		{
			m_round_start_obj.GetComponent<Animation>().Play("ArenaRoundStartEnd");
		}
		if( m_event_battle_anim_obj != null ) 
		{
			m_event_battle_anim_obj.SetActive(false);
		}
	}
	/// <summary>
	/// Shows the round label as the stored round plus one, so a stored round of 0 reads as round 1.
	/// Battles that are neither arena nor chain show no label.
	/// </summary>
	public void SetBattleStart()
	{
		if( BtlMain.GetBtlMain().IsGABattle() ) {
			
			// The arena text fills only {0}; for example, a stored round 2 shows 3.
			int round = BtlMain.GetBtlMain().m_start_data.round + 1;

			string splife_text = Localization.Get("BTL_LBL_ROUND_GA");
			splife_text = splife_text.Replace("{0}",  round.ToString());
			m_round_label.text = splife_text;
			m_round_label.gameObject.SetActive(true);

			SetRoundStartEnd();
		}
		else if( BtlMain.GetBtlMain().IsChainBattle() || BtlMain.GetBtlMain().IsGvGChainBattle() )
		{
			if( BtlMain.GetBtlMain().IsGvGChainBattle() )
			{
				int round = BtlMain.GetBtlMain().m_start_data.round + 1;
				int end = BtlMain.GetBtlMain().m_start_data.chain_round_end;

				// GvG chain fills {0} and {1} with String.Format. For example, round 2 with
				// chain_round_end 5 shows 3 and 5.
				string splife_text = String.Format(Localization.Get("BTL_LBL_ROUND_CH"), round, end);
				m_round_label.text = splife_text;
				m_round_label.gameObject.SetActive(true);
				
				SetRoundStartEnd();
			}
			else
			{
			// Plain chain battles get the same result through literal replacement of {0} and {1}.
			int round = BtlMain.GetBtlMain().m_start_data.round + 1;
			int end = BtlMain.GetBtlMain().m_start_data.chain_round_end;

			string splife_text = Localization.Get("BTL_LBL_ROUND_CH");
			splife_text = splife_text.Replace("{0}",  round.ToString());
			splife_text = splife_text.Replace("{1}",  end.ToString());
			m_round_label.text = splife_text;
			m_round_label.gameObject.SetActive(true);

			SetRoundStartEnd();
		}
	}
	}

	// バトルメニュー
	public void OnClickBattleEndButton (GameObject go)
	{
		// Hands the click to UIBattleMenu's static handler.
		UIBattleMenu.OnClickBattleEndButtonCore();
	}
	
	/// <summary>
	/// メニューを停止する
	/// </summary>
	public bool IsBattleMenuStop()
	{
		// Arena and guild chain battles keep running while the menu is open; every other battle is
		// paused.
		if( BtlMain.GetBtlMain().IsGABattle() ) { return false; }
		if( BtlMain.GetBtlMain().IsGuildChainBattle	() ) { return false; }
		return true;
	}

	/// <summary>
	/// 挑戦やめるボタン押時処理
	/// </summary>
	/// <param name="go"></param>
	public void OnQuitClicked(GameObject go)
	{
        // The end button's enabled state also gates the menu, so SetBtlEndButtonState and
        // CallbackNextEnemy control access to it.
        if( !m_end_btn.isEnabled )
        {   // バトルメニュー開けない状態 
            return;
        }
        // In-game tutorial runs and modes past BATTLE never open the menu.
        if( IsIngameTutorial() ) {return;}
		// Ordinal comparison on BATTLE_MODE. The menu opens only up to BATTLE.
		if( (int)BtlMain.GetBtlMain().m_mode <= (int)BATTLE_MODE.BATTLE)
		{
			// The battle is paused before the menu is created, so no battle time passes while it
			// opens.
			if( IsBattleMenuStop() )
			{
				BtlMain.GetBtlMain().SetStop();		// 挑戦中断
			}
			
			// シナリオの時だけ殿の顔を右上に寄せる。
			bool face_side_right = ( (int)BtlMain.GetBtlMain().m_mode >= (int)BATTLE_MODE.BATTLE );
		    // The outer check caps the mode at BATTLE, so face_side_right is true exactly when the
		    // mode is BATTLE.
		    battle_menu = UIBattleMenu.CreateAndOpen( face_side_right );
		}
	}

	private void SendMessageBack()
	{
	    if( TutorialManager.IsTutorial ) {return;}
		if( BtlMain.GetBtlMain().IsGABattle() ) { return; }	// 闘艦は不可
		// The back key acts like the quit button, but only up to BATTLE and never during
		// tutorials or arena battles.
		if( (int)BtlMain.GetBtlMain().m_mode <= (int)BATTLE_MODE.BATTLE)
		{
			// Passes null because OnQuitClicked never reads its GameObject argument.
			OnQuitClicked(null);
		}
	}

	/// <summary>
	/// Showing the controls again re-runs SetButtonAuto and SetButtonSpeed, so the auto and speed
	/// buttons come back only where the battle rules allow; this can also re-apply the saved time
	/// speed.
	/// </summary>
	public void SetBattleDramaButton(bool flag)
	{
		m_start_button.gameObject.SetActive(flag);
		m_achive_label.gameObject.SetActive(flag);
		m_end_btn.gameObject.SetActive(flag);
		if (flag)
		{
			SetButtonAuto();
			SetButtonSpeed();
		}
		else
		{
			m_speed_button.gameObject.SetActive(flag);
			m_auto_button.gameObject.SetActive(flag);
		}
		// The "tap an enemy ship" prompt follows the same flag as the other controls.
		touchOperator.msgTapEnemyShip.gameObject.SetActive(flag);
	}
}
