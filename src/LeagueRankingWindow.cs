/*
 * Shows a league ranking window for one league type and keeps at most one live instance in the
 * static Instance. Create closes any existing window and builds the prefab under a UI anchor. Init
 * then builds a LeagueCommonData that drives the term bar and the ranking, league, player and
 * reward parts, and it requests the league term. Tab buttons for the other league types check
 * enabled functions, tutorial state and aggregation, then replace this window through Create. A
 * battle button is wired for each type, and for PvP and GA a coroutine refreshes its cost label.
 * Closing fades out, waits for the fade through the process function, then destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueRankingWindow : WindowSystem
{
	//==========================================================================
	// インナークラス
	//==========================================================================

	public class StartParam
	{
		/// <summary> 開始時の表示がランキング表示か</summary>
		public bool RankingMode;
		/// <summary>戦闘ボタンの表示のアクティブ。戦闘画面からは非アクティブ化したい</summary>
		public bool BattleButtonActive;
		/// <summary>リーグ変更ボタンが有効か</summary>
		public bool LeagueChangeButtonEnable;

		//--------------------------------------------------------------

		public StartParam()
		{
			// Every flag defaults to true. The tab click handler treats a null start_param like
			// these defaults, because only an explicit false blocks a league change.
			RankingMode = true;
			BattleButtonActive = true;
			LeagueChangeButtonEnable = true;
		}
	}

	/// <summary>
	/// Seconds between polls in UpdatePvPCost and UpdateGaCost. SetBattleButton builds one
	/// WaitForSeconds from this value, and every loop iteration reuses it.
	/// </summary>
	private const float COST_UPDATE_INTERVAL = 5.0f;	// ゲージ更新間隔

	//==========================================================================

	// シリアライズ
	[SerializeField]
	private UILabel m_title = null;
	[SerializeField]
	private PopupList m_term_bar = null;
	[SerializeField]
	private LeagueRankingWindowParts_Ranking m_ranking_parts = null;
	[SerializeField]
	private LeagueRankingWindowParts_League m_league_parts = null;
	[SerializeField]
	private LeagueRankingWindowParts_Player m_player_parts = null;
	[SerializeField]
	private LeagueRankingWindowParts_Reward m_reward_parts = null;
	[SerializeField]
	private UIButton m_button_change_league = null;
	[SerializeField]
	private UIButton m_button_battle = null;
	[SerializeField]
	private UIButtonLock_League m_button_btl_lock = null;
	[SerializeField]
	private UILabel m_button_battle_name = null;
	[SerializeField]
	private UICustomLabel m_battle_cost = null;
	[SerializeField]
	private UIComponentFader m_fader = null;
	[SerializeField]
    private GameObject[] m_started_active_objs = null;
	[SerializeField]
	private UIToggle m_togglePvP = null;
	[SerializeField]
	private UIButton m_buttonPvP = null;
	[SerializeField]
	private UIToggle m_toggleGA = null;
	[SerializeField]
	private UIButton m_buttonGA = null;
	[SerializeField]
	private UIToggle m_toggleConquest = null;
	[SerializeField]
	private UIButton m_buttonConquest = null;

	/// <summary>
	/// Invoked from OnClosed after the object has been passed to UIManager.DestroyUIObject.
	/// </summary>
	public System.Action eventClose = null;
	/// <summary>
	/// Forwarded through OnVisitFriend whenever LeagueCommonData raises its own eventVisitFriend.
	/// </summary>
	public System.Action eventVisitFriend = null;

	/// <summary>
	/// The most recently created window. A tab switch runs Close and then Create, and Create sets
	/// Instance to the new window before the old one finishes fading. The old window's OnClosed
	/// therefore leaves Instance alone unless it still points at itself.
	/// </summary>
	public static LeagueRankingWindow Instance = null;

	/// <summary>
	/// Created in Init and shared with every part through the constructor. OnDestroy calls Abort
	/// and then Dispose on it.
	/// </summary>
	private LeagueCommonData m_comm = null;

	private WaitForSeconds m_update_interval = null;
	/// <summary>
	/// The cost and max last drawn by the running update coroutine. Both start at 0, so the first
	/// poll redraws the label unless the values are 0/0.
	/// </summary>
	private int m_prev_cost;
	private int m_prev_cost_max;

	//--------------------------------------------------------------

	private bool m_clear_btn_cache = false;
	
	/// <summary>
	/// start_param may be null, and layer defaults to the dialog panel. Instance already points at
	/// the new window when Init and Open run.
	/// </summary>
	public static LeagueRankingWindow Create(League.Type type , StartParam start_param = null , PANEL_TYPE layer = PANEL_TYPE.UI_DIALOG )
	{
		// The old window only starts closing here. Its fade-out and destruction finish later, so
		// two windows briefly exist side by side.
		if (Instance != null) Instance.CloseWindow();

		Transform layer_transform = UIManager.GetAnchorTransform(layer, UIAnchor.Side.Center);

		UnityEngine.Object prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/League/league_ranking_window_2.prefab");
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		// In Unity, assigning a parent keeps world scale, so the local scale is reset to one after
		// attaching to the anchor.
		obj.transform.parent = layer_transform;
		obj.transform.localScale = Vector3.one;
		// The window takes the anchor's layer so that it renders with the rest of that panel.
		Utility.SetLayerRecursively(obj, layer_transform.gameObject.layer, true);
		UIManager.Manage(obj, true);

		LeagueRankingWindow window = obj.GetComponent<LeagueRankingWindow>();
		Instance = window;
		window.Init(type , start_param);
		window.Open();
		return window;
	}
	
	protected override void Awake()
	{
		base.Awake();

		// OnClosed clears Instance if it still refers to this window and destroys the object; it runs only after the fade-out
		// finishes, via WaitForAnimEnd.
		m_ClosedDelegate = OnClosed;

		// The window shows the ranking, league and reward parts and hides the player part. Each
		// part's own Awake sets its root inactive.
		m_ranking_parts.SetActive(true);
		m_league_parts.SetActive(true);
		m_reward_parts.SetActive(true);
		m_player_parts.SetActive(false);

		foreach (GameObject go in m_started_active_objs)
			go.SetActive(false);
	}

	protected override void OnOpen()
	{
		PlayFade(true);
	}
	
	/// <summary>
	/// After starting the fade-out, m_Proc.Func is switched to WaitForAnimEnd so that Closing waits
	/// until the fader stops.
	/// </summary>
	protected override void OnClose()
	{
		m_term_bar.Close();
		PlayFade(false);
		m_Proc.Func = WaitForAnimEnd;
	}

	/// <summary>
	/// Closes whatever window Instance holds, which need not be this one.
	/// </summary>
	public void CloseWindow()
	{
		if ( Instance != null ) Instance.Close();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_comm.Abort();
		m_comm.Dispose();

		// The flag is still true unless a tab switch succeeded. In that case the tab handler has
		// already cleared the cache before creating the replacement window, and this window's
		// later OnDestroy must not clear it a second time.
		if ( m_clear_btn_cache ) {
			UILeagueButton.ClearCache();
		}
	}

	//==========================================================================

	private void Init( League.Type type , StartParam start_param )
	{
		SetTitle(type);

		m_comm = new LeagueCommonData(type , m_term_bar, m_player_parts, m_league_parts , m_ranking_parts , m_reward_parts , start_param);
		m_comm.Init();

		// The handlers are attached between m_comm.Init and GetLeagueTerm, so they are registered
		// before the term request starts.
		m_comm.eventStarted += () => {	foreach (GameObject go in m_started_active_objs)
													go.SetActive(true);	};
		m_comm.eventVisitFriend += OnVisitFriend;

		m_comm.GetLeagueTerm();

		SetBattleButton(type, start_param);

		// Set before the tabs are wired. A successful tab switch sets it back to false.
		m_clear_btn_cache = true;
		SetUpTab(type , start_param);
	}

	/// <summary>
	/// Turns every toggle off, wires the buttons of the two other league types, then turns on the
	/// current type's toggle. The current type's own button gets no handler. A type outside the
	/// three cases leaves the PvP toggle selected and wires no buttons.
	/// </summary>
	private void SetUpTab(League.Type type , StartParam start_param)
	{
		UIToggle selected_toggle = m_togglePvP;
		m_togglePvP.value = false;
		m_toggleGA.value = false;
		if( m_toggleConquest != null ) {
			m_toggleConquest.value = false;
		}

		switch( type ) {
			case League.Type.PvP: {
				selected_toggle = m_togglePvP;
				SetUpTabButton(League.Type.GA , start_param , m_buttonGA , selected_toggle);
				SetUpTabButton(League.Type.Conquest , start_param , m_buttonConquest , selected_toggle);
				break;
			}
			case League.Type.GA: {
				selected_toggle = m_toggleGA;
				SetUpTabButton(League.Type.PvP , start_param , m_buttonPvP , selected_toggle);
				SetUpTabButton(League.Type.Conquest , start_param , m_buttonConquest , selected_toggle);
				break;
			}
			case League.Type.Conquest: {
				selected_toggle = m_toggleConquest;
				SetUpTabButton(League.Type.PvP , start_param , m_buttonPvP , selected_toggle);
				SetUpTabButton(League.Type.GA , start_param , m_buttonGA , selected_toggle);
				break;
			}
		}

		selected_toggle.value = true;
	}

	/// <summary>
	/// タブボタンのセットアップ
	/// </summary>
	/// <param name="changed_type"></param>
	/// <param name="start_param"></param>
	/// <param name="league_change_button"></param>
	/// <param name="selected_toggle"></param>
	private void SetUpTabButton(League.Type changed_type , StartParam start_param , UIButton league_change_button , UIToggle selected_toggle) {
		// A button not assigned in the prefab gets no handler.
		if( league_change_button == null ) {
			return;
		}
		// The handler captures changed_type, start_param and selected_toggle. Each refused switch
		// sets the current tab's toggle back to true, so the tab strip keeps showing the open
		// league.
		EventDelegate.Add(league_change_button.onClick , delegate() {
		// コロシアム、対人戦チャレンジでは遷移できないように
		if (start_param != null && start_param.LeagueChangeButtonEnable == false) {
			OpneNotChangeLeagueDialog(changed_type);
			selected_toggle.value = true;
			return;
		}

		// Each target type needs both its general function and its league function enabled.
		if (changed_type == League.Type.PvP) {
			if (GameFunction.IsEnabled(GameFunction.EnableType.PVP) == false
			 || GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_PVP) == false) {
				OpneNotChangeLeagueDialog(changed_type);
				selected_toggle.value = true;
				return;
			}
		}
		else if (changed_type == League.Type.GA) {
			// GA also requires TutorialManager to report that the named ingame tutorial is done.
			if (GameFunction.IsEnabled(GameFunction.EnableType.GA) == false
			 || GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_GA) == false
			 || !TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_GADefenseSetting)
				) {
				OpneNotChangeLeagueDialog(changed_type);
				selected_toggle.value = true;
				return;
			}
		}
		else if (changed_type == League.Type.Conquest) {
			if (GameFunction.IsEnabled(GameFunction.EnableType.CONQUEST) == false
			 || GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_CONQUEST) == false) {
				OpneNotChangeLeagueDialog(changed_type);
				selected_toggle.value = true;
				return;
			}
		}

		// 集計期間
		if( LeagueUtil.IsAggregating( changed_type ) ) {
			DialogMessage.Open(
				DIALOG_KIND.LEAGUE_AGGREGATE_LOCK ,
				null,
				null
			);

			selected_toggle.value = true;
			return;
		}

		// OnDestroy runs only after the fade-out, when the new window already exists. Clearing the
		// flag stops it from clearing the button cache a second time.
		m_clear_btn_cache = false;

		// Close starts this window's fade-out. Create then calls CloseWindow on Instance, which is
		// still this window, before it builds the replacement.
		Close();
		UILeagueButton.ClearCache();
		Create(changed_type , null , PANEL_TYPE.UI_DIALOG) ;
		});
	}

	/// <summary>
	/// タイトル設定
	/// </summary>
	/// <param name="type"></param>
	private void SetTitle( League.Type type )
	{
		// Any other type leaves the title text as the prefab set it.
		switch (type) {
		case League.Type.PvP:
				m_title.text = Localization.Get("LEAGUE_TOP_TITLE_PVP");
				break;
		case League.Type.GA:
				m_title.text = Localization.Get("LEAGUE_TOP_TITLE_GA");
				break;
		case League.Type.Conquest:
				m_title.text = Localization.Get("LEAGUE_TOP_TITLE_CONQUEST");
				break;
		}
	}
	
	private void PlayFade(bool forward)
	{
		if ( forward )
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.IN);
		}
		else
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.OUT);
		}
	}
	
	/// <summary>
	/// Polled through m_Proc.Func after OnClose. It calls Closing only once the fader reports that
	/// it is no longer fading.
	/// </summary>
	private void WaitForAnimEnd()
	{
		if ( ! m_fader.IsFading ) Closing();
	}
	
	private void OnClosed()
	{
		// Ends the endless cost-update loops started in SetBattleButton.
		StopAllCoroutines();
		UIManager.DestroyUIObject(gameObject);
		if ( eventClose != null ) eventClose();
		if ( Instance == this ) Instance = null;
	}

	void OnVisitFriend()
	{
		if ( eventVisitFriend != null ) eventVisitFriend();
	}

	/// <summary>
	/// Without start_param the button keeps its prefab active state. If the button ends up
	/// inactive, nothing else is set up and no cost coroutine starts.
	/// </summary>
	private void SetBattleButton(League.Type type , StartParam start_param)
	{
		// 戦闘ボタンの表記及び動作を種類ごとのものに置き換え
		if (start_param != null) {
			m_button_battle.gameObject.SetActive(start_param.BattleButtonActive);
		}
		if (m_button_battle.gameObject.activeSelf == false) {
			return;
		}

		// Picks the function flag for the league type. Unknown types fall back to PvP.
		GameFunction.EnableType function_type = GameFunction.EnableType.PVP;
		switch (type) {
		case League.Type.PvP: function_type = GameFunction.EnableType.PVP; break;
		case League.Type.GA: function_type = GameFunction.EnableType.GA; break;
		case League.Type.Conquest: function_type = GameFunction.EnableType.CONQUEST; break;
		default: function_type = GameFunction.EnableType.PVP; break;
		}

		// If the type's function is enabled, LockAggregate receives the negation of IsAggregating.
		// Otherwise LockServer(false) is called.
		if (GameFunction.IsEnabled(function_type)) {
			m_button_btl_lock.LockAggregate(!LeagueUtil.IsAggregating(type));
		} else {
			m_button_btl_lock.LockServer(false);
		}

		// Removes earlier click handlers so that repeated setup does not stack them.
		m_button_battle.onClick.Clear();
		m_update_interval = new WaitForSeconds(COST_UPDATE_INTERVAL);
		switch (type)
		{
			case League.Type.PvP:
				m_button_battle_name.text = Localization.Get("PVP_SELECT_PVP_BUTTON");
				EventDelegate.Add(m_button_battle.onClick, OnClicked_PvP);
				m_battle_cost.SetTagText("<icon=font_pvp_icon_24>" + UserDataManager.Param.pvp_cost + "/" + UserDataManager.Param.pvp_cost_max);
				StartCoroutine(UpdatePvPCost());
				break;
			case League.Type.GA:
				m_button_battle_name.text = Localization.Get("PVP_SELECT_GA_BUTTON");
				EventDelegate.Add(m_button_battle.onClick, OnClicked_GA);
				// A GA max of 0 leaves the cost label empty, and UpdateGaCost stops at once under
				// the same test.
				if( UserDataManager.Param.ga_cost_max == 0 ) {
					m_battle_cost.SetTagText(string.Empty);
				} else {
					m_battle_cost.SetTagText("<icon=font_item_battle_ticket_icon_24>" + UserDataManager.Param.ga_cost + "/" + UserDataManager.Param.ga_cost_max);	
				}
				StartCoroutine(UpdateGaCost());
				break;
			case League.Type.Conquest:
				// Conquest hides the battle button after the lock setup and starts no cost
				// coroutine.
				m_button_battle.gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Runs until OnClosed stops the coroutines. On every COST_UPDATE_INTERVAL it redraws the label
	/// only when the cost or the max differs from the last drawn pair. For example, a label showing
	/// 3/5 stays unchanged until a poll reads 4/5; then it shows 4/5 and the stored pair becomes 4
	/// and 5.
	/// </summary>
	private IEnumerator UpdatePvPCost()
	{
		while(true) {
			// The Unity object check skips drawing if the label has been destroyed while the loop
			// is still running.
			if (m_battle_cost){
				if(UserDataManager.Param.pvp_cost != m_prev_cost || UserDataManager.Param.pvp_cost_max != m_prev_cost_max) {
					m_battle_cost.SetTagText("<icon=font_pvp_icon_24>" + UserDataManager.Param.pvp_cost + "/" + UserDataManager.Param.pvp_cost_max);
					m_prev_cost = UserDataManager.Param.pvp_cost;
					m_prev_cost_max = UserDataManager.Param.pvp_cost_max;
				}
			}
			yield return m_update_interval;
		}
	}

	/// <summary>
	/// Works like UpdatePvPCost but uses the GA cost fields. It ends immediately if ga_cost_max is
	/// 0 when it starts.
	/// </summary>
	private IEnumerator UpdateGaCost() 
	{
		if( UserDataManager.Param.ga_cost_max == 0 ) {
			yield break;
		}

		while(true) {
			if (m_battle_cost){
				if(UserDataManager.Param.ga_cost != m_prev_cost || UserDataManager.Param.ga_cost_max != m_prev_cost_max) {
					m_battle_cost.SetTagText("<icon=font_item_battle_ticket_icon_24>" + UserDataManager.Param.ga_cost + "/" + UserDataManager.Param.ga_cost_max);
					m_prev_cost = UserDataManager.Param.ga_cost;
					m_prev_cost_max = UserDataManager.Param.ga_cost_max;
				}
			}
			yield return m_update_interval;
		}
	}
	
	//--------------------------------------------------------------

	/// <summary>
	/// 変更できない
	/// </summary>
	/// <param name="chaned_type"></param>
	private void OpneNotChangeLeagueDialog(League.Type chaned_type) {
		// A type outside the three cases falls back to the PvP title. The chosen title fills the
		// placeholder of the message, which is shown in a confirm dialog with a single OK button.
		string type_name = Localization.Get("LEAGUE_TOP_TITLE_PVP");
		switch( chaned_type ) {
			case League.Type.PvP: {
				type_name = Localization.Get("LEAGUE_TOP_TITLE_PVP");
				break;
			}
			case League.Type.GA: {
				type_name = Localization.Get("LEAGUE_TOP_TITLE_GA");
				break;
			}
			case League.Type.Conquest: {
				type_name = Localization.Get("LEAGUE_TOP_TITLE_CONQUEST");
				break;
			}
		}

		string message = string.Format(Localization.Get("LEAGUE_TOP_NOT_CHANGED_DIALOG_CONTEXT") , type_name);
		UIDialogData data = new UIDialogData( string.Empty , message , DialogBase.Type.Confirm , Localization.Get("DIALOG_BUTTON_OK") , null);
		DialogMessage.Open( data , null , null , false, UIAnchor.Side.Center , PANEL_TYPE.UI_DIALOG, true);
	}

	private void OnClicked_PvP()
	{
		// An open SortieSelectWindow is closed before a PvP opponent is requested.
		if (SortieSelectWindow.Instance != null) {
			SortieSelectWindow.Instance.Close();
		}
		BtlStart.GetPvPOpponent(false);
	}

	private void OnClicked_GA()
	{
		// The GA click does nothing while a SortieSelectWindow is open.
		if (SortieSelectWindow.Instance != null) {
			return;
		}
		BtlStart.ReadyGrandAreanaBattle();
	}
}
