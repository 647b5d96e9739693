/*
 * Dialog for a regulation battle. Open creates it from a prefab, keeps the replay log to reopen,
 * resets the global replay log and asks the server for the regulation menu. The response fills the
 * ranking cell, enables the PvP button only within the battle period, and turns the regulation's
 * conditions into ConditionData rows for the info list, with titles and, for hero or ship
 * conditions, image ids and texture paths. OnOpend reopens a requested replay log window. Closing
 * fires the callback, destroys the window and calls GameWork.DrawWork<StaticWorkRegulation>.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using League;

using UnityEngine;

public class UIRegulationBattleWindow : WindowContentBase
{
	ConnectBase m_Connector = new ConnectBase();
	public event System.Action eventWindowResponce;

	/// <summary>
	/// Holds the newest window created by Open; OpenWindow writes its title and list through this
	/// field.
	/// </summary>
	public static UIRegulationBattleWindow Instance;

	[SerializeField] protected UIEventListener m_button_pvp;
	[SerializeField] protected UICustomLabel m_cost_pvp;
	[SerializeField] protected UISprite m_bg_pvp;
	[SerializeField] protected PvPMenu	m_pvp_menu;
	[SerializeField] protected UIRegulationBattleWindowCell m_cell_pvp;

	public UIRegulationBattleInfoList list;
	private int m_regulation_id;

	/// <summary>
	/// These accessors expose the PvP button, background and menu to other code.
	/// </summary>
	public UnityEngine.GameObject PvPButton
	{
		get
		{
			return m_button_pvp.gameObject;
		}
	}
	public UISprite PvPBg
	{
		get
		{
			return m_bg_pvp;
		}
	}
	public PvPMenu PvPMenu
	{
		get
		{
			return m_pvp_menu;
		}
	}

	public int RegulationID
	{
		get { return m_regulation_id; }
	}

	/// <summary>
	/// Last cost values written to m_cost_pvp. Both start at 0, so the label is written only when
	/// the cost or max differs; a current 0/0 leaves it unwritten.
	/// </summary>
	private int m_prev_pvp_cost;
	private int m_prev_pvp_cost_max;
	private int m_prev_ga_cost;
	private int m_prev_ga_cost_max;

	protected override void Awake()
	{
		// The menu is flagged as regulation PvP before base.Awake runs.
		m_pvp_menu.IsRegulationPvp = true;
		m_button_pvp.onClick = OnClickPvPButton;
		base.Awake();
	}

	private League.Event.REPLAY_LOG m_last_replay_log;
	
	protected override void OnOpend()
	{
		// Reopens the log screen the player came from. Defence passes index 0 and attack passes 1.
		// The bool selects regulation logs, and the top cases fetch league replays for fixed
		// league ids.
		switch (m_last_replay_log) {
			case League.Event.REPLAY_LOG.None:
				break;
			case League.Event.REPLAY_LOG.PvP_Defence:
				PvPLogWindow.CreateAndOpen(0, false);
				break;
			case League.Event.REPLAY_LOG.PvP_Attack:
				PvPLogWindow.CreateAndOpen(1, false);
				break;
			case League.Event.REPLAY_LOG.PvP_Top:
				OnClickLeagueReplayLog(League.Type.PvP, 1001);
				break;
			case League.Event.REPLAY_LOG.GA_Defence:
				GrandArenaLogWindow.CreateAndOpen(0);
				break;
			case League.Event.REPLAY_LOG.GA_Attack:
				GrandArenaLogWindow.CreateAndOpen(1);
				break;
			case League.Event.REPLAY_LOG.GA_Top:
				OnClickLeagueReplayLog(League.Type.GA, 6001);
				break;
			case League.Event.REPLAY_LOG.Regulation_PvP_Attack:
				PvPLogWindow.CreateAndOpen(1, true);
				break;
			case League.Event.REPLAY_LOG.Regulation_PvP_Defence:
				PvPLogWindow.CreateAndOpen(0, true);
				break;
		}
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		// The callback runs before DestroyWindow, which clears it.
		base.OnClosed();
		if (eventWindowResponce != null) {
			eventWindowResponce();
		}
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		eventWindowResponce = null;
		GameWork.DrawWork<StaticWorkRegulation>();
	}

	public static UIRegulationBattleWindow Open(System.Action closed, League.Event.REPLAY_LOG last_replay = League.Event.REPLAY_LOG.None, bool is_debug = false)
	{
		UIRegulationBattleWindow window = WindowBase.Create<UIRegulationBattleWindow>(
							"Assets/Resources/Prefabs/Interfaces/Battle/regulation_battle_window.prefab",
							PANEL_TYPE.UI_DIALOG,
							UIAnchor.Side.Center);

		// The requested log is copied to the window before the global value is reset to None.
		window.m_last_replay_log = last_replay;
		Instance = window;
		League.Event.ReplayLog = League.Event.REPLAY_LOG.None;
		window.GetRegulationBattleMenu(is_debug);

		if (closed != null) {
			window.eventWindowResponce = closed;
		}

		return Instance;
	}

	private void GetRegulationBattleMenu(bool is_debug = false)
	{
		// On failure nothing is shown, and the window stays without a ranking or conditions.
		m_Connector.Request(GameGetRegulationBattleMenuRequest.Create(1), (bool success, ServerWebResponse response) =>
		{
			// Unity's overloaded == makes this true once the window object is destroyed, so a late
			// response is dropped.
			if (this == null) {
				return;
			}

			if (success) {
				var r = (GameGetRegulationBattleMenuResponse)response;
				OpenWindow(r.ranking, r.entried, r.regulation_id, is_debug);
			}
		}, false, true);
	}

	private void OpenWindow(int ranking, int entried, int regulation_id, bool is_debug = false)
	{
		m_regulation_id = regulation_id;
		BattleCondition.Condition[] battle_conditions = BattleCondition.GetBattleConditions(regulation_id);
		if (is_debug) {
			battle_conditions = CreateRandomDebugData();
			m_regulation_id = 1;
			battle_conditions = BattleCondition.GetBattleConditions(regulation_id);
		}
		if (battle_conditions != null && 0 < battle_conditions.Length) {
			// Sorting by type puts equal types next to each other, which ChangeArrayFormat needs
			// in order to merge them into one row.
			battle_conditions = battle_conditions.OrderBy(c => c.type).ToArray();
		}

		Instance.SetTitle(Localization.Get("REGULATION_BATTLE_WINDOW_TITLE"));
		m_cell_pvp.Set(ranking, entried, regulation_id);

		SwitchButtonState(regulation_id);
		
		// ChangeArrayFormat reads m_regulation_id through AddHeroEffectList, so it must be set
		// above first.
		Instance.list.SetInfo(ChangeArrayFormat(battle_conditions), regulation_id);
		UpdatePvPCost();
	}

	private void SwitchButtonState(int regulation_id)
	{
		SvRegulationBattle regulation_data = BaseDataManager.GetRegulationBattleData(regulation_id);
		// Without regulation data, the button keeps its current enabled state.
		if (regulation_data == null) {
			return;
		}

		DateTime start_tm_battle = TimeUtil.GetDateTime(regulation_data.start_tm_battle, true);
		DateTime end_tm_battle = TimeUtil.GetDateTime(regulation_data.end_tm_battle, true);
		DateTime local_now = TimeUtil.Now;

		bool is_active = false;
		// Active when start <= now < end; exactly at the end time the button is disabled.
		if (DateTime.Compare(start_tm_battle, local_now) <= 0 && DateTime.Compare(local_now, end_tm_battle) < 0) {
			is_active = true;
		}

		m_button_pvp.GetComponent<UIButton>().isEnabled = is_active;
	}

	private List<ConditionData> ChangeArrayFormat(BattleCondition.Condition[] conditions)
	{
		List<ConditionData> condition_data_list = new List<ConditionData>();

		//	ヒーロー補正
		condition_data_list = AddHeroEffectList(condition_data_list);

		// With no conditions, only the hero effect row, if present, is titled and returned.
		if (conditions == null || conditions.Length < 1) {
			return CheckConditionType(condition_data_list);
		}

		for (int i = 0; i < conditions.Length; i++) {
			if (conditions[i].type == (int)BattleConditionTypeDef.NONE) {
				continue;
			}

			// A new row starts on the first entry, on a type change, or for any duplicable type.
			// For example, non-duplicable types 5, 5, 7 give two rows with values [a, b] and [c].
			if (condition_data_list.Count == 0 || condition_data_list[condition_data_list.Count - 1].type != conditions[i].type || IsDuplicable(conditions[i].type)) {
				condition_data_list.Add(new ConditionData());
				condition_data_list[condition_data_list.Count - 1].type = conditions[i].type;
				condition_data_list[condition_data_list.Count - 1].values_1_list = new List<int>();
				condition_data_list[condition_data_list.Count - 1].values_2_list = new List<int>();
			}

			condition_data_list[condition_data_list.Count - 1].values_1_list.Add(conditions[i].value_1);
			condition_data_list[condition_data_list.Count - 1].values_2_list.Add(conditions[i].value_2);
		}

		return CheckConditionType(condition_data_list);
	}

	/// <summary>
	/// Adds one row of type -1 whose first value list holds each effect's hero id and whose second
	/// list stays empty.
	/// </summary>
	private List<ConditionData> AddHeroEffectList(List<ConditionData> condition_data_list)
	{
		List<SvRegulationBattleHeroEffect> hero_effects = BaseDataManager.GetRegulationBattleHeroEffectList(m_regulation_id);
		if (hero_effects == null || hero_effects.Count < 1) {
			return condition_data_list;
		}

		ConditionData data = new ConditionData();
		data.type = -1;
		data.values_1_list = hero_effects.Select(d => d.hero_id).ToList();
		data.values_2_list = new List<int>();
		condition_data_list.Add(data);

		return condition_data_list;
	}

	/// <summary>
	/// Duplicable types get one row per condition instead of merging with the preceding row of the
	/// same type.
	/// </summary>
	private bool IsDuplicable(int type)
	{
		switch ((BattleConditionTypeDef)type) {
			case BattleConditionTypeDef.HERO_COLOR_DISABLED:
			case BattleConditionTypeDef.HERO_COLOR_COUNT:
			case BattleConditionTypeDef.HERO_UNIT_TYPE_DISABLED:
			case BattleConditionTypeDef.SHIP_COLOR_DISABLED:
			case BattleConditionTypeDef.SHIP_COLOR_COUNT:
			case BattleConditionTypeDef.HERO_UNIT_TYPE_COUNT:
				return true;

			default:
				return false;
		}
	}

	/// <summary>
	/// 制約の最終チェック
	/// </summary>
	/// <param name="condition_data_list"></param>
	/// <returns></returns>
	private List<ConditionData> CheckConditionType(List<ConditionData> condition_data_list)
	{
		// Hero-id, personal-id and ship rows get a fixed localized title plus image data. Other
		// types are titled below from their first value pair.
		for (int i = 0; i < condition_data_list.Count; i++) {
			switch ((BattleConditionTypeDef)condition_data_list[i].type) {
				case BattleConditionTypeDef.HERO_EFFECT:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_WINDOW_TITLE_POWER_UP");
					SetHeroImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.PLAYER_LEVEL_OVER:
				case BattleConditionTypeDef.PLAYER_LEVEL_UNDER:
				case BattleConditionTypeDef.HERO_COLOR_DISABLED:
				case BattleConditionTypeDef.HERO_COLOR_LIMIT:
				case BattleConditionTypeDef.HERO_COLOR_COUNT:
				case BattleConditionTypeDef.HERO_UNIT_TYPE_DISABLED:
				case BattleConditionTypeDef.HERO_UNIT_TYPE_LIMIT:
					break;

				case BattleConditionTypeDef.HERO_ID_CONTAIN:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_ID_CONTAIN");
					SetHeroImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.HERO_ID_DISABLED:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_ID_DISABLED");
					SetHeroImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.HERO_ID_HAVE:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_ID_HAVE");
					SetHeroImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.HERO_PERSONAL_ID_CONTAIN:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_PERSONAL_ID_CONTAIN");
					SetHeroImagePath(condition_data_list[i], true);
					break;

				case BattleConditionTypeDef.HERO_PERSONAL_ID_DISABLED:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_PERSONAL_ID_DISABLED");
					SetHeroImagePath(condition_data_list[i], true);
					break;

				case BattleConditionTypeDef.HERO_PERSONAL_ID_HAVE:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_HERO_PERSONAL_ID_HAVE");
					SetHeroImagePath(condition_data_list[i], true);
					break;

				case BattleConditionTypeDef.HERO_RARITY_OVER:
				case BattleConditionTypeDef.HERO_RARITY_UNDER:
				case BattleConditionTypeDef.SHIP_COLOR_DISABLED:
				case BattleConditionTypeDef.SHIP_COLOR_COUNT:
					break;

				case BattleConditionTypeDef.SHIP_CONTAIN:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_SHIP_CONTAIN");
					SetShipImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.SHIP_DISABLED:
					condition_data_list[i].title = Localization.Get("REGULATION_BATTLE_CONDITION_SHIP_DISABLED");
					SetShipImagePath(condition_data_list[i]);
					break;

				case BattleConditionTypeDef.LEAGUE_OVER:
				case BattleConditionTypeDef.LEAGUE_UNDER:
				case BattleConditionTypeDef.GA_LEAGUE_OVER:
				case BattleConditionTypeDef.GA_LEAGUE_UNDER:
				case BattleConditionTypeDef.HERO_BASE_RARITY_OVER:
				case BattleConditionTypeDef.HERO_BASE_RARITY_UNDER:
				case BattleConditionTypeDef.HERO_COUNT:
				case BattleConditionTypeDef.HERO_UNIT_TYPE_COUNT:
				case BattleConditionTypeDef.LEGEND_HERO_DISABLED:
				case BattleConditionTypeDef.LEGEND_HERO_LIMIT:
				case BattleConditionTypeDef.LEGEND_HERO_CONTAIN:
				case BattleConditionTypeDef.LEGEND_HERO_HAVE:
				case BattleConditionTypeDef.LEGEND_HERO_COUNT_UNDER:
					break;

				default:
					break;
			}

			// Only the first value of each list is used, so both lists need at least one entry;
			// rows built from conditions always have one.
			if (string.IsNullOrEmpty(condition_data_list[i].title)) {
				condition_data_list[i].title = BattleCondition.GetConditionText(condition_data_list[i].type, condition_data_list[i].values_1_list[0], condition_data_list[i].values_2_list[0]);
			}
		}

		return condition_data_list;
	}

	/// <summary>
	/// Plain hero ids are sorted by initial rarity descending, then by id. For example, 30 (rarity
	/// 3), 20 (rarity 5) and 10 (rarity 5) become 10, 20, 30. Image ids and paths are rebuilt in
	/// step, with ids of 0 skipped.
	/// </summary>
	private ConditionData SetHeroImagePath(ConditionData condition_data, bool is_personal_id = false)
	{
		if (!is_personal_id) {
			condition_data.values_1_list = condition_data.values_1_list.OrderByDescending(p => HeroUtil.GetInitRarity(p)).ThenBy(p => p).ToList();
		}
		condition_data.image_path_list = new List<string>();
		condition_data.image_id_list = new List<int>();

		foreach (int id in condition_data.values_1_list) {
			int hero_id = id; //	idにはpersonal_idが含まれる場合があるため
			if (hero_id == 0) {
				continue;
			}

			if (is_personal_id) {
				// A personal id expands to every hero in the base data that shares it, each with
				// its own image, in dictionary order.
				List<KeyValuePair<int, SvHeroData>> heroList = BaseDataManager.GetBaseData().heroList.Where(h => h.Value.personal_id.Equals(hero_id)).ToList();
				for (int i = 0; i < heroList.Count; i++) {
					condition_data.image_id_list.Add(heroList[i].Value.id);
					condition_data.image_path_list.Add(HeroUtil.GetTexturePath(heroList[i].Value.id, CharacterData.CHARA_TEX_SIZE.M_SIZE));
				}
			} else {
				condition_data.image_id_list.Add(hero_id);
				condition_data.image_path_list.Add(HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.M_SIZE));
			}
		}

		return condition_data;
	}

	/// <summary>
	/// Marks the row as ships and adds one image per ship id from its level-1 data. The first id
	/// without data ends the loop, keeping the images gathered so far.
	/// </summary>
	private ConditionData SetShipImagePath(ConditionData condition_data)
	{
		condition_data.is_ship = true;
		condition_data.image_path_list = new List<string>();
		condition_data.image_id_list = new List<int>();

		foreach (int ship_id in condition_data.values_1_list) {
			ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, 1);
			if (ship_level_data == null) {
				return condition_data;
			}

			string path = BtlDef.SHIP_TEX_PATH + ship_level_data.texture_name + ".png";

			condition_data.image_id_list.Add(ship_id);
			condition_data.image_path_list.Add(path);
		}

		return condition_data;
	}

	/// <summary>
	/// A display row of conditions holding the merged values, its title, and the image ids, paths
	/// and icon table that the info list fills in.
	/// </summary>
	public class ConditionData
	{
		public int type;
		public string title;
		public bool is_ship;
		public int timing;
		public UIRegulationBattleWindowIconTable icon_table;

		public List<int> values_1_list;
		public List<int> values_2_list;

		public List<int> image_id_list;
		public List<string> image_path_list;
	}

	/// <summary>
	/// Builds 0 to 99 random conditions with types from -1 to 32, each taking one value from a
	/// small per-type set.
	/// </summary>
	private BattleCondition.Condition[] CreateRandomDebugData()
	{
		System.Random r = new System.Random();
		BattleCondition.Condition[] cs = new BattleCondition.Condition[r.Next(0, 100)];
		for (int i = 0; i < cs.Length; i++) {
			int type = r.Next(-1, 33);
			int[] values_1 = { 0 };
			int[] values_2 = { 0 };
			switch (type) {
				case -1:
					values_1 = new int[] { 10100020, 10100021, 10100030 };
					break;
				case 8:
				case 9:
				case 10:
					values_1 = new int[] {
						10100020, 10100030, 10100040, 10100050, 10201191, 10100170, 10100230, 10100250
					};
					break;
				case 11:
				case 12:
				case 13:
					values_1 = new int[] { 120333, 120336, 120337 };
					break;
				case 18:
				case 19:
					values_1 = new int[] { 20040000, 10010006, 20040000, 30020000, 30030000, 30060000 };
					break;
				default:
					values_1 = new int[] { 1, 2, 3, 4 };
					values_2 = new int[] { 1, 2, 3, 4 };
					break;
			}
			cs[i] = new BattleCondition.Condition(0, type, values_1[r.Next(0, values_1.Length)], values_2[r.Next(0, values_2.Length)]);
		}
		return cs;
	}

	private void UpdatePvPCost()
	{
		// Unity's object bool check skips the update when the label is missing or destroyed.
		if (m_cost_pvp) {
			if (UserDataManager.Param.pvp_cost != m_prev_pvp_cost || UserDataManager.Param.pvp_cost_max != m_prev_pvp_cost_max) {
				// Shows an inline icon tag followed by cost/max, for example 3/5.
				m_cost_pvp.SetTagText("<icon=font_pvp_icon_24>" + UserDataManager.Param.pvp_cost + "/" + UserDataManager.Param.pvp_cost_max);

				m_prev_pvp_cost = UserDataManager.Param.pvp_cost;
				m_prev_pvp_cost_max = UserDataManager.Param.pvp_cost_max;
			}
		}
	}

	private void OnClickPvPButton(GameObject go)
	{
		// カード選択画面にはいかない
		if(SortieSelectWindow.Instance != null)
			return;
		// Outside the PVP regulation period, the time-over dialog's callback closes this window
		// and calls SceneManager.ReDownload.
		if (!RegulationBattleUtil.IsOpened((int)RegulationBattleTypeDef.PVP)) {
			//	時間外ウィンドウ
			RegulationBattleUtil.OpenTimeOverWindow((reprep) => {
				Close();
				SceneManager.ReDownload();
			});
			return;
		}
		// Otherwise requests an opponent for the current regulation id.
		BtlStart.GetRegulationPvpOpponent(m_regulation_id);
	}
	
	private void OnClickGrandAreanaButton(GameObject go)
	{
		// カード選択画面にはいかない
		if(SortieSelectWindow.Instance != null)
			return;
		BtlStart.ReadyGrandAreanaBattle();
		return;
	}

	private void OnClickLeagueReplayLog(League.Type league_type, int league_id)
	{
		// Fetches replay logs for the given league and opens a replay log window with them.
		// Nothing opens if the request fails or the window is already destroyed.
		m_Connector.Request(GameGetLeagueReplayLogRequest.Create(LeagueUtil.GetRequestLeagueType(league_type), league_id), (bool success, ServerWebResponse response) =>
		{
			if (this == null) {
				return;
			}

			if (success) {
				var r = (GameGetLeagueReplayLogResponse)response;
				LeagueReplayLogWindow.Create(league_type, r.replay_logs);
			}
		}, false, true);
	}

}
