using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The event-area hub and the event maps it leads to, through the game's own rules: which events,
// towers and regulation battles the hub offers now, the glory line's first-clear work handed from
// the battle to the glory map, free-travel boards and the expedition hub's quest. Each test builds
// its own base and user data.
[Collection("Engine")]
public class MapTests : GameDataTest
{
	public MapTests()
	{
		SetServerTime(NOON);
		m_base.eventList = new Dictionary<int, SvEventData>();
		m_user.decks = new SvDeckData[0];
	}

	SvEventData Event(int id, int type, long start, long end)
	{
		return m_base.eventList[id] = new SvEventData { id = id, event_type = type, term_start = start, term_end = end, area_ids = new int[0] };
	}

	// ---- event-area hub

	[Fact]
	public void HubOffersOnlyTheEventsRunningNow()
	{
		Event(1, GameDef.EVENT_TYPE_TOWER, NOON - 3 * HOUR, NOON - HOUR);
		Event(2, GameDef.EVENT_TYPE_TOWER, NOON - HOUR, NOON + HOUR);
		Event(3, 3, NOON - HOUR, NOON + HOUR);
		Event(4, 4, NOON + HOUR, NOON + 3 * HOUR);
		Apply();

		// One tower banner, for the tower running now; the expedition has its event, the glory
		// line has not started.
		Assert.Equal(2, Assert.Single(EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TOWER)).id);
		Assert.Equal(3, Assert.Single(EventUtil.GetCurrentEventData_ByEvenType(3)).id);
		Assert.Empty(EventUtil.GetCurrentEventData_ByEvenType(4));
		Assert.True(TowerUtil.IsHoldEvent());
		Assert.Equal(2, TowerUtil.GetHoldEvent().id);

