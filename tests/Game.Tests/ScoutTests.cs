using UnityEngine;
using Xunit;

// The scout shop and the point shops (GA, decoration, dockyard): an offer bought through the
// shop's PurchaseConnection as the shop screen hands it the item window holding the tapped cell;
// the price paid through ResourceConsumeManager, the purchase request to the game-server stand-in
// and its reply. The shop screens lay out cells and windows from prefabs that are not here, so the
// tests build the window frame and the cell as the prefabs hold them.
[Collection("Engine")]
public class ScoutTests : GameServerTest
{
	UserData m_user = new UserData();
	bool? m_finished;
	bool m_closed;

	public ScoutTests()
	{
		ResourceConsumeManager.Initialize();
		m_user.param = new SvUserParam { hero_max = 10 };
		m_user.cp = new SvUserCP();
		m_user.items = new SvItemData[0];
		m_user.soldiers = new SvSoldierTeamObj[0];
		m_user.campaign = new SvCampaignData[0];
		// The shop screen adds PubShopHeroGet, which as it wakes makes its hero reveal from a prefab
		// under the UI root; neither is here, so that logs an error. No purchase below reveals a hero.
		new GameObject("pub_shop").AddComponent<PubShopHeroGet>();
		m_errors.Clear();
	}

	void Apply()
	{
		UserDataManager.SetUserData(m_user, true);
	}

	static SvCampaignData Campaign(CampaignTypeDef type, int percent_off)
	{
		return new SvCampaignData { type = (int)type, param1 = percent_off, start = NOON - HOUR, end = NOON + HOUR };
	}

	// The shop's cell: name, price, background, sale badge and its tap button.
	static ScoutCell Cell(Scout.IScoutItem item)
	{
		GameObject go = new GameObject("scout_cell");
		go.SetActive(false);
		ScoutCell cell = go.AddComponent<ScoutCell>();
		SetField(cell, "m_name", Child<UILabel>(go, "name"));
		SetField(cell, "m_price", Child<UICustomLabel>(go, "price"));
		SetField(cell, "m_bg", Child<UISprite>(go, "bg"));
		SetField(cell, "m_badge_sale_root", new GameObject("badge").transform);
		Child<UIEventListener>(go, "button").gameObject.AddComponent<BoxCollider>();
		go.SetActive(true);
		cell.data = item;
		return cell;
	}

	// The shop's item window (frame and content), opened on the tapped cell.
	DataContainerWindowBase Window(ScoutCell cell)
	{
		GameObject root = new GameObject("item_window");
		root.SetActive(false);
		WindowBase frame = WindowFrame(root);
		DataContainerWindowBase window = root.AddComponent<DataContainerWindowBase>();
		root.SetActive(true);
		window.SetWindow(frame);
		frame.ClosedDelegate += () => m_closed = true;
		window.Data = cell;
		window.Open();
		EngineHost.RunFrames(2);
		return window;
	}

	void WaitFinished()
	{
		Assert.True(EngineHost.RunUntil(() => m_finished != null, WAIT));
		EngineHost.RunFrames(2);
	}

	// ---- scout shop

