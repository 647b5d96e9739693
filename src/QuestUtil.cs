/*
 * Static helpers that join the master quest table in BaseDataManager with the player's own quest
 * records in UserDataManager.Quests, for lookups, filtered lists and open or cleared checks.
 * SetLastQuest caches both records for one quest id in two static fields; the GetLast methods and
 * IsReplayable read that cache and give null or 0 until it is set, or after ClearLastQuest. The
 * open checks build on each other: CanPlayQuest needs a player record and IsHubOpened, which needs
 * IsAreaOpened and, for hubs past 1, a cleared quest naming the hub. The Jump methods run such a
 * check and may wait for a confirm dialog. They then write the target area, hub and quest into
 * GameWork.s_map_start_data and change to the scene that FindMapSceneByAreaId picks.
 */
using System.Collections.Generic;
using System;

public class QuestUtil   // クエストに関する汎用処理
{
	/// <summary>
	/// Master record of the quest given to SetLastQuest. It is null before that call, after
	/// ClearLastQuest, or when the id is not in the master table.
	/// </summary>
	static SvQuestData m_last_base_quest;

	static public void SetLastQuest(int quest_id)
	{
		// The two lookups are independent, so either field can end up null alone when the id
		// exists in only one table. Each reader checks only the field it uses.
		m_last_user_quest = GetUserQuestByID(quest_id);
		m_last_base_quest = GetBaseQuestByID(quest_id);
	}

	static public void ClearLastQuest()
	{
		m_last_user_quest = null;
		m_last_base_quest = null;
	}

	static public void SetLastQuestFinished()
	{
		if (m_last_user_quest != null)
		{
			// Changes the cached player record object in place. Nothing happens when no player
			// record was cached.
			m_last_user_quest.is_cleared = 1;
		}
	}

	/// <summary>
	/// Player-side record for the last quest, paired with m_last_base_quest. SetLastQuest sets
	/// both, and ClearLastQuest clears both.
	/// </summary>
	static SvQuestAllData m_last_user_quest = null;

	static public SvQuestAllData GetLastUserQuest()
	{
		return m_last_user_quest;
	}

	static public bool IsReplayable()
	{
		// All three conditions must hold. With no cached base or player record, or before the
		// intro tutorial is done, replay is refused.
		if (m_last_base_quest != null && m_last_user_quest != null && TutorialManager.IsIntroDone)
		{
			// Glory and expedition quests are never offered for replay, even when they are repeatable and
			// cleared.
			if( m_last_base_quest.type == GameDef.QUEST_GLORY ||  m_last_base_quest.type == GameDef.QUEST_EXPEDITION)
			{
				return false;
			}
			
			// Both flags must equal exactly 1, so a repeatable quest must also be cleared. For
			// example, is_repeatable 1 with is_cleared 0 gives false.
			return m_last_base_quest.is_repeatable == 1 && m_last_user_quest.is_cleared == 1;
		}

		return false;
	}

	static public SvMapData GetLastMapData()
	{
		// With no cached quest, GetLastAreaId yields 0, so the map is looked up for area 0.
		return BaseDataManager.GetMapData(GetLastAreaId());
	}

	static public SvQuestData GetLastBaseQuest()
	{
		return m_last_base_quest;
	}

	static public bool IsTravelEventArea(int area_id)
	{
		SvMapData map_data = BaseDataManager.GetMapData(area_id);
		List<SvEventData> event_list = BaseDataManager.GetEventDataByAreaId(area_id);
		// A null event list counts as no events and gives false. The first event of travel type
		// ends the scan with true.
		if(event_list != null)
		{
			foreach(SvEventData t_event in  event_list)
			{
				if(t_event.event_type == GameDef.EVENT_TYPE_TRAVEL)
				{
					return true;
				}
			}
		}
		return false;
	}

	static public int GetLastCultivateId(int step)
	{
		// step selects one of the three cultivate ids, so 0, 1 and 2 are the only meaningful
		// values. Any other step, or no cached quest, gives 0. For example, step 1 returns
		// cultivate_id2.
		int cultivate_id = 0;
		if (m_last_base_quest != null)
		{
			switch (step)
			{
				case 0:
					cultivate_id = m_last_base_quest.cultivate_id1;
					break;
				case 1:
					cultivate_id = m_last_base_quest.cultivate_id2;
					break;
				case 2:
					cultivate_id = m_last_base_quest.cultivate_id3;
					break;
			}
		}

		return cultivate_id;
	}

