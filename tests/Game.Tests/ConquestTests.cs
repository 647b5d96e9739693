using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Conquest ("strongest pirates"): readying a base (BtlStart.ReadyConquestBattle) takes the site
// level of the base's group in the user's term (BaseDataManager.GetConquestGroupId) and, through
// GameReadyConquestBattle on the game-server stand-in, the opponent's fleet and the heroes' use
// limits; the term's hero effects in conquest battles and the defence heroes held (HeroUtil). The
// sortie window the ready hands on to is made from a prefab that is not here.
[Collection("Engine")]
public class ConquestTests : GameServerTest
{
	public ConquestTests()
	{
		new GameObject("game_work").AddComponent<GameWork>();
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(801), new ClShipData { ship_type = BTL_SHIP_TYPE.MOTHER } },
			{ new IdKey(802), new ClShipData { ship_type = BTL_SHIP_TYPE.ARMOR } },
		});
	}

	public override void Dispose()
	{
		foreach (System.Type t in new[] { typeof(ClShipData), typeof(ConquestSiteLevelData), typeof(ConquestBattleSiteEffectData) })
			DataTableManager.AddData(t, new Dictionary<IPrimaryKey, object>());
		GameWork.s_btl_start_data = null;
		base.Dispose();
	}

	static void SetUser(int term_id, params long[] defence_heroes)
	{
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.conquest = new SvUserConquest { term_id = term_id };
		user.conquest_deck_heroes = defence_heroes;
		UserDataManager.SetUserData(user, true);
	}

	[Fact]
	public void ReadyingABaseTakesItsSiteLevelAndTheOpponentsFleetAndHeroLimits()
	{
		// Base 2 is in group 71 in term 7 and in group 80 in term 8; the hub is at level 2.
		BaseData base_data = NewBaseData();
		base_data.conquestTermUseEffectList = new[] {
			new SvConquestTermUseEffectBase { term_id = 8, base_id = 2, effect_group_id = 80 },
			new SvConquestTermUseEffectBase { term_id = 7, base_id = 1, effect_group_id = 70 },
			new SvConquestTermUseEffectBase { term_id = 7, base_id = 2, effect_group_id = 71 },
		};
		BaseDataManager.SetBaseData(base_data);
		SetUser(7);
		DataTableManager.AddData(typeof(ConquestSiteLevelData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(1), new ConquestSiteLevelData(1, 71, 1, 501, 0, 0) },
			{ new IdKey(2), new ConquestSiteLevelData(2, 80, 2, 502, 0, 0) },
			{ new IdKey(3), new ConquestSiteLevelData(3, 71, 2, 503, 0, 0) },
		});
		DataTableManager.AddData(typeof(ConquestBattleSiteEffectData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(503), new ConquestBattleSiteEffectData(503, 1.5f, 1f, 1f, 1f, 1f, 1f, default(BTL_SITE_EFFECT_TGT), 0) },
		});

		BtlStart.ReadyConquestBattle(2, 5, 2, null);
		BtlStartData start = GameWork.s_btl_start_data;
		Assert.True(EngineHost.RunUntil(() => start.player_data[(int)PLAYER_TYPE.ENEMY] != null, WAIT));

		Assert.Equal("2", Fields("game/ReadyConquestBattle.do")["base_id"]);
		Assert.Equal(BATTLE_ID.CONQUEST, start.battle_id);
		Assert.Equal(503, start.conquest_site_level_data.effect_id);
		Assert.Equal(1.5f, start.conquest_battle_site_effect_data.atk_rate);
		Assert.Equal(5, start.conquest_max_sortie);
		// Hero 301 may go out once more of three times.
		Assert.Equal(3, start.conquest_usable_hero_max_num);
		Assert.Equal(2, start.conquest_used_hero_info[301].used_num);
		Assert.Equal("Kaido", start.pvp_oponent_param.user_name);
		BtlStartShipData[] enemy = start.player_data[(int)PLAYER_TYPE.ENEMY].ship_data;
		Assert.Equal(new long[] { 2, 1 }, System.Array.ConvertAll(enemy, s => s.ship_all_data.key));
		Assert.Empty(m_errors);
	}

	[Fact]
	public void TheTermsHeroEffectsApplyInConquestBattlesAndDefenceHeroesAreHeld()
	{
		BaseData base_data = NewBaseData();
		base_data.eventList = new Dictionary<int, SvEventData>();
		base_data.conquestHeroEffectList = new[] {
			new SvConquestBattleHeroEffect { term_id = 8, hero_id = 301, rate_atk = 2f, rate_hp = 2f, rate_cnn_skill = 2f, rate_cnn_interval = 2f },
			new SvConquestBattleHeroEffect { term_id = 7, hero_id = 301, rate_atk = 1.3f, rate_hp = 1.1f, rate_cnn_skill = 1f, rate_cnn_interval = 1f },
		};
		BaseDataManager.SetBaseData(base_data);
		SetUser(7, 11, 12);

		float hp, atk, skill, interval;
		Assert.Equal(1.3f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 301, HeroUtil.EventEffectValueType.CONQUEST));
		Assert.Equal(new[] { 1.1f, 1.3f, 1f, 1f }, new[] { hp, atk, skill, interval });
		Assert.Equal(1f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 302, HeroUtil.EventEffectValueType.CONQUEST));
		// Outside conquest battles the term's effects do not count.
		Assert.Equal(1f, HeroUtil.GetEventEffectValue_Param(out hp, out atk, out skill, out interval, 301));

		// Heroes in the conquest defence deck may not be sold.
		Assert.True(HeroUtil.IsSetConquestDefenseDeckHero(12));
		Assert.False(HeroUtil.IsSetConquestDefenseDeckHero(13));
	}
}
