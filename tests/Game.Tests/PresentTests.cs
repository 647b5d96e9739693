using System;
using Xunit;

// The present box's receive reply: the game's JSON reading and response parsing, then the user
// data as ConnectBase hands it to UserDataManager.
[Collection("Engine")]
public class PresentTests : IDisposable
{
	public PresentTests()
	{
		UnityEngine.EngineHost.Reset();
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.items = new[]
		{
			new SvItemData { category = ItemDef.GACHA_TICKET, id = 600, num = 5 },
			new SvItemData { category = ItemDef.STAMINA_RECOVERY_POTION, id = 0, num = 1 },
		};
		UserDataManager.SetUserData(user, true);
	}

	public void Dispose()
	{
		UnityEngine.EngineHost.Reset();
	}

	[Fact]
	public void ReceivedPresentsCountInTheUsersItems()
	{
		// All received: five more legend points and a wanted poster; one present stays (its
		// category was left out).
		GameReceivePresentResponse res = Parse<GameReceivePresentResponse>("{\"res\":0,\"is_delete\":1,"
			+ "\"presents\":[{\"user_present_id\":12,\"title\":\"Heroes\",\"reward_list\":[{\"category\":6,\"id\":3,\"num\":1}]}],"
			+ "\"user_data\":{\"items\":[{\"category\":10,\"id\":600,\"num\":10},{\"category\":18,\"id\":1001,\"num\":2}]}}");
		Assert.True(res.IsSuccess());
		UserDataManager.SetUserData(res.user_data);

		Assert.Equal(10, UserDataManager.GetItemData(ItemDef.GACHA_TICKET, 600).num);
		Assert.Equal(10, ItemUtil.GetPileagePoint());
		Assert.Equal(2, UserDataManager.GetItemData(ItemDef.HERO_WANTED_POSTER, 1001).num);
		// Items the reply does not name are kept.
		Assert.Equal(1, UserDataManager.GetItemData(ItemDef.STAMINA_RECOVERY_POTION, 0).num);
		Assert.Equal(12L, Assert.Single(res.presents).user_present_id);
		Assert.Equal(ItemDef.HERO, res.presents[0].reward_list[0].category);
	}

	[Fact]
	public void RefusedReceiveCarriesNoUserData()
	{
		GameReceivePresentResponse res = Parse<GameReceivePresentResponse>("{\"res\":40001,\"msg\":\"Expired<BR>present\","
			+ "\"user_data\":{\"items\":[{\"category\":10,\"id\":600,\"num\":99}]}}");

		Assert.False(res.IsSuccess());
		ServerWebResponseException e = Assert.IsType<ServerWebResponseException>(res.exception);
		Assert.Equal(40001, e.res_code);
		Assert.Equal("Expired\npresent", e.Message);
		// The user data of an error reply is not read, so nothing reaches the user's items.
		Assert.Null(res.user_data);
	}
}