	static public int GetLastAreaId()
	{
		if (m_last_base_quest != null)
		{
			return m_last_base_quest.area_id;
		}

		return 0;
	}

	static public int GetLastHubId()
	{
		if (m_last_base_quest != null)
		{
			// The hub is the base quest's position_id, the same field that the hub filters and
			// jumps below use.
			return m_last_base_quest.position_id;
		}

		return 0;
	}

	static public int GetLastQuestType()
	{
		if (m_last_base_quest != null)
		{
			return m_last_base_quest.type;
		}

		return 0;
	}

	static public int GetLastQuestId()
	{
		// The id comes from the player record, not the base record, so this returns 0 whenever no
		// player record was cached.
		if (m_last_user_quest != null)
		{
			return m_last_user_quest.quest_id;
		}

		return 0;
	}

	// 戦役の最終戦のクエストを返す
	static public SvQuestData GetFinalStoryQuest(int area_id)
	{
		// Returns the first story quest of the area with a nonzero cultivate_map_id, in
		// m_story_quests order. It gives null when the area has no list or no such quest.
		QuestListPerArea quest_list_per_area = BaseDataManager.GetQuestListPerMap(area_id);

		if (quest_list_per_area == null)
		{
			return null;
		}

		foreach (SvQuestData quest in quest_list_per_area.m_story_quests)
		{
			if (quest.cultivate_map_id != 0)
			{
				return quest;
			}
		}

		return null;
	}

	static public SvQuestAllData GetUserQuestByID(int quest_id)
	{
		// ContainsKey guards the indexer, so an unknown id returns null instead of throwing
		// KeyNotFoundException.
		if (UserDataManager.Quests.ContainsKey(quest_id))
		{
			return UserDataManager.Quests[quest_id];
		}

		return null;
	}

	static public SvQuestData GetBaseQuestByID(int quest_id)
	{
		// Same guarded lookup, this time against the master quest table.
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			return BaseDataManager.GetBaseData().questList[quest_id];
		}

