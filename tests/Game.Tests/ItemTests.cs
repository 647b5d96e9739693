using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Items and what they pay for, through the game's own rules: the item box's use button and counts,
// whether a price can be paid and what a shortfall costs in gems, and the dockyard's lineup priced
// with its running campaign. Each test builds its own base data, table rows and user data.
[Collection("Engine")]
public class ItemTests : GameDataTest
{
	const int SHIP = 5001;

	public ItemTests()
	{
		SetServerTime(NOON);
		m_base.heroList[100] = new SvHeroData { id = 100, wanted_poster = 5 };
		// The ship's level 2 needs 3 drawings, its level 3 needs 6.
		m_base.shipList[SHIP] = new SvShipData { id = SHIP, level = new[] {
			new SvShipLevelData { level_id = 1 },
			new SvShipLevelData { level_id = 2, req_item_category = ItemDef.SHIP_DESIGN_DRAWING, req_item_id = SHIP, req_drawings = 3 },
			new SvShipLevelData { level_id = 3, req_item_category = ItemDef.SHIP_DESIGN_DRAWING, req_item_id = SHIP, req_drawings = 6 },
		} };
	}

	// ---- item box

	[Fact]
	public void ItemBoxOffersUseOnlyWhenTheItemCanDoItsWork()
	{
		DataTableManager.AddData(typeof(ClItemData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(ItemDef.STAMINA_RECOVERY_POTION), new ClItemData { item_def_id = 8 } },
			{ new IdKey(ItemDef.GACHA_TICKET), new ClItemData { item_def_id = 0 } },
		});
		m_user.ships = new[] { new SvShipAllData { key = 1, ship_id = SHIP, level = 1 } };
		Apply();

		// A wanted poster once the hero's count is reached.
		Assert.False(ItemUtil.CanUse(new SvItemData { category = ItemDef.HERO_WANTED_POSTER, id = 100, num = 4 }));
		Assert.True(ItemUtil.CanUse(new SvItemData { category = ItemDef.HERO_WANTED_POSTER, id = 100, num = 5 }));
		// Drawings once an owned ship's next level can be paid with them.
		SvItemData drawings = new SvItemData { category = ItemDef.SHIP_DESIGN_DRAWING, id = SHIP, num = 3 };
		Assert.True(ItemUtil.CanUse(drawings));
		UserDataManager.Ships[1].level = 2;
		Assert.False(ItemUtil.CanUse(drawings));
		UserDataManager.Ships[1].level = 3;
		Assert.False(ItemUtil.CanUse(new SvItemData { category = ItemDef.SHIP_DESIGN_DRAWING, id = SHIP, num = 99 }));
		// Other items when their table row gives them a use.
		Assert.True(ItemUtil.CanUse(new SvItemData { category = ItemDef.STAMINA_RECOVERY_POTION, num = 1 }));
		Assert.False(ItemUtil.CanUse(new SvItemData { category = ItemDef.GACHA_TICKET, id = 600, num = 1 }));
	}

	[Fact]
	public void ItemCountIsShownAgainstWhatItsUseNeeds()
	{
		m_user.items = new[] { new SvItemData { category = ItemDef.GACHA_TICKET, id = 600, num = 2, max = 99 } };
		Apply();

		// Drawings of a ship not owned: its first upgrade; of an owned ship: its next upgrade.
		Assert.Equal(3, ItemUtil.GetItemMax(ItemDef.SHIP_DESIGN_DRAWING, SHIP));
		m_user.ships = new[] { new SvShipAllData { key = 1, ship_id = SHIP, level = 2 } };
		Apply();
		Assert.Equal(6, ItemUtil.GetItemMax(ItemDef.SHIP_DESIGN_DRAWING, SHIP));
		Assert.Equal(5, ItemUtil.GetItemMax(ItemDef.HERO_WANTED_POSTER, 100));
		Assert.Equal(99, ItemUtil.GetItemMax(ItemDef.GACHA_TICKET, 600));
		Assert.Equal(0, ItemUtil.GetItemMax(ItemDef.GACHA_TICKET, 601));
	}

	// ---- paying

	[Fact]
	public void PriceIsPayableUpToWhatIsHeld()
	{
		m_user.param = new SvUserParam { gold = 500 };
		Apply();

		Assert.True(ResourceConsumeManager.HasEnough(ConsumeType.Gold, 500));
		Assert.False(ResourceConsumeManager.HasEnough(ConsumeType.Gold, 501));
		// Limit-break food is an item; none held is not enough. Time is never decided here.
		Assert.False(ResourceConsumeManager.HasEnough(ConsumeType.CREW_LIMIT_BREAK_FOOD, 1));
		Assert.False(ResourceConsumeManager.HasEnough(ConsumeType.Time, 0));
	}

	[Fact]
	public void ShortfallIsPricedInGemsAlongTheRateTable()
	{
		m_base.cpRateList = new[] {
			new SvResourceCpRateData { resource = 0, cp = 0 },
			new SvResourceCpRateData { resource = 100, cp = 10 },
			new SvResourceCpRateData { resource = 300, cp = 20 },
		};
		m_base.cpExchangeList = new[] { null, null, new SvResourceExchangeData { rate = 100 } };
		Apply();

		// Between two rows the gems rise in a line, rounded up; past the table they stay at its top.
		Assert.Equal(15, ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, 200));
		Assert.Equal(18, ResourceConsumeManager.GetExchangeResult(ExchangeType.FOOD, 250));
		Assert.Equal(20, ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, 1000));
		Assert.Equal(0, ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, 0));
		// Time costs a gem for each started 100.
		Assert.Equal(3, ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, 201));
	}

	// ---- dockyard

	[Fact]
	public void DockyardLineupIsPricedWithTheRunningPurchaseCampaign()
	{
		m_user.param = new SvUserParam { dockyard_point = 800 };
		m_user.campaign = new[] {
			new SvCampaignData { campaign_id = 8, type = (int)CampaignTypeDef.SCOUT_RATE, param1 = 50, start = NOON - HOUR, end = NOON + HOUR },
			new SvCampaignData { campaign_id = 7, type = (int)CampaignTypeDef.DOCKYARD_PURCHASE_RATE, param1 = 20, start = NOON - HOUR, end = NOON + HOUR },
		};
		Apply();

		GameGetDockyardLineupResponse res = Parse<GameGetDockyardLineupResponse>("{\"res\":0,\"is_renewed\":1,\"reset_cp\":30,\"dockyard_items\":["
			+ "{\"index\":4,\"lineup_id\":12,\"param_id\":" + SHIP + ",\"item_type\":17,\"num\":2,\"resource_type\":36,\"price\":1000}]}");
		Assert.True(res.IsSuccess());
		Scout.DockyardItem item = Scout.DockyardItem.New(Assert.Single(res.dockyard_items));

		// 20% off the 1000 dockyard points (the scout campaign is not for the dockyard), which the
		// player has.
		Assert.Equal(ConsumeType.DockyardPoint, item.Resource);
		int cost = CampaignUtil.GetCost(item.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE);
		Assert.Equal(800, cost);
		Assert.True(ResourceConsumeManager.HasEnough(item.Resource, cost));

		// Once the campaign is over the full price is asked.
		UserDataManager.Campaign[1].end = NOON - 1;
		Assert.Equal(1000, CampaignUtil.GetCost(item.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE));
	}
}
