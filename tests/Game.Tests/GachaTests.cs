using System;
using Xunit;

// The gacha's price and draw rules (GachaUtil) on the user's gems, points and tickets. Each test
// builds its own pack and user data.
[Collection("Engine")]
public class GachaTests : IDisposable
{
	const int TICKET_ID = 7;

	UserData m_user;

	public GachaTests()
	{
		UnityEngine.EngineHost.Reset();
		m_user = new UserData();
		m_user.param = new SvUserParam();
		m_user.cp = new SvUserCP();
		m_user.items = new SvItemData[0];
	}

	public void Dispose()
	{
		UnityEngine.EngineHost.Reset();
	}

	void Apply()
	{
		UserDataManager.SetUserData(m_user, true);
	}

	// A draw for 300 gems, or for one ticket; ten at once when bundled.
	static SvGachaPack GemOrTicketPack()
	{
		SvGachaPack pack = new SvGachaPack();
		pack.gacha_type = (int)GachaTypeDef.Premium;
		pack.has_matome = 1;
		pack.state_1 = new SvGachaState { point_type = 1, item_category = ItemDef.CP, discounted_point = 300, multi_num = 1 };
		pack.state_2 = new SvGachaState { point_type = 5, item_category = ItemDef.GACHA_TICKET, item_id = TICKET_ID, discounted_point = 1, multi_num = 10 };
		return pack;
	}

	[Fact]
	public void TicketsPayForTheDrawWhileThereAreAnyElseGems()
	{
		SvGachaPack pack = GemOrTicketPack();
		m_user.cp.cp_total = 650;
		Apply();

		// No ticket: the gem state is used; 650 gems pay for two draws.
		Assert.Same(pack.state_1, GachaUtil.GetPrimaryState_BetweenG1G2(pack));
		Assert.Equal(300, GachaUtil.GetPrice(pack));
		Assert.Equal(2, GachaUtil.GetPlayableNumPerResource(GachaUtil.GetPrimaryState_BetweenG1G2(pack)));
		Assert.True(GachaUtil.CanGacha(pack, 2));

		// Three tickets: the ticket state takes over.
		m_user.items = new[] { new SvItemData { category = ItemDef.GACHA_TICKET, id = TICKET_ID, num = 3 } };
		Apply();
		Assert.Same(pack.state_2, GachaUtil.GetPrimaryState_BetweenG1G2(pack));
		Assert.Equal(1, GachaUtil.GetPrice(pack));
		Assert.Equal(3, GachaUtil.GetPlayableNumPerResource(pack.state_2));
		Assert.True(GachaUtil.IsItemUseRequire(pack));
	}

	[Fact]
	public void ABoxGachaBundlesNoMoreDrawsThanTheBoxHolds()
	{
		SvGachaPack pack = GemOrTicketPack();
		pack.gacha_type = (int)GachaTypeDef.Box;
		pack.box_gacha = new SvGachaBox { left_num = 4 };
		Apply();

		// The bundle of ten is offered even without the means to pay, but the box has four left.
		Assert.Equal(4, GachaUtil.GetMatomeNum(pack));

		pack.gacha_type = (int)GachaTypeDef.Premium;
		Assert.Equal(10, GachaUtil.GetMatomeNum(pack));
	}

	[Fact]
	public void NoDrawWithoutTheItemItCosts()
	{
		SvGachaPack pack = GemOrTicketPack();
		// Only tickets pay for this pack; a ticket state with no price gives no draw either.
		pack.state_1 = new SvGachaState { point_type = 5, item_category = ItemDef.GACHA_TICKET, item_id = TICKET_ID, discounted_point = 1, multi_num = 1 };
		pack.state_2 = new SvGachaState { point_type = 0 };
		Apply();

		Assert.Equal(0, GachaUtil.GetPlayableNumPerResource(pack.state_1));
		Assert.False(GachaUtil.CanGacha(pack, 0));

		m_user.items = new[] { new SvItemData { category = ItemDef.GACHA_TICKET, id = TICKET_ID, num = 5 } };
		Apply();
		pack.state_1.discounted_point = 0;
		Assert.Equal(0, GachaUtil.GetPlayableNumPerResource(pack.state_1));
	}

	[Fact]
	public void APackWithoutAGroupIsLeftOffThePage()
	{
		UnityEngine.GameObject go = new UnityEngine.GameObject("page");
		go.SetActive(false);
		GachaPage_Premium page = go.AddComponent<GachaPage_Premium>();
		SetField(page, "m_table", Child<UITable>(go, "table"));
		page.m_grid = Child<UIGrid>(go, "grid");
		go.SetActive(true);

		// An event-only pack comes with group 0.
		page.RebuildGacha(new[] { new SvGachaPack { id = 5, group_enable_id = 0 } }, null);
		Assert.Empty(page.Contents);
	}
}