		m_base.eventList.Remove(2);
		Apply();
		Assert.False(TowerUtil.IsHoldEvent());
	}

	[Fact]
	public void RegulationBattleShowsFromItsNoticeAndOpensOnlyInItsBattleTermWithADefenceDeck()
	{
		// PvP regulation (type 1): notice over, battle running. GA regulation (type 2): notice
		// running, battle to come.
		m_base.regulationBattleList[1] = new SvRegulationBattle { id = 1, battle_type = 1,
			start_tm_info = NOON - 3 * HOUR, end_tm_info = NOON - HOUR, start_tm_battle = NOON - HOUR, end_tm_battle = NOON + HOUR };
		m_base.regulationBattleList[2] = new SvRegulationBattle { id = 2, battle_type = 2,
			start_tm_info = NOON - HOUR, end_tm_info = NOON + HOUR, start_tm_battle = NOON + HOUR, end_tm_battle = NOON + 3 * HOUR };
		Apply();

		// Both get a banner, which shows the battle term of the regulation found for it.
		Assert.True(RegulationBattleUtil.IsOpenedOrNotifed(1));
		Assert.Equal(NOON + HOUR, BaseDataManager.GetRegulationBattle(1).end_tm_battle);
		Assert.True(RegulationBattleUtil.IsOpenedOrNotifed(2));
		Assert.Equal(2, BaseDataManager.GetRegulationBattle(2).id);
		Assert.False(RegulationBattleUtil.IsOpenedOrNotifed(3));

		// The announced battle only shows its information.
		Assert.False(RegulationBattleUtil.IsOpened(2));
		Assert.True(RegulationBattleUtil.IsOpened(1));
		// The running one opens its window once the player has a regulation defence deck (type 9).
		Assert.False(RegulationBattleUtil.IsSetDefenceDeck(9));
		m_user.decks = new[] { new SvDeckData { type = 9, deck = new SvSortieShipData[0] } };
		Apply();
		Assert.True(RegulationBattleUtil.IsSetDefenceDeck(9));
		Assert.False(RegulationBattleUtil.IsSetDefenceDeck(11));
	}

	// ---- glory line

	[Fact]
	public void GloryBossFirstClearIsHandedToTheGloryMapOnce()
	{
		new GameObject("game_work").AddComponent<GameWork>();
		SvQuestData boss = new SvQuestData { id = 900, type = GameDef.QUEST_GLORY, is_boss = 1 };

		// The battle starts (BtlStart), is won (UIResult), then the glory map takes the work.
		GameWork.GetWork<StaticWorkGlory>().SetQuest(boss, new SvQuestAllData { quest_id = 900, is_cleared = 0 });
		GameWork.GetWork<StaticWorkGlory>().SetSuccess(1);
		StaticWorkGlory work = GameWork.DrawWork<StaticWorkGlory>();
		Assert.True(work.IsGloryBattleGlory);
		Assert.True(work.IsFirstClear);
		Assert.Equal(900, work.BossQuestId);
		// Taken once: the next map entry finds nothing.
		Assert.False(GameWork.DrawWork<StaticWorkGlory>().IsFirstClear);

		// A boss beaten before is no first clear; a lost battle neither.
		GameWork.GetWork<StaticWorkGlory>().SetQuest(boss, new SvQuestAllData { quest_id = 900, is_cleared = 1 });
		GameWork.GetWork<StaticWorkGlory>().SetSuccess(1);
		Assert.False(GameWork.DrawWork<StaticWorkGlory>().IsFirstClear);
		GameWork.GetWork<StaticWorkGlory>().SetQuest(boss, new SvQuestAllData { quest_id = 900, is_cleared = 0 });
		GameWork.GetWork<StaticWorkGlory>().SetSuccess(0);
		Assert.False(GameWork.DrawWork<StaticWorkGlory>().IsFirstClear);
		// Outside a glory battle a win marks nothing.
		GameWork.GetWork<StaticWorkGlory>().SetSuccess(1);
		Assert.False(GameWork.DrawWork<StaticWorkGlory>().IsFirstClear);
	}

	// ---- travel

	[Fact]
	public void FreeTravelShowsOnlyTheBoardsItsEventHas()
	{
		SvEventData free = new SvEventData { event_type = 11, event_ranking = 1, event_achievement = 0 };
		Assert.Equal(TravelUtil.FreeTravelType.RANKING_ONLY, TravelUtil.GetType(free));
		Assert.Equal(5, TravelUtil.GetBannerDisplayGroup(free));
		free.event_ranking = 0;
		Assert.Equal(TravelUtil.FreeTravelType.NONE, TravelUtil.GetType(free));
		free.event_achievement = 1;
		Assert.Equal(TravelUtil.FreeTravelType.ACHIVEMENT_ONLY, TravelUtil.GetType(free));

		// A limited travel event (type 1) always has both, whatever its flags.
		SvEventData limited = new SvEventData { event_type = 1 };
		Assert.False(TravelUtil.IsFreeTravel(limited));
		Assert.Equal(TravelUtil.FreeTravelType.BOTH, TravelUtil.GetType(limited));
		Assert.Equal(2, TravelUtil.GetBannerDisplayGroup(limited));
	}

	// ---- expedition

	[Fact]
	public void ExpeditionHubOffersItsQuestsInTheirTimeAndDropsClearedOnes()
	{
		long far = NOON + 100 * HOUR;
		m_base.questList[1] = new SvQuestData { id = 1, area_id = 200, position_id = 1, end_time = far };
		m_base.questList[2] = new SvQuestData { id = 2, area_id = 200, position_id = 1, end_time = far, is_repeatable = 1 };
		m_base.questList[3] = new SvQuestData { id = 3, area_id = 200, position_id = 1, start_time = NOON + HOUR, end_time = far };
		m_base.questList[4] = new SvQuestData { id = 4, area_id = 200, position_id = 2, end_time = far };
		m_user.quests = new[] {
			new SvQuestAllData { quest_id = 1, is_cleared = 1 }, new SvQuestAllData { quest_id = 2, is_cleared = 1 },
			new SvQuestAllData { quest_id = 3 }, new SvQuestAllData { quest_id = 4 },
		};
		Apply();

		// Hub 1: the cleared quest is gone, the repeatable one stays, the one to come is not yet there.
		Assert.Equal(new[] { 2 }, Ids(QuestUtil.GetUserQuestsByAreaAndHub(200, 1)));
		Assert.Equal(new[] { 1, 2 }, Ids(QuestUtil.GetUserQuestsByAreaAndHub(200, 1, true)));
		// Hub 0 stands for every hub of the area.
		Assert.Equal(new[] { 2, 4 }, Ids(QuestUtil.GetUserQuestsByAreaAndHub(200, 0)));
	}

	static int[] Ids(List<SvQuestAllData> quests)
	{
		return quests.ConvertAll(q => q.quest_id).ToArray();
	}
}