		return null;
	}

	static public List<SvQuestAllData> GetUserQuestsByAreaAndHub(int area_id, int hub_id, bool ignore_repeat = false)
	{
		List<SvQuestAllData> wk_list = new List<SvQuestAllData>();

		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData data = GetBaseQuestByID(quest.quest_id);

			if (data == null)
			{
				continue;
			}

			if (data.area_id != area_id)
			{
				continue;
			}

			// A hub_id of 0 works as a wildcard and keeps every hub in the area.
			if (data.position_id != hub_id && hub_id != 0)
			{
				continue;
			}

			// Drops cleared quests that are not repeatable, unless ignore_repeat is set. For
			// example, is_repeatable 0 with is_cleared 1 is skipped, while is_repeatable 1 is kept
			// whether cleared or not.
			if (data.is_repeatable != 1 && quest.is_cleared != 0 && !ignore_repeat)
			{
				continue;
			}

			DateTime now = TimeUtil.Now;

			// Keeps only quests whose time window contains now. A start after now is skipped, and
			// so is an end before now. A start or end exactly equal to now still passes.
			if (TimeUtil.GetDateTime(data.start_time, true) > now)
			{
				continue;
			}
			if (TimeUtil.GetDateTime(data.end_time, true) < now)
			{
				continue;
			}

			wk_list.Add(quest);
		}

		return wk_list;
	}

	static public List<SvQuestData> GetBaseQuestsByAreaAndHub(int area_id, int hub_id)
	{
		List<SvQuestData> wk_list = new List<SvQuestData>();

		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			if(quest.area_id != area_id){
				continue;
			}

			// Unlike GetUserQuestsByAreaAndHub, hub_id 0 is not a wildcard here. It matches only
			// quests whose position_id is 0.
			if(quest.position_id != hub_id){
				continue;
			}

			DateTime now = TimeUtil.Now;

			if (TimeUtil.GetDateTime(quest.start_time, true) > now)
			{
				continue;
			}
			if (TimeUtil.GetDateTime(quest.end_time, true) < now)
			{
				continue;
			}

			wk_list.Add(quest);
		}

		return wk_list;
	}

	static public List<SvQuestAllData> GetUserQuestBySeries(int[] ids)
	{
		List<SvQuestAllData> wk_list = new List<SvQuestAllData>();

		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData data = GetBaseQuestByID(quest.quest_id);

			if (data == null)
			{
				continue;
			}

			bool match = false;
			// ids holds area ids. A quest matches when its base area_id appears anywhere in the
			// array, found by a linear scan.
			foreach (int id in ids)
			{
				if (id == data.area_id)
				{
					match = true;
					break;
				}
			}
			if (match)
			{
				//解放・削除判定
				DateTime now = TimeUtil.Now;

				// The same start and end window as the area filters applies here, but there is no
				// repeat or cleared filter.
				if (TimeUtil.GetDateTime(data.start_time, true) > now)
				{
					continue;
				}
				if (TimeUtil.GetDateTime(data.end_time, true) < now)
				{
					continue;
				}

				wk_list.Add(quest);
			}
		}

		return wk_list;
	}

	static public List<SvQuestData> GetBaseQuestBySeries(int[] ids)
	{
		List<SvQuestData> wk_list = new List<SvQuestData>();

		// No time window applies to this base list, so quests that have not started or have
		// expired are included.
		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			bool match = false;
			foreach (int id in ids)
			{
				if (id == quest.area_id)
				{
					match = true;
					break;
				}
			}
			if (match)
			{
				wk_list.Add(quest);
			}
		}

		return wk_list;
	}

	static public List<SvQuestData> GetBaseQuestsByKind(QUEST_KIND kind)
	{
		List<SvQuestData> wk_list = new List<SvQuestData>();

		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			// The enum value is cast to int and compared directly with the integer type field.
			if (quest.type == (int)kind)
			{
				wk_list.Add(quest);
			}
		}

		return wk_list;
	}

	static public List<SvQuestAllData> GetUserQuestsByKind(int gd_kind)
	{
		// No time window or cleared check applies here. Player quests are kept only by the type of
		// their base record.
		List<SvQuestAllData> wk_list = new List<SvQuestAllData>();

		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData data = GetBaseQuestByID(quest.quest_id);

			// グランドクエストをフィルタ
			if (data.type != gd_kind)
			{
				continue;
			}

			wk_list.Add(quest);
		}

		return wk_list;
	}

	static public bool HasFriendShare(int g_type = 0)
	{
		//マップ系列の取得
		MapSeries series = null;
		// g_type 0 means no series limit. Any other value loads that MapSeries and keeps only
		// quests in its areas.
		if (g_type != 0)
		{
			series = DataTableManager.GetData<MapSeries>(g_type);
		}

		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData data = GetBaseQuestByID(quest.quest_id);

			//マップ系列のチェック
			if (g_type != 0)
			{
				bool match = false;

				foreach (int id in series.GetIds())
				{
					if (id == data.area_id)
					{
						match = true;
						break;
					}
				}

				if (!match)
				{
					continue;
				}
			}
			
			// True only for a friend share quest in an opened area whose expiration time is still in the
			// future.
			if (data.type == GameDef.QUEST_FRIEND_SHARE && UserDataManager.Areas.ContainsKey(data.area_id) && UserDataManager.Areas[data.area_id] && quest.has_expiration == 1 && TimeUtil.GetDateTime(quest.expiration_time, true) > TimeUtil.Now)
			{
				return true;
			}
		}

		return false;
	}

	static public bool IsAreaComplete(int area_id)
	{
		// Starts as true, so the loop only has to find one uncleared quest to turn it false. The
		// first such quest ends the scan.
		bool is_completed = true;

		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			if (quest.area_id == area_id)
			{
				// Special, character and event quests are ignored, so an area can be complete while they are
				// uncleared; an area with no other quests counts as complete.
				if (quest.type == GameDef.QUEST_CHARACTER || quest.type == GameDef.QUEST_EVENT || quest.type == GameDef.QUEST_SPECIAL)
				{
					continue;
				}

				// A missing player record counts the same as an uncleared one.
				SvQuestAllData quest_all = GetUserQuestByID(quest.id);

				if (quest_all == null || quest_all.is_cleared == 0)
				{
					is_completed = false;
					break;
				}
			}
		}

		return is_completed;
	}

	static public bool HasNewQuest(int area_id)
	{
		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(quest.quest_id);

			if (base_quest.area_id != area_id)
			{
				continue;
			}

			// Only an is_new value of exactly 1 counts as new. The first match in the area returns
			// true.
			if (quest.is_new != 1)
			{
				continue;
			}

			return true;
		}

		return false;
	}

	//強協専用調べ
	static public bool HasNextQuest(int area_id)
	{
		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(quest.quest_id);

			if (base_quest.area_id != area_id)
			{
				continue;
			}

			// Returns true at the first uncleared player quest in the area whose base type is 1.
			if (quest.is_cleared != 0)
			{
				continue;
			}

			if (base_quest.type != 1)
			{
				continue;
			}

			return true;
		}

		return false;
	}

	static public bool CanPlayQuest(int quest_id)
	{
		SvQuestAllData quest = GetUserQuestByID(quest_id);

		// A quest without a player record is never playable, even when its hub is open.
		if (quest == null)
		{
			return false;
		}

		if (IsHubOpened(quest_id) == false)
		{
			return false;
		}

		return true;
	}

	static public bool IsAreaOpened(int area_id)
	{
		// Areas maps area ids to an open flag. A missing key and a false value both mean closed.
		if (! UserDataManager.Areas.ContainsKey(area_id))
		{
			return false;
		}

		if (! UserDataManager.Areas[area_id])
		{
			return false;
		}

		return true;
	}

	static public bool IsHubOpened(int quest_id)
	{
		SvQuestData quest = GetBaseQuestByID(quest_id);

		if (quest == null)
		{
			return false;
		}

		int area_id = quest.area_id;
		int hub_id = quest.position_id;
        // Areas 100 and 101 are reported open without checking the area or hub state.
        if (area_id == 100 || area_id == 101)
            return true;
        return IsHubOpened(area_id, hub_id);
	}

	static public bool IsHubOpened(int area_id, int hub_id)
	{
		if (! IsAreaOpened(area_id))
		{
			return false;
		}

		// Hub 1 is open as soon as its area is open.
		if (hub_id == 1)
		{
			return true;
		}

		// Any other hub opens once a cleared player quest in the same area has that hub as
		// cultivate_id1. For example, a cleared quest with cultivate_id1 3 opens hub 3.
		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(quest.quest_id);

			if (quest.is_cleared != 1)
			{
				continue;
			}

			if (base_quest.area_id != area_id)
			{
				continue;
			}

			if (base_quest.cultivate_id1 != hub_id)
			{
				continue;
			}

			return true;
		}

		return false;
	}

	static public bool IsFriendShare(int quest_id)
	{
		SvQuestData quest = GetBaseQuestByID(quest_id);

		if (quest == null)
		{
			return false;
		}

		return quest.type == GameDef.QUEST_FRIEND_SHARE;
	}

	static public bool IsFriendShareOpened(int quest_id)
	{
		SvQuestAllData quest = GetUserQuestByID(quest_id);

		if (quest == null)
		{
			return false;
		}

		SvQuestData base_quest = GetBaseQuestByID(quest_id);

		if (base_quest == null)
		{
			return false;
		}

		if (base_quest.type != GameDef.QUEST_FRIEND_SHARE)
		{
			return false;
		}

		// Needs has_expiration 1 and an expiration time strictly in the future. A friend share
		// quest without an expiration is never counted as open.
		if (quest.has_expiration == 1 && TimeUtil.GetDateTime(quest.expiration_time, true) > TimeUtil.Now)
		{
			return true;
		}

		return false;
	}

	//クエストのマップへジャンプ
	static public bool JumpQuestMap(int quest_id, bool do_confirm = false, DIALOG_KIND kind = DIALOG_KIND.NONE)
	{
		// The check runs before any dialog. The return value therefore tells whether a jump was
		// started or offered, not whether the user confirmed it.
		if (! CanPlayQuest(quest_id))
		{
			return false;
		}

		SvQuestData quest_base = GetBaseQuestByID(quest_id);

		if (do_confirm)
		{
			// With a confirm dialog, the jump runs later inside the callback and only on DECIDE.
			// Any other reply drops it.
			DialogMessage.Open(
				kind,
				null,
				delegate(WindowResponse.Reply rep)
				{
					if(rep == WindowResponse.Reply.DECIDE)
					{
						JumpQuest(quest_base);
					}
				}
			);
		}
		else
		{
			JumpQuest(quest_base);
		}

		return true;
	}
	
	static void JumpQuest(SvQuestData quest_base)
	{
		// Fills the start data before ChangeScene is called, naming the area, hub and quest id of
		// the target quest.
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = quest_base.area_id;
		GameWork.s_map_start_data.m_open_quest_hub = quest_base.position_id;
		GameWork.s_map_start_data.m_open_quest_id = quest_base.id;

		SvMapData map_data = BaseDataManager.GetMapData(quest_base.area_id);
		// Event quests search the event, chest-event and travel series and fall back to event_map.
		// Otherwise the map's is_hard_mode picks between the three hard series and the five
		// normal-side series.
		if(IsEventQuest(quest_base.id))
		{
			Scene scene = FindMapSceneByAreaId(map_data.area_id, GameDef.MAP_SERIES_EVENT, GameDef.MAP_SERIES_CHEST_EVENT, GameDef.MAP_SERIES_TRAVEL);	//イベントマップから検索(ここにイベントタイプあり)
			if (scene == Scene.None) scene = Scene.event_map;
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
		}
		else if (map_data.is_hard_mode == 1)
		{
			Scene scene = FindMapSceneByAreaId(map_data.area_id, GameDef.MAP_SERIES_HARD, GameDef.MAP_SERIES_HARD_2ND, GameDef.MAP_SERIES_HARD_3RD);	//強襲マップから検索
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
		}
		else
		{
			Scene scene = FindMapSceneByAreaId(map_data.area_id, GameDef.MAP_SERIES_NORMAL, GameDef.MAP_SERIES_NORMAL_2ND, GameDef.MAP_SERIES_NORMAL_3RD, GameDef.MAP_SERIES_JOBCHANGE_VORTEX, GameDef.MAP_SERIES_EVENT);	//戦役マップから検索
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
		}
	}

	//クエストの進行可能エリアのマップへジャンプ
	static public bool JumpAreaMap(int quest_id, bool do_confirm, DIALOG_KIND kind = DIALOG_KIND.NONE)
	{
		SvQuestData quest_base = GetBaseQuestByID(quest_id);

		// Here only the area has to be open, not the hub, because the jump targets the area with
		// no hub or quest.
		if (! IsAreaOpened(quest_base.area_id))
		{
			return false;
		}

		if (do_confirm)
		{
			DialogMessage.Open(
				kind,
				null,
				delegate(WindowResponse.Reply rep)
				{
					if(rep == WindowResponse.Reply.DECIDE)
					{
						JumpArea(quest_base);
					}
				}
			);
		}
		else
		{
			JumpArea(quest_base);
		}

		return true;
	}

	static void JumpArea(SvQuestData quest_base)
	{
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = quest_base.area_id;
		// Hub and quest are set to 0, so only the area is targeted.
		GameWork.s_map_start_data.m_open_quest_hub = 0;
		GameWork.s_map_start_data.m_open_quest_id = 0;

		// Weekly and friend share quests go to event_map, and expedition quests go to
		// expedition_map, with no series lookup. Other types pick hard or normal series by
		// is_hard_mode and fall back to Scene.map.
		switch (quest_base.type)
		{
			case GameDef.QUEST_WEEKLY:
			case GameDef.QUEST_FRIEND_SHARE:
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.event_map));
				break;
			case GameDef.QUEST_EXPEDITION:
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.expedition_map));
				break;
			default:
				SvMapData map_data = BaseDataManager.GetMapData(quest_base.area_id);
				if (map_data.is_hard_mode == 1)
				{
					Scene scene = FindMapSceneByAreaId(map_data.area_id, GameDef.MAP_SERIES_HARD, GameDef.MAP_SERIES_HARD_2ND, GameDef.MAP_SERIES_HARD_3RD);	//強襲マップから検索
					if (scene == Scene.None) scene = Scene.map;
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
				}
				else
				{
					Scene scene = FindMapSceneByAreaId(map_data.area_id, GameDef.MAP_SERIES_NORMAL, GameDef.MAP_SERIES_NORMAL_2ND, GameDef.MAP_SERIES_NORMAL_3RD, GameDef.MAP_SERIES_JOBCHANGE_VORTEX, GameDef.MAP_SERIES_EVENT);	//戦役マップから検索
					if (scene == Scene.None) scene = Scene.map;
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
				}
				break;
		}
	}

	//クエストの進行可能ハブマップへジャンプ
	static public bool JumpHubMap(int quest_id, bool do_confirm, DIALOG_KIND kind = DIALOG_KIND.NONE)
	{
		// The check goes by quest id, so areas 100 and 101 pass without an area check.
		if (! IsHubOpened(quest_id))
		{
			return false;
		}

		SvQuestData quest_base = GetBaseQuestByID(quest_id);

		if (do_confirm)
		{
			DialogMessage.Open(
				kind,
				null,
				delegate(WindowResponse.Reply rep)
				{
					if(rep == WindowResponse.Reply.DECIDE)
					{
						JumpHub(quest_base);
					}
				}
			);
		}
		else
		{
			JumpHub(quest_base);
		}

		return true;
	}

	// 支援のクエストにジャンプ
	static public bool JumpFriendShareHub(int area_id, int hub_id)
	{
		//エリアがどのマップ系列にあるか
		Scene scene = FindMapSceneByAreaId(area_id, GameDef.MAP_SERIES_EVENT, GameDef.MAP_SERIES_TRAVEL, GameDef.MAP_SERIES_JOBCHANGE_VORTEX);
		// Only the event, travel and vortex series are searched, so areas outside them cannot be
		// jumped to from here.
		if (scene == Scene.None) return false;

		//ハブ・エリア解放チェック
		bool is_open = false;
		// Event and vortex maps only need the area to be open. The remaining case, travel maps,
		// also needs the hub open through IsHubOpened.
		switch (scene)
		{
		case Scene.event_map:
		case Scene.vortex_map:
			//ボルテックスはエリア解放判定のみ
			is_open = IsAreaOpened(area_id);
			break;
		default:
			is_open = IsHubOpened(area_id, hub_id);
			break;
		}
		if (is_open == false) {
			// 支援クエストが達成されていないメッセージ
			DialogMessage.Open(
				DIALOG_KIND.FRIEND_SHARE_QUEST_NOT_OPENED,
				null,
				null
				);
			return false;
		}

		ChangeSceneParam param = SceneUtil.GetSceneChangeParam(scene);
		param.user_data = true; // 戦場選択からジャンプしているフラグ
		// This param goes through JumpHub unchanged, while JumpHubMap builds a fresh Scene.map
		// param without these flags.
		param.stack = true;
		
		JumpHub(area_id, hub_id, param);
		return true;
	}

	static void JumpHub(SvQuestData quest_base)
	{
		// Always targets Scene.map, whatever series the area belongs to.
		JumpHub(quest_base.area_id, quest_base.position_id, SceneUtil.GetSceneChangeParam(Scene.map));
	}

	static void JumpHub(int area_id, int hub_id, ChangeSceneParam scene_param)
	{
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = area_id;
		GameWork.s_map_start_data.m_open_quest_hub = hub_id;
		// Quest id is -1 here, where JumpArea writes 0 and JumpQuest writes a real id.
		GameWork.s_map_start_data.m_open_quest_id = -1;

		ChangeSceneParam param = scene_param;
		SceneManager.ChangeScene(param);
	}

	static public Scene FindMapSceneByAreaId(int area_id, params int[] map_series)
	{
		// Series are tried in argument order, and the first one containing the area wins. For
		// example, if NORMAL comes before EVENT, an area in both resolves to Scene.map. Zero ids
		// and series missing from the table are skipped, and no match gives Scene.None.
		for (int i = 0; i < map_series.Length; i++)
		{
			if (0 == map_series[i])
			{
				continue;
			}
			MapSeries series = DataTableManager.GetData<MapSeries>(map_series[i]);

			if (series == null)
			{
				continue;
			}
			foreach (int id in series.GetIds())
			{
				if (id == area_id)
				{
					return FindMapSceneByMapSeries(map_series[i]);
				}
			}
		}

		return Scene.None;
	}

	static Scene FindMapSceneByMapSeries(int map_series)
	{
		// Any series id not listed here maps to Scene.None.
		switch (map_series)
		{
			case GameDef.MAP_SERIES_NORMAL:
				return Scene.map;
			case GameDef.MAP_SERIES_EVENT:
				return Scene.event_map;
			case GameDef.MAP_SERIES_EXPEDITION:
				return Scene.expedition_map;
			case GameDef.MAP_SERIES_CHEST_EVENT:
				return Scene.chest_map;
			case GameDef.MAP_SERIES_TRAVEL:
				return Scene.travel_map;
			case GameDef.MAP_SERIES_HARD:
				return Scene.hard_map;
			case GameDef.MAP_SERIES_NORMAL_2ND:
				return Scene.second_map;
			case GameDef.MAP_SERIES_HARD_2ND:
				return Scene.second_hard_map;
			case GameDef.MAP_SERIES_JOBCHANGE_VORTEX:
				return Scene.vortex_map;
			case GameDef.MAP_SERIES_NORMAL_3RD:
				return Scene.third_map;
			case GameDef.MAP_SERIES_HARD_3RD:
				return Scene.third_hard_map;
			default:
				return Scene.None;
		}
	}

	//最大開放マップの取得
	static public int GetLimitArea(int[] ids)
	{
		//デフォルト最大
		int area = ids[ids.Length - 1];

		//開放してるかぎり再代入
		foreach (int id in ids)
		{
			// area starts at the last id and is overwritten by each enabled id in order, so the
			// result is the last enabled id. For example, ids {5,6,7} with 5 and 6 enabled gives
			// 6, and none enabled gives 7. An empty array throws before this loop.
			if (BaseDataManager.GetMapEnable(id))
			{
				area = id;
			}
		}

		return area;
	}

	//強協オープンしているか
	static public bool IsOpenHardMode()
	{
		// Hard mode counts as open when the first area of the hard series is marked open for the player.
		int id = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds()[0];
		// A missing area entry counts as not open.
		if (UserDataManager.Areas.ContainsKey(id))
		{
			return UserDataManager.Areas[id];
		}
		return false;
	}

	static public bool IsPlayableQuest(int quest_type)
	{
		// A guild chain quest is playable only when the player belongs to a guild, with GuildID nonzero.
		if( quest_type == GameDef.QUEST_GUILD_CHAIN)
		{
			if(UserDataManager.GuildID == 0)
			{
				return false;
			}
		}

		// Any other quest type is playable with no further check.
		return true;
	}

	// イベントマップチェック
	static public bool IsEventQuest(int quest_id)
	{
		// Unknown quest ids return false.
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			SvQuestData quest_base = BaseDataManager.GetBaseData().questList[quest_id];
			SvMapData map_data = BaseDataManager.GetMapData(quest_base.area_id);
			List<SvEventData> event_list = BaseDataManager.GetEventDataByAreaId(quest_base.area_id);
			foreach (SvEventData e in event_list)
			{
				// Any event with a nonzero event_type marks the quest as an event quest;
				// IsTravelEventArea only accepts EVENT_TYPE_TRAVEL.
				if (e.event_type != 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	// グロリィマップチェック
	static public bool IsGrolyQuest(int quest_id)
	{
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			SvQuestData quest_base = BaseDataManager.GetBaseData().questList[quest_id];
			SvMapData map_data = BaseDataManager.GetMapData(quest_base.area_id);
			// True when the area's map has series_id 11. Unknown quest ids return false.
			return 11 == map_data.series_id;
		}

		return false;
	}

	// 指定されたクエストのコンディションを返す
	static public SvBattleConditionData GetQuestConditionData(int quest_id)
	{
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			SvQuestData quest_base = BaseDataManager.GetBaseData().questList[quest_id];

			if (quest_base != null)
			{
				List<SvBattleConditionData> bc_data = BaseDataManager.GetBattleConditionData(quest_base.battle_condition_id);
				// Only the first condition for the quest's battle_condition_id is returned. A null
				// or empty list gives null.
				if (bc_data != null && 0 < bc_data.Count)
				{
					return bc_data[0];
				}
			}
		}

		return null;
	}

	// 指定されたクエストのミッションを返す
	static public SvBattleMissionData GetQuestMissionData(int quest_id)
	{
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			SvQuestData quest_base = BaseDataManager.GetBaseData().questList[quest_id];

			if (quest_base != null)
			{
				// Null when the quest id is unknown or no mission matches its battle_mission_id.
				SvBattleMissionData bm_data = BaseDataManager.GetBattleMissionData(quest_base.battle_mission_id);
				if (bm_data != null)
				{
					return bm_data;
				}
			}
		}

		return null;
	}

	//宝箱・キーイベント機能が有効か
	static public bool IsEnableChestEventKey()
	{
		return GameFunction.IsEnabled(GameFunction.EnableType.CHEST_EVENT_KEY);
	}

	//指定系列の中にエリアが存在するか
	static public bool IsContainAreaInSeries(int series_id, int area_id)
	{
		MapSeries series = DataTableManager.GetData<MapSeries>(series_id);

		// Linear scan of the series' area ids; the first equal id returns true.
		foreach (int id in series.GetIds())
		{
			if (id == area_id)
			{
				return true;
			}
		}

		return false;
	}
  
	// 指定クエストが実績で解放条件つきかをチェック
	static public bool IsLockedQuest(int quest_id)
	{
		return BaseDataManager.GetSvQuestLockData(quest_id) != null;
	}

	// 指定クエストが解放可能かを調べる
	static public bool CanOpenLockedQuest(int quest_id)
	{
		SvQuestLockData questLockData = BaseDataManager.GetSvQuestLockData(quest_id);
		if (questLockData != null)
		{
			// Unlockable when the player holds at least the lock's required count of its item. For
			// example, a lock needing 3 with 3 held passes. No lock or no item record gives false.
			SvItemData itemData = UserDataManager.GetItemData(questLockData.item_category, questLockData.item_id);
			if (itemData != null)
			{
				return (itemData.num >= questLockData.num);
			}
		}

		return false;
	}

	// 制限付きクエストでまだ遊べるかを調べる
	static public bool CanPlayLockedQuest(int quest_id)
	{
		if (UserDataManager.Quests.ContainsKey(quest_id))
		{
			SvQuestAllData userQuest = UserDataManager.Quests[quest_id];
			DateTime now = TimeUtil.Now;
			DateTime deadline = TimeUtil.GetDateTime(userQuest.expiration_time, true);
			// Playable only while now is strictly before the expiration time. At the deadline
			// itself the result is false.
			return now.CompareTo(deadline) < 0;
		}
		return false;
	}

	//解禁可能な制限クエストがあるか
	static public bool HasUnlockQuest(int g_type = 0)
	{
		//マップ系列の取得
		MapSeries series = null;
		if (g_type != 0)
		{
			series = DataTableManager.GetData<MapSeries>(g_type);
		}

		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			SvQuestData data = GetBaseQuestByID(quest.quest_id);

			//マップ系列のチェック
			if (g_type != 0)
			{
				bool match = false;

				foreach (int id in series.GetIds())
				{
					if (id == data.area_id)
					{
						match = true;
						break;
					}
				}

				if (!match)
				{
					continue;
				}
			}
			
			// Uses the same series filter as HasFriendShare. True for the first quest that has an
			// expiration, has a lock entry and is still before its deadline.
			if (quest.has_expiration > 0 && IsLockedQuest(quest.quest_id) && CanPlayLockedQuest(quest.quest_id))
			{
				return true;
			}
		}
		return false;
	}

	static public SvQuestBattleStatusRateData GetLastQuestBattleRateData()
	{
		SvQuestData questData = GetLastBaseQuest();
		if (questData == null)
			return null;
		// The rate entry is found by the cached base quest's status_rate_id. The result is null
		// with no cached quest or no matching entry.
		if (BaseDataManager.GetBaseData().questBattleStatusRateList.ContainsKey(questData.status_rate_id))
		{
			return BaseDataManager.GetBaseData().questBattleStatusRateList[questData.status_rate_id];
		}
		return null;
	}

	// 指定されたエリアのクエストを取得する
	static public List<SvQuestData> GetQuestDataByAreaId(int area_id)
	{
		List<SvQuestData> dataList = new List<SvQuestData>();
		foreach (SvQuestData data in BaseDataManager.GetBaseData().questList.Values)
		{
			if (data.area_id == area_id)
			{
				dataList.Add(data);
			}
		}
		return dataList;
	}

	// 指定されたエリアのクエストをレベル帯ごとに分類して返す
	static public Dictionary<int, List<SvQuestData>> GetQuestLevelDataByAreaId(int area_id)
	{
		List<SvQuestData> questList = GetQuestDataByAreaId(area_id);
		Dictionary<int, List<SvQuestData>> set_dic = new Dictionary<int, List<SvQuestData>>();

		if (questList != null)
		{
			foreach (SvQuestData quest in questList)
			{
				// Groups by level_group and creates each bucket when its first quest appears. Each
				// list keeps the order of questList.Values, and no empty bucket is made.
				if (! set_dic.ContainsKey(quest.level_group))
				{
					set_dic[quest.level_group] = new List<SvQuestData>();
				}

				set_dic[quest.level_group].Add(quest);
			}
		}

		return set_dic;
	}
}