	[Fact]
	public void ScoutedItemIsPaidAtTheCampaignPriceAndItsSlotIsSoldOut()
	{
		// A 20% scout campaign runs: the 1000-gold slot costs 800, which 850 gold pays.
		m_user.param.gold = 850;
		m_user.campaign = new[] { Campaign(CampaignTypeDef.SCOUT_RATE, 20) };
		Apply();
		ScoutCell cell = Cell(Scout.ScoutItem_Lineup.New(new SvUserScoutItemData {
			index = 3, lineup_id = 7, param_id = 2, item_type = ItemDef.STAMINA_RECOVERY_POTION, num = 1,
			scout_category_type = (int)ScoutCategoryDef.Item, resource_type = CrystalShopUtil.RESOURCE_GOLD, price = 1000 }, null));

		new Scout.PurchaseConnection_Scout(Window(cell), ok => m_finished = ok);
		WaitFinished();

		Assert.True(m_finished);
		Assert.Equal(new[] { "game/ScoutUserItem.do" }, Sent());
		Assert.Equal("3", Fields("game/ScoutUserItem.do")["index"]);
		Assert.Equal(((int)CampaignTypeDef.SCOUT_RATE).ToString(), Fields("game/ScoutUserItem.do")["campaign_type"]);
		// The gold left is the server's (its reply's user data).
		Assert.Equal(37, UserDataManager.Param.gold);
		Assert.False(cell.IsUsing);
		Assert.True(m_closed);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void LineupReplyGivesACrewSlotTheCrewItNames()
	{
		GameGetUserScoutLineupResponse res = Parse<GameGetUserScoutLineupResponse>("{\"res\":0,\"reset_cp\":50,\"is_renewed\":1,\"scout_items\":["
			+ "{\"index\":0,\"lineup_id\":11,\"param_id\":900,\"scout_category_type\":2,\"resource_type\":" + CrystalShopUtil.RESOURCE_GOLD + ",\"price\":300},"
			+ "{\"index\":1,\"lineup_id\":12,\"param_id\":901,\"scout_category_type\":1,\"resource_type\":" + CrystalShopUtil.RESOURCE_GEM + ",\"price\":20}],"
			+ "\"scout_crew_datas\":[{\"user_crew_id\":899,\"name\":\"Cook\"},{\"user_crew_id\":900,\"name\":\"Gunner\"}]}");
		Assert.True(res.IsSuccess());
		Assert.Equal(50, res.reset_cp);

		Scout.ScoutItem_Lineup crew = Scout.ScoutItem_Lineup.New(res.scout_items[0], res.scout_crew_datas);
		Assert.Equal(ScoutCategoryDef.Crew, crew.Category);
		Assert.Equal("Gunner", crew.UserCrewData.name);
		Assert.Equal(ConsumeType.Gold, crew.Resource);
		// A hero slot names no crew; it is paid in gems.
		Scout.ScoutItem_Lineup hero = Scout.ScoutItem_Lineup.New(res.scout_items[1], res.scout_crew_datas);
		Assert.Null(hero.UserCrewData);
		Assert.Equal(ConsumeType.CP, hero.Resource);
	}

	// ---- point shops

	[Fact]
	public void GaShopItemIsPaidWithAllThePeridotPointsItCosts()
	{
		m_user.param.peridot_point = 120;
		Apply();
		ScoutCell cell = Cell(Scout.GaShopItem.New(new SvUserPubShopItem { index = 4, lineup_id = 2, item_type = ItemDef.STAMINA_RECOVERY_POTION, item_num = 1, price = 120 }));

		new Scout.PurchaseConnection_GaShop(Window(cell), ok => m_finished = ok);
		WaitFinished();

		Assert.True(m_finished);
		Assert.Equal(new[] { "game/PurchaseGaShopItem.do" }, Sent());
		Assert.Equal("4", Fields("game/PurchaseGaShopItem.do")["index"]);
		// The points left are the server's (its reply's user data).
		Assert.Equal(13, UserDataManager.Param.peridot_point);
		Assert.False(cell.IsUsing);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void DockyardCampaignLowersOnlyTheDockyardsPrices()
	{
		// A 30% dockyard campaign; 70 dockyard points.
		m_user.param.dockyard_point = 70;
		m_user.campaign = new[] { Campaign(CampaignTypeDef.DOCKYARD_PURCHASE_RATE, 30) };
		Apply();

		// The decoration shop charges a premium offer its list price: 100 points are short, and the
		// purchase ends before anything is sent.
		ScoutCell premium = Cell(Scout.PremiumShopItem.New(new SvUserPremiumItemData { lineup_id = 5, item_type = ItemDef.STAMINA_RECOVERY_POTION, item_num = 1, point_type = CrystalShopUtil.RESOURCE_DOCKYARD_POINT, price = 100 }));
		new Scout.PurchaseConnection_DecoShop(Window(premium), ok => m_finished = ok);
		WaitFinished();
		Assert.False(m_finished);
		Assert.Empty(Sent());
		Assert.True(premium.IsUsing);
		Assert.True(m_closed);

		// The dockyard's own drawing at 100 costs 70 there.
		m_finished = null;
		ScoutCell drawing = Cell(Scout.DockyardItem.New(new SvUserDockyardItemData { index = 2, param_id = 5001, item_type = ItemDef.SHIP_DESIGN_DRAWING, num = 1, resource_type = CrystalShopUtil.RESOURCE_DOCKYARD_POINT, price = 100 }));
		new Scout.PurchaseConnection_Dockyard(Window(drawing), ok => m_finished = ok);
		WaitFinished();
		Assert.True(m_finished);
		Assert.Equal(new[] { "game/PurchaseDockyardItem.do" }, Sent());
		Assert.Equal(((int)CampaignTypeDef.DOCKYARD_PURCHASE_RATE).ToString(), Fields("game/PurchaseDockyardItem.do")["campaign_type"]);
		Assert.Equal(9, UserDataManager.Param.dockyard_point);
		Assert.False(drawing.IsUsing);
		Assert.Empty(m_errors);
	}
}
