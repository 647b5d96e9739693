/*
 * Shows the battle selection window with choices for PvP, grand arena, conquest attack and
 * conquest defense, and keeps its cost labels current. The static Open method creates the prefab
 * and stores the pending replay-log request. It then sets the title, sends the league menu request
 * and registers the close callback before opening the window and storing it in Instance. When the
 * server response arrives, SetupInfo fills the league cells and assigns every button handler, and
 * Update then polls the user parameters each frame to refresh the cost labels. Close aborts any
 * pending request and raises the callback, and DestroyWindow drops all subscribers.
 */
using UnityEngine;

public class PvPBattleSelectWindow : WindowContentBase
{
	[SerializeField]
	protected UIEventListener m_button_pvp;

	[SerializeField]
	protected UIEventListener m_button_ga;

	[SerializeField]
	protected UIEventListener m_button_conquest_battles_attack;

	[SerializeField]
	protected UIEventListener m_button_conquest_battles_defense;

	[SerializeField]
	protected UICustomLabel m_cost_pvp;

	[SerializeField]
	protected UICustomLabel m_cost_ga;

	[SerializeField]
	protected UICustomLabel m_cost_conquest;

	[SerializeField]
	protected UISprite m_bg_pvp;

	[SerializeField]
	protected UISprite m_bg_ga;

    [SerializeField]
    protected PvPMenu m_pvp_menu;

    [SerializeField]
    protected GAMenu m_ga_menu;

	[SerializeField]
	protected LeagueTopCell m_cell_pvp;

	[SerializeField]
	protected LeagueTopCell m_cell_ga;

	[SerializeField]
	protected LeagueTopCell m_cell_conquest;

	[SerializeField]
	protected UIButton m_top_league_pvp;

	[SerializeField]
	protected UIButton m_top_league_ga;

	[SerializeField]
	private UIButtonLock_ServerLock conquestServerLock;

	/// <summary>
	/// One connector serves both the league menu request and the replay log request, so Close
	/// aborts whichever of the two is still running.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Set only when conquest is not server-locked and the menu includes a conquest section; while
	/// it stays 0, the defense button treats the player as not joined.
	/// </summary>
	private int conquestLeagueId;

	public static PvPBattleSelectWindow Instance;

	/// <summary>
	/// These hold the values last written by the Update polling and start at 0. With pvp_cost 5 and
	/// max 10, the first Update sees a difference, rewrites the label and stores 5 and 10.
	/// </summary>
	private int m_prev_pvp_cost;

	private int m_prev_pvp_cost_max;

	private int m_prev_ga_cost;

	private int m_prev_ga_cost_max;

	/// <summary>
	/// Copied from the Open argument and read once in OnOpend to reopen the log view the player
	/// came from.
	/// </summary>
	private League.Event.REPLAY_LOG m_last_replay_log;


	/// <summary>
	/// Raised from Close before the underlying window closes, and cleared in DestroyWindow.
	/// </summary>
	public event System.Action eventWindowResponce;

	// Properties
	public GameObject PvPButton { get{ return m_button_pvp.gameObject; } }

	public GameObject GAButton { get{ return m_button_ga.gameObject; } }

	public UISprite PvPBg { get { return m_bg_pvp; } }

	public UISprite GABg { get { return m_bg_ga; } }

    public PvPMenu PvPMenu { get { return m_pvp_menu; } }

    public GAMenu GAMenu { get { return m_ga_menu; } }

	// Functons
	protected override void Awake()
	{
		base.Awake();
        return;
	}

	protected override void OnOpend()
	{
		// The Top cases send a replay log request for a fixed league id, because no menu data
		// exists yet when the window opens.
		switch(m_last_replay_log)
		{
		case League.Event.REPLAY_LOG.None:
			break;
		case League.Event.REPLAY_LOG.PvP_Defence:
			PvPLogWindow.CreateAndOpen(PvPLogWindow.TYPE.DEFENCE, false);
			break;
		case League.Event.REPLAY_LOG.PvP_Attack:
			PvPLogWindow.CreateAndOpen(PvPLogWindow.TYPE.ATTACK, false);
			break;
		case League.Event.REPLAY_LOG.PvP_Top:
			OnClickLeagueReplayLog(League.Type.PvP, 1001);
			break;
		case League.Event.REPLAY_LOG.GA_Defence:
			GrandArenaLogWindow.CreateAndOpen(GrandArenaLogWindow.TabType.Defence);
			break;
		case League.Event.REPLAY_LOG.GA_Attack:
			GrandArenaLogWindow.CreateAndOpen(GrandArenaLogWindow.TabType.Attack);
			break;
		case League.Event.REPLAY_LOG.GA_Top:
			OnClickLeagueReplayLog(League.Type.GA, 6001);
			break;
		}

		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Closing also destroys the window, so each Open builds a fresh instance.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		// Dropping the subscribers keeps the closed callback from firing again through a destroyed
		// window.
		this.eventWindowResponce = null;
	}

