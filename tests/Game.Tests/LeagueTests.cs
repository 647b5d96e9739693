using System;
using System.Collections.Generic;
using League;
using Xunit;

// The league rules behind the PvP, GA and conquest screens (LeagueUtil, League.ExtentionMethod):
// which leagues a type has, their order, the top league, the aggregation lock and rank
// comparison. Each test builds its own league table and user data.
[Collection("Engine")]
public class LeagueTests : IDisposable
{
	UserData m_user;

	public LeagueTests()
	{
		UnityEngine.EngineHost.Reset();
		// PvP leagues 1001-1003 (1005 lies past a gap), GA leagues 6001-6002; order counts down
		// from the top league.
		DataTableManager.AddData(typeof(ClLeagueData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(1001), new ClLeagueData(1001, League.Type.PvP, 1, "league_icon_pt", "league_bg_pt", 1, 1) },
			{ new IdKey(1002), new ClLeagueData(1002, League.Type.PvP, 2, "league_icon_au", "league_bg_au", 0, 0) },
			{ new IdKey(1003), new ClLeagueData(1003, League.Type.PvP, 3, "league_icon_ag", "league_bg_ag", 0, 0) },
			{ new IdKey(1005), new ClLeagueData(1005, League.Type.PvP, 5, "league_icon_x", "league_bg_x", 0, 0) },
			{ new IdKey(6001), new ClLeagueData(6001, League.Type.GA, 1, "ga_icon_1", "ga_bg_1", 1, 1) },
			{ new IdKey(6002), new ClLeagueData(6002, League.Type.GA, 2, "ga_icon_2", "ga_bg_2", 0, 0) },
		});
		m_user = new UserData();
		m_user.param = new SvUserParam();
	}

	public void Dispose()
	{
		DataTableManager.AddData(typeof(ClLeagueData), new Dictionary<IPrimaryKey, object>());
		UnityEngine.EngineHost.Reset();
	}

	[Fact]
	public void EachLeagueTypeListsItsLeaguesFromTheTopUpToTheFirstGap()
	{
		Assert.Equal(new[] { 1001, 1002, 1003 }, LeagueUtil.GetLeaguIds(League.Type.PvP));
		Assert.Equal(new[] { 6001, 6002 }, LeagueUtil.GetLeaguIds(League.Type.GA));

		Assert.True(LeagueUtil.IsTopLeague(League.Type.GA, 6001));
		Assert.False(LeagueUtil.IsTopLeague(League.Type.GA, 1001));
		Assert.True(LeagueUtil.IsTopLeague(League.Type.Conquest, 1001));

		// The table gives the order, icon and background; an unknown league sorts last with the
		// default art.
		Assert.Equal(2, LeagueUtil.GetLeagueOrder(1002));
		Assert.Equal(int.MaxValue, LeagueUtil.GetLeagueOrder(4242));
		Assert.Equal("league_icon_au", LeagueUtil.GetLeagueIconSprite(1002));
		Assert.Equal("league_icon_01", LeagueUtil.GetLeagueIconSprite(4242));
		Assert.Equal(League.Define.FIXED_BG_SPRITE[(int)League.Type.GA], LeagueUtil.GetLeagueBgSpriteFixed(League.Type.GA));

		// Requests name the league type by the server's number.
		Assert.Equal(1, LeagueUtil.GetRequestLeagueType(League.Type.PvP));
		Assert.Equal(6, LeagueUtil.GetRequestLeagueType(League.Type.GA));
		Assert.Equal(8, LeagueUtil.GetRequestLeagueType(League.Type.Conquest));
	}

	[Fact]
	public void ALeagueIsLockedWhileItsResultsAreBeingCounted()
	{
		m_user.pvp = new SvUserLeagueData { league_id = 1002, open_state = 2 };
		m_user.ga = new SvUserLeagueData { league_id = 6001, open_state = 1 };
		m_user.conquest = new SvUserConquest { league_id = 1001, open_state = 2 };
		UserDataManager.SetUserData(m_user, true);

		Assert.True(LeagueUtil.IsAggregating(League.Type.PvP));
		Assert.False(LeagueUtil.IsAggregating(League.Type.GA));
		Assert.True(LeagueUtil.IsAggregating(League.Type.Conquest));
		Assert.False(LeagueUtil.IsAggregating((SvUserLeagueData)null));

		// Entry and result checks read the league id and state as the server sends them.
		Assert.True(LeagueUtil.IsEntry(UserDataManager.LeaguePvP.league_id));
		Assert.False(LeagueUtil.IsEntry(League.Define.NOT_ENTRY_LEAGUE_ID));
		Assert.True(LeagueUtil.IsValidLeagueID(6002));
		Assert.False(LeagueUtil.IsValidLeagueID(1004));
	}

	[Fact]
	public void AHigherLeagueOutranksAndWithinALeagueTheLowerRankWinsWithUnrankedLast()
	{
		SvUserLeagueData gold_1 = new SvUserLeagueData { league_id = 1002, rank = 1 };
		SvUserLeagueData plat_40 = new SvUserLeagueData { league_id = 1001, rank = 40 };
		SvUserLeagueData gold_3 = new SvUserLeagueData { league_id = 1002, rank = 3 };
		SvUserLeagueData gold_unranked = new SvUserLeagueData { league_id = 1002, rank = 0 };

		Assert.True(plat_40.HigherRankThan(gold_1));
		Assert.False(gold_1.HigherRankThan(plat_40));
		Assert.True(gold_1.HigherRankThan(gold_3));
		Assert.True(gold_3.HigherRankThan(gold_unranked));
		Assert.False(gold_unranked.HigherRankThan(gold_3));

		Assert.True(gold_unranked.EqualsRank(new SvUserLeagueData { league_id = 1002, rank = -1 }));
		Assert.False(gold_1.EqualsRank(new SvUserLeagueData { league_id = 1001, rank = 1 }));
	}
}
