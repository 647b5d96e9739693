/*
 * Raid map state is built from hand-made map replies through RaidWork.Create and checked against
 * the server time NOW. The user's raid period runs an hour either side of NOW. User data is set
 * before each Create because held ships and that period decide what survives.
 */
using System;
using Xunit;

// The raid map's state as RaidWork builds it from the map reply: the raid fleets, the order of
// the bosses and their removal (Raid.Util's boss and period checks on the server time).
[Collection("Engine")]
public class RaidTests : IDisposable
{
	/// <summary>
	/// Milliseconds since the Unix epoch, the unit of every open and close time here.
	/// </summary>
	static readonly long NOW = (long)(new DateTime(2026, 3, 1, 3, 0, 0) - new DateTime(1970, 1, 1)).TotalMilliseconds;

	UserData m_user;

	public RaidTests()
	{
		UnityEngine.EngineHost.Reset();
		SetServerTime(NOW);
		m_user = new UserData();
		m_user.param = new SvUserParam();
		m_user.ships = new[] { new SvShipAllData { key = 11 }, new SvShipAllData { key = 12 }, new SvShipAllData { key = 13 } };
		m_user.raid = new SvUserRaid { open_tm = NOW - HOUR, close_tm = NOW + HOUR };
	}

	public void Dispose()
	{
		UnityEngine.EngineHost.Reset();
	}

	static SvSortieShipData Slot(long ship_id, int sortie_index)
	{
		return new SvSortieShipData { ship_id = ship_id, sortie_index = sortie_index };
	}

	[Fact]
	public void TheRaidFleetsAreTheRaidDecksInOrderWithoutShipsNoLongerHeld()
	{
		UserDataManager.SetUserData(m_user, true);
		GameGetRaidMapResponse resp = new GameGetRaidMapResponse();
		resp.decks = new[] {
			new SvDeckData { type = GameDef.DECK_TYPE_RAID, index = 2, deck = new[] { Slot(13, 100) } },
			new SvDeckData { type = GameDef.DECK_TYPE_QUEST, index = 0, deck = new[] { Slot(11, 100) } },
			new SvDeckData { type = GameDef.DECK_TYPE_RAID, index = 1, deck = new[] { Slot(12, 300), Slot(99, 200), Slot(11, 100) } },
		};
		// Only raid decks count, taken by index, so the index 1 deck is fleet 0. Its slots sort by
		// sortie_index (100, 200, 300), giving ships 11, 99, 12. Ship 99 is not held and is
		// dropped, leaving 11 and 12.
		RaidWork.Create(resp, true);

		RaidWork.Deck fleets = RaidWork.Data.PlayerDeck;
		Assert.Equal(1, fleets.Original.index);
		Assert.Equal(new long[] { 11, 12 }, Array.ConvertAll(fleets[0], s => s.key));
		Assert.Equal(new long[] { 13 }, Array.ConvertAll(fleets[1], s => s.key));
		Assert.False(RaidWork.Data.EnemyDeck.Exist);

		// The boss selection window opens once.
		Assert.True(RaidWork.Data.IsOpenSelectBossWindow);
		// Reading the flag clears it.
		Assert.False(RaidWork.Data.IsOpenSelectBossWindow);
	}

	[Fact]
	public void TheSelectedBossLeadsTheListAndDefeatedBossesLeaveIt()
	{
		UserDataManager.SetUserData(m_user, true);
		SvRaidBoss early = new SvRaidBoss { id = 1, eid = 501, close_tm = NOW + HOUR };
		SvRaidBoss late = new SvRaidBoss { id = 2, eid = 502, close_tm = NOW + 3 * HOUR };
		SvRaidBoss chosen = new SvRaidBoss { id = 3, eid = 503, close_tm = NOW + 2 * HOUR };
		GameGetRaidMapResponse resp = new GameGetRaidMapResponse();
		resp.decks = new[] { new SvDeckData { type = GameDef.DECK_TYPE_RAID, deck = new SvSortieShipData[0] } };
		resp.enemies = new[] { late, chosen, early };
		resp.select_enemy = chosen;
		RaidWork.Create(resp);

		// The selected boss comes first, then the rest by close time: early (one hour) before late
		// (three hours), whatever order the reply used.
		Assert.Equal(new[] { chosen, early, late }, RaidWork.Data.Enemies);
		Assert.Equal(3L, RaidWork.Data.SelectedRaidID);

		// Removal matches on id only.
		RaidWork.Data.ExcludeRaidEnemy(new SvRaidBoss { id = 1 });
		Assert.Equal(new[] { chosen, late }, RaidWork.Data.Enemies);

		// A boss past its close time is no longer a valid selection.
		resp.select_enemy = new SvRaidBoss { id = 4, eid = 504, close_tm = NOW - HOUR };
		RaidWork.Create(resp);
		Assert.False(RaidWork.Data.IsSelectedBoss);
		Assert.Equal(0L, RaidWork.Data.SelectedRaidID);

		// Once the raid period is over the list is dropped.
		m_user.raid = new SvUserRaid { open_tm = NOW - 3 * HOUR, close_tm = NOW - HOUR };
		UserDataManager.SetUserData(m_user, true);
		// With the user's period now over, this exclude drops the whole list.
		RaidWork.Data.ExcludeRaidEnemy(new SvRaidBoss { id = 2 });
		Assert.Null(RaidWork.Data.Enemies);
		Assert.False(RaidWork.Data.ExistEnemies);
	}
}