	// static
	public static PvPBattleSelectWindow Open(System.Action closed, League.Event.REPLAY_LOG last_replay = League.Event.REPLAY_LOG.None)
	{
		PvPBattleSelectWindow window = WindowBase.Create<PvPBattleSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/battle_menu_select_window.prefab", PANEL_TYPE.UI_DIALOG);
		window.m_last_replay_log = last_replay;
		// The window has already taken its own copy, so the global pending value is reset to None
		// here.
		League.Event.ReplayLog = League.Event.REPLAY_LOG.None;
		window.SetTitle();
		// The request is asynchronous, so the labels and button handlers are filled only when a
		// successful response arrives.
		window.GetLeagueMenu();

		if(closed != null)
		{
			window.eventWindowResponce += closed;
		}

		window.Open();
		Instance = window;
		return window;
	}

	public override void Close()
	{
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}

		if (eventWindowResponce != null)
		{
			eventWindowResponce();
        }
		m_window.Close();
	}

	private void GetLeagueMenu()
	{
		var req = GameGetLeagueMenuRequest.Create();

		m_Connector.Request(req, (success, response)=>
		{
			// Windowが閉じられていたら無視する
			if (this == null) { return; }

			if (success)
			{
				var get_res = (GameGetLeagueMenuResponse)response;

				// ユーザー情報更新
				var pvp_league = get_res.pvp != null ? get_res.pvp.league : null;
				var ga_league = get_res.ga != null ? get_res.ga.league : null;
				var conquest_league = get_res.conquest != null ? get_res.conquest.league : null;
				UserDataManager.SetUserLeagueData(pvp_league, ga_league, conquest_league);

				var inst = SingletonBase<UIPlayerParameter>.Instance;
				// The player parameter singleton may not exist, so its league label is refreshed
				// only when one is present.
				if (inst)
				{
					inst.SetLeagueLabel();
				}
				SetupInfo(get_res.pvp, get_res.ga, get_res.conquest);
			}
		});
	}

	private void SetTitle()
	{
		m_window.TitleText = Localization.Get("PVP_SELECT_TITLE");
	}

	/// <summary>
	/// The caption uses the current term_id, but the non-defense icon uses defense_set_term_id, so
	/// the two can refer to different terms.
	/// </summary>
	private void SetConquestInfomation(SvLeagueMenu conquest, int conquestRewardPoint)
	{
		int current_term_id = UserDataManager.Conquest.defense_set_term_id;
		int conquest_cost = UserDataManager.Param.conquest_cost;
		int conquest_cost_max = UserDataManager.Param.conquest_cost_max;
		var items = UserDataManager.GetItemDatas(52);
		m_cell_conquest.Set(conquest, conquestRewardPoint);
		// The label is blank when the maximum is 0 or less; with 3 of 5 points, both values are
		// formatted into the localized text.
		m_cost_conquest.SetTagText (conquest_cost_max > 0 ? string.Format (Localization.Get ("CONQUEST_REMAINING_BATTLE_POINT"), conquest_cost, conquest_cost_max) : string.Empty);
		SvConquestTermBase conquestTermBase = BaseDataManager.GetConquestTerm(UserDataManager.Conquest.term_id);

        if(conquestTermBase != null)
        {
            // The format receives three arguments for the provision start and three for the last
            // sally time: a date, the result of GetDateFromMillisecond, and an hour:minute time.
            string caption = string.Format(
            Localization.Get("CONQUEST_PERIOD_OF_BATTLE_TIME"),
            TimeUtil.GetDateTime(conquestTermBase.provision_start_time, true).ToString("yyyy/MM/dd"),
            TimeUtil.GetDateFromMillisecond(conquestTermBase.provision_start_time),
            TimeUtil.GetDateTime(conquestTermBase.provision_start_time, true).ToString("H:mm"),
            TimeUtil.GetDateTime(conquestTermBase.last_sally_time, true).ToString("yyyy/MM/dd"),
            TimeUtil.GetDateFromMillisecond(conquestTermBase.last_sally_time),
            TimeUtil.GetDateTime(conquestTermBase.last_sally_time, true).ToString("H:mm")
            );
            m_cell_conquest.m_caption.text = caption;
        }
        else
        {
            // When the term is unknown locally, the caption from the server menu is used as it
            // stands.
            m_cell_conquest.m_caption.text = conquest.caption;
        }

        var true_data = BaseDataManager.GetConquestTerm(current_term_id);
        if (true_data != null)
        {
            // The icon shows when the current time falls outside the defense term's window from
            // provision start to battle end, or when that term is unknown.
            m_cell_conquest.conquestNonDefenseSettingIcon.SetActive(
            !TimeUtil.IsBetweenNow(
            true_data.provision_start_time,
            true_data.battle_end_time)
            );
        }
        else
        {
            m_cell_conquest.conquestNonDefenseSettingIcon.SetActive(true);
        }
	}

	private void SetupInfo(SvLeagueMenu pvp, SvLeagueMenu ga, SvLeagueMenu conquest)
	{
		m_cell_pvp.Set(pvp, UserDataManager.Param.deco_point);
		m_cell_ga.Set(ga, UserDataManager.Param.peridot_point);
		// When conquest is locked or absent, the conquest cell and conquestLeagueId are left
		// untouched.
		if (!conquestServerLock.IsLock() && conquest != null)
		{
			SetConquestInfomation(conquest, UserDataManager.Param.conquest_reward_point);
			conquestLeagueId = conquest.league.league_id;
		}

		// Assigning onClick directly replaces any earlier handler, so calling this more than once
		// does not stack handlers.
		m_button_pvp.onClick = OnClickPvPButton;
		m_button_ga.onClick = OnClickGrandAreanaButton;
		m_button_conquest_battles_attack.onClick = OnClickConquestBattlesAttackButton;
		m_button_conquest_battles_defense.onClick = OnClickConquestBattlesDefenceButton;
		m_cost_pvp.SetTagText ("<icon=font_pvp_icon_24>" + string.Format ("{0}/{1}",
			UserDataManager.Param.pvp_cost,
			UserDataManager.Param.pvp_cost_max));

		// A GA maximum of 0 blanks the label, and UpdateGaCost then skips all work.
		if (UserDataManager.Param.ga_cost_max == 0)
		{
			m_cost_ga.SetTagText (string.Empty);
		}
		else
		{
			m_cost_ga.SetTagText ("<icon=font_item_battle_ticket_icon_24>" + string.Format ("{0}/{1}",
				UserDataManager.Param.ga_cost,
				UserDataManager.Param.ga_cost_max));
		}

		// The list is cleared before adding so that only one replay handler stays attached.
		m_top_league_pvp.onClick.Clear();
		EventDelegate.Add(m_top_league_pvp.onClick, () =>
		{
			// An invalid top league id falls back to the same fixed id that OnOpend uses.
			OnClickLeagueReplayLog(League.Type.PvP, LeagueUtil.IsValidLeagueID(pvp.top_league_id) ? pvp.top_league_id : 1001);
		});

		m_top_league_ga.onClick.Clear();
		EventDelegate.Add(m_top_league_ga.onClick, () =>
		{
			OnClickLeagueReplayLog(League.Type.GA, LeagueUtil.IsValidLeagueID(ga.top_league_id) ? ga.top_league_id : 6001);
		});
	}

	private void Update()
	{
		UpdatePvPCost();
		UpdateGaCost();
	}

	private void UpdatePvPCost()
	{
		if (m_cost_pvp) // ゲームに戻って来た時に参照エラーしていたので修正
		{
			// The label is rewritten only when the cost or its maximum changes, for example when
			// 4/5 becomes 3/5.
			if (UserDataManager.Param.pvp_cost != m_prev_pvp_cost ||
			    UserDataManager.Param.pvp_cost_max != m_prev_pvp_cost_max)
			{
				m_cost_pvp.SetTagText ("<icon=font_pvp_icon_24>" + string.Format ("{0}/{1}",
					UserDataManager.Param.pvp_cost,
					UserDataManager.Param.pvp_cost_max));
				m_prev_pvp_cost = UserDataManager.Param.pvp_cost;
				m_prev_pvp_cost_max = UserDataManager.Param.pvp_cost_max;
			}
		}
	}

	private void UpdateGaCost()
	{
		// The label is left as SetupInfo blanked it, and the stored previous values are not
		// updated.
		if (UserDataManager.Param.ga_cost_max == 0)
		{
			return;
		}

		if (m_cost_ga) // ゲームに戻って来た時に参照エラーしていたので修正
		{
			if (UserDataManager.Param.ga_cost != m_prev_ga_cost ||
			    UserDataManager.Param.ga_cost_max != m_prev_ga_cost_max)
			{
				m_cost_ga.SetTagText ("<icon=font_item_battle_ticket_icon_24>" + string.Format ("{0}/{1}",
					UserDataManager.Param.ga_cost,
					UserDataManager.Param.ga_cost_max));
				m_prev_ga_cost = UserDataManager.Param.ga_cost;
				m_prev_ga_cost_max = UserDataManager.Param.ga_cost_max;
			}
		}
	}

    private void OnClickPvPButton(GameObject go)
	{
		// Clicks are ignored while a sortie select window exists.
		if (SortieSelectWindow.Instance != null)
			return;
		// コネクト　＋　モーダルであることを宣言するため"BtlStart"をつかう
		BtlStart.GetPvPOpponent(false);
	}

    private void OnClickGrandAreanaButton(GameObject go)
	{
		if (SortieSelectWindow.Instance != null)
			return;

		BtlStart.ReadyGrandAreanaBattle ();
	}

	private void OnClickConquestBattlesAttackButton(GameObject go)
	{
		if (SortieSelectWindow.Instance != null)
			return;

        // If no term is known, a "not being held" dialog opens. If the server time lies between
        // battle start and last sally, the attack starts. Otherwise an out-of-service dialog
        // opens.
        int current_term_id = UserDataManager.Conquest.term_id;
        SvConquestTermBase conquestTermBase = BaseDataManager.GetConquestTerm(current_term_id);

        if (conquestTermBase == null)
        {
            UIDialogData data = new UIDialogData(
            string.Empty,
            Localization.Get("CONQUEST_HAVE_NOT_BEING_HELD_TEXT"),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_YES"),
            Localization.Get("DIALOG_BUTTON_NO")
            );

            // The dialog's reply callback does nothing, so both buttons simply dismiss it.
            DialogMessage.Open(
            data,
            null,
            (rep) => { },
            false,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
            );
            return;
        }

        bool isBetween = TimeUtil.IsBetween(TimeManager.ServerTime, conquestTermBase.battle_start_time, conquestTermBase.last_sally_time);
        if (isBetween)
        {
            BtlStart.ReadyForConquestBattles();
        }
        else
        {
            UIDialogData data = new UIDialogData(
            string.Empty,
            Localization.Get("CONQUEST_OUT_OF_SERVICE_FOR_ATTACK"),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_YES"),
            Localization.Get("DIALOG_BUTTON_NO")
            );

            DialogMessage.Open(
            data,
            null,
            (rep) => { },
            false,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
            );
        }
	}

	/// <summary>
	/// Unlike the attack button, this handler has no sortie window check. It requires both a known
	/// term and a conquest league id above 0.
	/// </summary>
	private void OnClickConquestBattlesDefenceButton(GameObject go)
	{
        int current_term_id = UserDataManager.Conquest.term_id;
        SvConquestTermBase conquestTermBase = BaseDataManager.GetConquestTerm(current_term_id);

        if (conquestTermBase == null || conquestLeagueId <= 0)
        {
            UIDialogData data = new UIDialogData(
            string.Empty,
            Localization.Get("CONQUEST_USER_NOT_JOINING_TEXT"),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_YES"),
            Localization.Get("DIALOG_BUTTON_NO")
            );

            DialogMessage.Open(
            data,
            null,
            (rep) => { },
            false,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
            );
            return;
        }

        // The defense scene opens only when the current time is within the provision window and
        // the conquest tutorial is done; otherwise an out-of-service dialog opens.
        bool isBetweenNow = TimeUtil.IsBetweenNow(conquestTermBase.provision_start_time, conquestTermBase.provision_end_time);
        bool IsIngameTutorialDone = TutorialManager.IsIngameTutorialDone(TutorialIngame2Def.CONQUEST);

        if (isBetweenNow && IsIngameTutorialDone)
        {
            ChangeSceneParam param = SceneUtil.GetSceneChangeParam(Scene.conquest_battles_defense);
            SceneManager.ChangeScene(param);
        }
        else
        {
            UIDialogData data = new UIDialogData(
            string.Empty,
            Localization.Get("CONQUEST_OUT_OF_SERVICE_FOR_DEFENSE"),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_YES"),
            Localization.Get("DIALOG_BUTTON_NO")
            );

            DialogMessage.Open(
            data,
            null,
            (rep) => { },
            false,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
            );
        }
	}

	/// <summary>
	/// On success, a replay log window opens with the returned logs; a failed request produces no
	/// action here.
	/// </summary>
	private void OnClickLeagueReplayLog(League.Type league_type, int league_id)
	{
		var req = GameGetLeagueReplayLogRequest.Create(LeagueUtil.GetRequestLeagueType(league_type), league_id);

		m_Connector.Request(req, (success, response)=>
		{
			// Windowが閉じられていたら無視する
			if (this == null) { return; }

			if (success)
			{
				var get_res = (GameGetLeagueReplayLogResponse)response;
				LeagueReplayLogWindow.Create(league_type, get_res.replay_logs);
			}
		});
	}
}
