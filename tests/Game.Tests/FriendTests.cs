using UnityEngine;
using Xunit;

// Friends (FriendUtil): a visit loads the friend's island through GameGetUserDataOthers, a friend
// request through GameRequestFriend, both on the game-server stand-in, and when a friend's shared
// ship may be played. The friend window's tabs by friend state and its search are screen code on a
// prefab that is not here.
[Collection("Engine")]
public class FriendTests : GameServerTest
{
	public FriendTests()
	{
		UserData user = new UserData();
		user.param = new SvUserParam { name = "Captain", level = 12 };
		user.ships = new[] { new SvShipAllData { key = 1, ship_id = 801 } };
		UserDataManager.SetUserData(user, true);
	}

	[Fact]
	public void VisitingAFriendLoadsTheFriendsIslandUnderTheNameAndLevelShown()
	{
		FriendUtil.VisitFriend(77, "Nami", 30);
		Assert.True(EngineHost.RunUntil(() => UserDataManager.Param.name == "Nami", WAIT));

		Assert.Equal("77", Fields("game/GetUserDataOthers.do")["user_id"]);
		// The island is the friend's alone; the parameters are only the name and level shown.
		Assert.Equal(new long[] { 700 }, UserDataManager.Ships.Keys);
		Assert.Equal(30, UserDataManager.Param.level);
		Assert.Equal(0, UserDataManager.Param.gold);
		Assert.Equal(1767243600000L, TimeManager.ServerTime);
		Assert.Equal(31, FriendUtil.VisitFriendGuildID);
		Assert.Equal("Straw Hats", FriendUtil.VisitFriendGuildName);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AFriendRequestNamesTheUserAndWhereItWasMade()
	{
		FriendUtil.RequestFriend request = FriendUtil.CreateRequestFriend(new ConnectBase());
		request.SendRequest(88, 1);
		Assert.True(EngineHost.RunUntil(() => request.isDone, WAIT));

		Assert.True(request.isSuccess);
		Assert.Equal("88", Fields("game/RequestFriend.do")["user_id"]);
		Assert.Equal("1", Fields("game/RequestFriend.do")["req_place"]);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AFriendsSharedShipIsPlayableOnlyWithAPlaceBeforeItsLimit()
	{
		Assert.True(FriendUtil.CanPlayShareQuest(new SvFriendProfileData { share_quest_position_id = 3, share_quest_limit_time = NOON + HOUR }));
		Assert.False(FriendUtil.CanPlayShareQuest(new SvFriendProfileData { share_quest_position_id = 3, share_quest_limit_time = NOON - HOUR }));
		Assert.False(FriendUtil.CanPlayShareQuest(new SvFriendProfileData { share_quest_position_id = 0, share_quest_limit_time = NOON + HOUR }));
	}
}
