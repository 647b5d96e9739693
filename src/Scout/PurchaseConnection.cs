namespace Scout
{

/// <summary>
/// Buys the offer of the cell held by the window (window.Data) as soon as it is made: the price is
/// paid through ResourceConsumeManager with the purchase request of the offer's kind (a wanted
/// poster exchange costs nothing but the posters). Then the window closes; a purchase that went
/// through shows its result in the cell and reveals a bought hero, and eventFinished gets whether
/// it went through. Each shop gives its own campaign price of premium offers.
/// </summary>
public abstract class PurchaseConnection
{
	private DataContainerWindowBase m_window;
	private ScoutCell m_cell;
	private System.Action<bool> m_eventFinished;
	private ConnectBase m_connector = new ConnectBase();

	public PurchaseConnection(DataContainerWindowBase window, System.Action<bool> eventFinished)
	{
		m_window = window;
		m_cell = (ScoutCell)window.Data;
		m_eventFinished = eventFinished;

		Purchase(m_cell.data);
	}

	/// <summary>
	/// キャンペーン系のデータを計算したコストを返す
	/// </summary>
	public abstract int GetCampaignCost(PremiumShopItem item);

	// ----------------------------------------------------------------
	private void Purchase(IScoutItem item)
	{
		int hero_id = 0;

		switch (item.PurchaseCategory)
		{
		case PurchaceCategory.Normal:
			{
				ScoutItem_Lineup lineup = (ScoutItem_Lineup)item;
				int campaign_type = GetCampaignType(CampaignTypeDef.SCOUT_RATE);
				ServerWebRequestFunctions request;
				if (lineup.Category == ScoutCategoryDef.Hero || lineup.Category == ScoutCategoryDef.StayHero)
				{
					hero_id = (int)lineup.ParamId;
					request = GameScoutUserHeroRequest.Create(lineup.Index, campaign_type);
				}
				else if (lineup.Category == ScoutCategoryDef.Crew)
				{
					request = GameScoutUserCrewRequest.Create(lineup.Index, campaign_type);
				}
				else
				{
					request = GameScoutUserItemRequest.Create(lineup.Index, campaign_type);
				}
				Buy(hero_id, lineup.Resource, CampaignUtil.GetCost(lineup.Price, CampaignTypeDef.SCOUT_RATE), request, res => m_cell.BuildCell_Purchased());
			}
			break;

		case PurchaceCategory.WantedPoster:
			{
				ScoutItem_WantedPoster poster = (ScoutItem_WantedPoster)item;
				SingletonBase<PubShopHeroGet>.Instance.ReserveInformation(poster.ItemId);
				m_connector.Request(GameScoutUseWantedPosterRequest.Create(poster.ItemId, poster.ItemData.category), (success, response) =>
				{
					if (success)
					{
						m_cell.BuildCell(ScoutItem_WantedPoster.New(((GameScoutUseWantedPosterResponse)response).used_item));
					}
					Finish(success);
				});
			}
			break;

		case PurchaceCategory.PremiumItem:
			{
				PremiumShopItem premium = (PremiumShopItem)item;
				if (premium.ItemType == CrystalShopUtil.Crystal_TypeEnum.HERO)
				{
					hero_id = premium.ItemId;
				}
				// The campaign each shop's GetCampaignCost applies; the point shops apply none.
				int campaign_type = (this is PurchaseConnection_Scout) ? GetCampaignType(CampaignTypeDef.SCOUT_RATE)
					: (this is PurchaseConnection_Dockyard) ? GetCampaignType(CampaignTypeDef.DOCKYARD_PURCHASE_RATE) : 0;
				Buy(hero_id, ScoutCell.Conv2Enum(premium.PointType), GetCampaignCost(premium),
					GamePurchasePremiumItemRequest.Create(premium.LineupId, campaign_type),
					res => m_cell.BuildCell(PremiumShopItem.New(((GamePurchasePremiumItemResponse)res).result)));
			}
			break;

		case PurchaceCategory.DecorationPoint:
			{
				DecorationPointItem deco = (DecorationPointItem)item;
				Buy(0, ConsumeType.DecoPoint, deco.Price, GamePurchaseDecorationPointShopItemRequest.Create(deco.Index), res => m_cell.BuildCell_Purchased());
			}
			break;

		case PurchaceCategory.GaShop:
			{
				GaShopItem ga = (GaShopItem)item;
				Buy(0, ConsumeType.PeridotPoint, ga.Price, GamePurchaseGaShopItemRequest.Create(ga.Index), res => m_cell.BuildCell_Purchased());
			}
			break;

		case PurchaceCategory.Dockyard:
			{
				DockyardItem dockyard = (DockyardItem)item;
				Buy(0, dockyard.Resource, CampaignUtil.GetCost(dockyard.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE),
					GamePurchaseDockyardItemRequest.Create(dockyard.Index, GetCampaignType(CampaignTypeDef.DOCKYARD_PURCHASE_RATE)),
					res => m_cell.BuildCell_Purchased());
			}
			break;
		}
	}

	/// <summary>
	/// Pays cost of type and sends request; a shortage stops before the request (the consumer
	/// offers its own shortage dialog).
	/// </summary>
	private void Buy(int hero_id, ConsumeType type, int cost, ServerWebRequestFunctions request, System.Action<ServerWebResponse> eventBought)
	{
		// Reserved before the reply updates the user's heroes, so a new hero is still seen as new.
		SingletonBase<PubShopHeroGet>.Instance.ReserveInformation(hero_id);

		// A shortage or a failed request ends the sequence unconsumed; a reply that went through
		// ends it consumed and then arrives here.
		ResourceConsumeManager.Consume(type, cost, (bool consumed) =>
		{
			if (!consumed)
			{
				Finish(false);
			}
		}, true, request, (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				eventBought(response);
				Finish(true);
			}
		});
	}

	private void Finish(bool success)
	{
		m_window.Close();
		if (success)
		{
			SingletonBase<PubShopHeroGet>.Instance.StartInformation();
		}
		if (m_eventFinished != null)
		{
			m_eventFinished(success);
		}
	}

	/// <summary>
	/// The campaign_type a purchase request carries: the campaign's type while it runs, else 0.
	/// </summary>
	private static int GetCampaignType(CampaignTypeDef campaign)
	{
		return CampaignUtil.IsCampaignValid(campaign) ? (int)campaign : 0;
	}
}

} // end of Scout
