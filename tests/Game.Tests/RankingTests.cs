using Xunit;

// Rankings: the one rule outside the ranking window's screen code is its party cache
// (RankingWindow.PvPPartyCache), which asks for the PvP parties of a tab's players a block at a
// time and keeps what GameGetPvPParty answered (here through the game's parser).
public class RankingTests
{
	[Fact]
	public void PartiesAreAskedForABlockAtATimeLeavingOutThoseAlreadyHeld()
	{
		// 23 ranked players (user ids 1..23) in blocks of 10.
		RankingWindow.PvPPartyCache cache = new RankingWindow.PvPPartyCache(RankingWindow.TabType.Max, 10);
		SvRankingPlayer[] players = new SvRankingPlayer[23];
		for (int i = 0; i < players.Length; i++) players[i] = new SvRankingPlayer { user_id = i + 1 };
		cache.CreateBlock(RankingWindow.TabType.TotalRanking, players);
		Assert.Equal(new[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }, cache.GetUserID(RankingWindow.TabType.TotalRanking, 17));
		Assert.Equal(new[] { 21, 22, 23 }, cache.GetUserID(RankingWindow.TabType.TotalRanking, 22));

		GameGetPvPPartyResponse res = Parse<GameGetPvPPartyResponse>("{\"res\":0,\"party_list\":["
			+ "{\"user_id\":11,\"party\":[{\"key\":5,\"ship_id\":801}]},{\"user_id\":12,\"party\":[]},{\"user_id\":11,\"party\":[]}]}");
		cache.AddCache(res.party_list);

		Assert.Equal(new[] { 13, 14, 15, 16, 17, 18, 19, 20 }, cache.GetUserID(RankingWindow.TabType.TotalRanking, 10));
		// A party answered twice keeps the first.
		Assert.Equal(5L, cache.GetPvPParty(11).party[0].key);
		Assert.False(cache.IsAlreadyCache(21));
	}

	[Fact]
	public void AFirstPeriodWithoutPreviousOrNearPlayersStillBuildsTheBlocks()
	{
		// The first PvP period's reply has no previous-period list and no near list (null arrays).
		RankingWindow.PvPPartyCache cache = new RankingWindow.PvPPartyCache(RankingWindow.TabType.Max, 10);
		cache.CreateBlock(RankingWindow.TabType.TotalRanking, new[] { new SvRankingPlayer { user_id = 1 } });
		cache.CreateBlock(RankingWindow.TabType.PlayerRanking, null);
		cache.CreateBlock(RankingWindow.TabType.PrevRanking, null);
		Assert.Equal(new[] { 1 }, cache.GetUserID(RankingWindow.TabType.TotalRanking, 0));
	}
}
