/*
 * Shows a full-screen tabbed list of daily missions, regular achievements and special achievements
 * for one place, fetches each list from the server, and sends reward claims. CreateAndOpen builds
 * the tab window, attaches this component, wires the tab events through Load, then opens it.
 * Opening fires OnOpen, whose two server responses fill the arrays, set the per-tab receivable
 * counts and build the cells for the selected tab. A cell hands a claim back through
 * GetAchievementReward or GetDailyMissionReward, and closing settles the new-badge flags before
 * the window is destroyed. All requests go through one shared connector, and reward claims are
 * dropped while it is busy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// AchievementWindow
/// </summary>
public class AchievementWindow : MonoBehaviour
{
	/// <summary>
	/// Toggle indices of the three tabs; SetList treats any index other than the two achievement
	/// tabs as the daily mission tab.
	/// </summary>
	private struct TabType
	{
		public const int DailyMission = 0;
		public const int Achivement = 1;
		public const int AchivementSpecial = 2;
	}

	// 連続でリクエストをしないように
	private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Set in Load from the same GameObject, so every other member needs Load to have run first.
	/// </summary>
	private AchievementTabWindow m_window;

	/// <summary>
	/// Both arrays stay null until an achievement response arrives, and the count and build methods
	/// treat null as empty.
	/// </summary>
	private SvAchievement[] m_achievement;
	private SvAchievement[] m_achievement_special;

	/// <summary>
	/// Maps achievement_type to its cell so that a refresh can update cells in place without
	/// rebuilding them; a later entry with the same type replaces the earlier one.
	/// </summary>
	private Dictionary<int, AchievementCell> m_achievement_cells = new Dictionary<int, AchievementCell>();

	/// <summary>
	/// Holds missions for this place only, filtered from the response, and stays null until the
	/// first daily mission response.
	/// </summary>
	private SvDailyMission[] m_dailymission;

	/// <summary>
	/// Selects which badge constants Load reads and which badges OnClose clears: 0 and 1 each have
	/// their own branch.
	/// </summary>
	private int place_id = 0;
	public Action m_ClosedDelegate = null;
	/// <summary>
	/// Set when either achievement tab is opened and never cleared, so OnClose clears the extra
	/// badge bits and may send a refresh request.
	/// </summary>
	private bool m_is_achievement_selected = false;

	/// <summary>
	/// place_id is assigned before Load because Load picks its badge set from it, and Load must
	/// come before Open so that OnOpen is already subscribed when the window opens.
	/// </summary>
	public static AchievementWindow CreateAndOpen(int place_id)
	{
		string prefab = "Assets/Resources/Prefabs/Interfaces/Sim/achievement_tab_list.prefab";
		AchievementTabWindow tabWindow = (AchievementTabWindow)FullWindowBase.CreateContentAndFullWindow(prefab, PANEL_TYPE.UI_DIALOG);
		tabWindow.SetDelegate();

		AchievementWindow window = tabWindow.gameObject.AddComponent<AchievementWindow>();
		window.place_id = place_id;
		window.Load();
		window.SetActive(true);
		window.Open(place_id);
		return window;
	}

	/// <summary>
	/// Uses the tab window's own badges to decide between a two-tab and a three-tab layout and
	/// which tabs show a new mark, then selects the daily mission tab first.
	/// </summary>
	public void Load() {
		m_window = gameObject.GetComponent<AchievementTabWindow>();

		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;

		m_window.SetDisableDragIfFits(true);

		if( place_id == 0 )
		{
			m_window.SetTabLayout(UserDataManager.IsBadgeValid(GameDef.BADGE_ACHIEVEMENT_SPECIAL) ? ScrollListWithTabWindow.TabLayout.Three : ScrollListWithTabWindow.TabLayout.Two);
			m_window.SetToggleNew(TabType.DailyMission, UserDataManager.IsBadgeValid(GameDef.BADGE_DAILY_MISSION_NEW));
			m_window.SetToggleNew(TabType.Achivement, UserDataManager.IsBadgeValid(GameDef.BADGE_ACHIEVEMENT_NEW));
			m_window.SetToggleNew(TabType.AchivementSpecial, UserDataManager.IsBadgeValid(GameDef.BADGE_ACHIEVEMENT_SPECIAL_NEW));
		}
		else
		{
			m_window.SetTabLayout(UserDataManager.IsBadgeValid(GameDef.BADGE_GUILD_ACHIEVEMENT_SPECIAL) ? ScrollListWithTabWindow.TabLayout.Three : ScrollListWithTabWindow.TabLayout.Two);
			m_window.SetToggleNew(TabType.DailyMission, UserDataManager.IsBadgeValid(GameDef.BADGE_GUILD_DAILY_MISSION_NEW));
			m_window.SetToggleNew(TabType.Achivement, UserDataManager.IsBadgeValid(GameDef.BADGE_GUILD_ACHIEVEMENT_NEW));
			m_window.SetToggleNew(TabType.AchivementSpecial, UserDataManager.IsBadgeValid(GameDef.BADGE_GUILD_ACHIEVEMENT_SPECIAL_NEW));
		}

		m_window.SelectToggle(TabType.DailyMission);
		m_window.SetToggleText(TabType.DailyMission, Localization.Get("DAILY_EVENT_CAPTION")); // タイトル
		m_window.SetToggleText(TabType.Achivement, Localization.Get("ACHIVEMENT_CAPTION")); // チャレンジ
		m_window.SetToggleText(TabType.AchivementSpecial, Localization.Get("ACHIVEMENT_SPECIAL_CAPTION")); // Wanted

		m_window.SetToggleChangeEvent(TabType.DailyMission, OnClickDailyMission);
		m_window.SetToggleChangeEvent(TabType.Achivement, OnClickAchievement);
		m_window.SetToggleChangeEvent(TabType.AchivementSpecial, OnClickAchievementSpecial);

		m_window.SetCampaign();
	}

	/// <summary>
	/// Toggles the outer full-window object, not this component's GameObject.
	/// </summary>
	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	/// <summary>
	/// Calling Open again with another id changes the place that the next OnOpen requests and
	/// filters for.
	/// </summary>
	public void Open(int place_id)
	{
		this.place_id = place_id;
		SetActive(true);
		m_window.Open();
	}

	/// <summary>
	/// Clears the three tab counts first, so stale numbers do not show while the requests are in
	/// flight.
	/// </summary>
	void OnOpen()
	{
		m_window.SetToggleMarkNum(TabType.DailyMission, 0);
		m_window.SetToggleMarkNum(TabType.Achivement, 0);
		m_window.SetToggleMarkNum(TabType.AchivementSpecial, 0);
		if (SimMain.GetSimMain() != null)
		{
			TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_DailyMission);
			SimMain.GetSimMain().m_sim_com.CollectResources();
		}

		// 実績
		m_Connector.Request(GameGetUserAchievementRequest.Create(this.place_id, 0),
			(bool success, ServerWebResponse response) =>
			{
				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// so a response that arrives after the window closes is ignored.
				if(this == null)
					return;
				if (success)
				{
					GameGetUserAchievementResponse res = response as GameGetUserAchievementResponse;
					// The response can hold both kinds and other places, so it is split on
					// is_special and place_id; for example, an entry with is_special 1 and a
					// different place_id goes into neither array.
					m_achievement = res.achievements.Where(i => i.is_special == 0 && i.place_id == this.place_id).ToArray();
					m_achievement_special = res.achievements.Where(i => i.is_special == 1 && i.place_id == this.place_id).ToArray();
					SetAchivementBadge(true);
					SetAchivementBadge(false);
				}
			},
			false);
		// デイリーイベント

		m_Connector.Request(GameGetUserDailyMissionRequest.Create(this.place_id),
			(bool success, ServerWebResponse response) =>
			{
				if(this == null)
					return;
				if (success)
				{
					GameGetUserDailyMissionResponse res = response as GameGetUserDailyMissionResponse;
					m_dailymission = res.missions.Where(i => i.place_id == this.place_id).ToArray();
					SetDailyMissionBadge();
					// The list is built only from the daily mission response, for whichever tab is
					// selected at that moment.
					SetList();
				}
			},
			false);
	}

	void OnClose()
	{
		//閉じるときに中断
		if(m_Connector.IsConnecting)
			m_Connector.Abort();
		// Keeps a snapshot of some flag bits so that the comparison further down can tell whether
		// the badge invalidation changed them.
		int old_flgs = UserDataManager.NewBadgeFlags & 27136;
		bool key = false;
		// Any receivable reward in any of the three lists keeps the place-level badge; it is
		// cleared only when all three counts are zero, and lists that never loaded count as zero.
		key |= GetReceivableDailyMissionCount() > 0;
		key |= GetReceivableAchievementCount(true) > 0;
		key |= GetReceivableAchievementCount(false) > 0;
		if(!key) {
			if(place_id == 0) {//ワールド
				if(SingletonBase<SimNewBadgeManager>.Instance != null) SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(12);
			} else if(place_id == 1) {//たこ焼き
				if(SingletonBase<SimNewBadgeManager>.Instance != null) SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(384);
			}
		}
		if(place_id == 0) {//ワールド
		if(SingletonBase<SimNewBadgeManager>.Instance != null) SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge((m_is_achievement_selected ? 8704 : 0) | 1024);
		} else if(place_id == 1) {//たこ焼き
		if(SingletonBase<SimNewBadgeManager>.Instance != null) SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge((m_is_achievement_selected ? 18432 : 0) | 4096);
		}
		// The response of this request is not applied locally, because the window is destroyed
		// right after.
		if(m_is_achievement_selected && old_flgs != (UserDataManager.NewBadgeFlags & 27136)) {//バッジ更新でチャレンジが取得可能になっていたらサーバに更新
			// 実績（チャレンジ）
			m_Connector.Request(GameGetUserAchievementRequest.Create(this.place_id, 1),
				(bool success, ServerWebResponse response) =>
				{
					if(this == null)
						return;
				},
				false);
		}
		// The close callback runs before the window object is destroyed.
		if((object)m_ClosedDelegate != null) {
			m_ClosedDelegate();
		}
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	void OnClickAchievement(bool is_selected)
	{
		if (is_selected == true)
		{
			// Clears the cells of the previous tab before building the new ones.
			m_window.RemoveChildAll();
			CreateAchievementCell(false);
			m_is_achievement_selected = true;
		}
	}

	void OnClickAchievementSpecial(bool is_selected)
	{
		if (is_selected == true)
		{
			m_window.m_text_full_complete.text = Localization.Get("ACHIVEMENT_SPECIAL_FULL_COMPLETE");
			m_window.RemoveChildAll();
			CreateAchievementCell(true);
			m_is_achievement_selected = true;
		}
	}

	void OnClickDailyMission(bool is_selected)
	{
		if (is_selected == true)
		{
			m_window.m_text_full_complete.text = Localization.Get("DAILY_EVENT_FULL_COMPLETE");
			m_window.RemoveChildAll();
			SetDailyMissionCell();
		}
	}

	void SetList()
	{
		int idx = m_window.GetSelectedToggleIndex();
		switch (idx)
		{
		case TabType.Achivement:
			CreateAchievementCell(false);
			break;

		case TabType.AchivementSpecial:
			CreateAchievementCell(true);
			break;

		case TabType.DailyMission:
		default:
			SetDailyMissionCell();
			break;
		}
	}

	void CreateAchievementCell(bool is_special)
	{
		// When the chosen array is still null nothing is built, and touch is not locked either.
		SvAchievement[] data = (is_special) ? m_achievement_special : m_achievement;
		if (data != null)
		{
			// Touch stays locked until the grid's onReposition callback below unlocks it.
			UIManager.LockTouch();
			GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/achievement_cell.prefab") as GameObject;
			int unclear_count = 0;
			int total_progress_max = 0;
			foreach (SvAchievement v in data)
			{
				// Every entry is counted, so the full-complete text shows only for an empty array;
				// for example, three achievements give a count of 3 and the text is hidden.
				++unclear_count;
				GameObject go = SceneManager.Instantiate(prefab) as GameObject;
				m_window.AddChild(go.transform);
				AchievementCell achievement_cell = go.GetComponent<AchievementCell>();
				SetAchievementCellOne(v, achievement_cell);

				// ディクショナリへ入れる
				m_achievement_cells[v.achievement_type] = achievement_cell;

				total_progress_max += v.progress_max;
			}

			if (unclear_count == 0)
			{
				m_window.m_text_full_complete.gameObject.SetActive(true);
				m_window.SetScrollBarEnable(false);
			}
			else
			{
				m_window.m_text_full_complete.gameObject.SetActive(false);
				m_window.SetScrollBarEnable(true);
			}

			// The sort, the reposition and the callback are set after all cells are added, so the
			// grid orders the complete set.
			m_window.SetCustomSort(AchievementCell.CompareFunc);
			m_window.SetRepositionNow();
			m_window.m_ui_grid.onReposition = () =>
			{
				UIManager.UnlockTouch();
				m_window.ResetPostion();
			};
		}
	}

	void UpdateAchievementCell(bool is_special)
	{
		// Updates only cells already in the dictionary; entries whose type has no cell are skipped
		// rather than created.
		SvAchievement[] data = (is_special) ? m_achievement_special : m_achievement;
		int total_progress_max = 0;
		foreach (var v in data)
		{
			if (m_achievement_cells.ContainsKey(v.achievement_type))
			{
				AchievementCell achievement_cell = m_achievement_cells[v.achievement_type];
				SetAchievementCellOne(v, achievement_cell);

				total_progress_max += v.progress_max;
			}
		}

		m_window.SetRepositionNow();
	}

	void SetAchievementCellOne(SvAchievement achievement, AchievementCell dec)
	{
		dec.SetWindow(this, achievement);
		dec.SetName(achievement.title_text);
		dec.SetDescription(achievement.explain_text);
		dec.SetProgress(achievement.val, achievement.next_val);
		dec.SetTypeProgress(achievement.progress, achievement.progress_max);
		// A cell shows only the first reward; with no rewards it gets category, id and num all 0.
		if (achievement.reward_list != null && achievement.reward_list.Length > 0)
		{
			dec.SetReward(achievement.reward_list[0].category, achievement.reward_list[0].id, achievement.reward_list[0].num);
		}
		else
		{
			dec.SetReward(0, 0, 0);
		}
		dec.SetComplete(achievement.is_receivable == 1, false);
		// Fully complete means nothing left to claim and progress at or past its maximum; for
		// example, progress 5 of 5 with is_receivable 0 shows as fully complete.
		dec.SetFullComplete(achievement.is_receivable == 0 && achievement.progress >= achievement.progress_max);
		dec.SetNew(achievement.is_latest == 1);
	}

	public void GetAchievementReward(SvAchievement achievement, GameObject go)
	{
		//リクエスト中は無視
		if(m_Connector.IsConnecting)
			return;
		// A click that comes while any request is in flight, including the list loads, returns
		// without a claim.
		m_Connector.Request(
			GameReceiveUserAchievementItemRequest.Create(achievement.achievement_type, achievement.achievement_id),
			(bool success, ServerWebResponse response) =>
			{
				if(this == null)
					return;

				// The Play Games achievement and the notice run only when the request succeeded.
				if (success && !string.IsNullOrEmpty(achievement.gpgsid))
				{
					GooglePlayGameServiceUtil.SetAchiveMent(achievement.gpgsid);
				}

				if (success)
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ACHIVEMENT_REWARD_RECEIVED"), ColorType.InstMessage_Accept);
				// The list is fetched again whether or not the claim succeeded, so the cells and
				// the tab count follow the server state.
				UpdateAchievementList(achievement.is_special == 1);

				if(success)
				{
					var pop=Guild.MyGuildMemberData;
					// With no member data no points are added, not even the guild-only ones.
					if(pop!=null)
					{
					foreach (var v2 in achievement.reward_list) 
					{
						// Guild points add only to the guild totals; my guild points add to both the
						// member and guild totals. For example, a my guild point reward with num 5
						// raises all four counters by 5.
						if (v2.category == ItemDef.GUILD_POINT)
						{
							Guild.GuildData.guild_header.guild_point+=v2.num;
							Guild.GuildData.guild_header.total_guild_point+=v2.num;
						}
						else if (v2.category == ItemDef.MY_GUILD_POINT)
						{
							pop.guild_point+=v2.num;
							pop.total_guild_point+=v2.num;
							Guild.GuildData.guild_header.guild_point+=v2.num;
							Guild.GuildData.guild_header.total_guild_point+=v2.num;
						}
					}
					}
				}

			},
			false);
	}

	void UpdateAchievementList(bool is_special)
	{
		// 実績
		m_Connector.Request(GameGetUserAchievementRequest.Create(this.place_id, 1),
			(bool success, ServerWebResponse response) =>
			{
				if(this==null)
					return;
				GameGetUserAchievementResponse res = response as GameGetUserAchievementResponse;
				// On failure the arrays keep their previous contents.
				if (!success || res == null)
					return;
				m_achievement = res.achievements.Where(i => i.is_special == 0 && i.place_id == this.place_id).ToArray();
				m_achievement_special = res.achievements.Where(i => i.is_special == 1 && i.place_id == this.place_id).ToArray();
				// Only the tab of the kind that was claimed gets a new count.
				SetAchivementBadge(is_special);
				UpdateAchievementCell(is_special);
			},
			false);
	}


	/// <summary>
	/// Counts entries with is_receivable 1; for example, values 1, 0, 1 give 2.
	/// </summary>
	int GetReceivableAchievementCount(bool is_special)
	{
		SvAchievement[] data = (is_special) ? m_achievement_special : m_achievement;
		if (data == null)
		{
			return 0;
		}

		int unclear_count = 0;
		foreach (var v in data)
		{
			if (v.is_receivable == 1)
			{
				++unclear_count;
			}
		}

		return unclear_count;
	}
	void SetAchivementBadge(bool is_special)
	{
        m_window.SetToggleMarkNum(is_special ? TabType.AchivementSpecial : TabType.Achivement, GetReceivableAchievementCount(is_special));
	}

	void SetDailyMissionCell()
	{
		if (m_dailymission != null)
		{
			UIManager.LockTouch();
			GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/daily_event_cell.prefab") as GameObject;
			int unclear_count = 0;
			foreach (SvDailyMission v in m_dailymission)
			{
				// Missions already received get no cell, so the full-complete text shows when all
				// of them are received or the list is empty.
				if (v.is_received == 1)
					continue;
				++unclear_count;
				GameObject go = SceneManager.Instantiate(prefab) as GameObject;
				m_window.AddChild(go.transform);
				DailyEventCell dec = go.GetComponent<DailyEventCell>();
				dec.SetWindow(this, v);
				dec.SetName(v.title_text);
				dec.SetDescription(v.explain_text);
				dec.SetProgress(v.val, v.max_val);
				// The campaign state is passed in, so a cell can reflect the active campaign in
				// its reward display.
				dec.SetReward(v.reward_list, m_window.IsCampainActive());
				dec.SetComplete(v.is_completed == 1, false);
				dec.SetNew(v.is_latest == 1);
			}

			if (unclear_count == 0)
			{
				m_window.m_text_full_complete.gameObject.SetActive(true);
				m_window.SetScrollBarEnable(false);
			}
			else
			{
				m_window.m_text_full_complete.gameObject.SetActive(false);
				m_window.SetScrollBarEnable(true);
			}

			m_window.SetCustomSort(DailyEventCell.CompareFunc);
			m_window.SetRepositionNow();
			m_window.m_ui_grid.onReposition = () =>
			{
				m_window.ResetPostion();
				UIManager.UnlockTouch();
			};
		}
	}

	public void GetDailyMissionReward(SvDailyMission mission, GameObject go)
	{
		//リクエスト中は無視
		if(m_Connector.IsConnecting)
		{
			return;
		}


		// Missions that are unfinished or already received are rejected before any request is
		// sent.
		if (mission.is_received == 1 || mission.is_completed == 0)
		{
			return;
		}

		m_Connector.Request(
			GameReceiveUserDailyMissionItemRequest.Create(mission.mission_id, CampaignUtil.GetCampaignID(CampaignTypeDef.DAILY_MISSION_REWARD_RATE)),
			(bool success, ServerWebResponse response) =>
			{
				if(this == null)
					return;
				if(success)
				{
					// Marked locally so that GetReceivableDailyMissionCount drops by one without
					// another fetch.
					mission.is_received = 1;
					// A count of one means this cell is the last one, so the full-complete text is
					// shown before it is removed.
					if (m_window.GetChildCount() == 1)
					{
						m_window.m_text_full_complete.gameObject.SetActive(true);
					}
					m_window.RemoveChild(go.transform);
					UnityEngine.Object.Destroy(go);
					m_window.SetRepositionNow();
					SetDailyMissionBadge();
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ACHIVEMENT_REWARD_RECEIVED"), ColorType.InstMessage_Accept);
					
					//デイリーミッションの報酬取得時にギルドポイントも増加
					var pop=Guild.MyGuildMemberData;
					if(pop!=null)
					{
					// Uses the same point rules as achievement rewards; for example, a guild point
					// reward with num 10 raises only the guild's guild_point and total_guild_point
					// by 10.
					foreach (var v2 in mission.reward_list) 
					{
						if (v2.category == ItemDef.GUILD_POINT)
						{
							Guild.GuildData.guild_header.guild_point+=v2.num;
							Guild.GuildData.guild_header.total_guild_point+=v2.num;
						}
						else if (v2.category == ItemDef.MY_GUILD_POINT)
						{
							pop.guild_point+=v2.num;
							pop.total_guild_point+=v2.num;
							Guild.GuildData.guild_header.guild_point+=v2.num;
							Guild.GuildData.guild_header.total_guild_point+=v2.num;
						}
					}
					}
					
				}
			},
			false);
	}

	/// <summary>
	/// Counts missions that are completed and not yet received; for example, (completed 1, received
	/// 0), (1, 1) and (0, 0) give 1.
	/// </summary>
	int GetReceivableDailyMissionCount()
	{
		if (m_dailymission == null)
		{
			return 0;
		}

		int unclear_count = 0;
		foreach (var v in m_dailymission)
		{
			if (v.is_completed == 1 && v.is_received == 0)
			{
				++unclear_count;
			}
		}

		return unclear_count;
	}
	void SetDailyMissionBadge()
	{
        m_window.SetToggleMarkNum(TabType.DailyMission, GetReceivableDailyMissionCount());
	}

}
