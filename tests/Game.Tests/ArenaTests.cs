/*
 * Checks three parts of the Grand Arena code against hand-built data: a ready-battle reply turned
 * into GameWork's static battle start data, the deck rule behind GrandArenaSelect.CanStartBattle,
 * and which result mark a round trophy shows. The constructor resets the engine host, adds a
 * GameWork object and registers three ship types in DataTableManager under the ids that the
 * replies and user ships below use as ship_id. Dispose empties that table and clears
 * GameWork.s_btl_start_data before resetting, so the next test in the shared "Engine" collection
 * does not see this test's ships or start data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The Grand Arena: the ready reply through the game's parser into the three rounds' battle start
// data (BtlStart), and the rule that lets the three attack decks sortie (GrandArenaSelect). The
// league parts the arena shares are in LeagueTests.
[Collection("Engine")]
public class ArenaTests : IDisposable
{
	/// <summary>
	/// Ids of the three ClShipData rows the constructor registers; the tests use them as ship_id
	/// both in the opponent's reply and in the user's own ships.
	/// </summary>
	const int MOTHER = 801, ARMOR = 802, GOLD = 803;

	public ArenaTests()
	{
		EngineHost.Reset();
		new GameObject("game_work").AddComponent<GameWork>();
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(MOTHER), new ClShipData { ship_type = BTL_SHIP_TYPE.MOTHER } },
			{ new IdKey(ARMOR), new ClShipData { ship_type = BTL_SHIP_TYPE.ARMOR } },
			{ new IdKey(GOLD), new ClShipData { ship_type = BTL_SHIP_TYPE.RESOURCE_GOLD } },
		});
	}

	public void Dispose()
	{
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object>());
		GameWork.s_btl_start_data = null;
		EngineHost.Reset();
	}

	/// <summary>
	/// Builds one deck slot: in the deck test, ship is a user ship key (1 or 2) and hero a
	/// user_hero_id (11 and 12 are owned, 99 is not).
	/// </summary>
	static SvSortieShipData Slot(long ship, long hero, int sortie_index)
	{
		return new SvSortieShipData { ship_id = ship, hero_id = hero, sortie_index = sortie_index };
	}

	[Fact]
	public void ReadyReplyGivesEachRoundItsOpponentFleetAndSeedWithOneHeroAShip()
	{
		// Rounds come out of order; round 0's fleet has a flagship with two heroes and a gold ship.
		string ship = "{{\"key\":{0},\"ship_id\":{1},\"sortie_index\":{2},\"soldiers\":[{3}]}}";
		// Doubled braces make string.Format emit literal JSON braces, so string.Format(hero, 71)
		// gives {"hero":{"user_hero_id":71,"hero_id":300}}.
		string hero = "{{\"hero\":{{\"user_hero_id\":{0},\"hero_id\":300}}}}";
		// Round 0's party: key 1 is the armor ship at sortie_index 300 with hero 71, key 2 the
		// flagship at 100 with heroes 72 and 73, key 3 the gold ship at 999 with no soldiers.
		string round0 = string.Format(ship, 1, ARMOR, 300, string.Format(hero, 71)) + ","
			+ string.Format(ship, 2, MOTHER, 100, string.Format(hero, 72) + "," + string.Format(hero, 73)) + ","
			+ string.Format(ship, 3, GOLD, 999, "");
		// Rounds are listed as 2, 0, 1 with seeds 33, 11, 22; the seed check below expects 11, 22,
		// 33, so the round field, not the list order, places each one.
		string reply = "{\"res\":0,\"next_ready_req_cost\":5,\"opponent_data\":[{\"param\":{\"user_id\":42,\"user_name\":\"Rival\"},"
			+ "\"round_data\":[{\"round\":2,\"rand_seed\":33,\"party\":[" + string.Format(ship, 5, MOTHER, 100, "") + "]},"
			+ "{\"round\":0,\"rand_seed\":11,\"party\":[" + round0 + "]},"
			+ "{\"round\":1,\"rand_seed\":22,\"party\":[" + string.Format(ship, 4, MOTHER, 100, "") + "]}]}]}";
		GameReadyGABattleResponse res = Parse<GameReadyGABattleResponse>(reply);
		Assert.True(res.IsSuccess());

		BtlStart.CallbackReadyGrandAreanaBattleRTS(true, res);

		BtlStartData start = GameWork.s_btl_start_data;
		Assert.Equal(42L, start.pvp_oponent_param.user_id);
		Assert.Equal(5, start.next_ready_cost);
		Assert.Equal(new[] { 11, 22, 33 }, start.replay_rand_seed);
		// Each of the three rounds' win entries comes out as -1 right after the ready reply.
		Assert.Equal(new[] { -1, -1, -1 }, start.ga_win);
		// The gold ship follows the flagship; the flagship keeps only its first hero.
		BtlStartShipData[] first = start.ga_player_data[0][(int)PLAYER_TYPE.ENEMY].ship_data;
		// Sorting by sortie_index alone would give 2 (100), 1 (300), 3 (999); the expected 2, 3, 1
		// shows the gold ship moved up to follow the flagship.
		Assert.Equal(new long[] { 2, 3, 1 }, Array.ConvertAll(first, s => s.ship_all_data.key));
		// Of the flagship's heroes 72 and 73, only 72 is left.
		Assert.Equal(72L, Assert.Single(first[0].ship_all_data.soldiers).hero.user_hero_id);
		Assert.Equal(4L, start.ga_player_data[1][(int)PLAYER_TYPE.ENEMY].ship_data[0].ship_all_data.key);
		Assert.Equal(5L, start.ga_player_data[2][(int)PLAYER_TYPE.ENEMY].ship_data[0].ship_all_data.key);
	}

	[Fact]
	public void EachAttackDeckNeedsAFlagshipOwnedHeroesAndNoMoreShipsThanItsLimit()
	{
		BaseData base_data = NewBaseData();
		// Ship limits per attack deck: 2 for deck 1, 2 for deck 2, 1 for deck 3.
		base_data.defineList = new[] {
			new SvDefine { key = DefineDataType.GA_DECK1_MAX.ToString(), value = 2 },
			new SvDefine { key = DefineDataType.GA_DECK2_MAX.ToString(), value = 2 },
			new SvDefine { key = DefineDataType.GA_DECK3_MAX.ToString(), value = 1 },
		};
		BaseDataManager.SetBaseData(base_data);
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.ships = new[] { new SvShipAllData { key = 1, ship_id = MOTHER }, new SvShipAllData { key = 2, ship_id = ARMOR } };
		user.soldiers = new[] {
			new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 11, hero_id = 301 } },
			new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 12, hero_id = 302 } },
		};
		// Deck 1 is ready; deck 2 has no flagship; deck 3 holds two ships where one is allowed.
		user.decks = new[] {
			new SvDeckData { type = 3, index = 1, deck = new[] { Slot(2, 12, 200), Slot(1, 11, 100) } },
			new SvDeckData { type = 3, index = 2, deck = new[] { Slot(2, 12, 200) } },
			new SvDeckData { type = 3, index = 3, deck = new[] { Slot(1, 11, 100), Slot(2, 12, 200) } },
		};
		UserDataManager.SetUserData(user, true);
		GrandArenaSelect.Init(false);

		string reason;
		// Fails, and the reason lists the failing deck numbers joined by commas: deck 2 holds only
		// the armor ship, deck 3 holds two ships against a limit of 1.
		Assert.False(GrandArenaSelect.CanStartBattle(false, out reason));
		Assert.Equal("2,3", reason);

		// Changing these decks changes the next CanStartBattle result, so the list gives the same
		// deck objects that the check reads.
		List<SvDeckData> decks = GrandArenaSelect.GetDecks(false);
		decks[1].deck = new[] { Slot(1, 12, 100) };
		// Deck 2 now has the flagship (key 1) with owned hero 12 and passes; deck 3 keeps one ship
		// but hero 99 is in no soldier team, so only "3" fails.
		decks[2].deck = new[] { Slot(1, 99, 100) };
		Assert.False(GrandArenaSelect.CanStartBattle(false, out reason));
		Assert.Equal("3", reason);

		// With owned hero 11, every deck passes and the reason is the empty string, not null.
		decks[2].deck = new[] { Slot(1, 11, 100) };
		Assert.True(GrandArenaSelect.CanStartBattle(false, out reason));
		Assert.Equal(string.Empty, reason);
	}

	[Fact]
	public void ARoundTrophyShowsOnlyTheMarkOfItsResult()
	{
		// The trophy as its prefab holds it: the none, win and lose marks, the none mark shown.
		GameObject root = new GameObject("trophy");
		root.SetActive(false);
		UIGrandArenaTrophy trophy = root.AddComponent<UIGrandArenaTrophy>();
		GameObject[] marks = { new GameObject("none"), new GameObject("win"), new GameObject("lose") };
		foreach (GameObject mark in marks) mark.transform.parent = root.transform;
		marks[1].SetActive(false);
		marks[2].SetActive(false);
		// m_states is filled in the order none, win, lose.
		SetField(trophy, "m_states", marks);
		root.SetActive(true);

		// Set(1) shows the second mark (win) and Set(0) the third (lose), so the argument is not
		// the index of the mark it shows.
		trophy.Set(1);
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(marks, m => m.activeSelf));
		trophy.Set(0);
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(marks, m => m.activeSelf));
	}
}
