using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Regulation battles: the regulation marked on the battle work (StaticWorkRegulation) lends its
// heroes the regulation's rates (HeroUtil, as the battle's heroes read them), and the regulation
// defence deck (RegulationBattleSelect) that ends the regulation's notice (RegulationBattleUtil).
// The terms of the notice and the battle are in MapTests.
[Collection("Engine")]
public class RegulationTests : IDisposable
{
	/// <summary>
	/// NOW is the fixed server time in milliseconds; the notice and battle periods are set around
	/// it.
	/// </summary>
	static readonly long NOW = (long)(new DateTime(2026, 3, 1, 3, 0, 0) - new DateTime(1970, 1, 1)).TotalMilliseconds;

	BaseData m_base;

	public RegulationTests()
	{
		EngineHost.Reset();
		SetServerTime(NOW);
		// GameWork must exist for the works and GameWork.Instance; Dispose clears it.
		new GameObject("game_work").AddComponent<GameWork>();
		m_base = NewBaseData();
		m_base.eventList = new Dictionary<int, SvEventData>();
	}

	public void Dispose()
	{
		GameWork.Instance.Clear();
		// The ship table is replaced with an empty one so that ship types set by one test don't
		// reach the next.
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object>());
		EngineHost.Reset();
	}

	[Fact]
	public void TheMarkedRegulationLendsItsHeroesItsRatesUntilTheWorkIsDrawn()
	{
		// Hero 301 has rates under both regulation 5 and regulation 6. Only the marked
		// regulation's rates (5) may apply, so the 3f values must never show up.
		m_base.regulationBattleHeroEffect = new[] {
			new SvRegulationBattleHeroEffect { reg_btl_id = 5, hero_id = 301, rate_hp = 1.5f, rate_atk = 1.2f, rate_cnn_skill = 1f, rate_cnn_interval = 0.8f },
			new SvRegulationBattleHeroEffect { reg_btl_id = 6, hero_id = 301, rate_hp = 3f, rate_atk = 3f, rate_cnn_skill = 3f, rate_cnn_interval = 3f },
		};
		BaseDataManager.SetBaseData(m_base);
		GameWork.s_btl_start_data = new BtlStartData();
		float hp, atk, skill, interval;
		// Before any regulation is marked, the hero gets the neutral rate of 1.
		Assert.Equal(1f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 301));

		// Marking the regulation also makes the battle a PvP one.
		GameWork.GetWork<StaticWorkRegulation>().SetThisIsRegulation(5);
		Assert.True(GameWork.s_map_start_data.m_is_pvp_battle);
		Assert.Equal(BATTLE_ID.PVP, GameWork.s_btl_start_data.battle_id);
		Assert.Equal(1.5f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 301));
		Assert.Equal(new[] { 1.5f, 1.2f, 1f, 0.8f }, new[] { hp, atk, skill, interval });
		// Hero 302 has no entry, so it stays at 1.
		Assert.Equal(1f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 302));
		// The regulation window lists only the rates that raise a value.
		Assert.Equal(2, RegulationBattleUtil.GetRegulationBattleSpacialEffect(5, 301).Count);

		// Drawing hands back the work with its id (5) and leaves the current work with no
		// regulation, so the rates fall back to 1.
		StaticWorkRegulation drawn = GameWork.DrawWork<StaticWorkRegulation>();
		Assert.Equal(5, drawn.RegulationId);
		Assert.False(GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle);
		Assert.Equal(1f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 301));
	}

	[Fact]
	public void TheNoticeAsksForTheDefenceDeckWhichNeedsAHeroOnEveryShip()
	{
		// Battle 1 is within its battle period and has notice_flg 1. Battle 2 is only in its info
		// period and has notice_flg 0.
		m_base.regulationBattleList[1] = new SvRegulationBattle { id = 1, battle_type = 1, notice_flg = 1,
			start_tm_info = NOW - 3 * HOUR, end_tm_info = NOW - HOUR, start_tm_battle = NOW - HOUR, end_tm_battle = NOW + HOUR };
		m_base.regulationBattleList[2] = new SvRegulationBattle { id = 2, battle_type = 2, notice_flg = 0,
			start_tm_info = NOW - HOUR, end_tm_info = NOW + HOUR, start_tm_battle = NOW + HOUR, end_tm_battle = NOW + 3 * HOUR };
		BaseDataManager.SetBaseData(m_base);
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(801), new ClShipData { ship_type = BTL_SHIP_TYPE.MOTHER } },
			{ new IdKey(802), new ClShipData { ship_type = BTL_SHIP_TYPE.ARMOR } },
		});
		// The same captain is both a user soldier and ship 1's soldier.
		SvSoldierTeamObj captain = new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 11, hero_id = 301 } };
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.soldiers = new[] { captain };
		// Both ships are lined up in the sortie window; only the flagship has a hero.
		user.ships = new[] {
			new SvShipAllData { key = 1, ship_id = 801, sortie_index = 100, soldiers = new[] { captain } },
			new SvShipAllData { key = 2, ship_id = 802, sortie_index = 200 },
		};
		UserDataManager.SetUserData(user, true);

		Assert.True(RegulationBattleUtil.IsNeedNotifyRegulationBattleData(1));
		Assert.False(RegulationBattleUtil.IsNeedNotifyRegulationBattleData(2));
		string reason;
		RegulationBattleSelect.Init(SortieSelectType.TYPE.REGULATION_PVP_DEFENCE);
		Assert.False(RegulationBattleSelect.CanStartBattle(SortieSelectType.TYPE.REGULATION_PVP_DEFENCE, out reason));
		Assert.Equal("1", reason);

		// The deck is built from the sortie window, which still holds ship 2 with no hero, so the
		// battle can't start.
		RegulationBattleSelect.CreateDeck(0, SortieSelectType.TYPE.REGULATION_PVP_DEFENCE);
		Assert.False(RegulationBattleSelect.CanStartBattle(SortieSelectType.TYPE.REGULATION_PVP_DEFENCE, out reason));

		// Taking ship 2 off the sortie leaves only the flagship, which has a hero. The deck is
		// then valid, and that ends battle 1's notice.
		UserDataManager.Ships[2].sortie_index = -1;
		RegulationBattleSelect.CreateDeck(0, SortieSelectType.TYPE.REGULATION_PVP_DEFENCE);
		Assert.True(RegulationBattleSelect.CanStartBattle(SortieSelectType.TYPE.REGULATION_PVP_DEFENCE, out reason));
		Assert.False(RegulationBattleUtil.IsNeedNotifyRegulationBattleData(1));
	}
}
