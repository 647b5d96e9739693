using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The guild chain (guild quest battles): the ready reply's saved enemies and used heroes through
// the game's parser into the battle start data (SortieSelectWindow.SetGuildChainSaveData), then the
// chain's start and next battle (BtlStart) through GameGuildChainStart/NextQuestBattle on the
// game-server stand-in. The chain's windows and the battle scene are made from prefabs that are
// not here.
[Collection("Engine")]
public class GuildChainTests : GameServerTest
{
	public override void Dispose()
	{
		UserDataManager.SetUserGuildData(null, string.Empty, 0);
		QuestUtil.ClearLastQuest();
		GameWork.s_btl_start_data = null;
		base.Dispose();
	}

	[Fact]
	public void TheChainCarriesItsSavesAndAttackIdFromBattleToBattle()
	{
		new GameObject("game_work").AddComponent<GameWork>();
		BaseData base_data = NewBaseData();
		base_data.questList[900] = new SvQuestData { id = 900, type = GameDef.QUEST_GUILD_CHAIN, name_text = "Fort", bgm_name = "RTS_03" };
		BaseDataManager.SetBaseData(base_data);
		SvSoldierTeamObj captain = new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 11, hero_id = 301 } };
		SvShipAllData flagship = new SvShipAllData { key = 1, ship_id = 801, sortie_index = 100, soldiers = new[] { captain } };
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.quests = new[] { new SvQuestAllData { quest_id = 900 } };
		user.soldiers = new[] { captain };
		user.ships = new[] { flagship };
		UserDataManager.SetUserData(user, true);
		UserDataManager.SetUserGuildData(new SvGuildMember { guild_id = 55 }, "Crew", 0);
		QuestUtil.SetLastQuest(900);

		// Ready: hero 12 fought earlier in the chain and enemy ship 5 was sunk.
		GameGuildChainReadyQuestBattleResponse ready = Parse<GameGuildChainReadyQuestBattleResponse>("{\"res\":0,\"round\":2,\"attack_id\":9,\"used_hero_id_list\":[12],"
			+ "\"save_data\":{\"enemy_ships\":[{\"user_ship_id\":5,\"basic_facility_hp\":[0,0],\"add_facility_hp\":[0]}],"
			+ "\"enemy_heroes\":[{\"user_hero_id\":50,\"hp\":0}]}}");
		BtlStartData start = GameWork.s_btl_start_data = new BtlStartData();
		SortieSelectWindow.SetGuildChainSaveData(ready.save_data, ready.used_hero_id_list);
		start.guild_chain_attack_id = ready.attack_id;
		Assert.Contains(12L, start.guild_chain_used_hero);
		Assert.True(ShipUtil.IsDeadInGuildChain(start.save_enemy_ship[5]));
		Assert.Equal(0, start.save_enemy_hero[50].hp);

		// Start: the server's round 2 is the chain's second battle of three.
		BtlStart.SetPlayerData(out start.player_data[(int)PLAYER_TYPE.PLAYER], new[] { flagship }, "Crew", Vector3.zero, 0f);
		BtlStart.StartQuestBattle(900);
		Assert.True(EngineHost.RunUntil(() => start.battle_id == BATTLE_ID.GUILD, WAIT));
		Dictionary<string, string> sent = Fields("game/GuildChainStartQuestBattle.do");
		Assert.Equal(new[] { "900", "55", "9", "11" }, new[] { sent["quest_id"], sent["guild_id"], sent["attack_id"], sent["user_hero_id_list"] });
		Assert.Equal(1, start.round);
		Assert.Equal(3, start.chain_round_end);
		Assert.Equal("Fort", start.player_data[(int)PLAYER_TYPE.ENEMY].name);
		Assert.True(GameWork.s_map_start_data.m_is_guild_chain_battle);

		// Next: sent with the chain's attack id, answered with a new one for the battles after.
		BtlStart.RequestGuildChainNextQuestBattle();
		Assert.True(EngineHost.RunUntil(() => start.guild_chain_attack_id == 10, WAIT));
		Assert.Equal("9", Fields("game/GuildChainNextQuestBattle.do")["attack_id"]);
		Assert.Equal(2, start.round);
		Assert.Equal(6L, start.player_data[(int)PLAYER_TYPE.ENEMY].ship_data[0].ship_all_data.key);
		Assert.Empty(m_errors);
	}
}
