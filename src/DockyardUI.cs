/*
 * Runs the dockyard shop screen. Start loads the background, finishes the base setup, wires the
 * reset and exchange buttons, shows the dockyard point balance, and then requests the lineup. The
 * lineup response fills the grid with premium cells first and dockyard cells after, and sets the
 * refresh time and the reset cost. Tapping a cell opens the item window at the campaign-adjusted
 * price. Confirming checks dockyard points and buys the item, which refreshes points and prices.
 * Reset asks for confirmation, consumes CP and rebuilds only the dockyard cells, keeping the
 * premium ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DockyardUI : PubShopUIBase
{
	protected override string BG_NAME
	{
		get
		{ 
			return "bg_43.png";
		}
	}

	public UISprite DockyardPointBG
	{
		get { return this.m_point_bg; }
	}

	public UnityEngine.GameObject ExchangeButton
	{
		get { return this.m_exchange_button.gameObject; }
	}

	public UISprite ExchangeButtonBg
	{
		get { return this.m_exchange_bg; }
	}

	[UnityEngine.SerializeField]
	private UIEventListener m_reset_button;

    [UnityEngine.SerializeField]
    private CampaignPartsBase reset_campagin;

	[UnityEngine.SerializeField]
	private UIEventListener m_exchange_button;

	[UnityEngine.SerializeField]
	private UISprite m_exchange_bg;

	[UnityEngine.SerializeField]
	private UICustomLabel m_exchange_label;

	[UnityEngine.SerializeField]
	private UICustomLabel m_point_label;

	[UnityEngine.SerializeField]
	private UICustomLabel m_point_unit_label;

	[UnityEngine.SerializeField]
	private UILabel m_refresh_time;

	[UnityEngine.SerializeField]
	private UISprite m_point_bg;

	private ShipListWindow m_ship_list_window;
	/// <summary>
	/// One connector for the screen, used by the lineup request.
	/// </summary>
	private ConnectBase m_connector = new ConnectBase();

	/// <summary>
	/// Reset cost in gems from the latest lineup or reset response. It stays 0 until the lineup
	/// response arrives, and both the reset dialog and Connection_ResetLineup price the reset from
	/// it.
	/// </summary>
	private int m_need_reset_gem = 0;

	private void Awake()
	{
	}
	
	/// <summary>
	/// The background and base setup finish before the buttons and point label are wired. The
	/// lineup request goes out only after the base Start has completed.
	/// </summary>
	protected override System.Collections.IEnumerator Start()
	{
      
        yield return StartCoroutine(LoadBg());
		yield return StartCoroutine(base.Start());

		this.SetResetButton();
		this.SetExChangeButton();
		this.SetDockPoint();

		this.Connection_GetLineup();

		yield break;
	}

	private void Connection_GetLineup()
	{
		GameGetDockyardLineupRequest request = GameGetDockyardLineupRequest.Create();
		m_connector.Request(request, (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				if (this == null)
				{
					// 呼ばれた時点で破棄されていた場合
					return;
				}

				GameGetDockyardLineupResponse casted = response as GameGetDockyardLineupResponse;

				// A positive is_renewed shows the lineup-changed notice before the grid is built.
				if (0 < casted.is_renewed)
				{
					string message = Localization.Get("DOCKYARD_LINEUP_CHANGED");
					SingletonBase<UIInstantMessage>.Instance.Add(message, ColorType.InstMessage_Accept);
				}

				this.SetRefreshTime(this.m_refresh_time, casted.refresh_unix_time);
				this.SetList(casted.dockyard_items, casted.premium_items);
				this.SetResetGemNum(casted.reset_cp);
			}
			else
			{
				return;
			}
		});
	}

    /// <summary>
    /// Example: 2 premium items and dockyard ids {5, 0, -1}. Filtering leaves {5, -1}, so total is
    /// 4. The grid then gets 2 premium cells, 1 item cell for id 5 and 1 purchased placeholder for
    /// -1.
    /// </summary>
    private void SetList(SvUserDockyardItemData[] lineup, SvUserPremiumItemData[] pre_lineup)
    {
        // Entries with lineup_id 0 are dropped here. Entries with -1 stay and become purchased
        // placeholders below.
        lineup = lineup.Where(i => i.lineup_id != 0).ToArray();

        int total = 0;
        total += (lineup != null) ? lineup.Length : 0;
        total += (pre_lineup != null) ? pre_lineup.Length : 0;
        this.m_cells = new List<ScoutCell>(total);
        SvCampaignData campaign;
        // The campaign found here is applied to each dockyard item cell. SetCellAppearanceCampaign
        // returns early when it is null.
        CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.DOCKYARD_GROUP_RATE, 0, 0, 0);

        // Premium cells are created and added before any dockyard cell.
        if (pre_lineup != null)
        {
            foreach (SvUserPremiumItemData data in pre_lineup)
            {
                ScoutCell cell = this.CreateCell();
                this.AddToGrid(cell.gameObject);

                Scout.IScoutItem item = Scout.PremiumShopItem.New(data);
                cell.BuildCell(item);
            }
        }

        if (lineup != null)
        {
            foreach (SvUserDockyardItemData userdata in lineup)
            {
                ScoutCell cell = this.CreateCell();
                this.AddToGrid(cell.gameObject);

                // -1 marks a slot that is already bought. It gets a purchased cell with no item
                // and no campaign mark.
                if (userdata.lineup_id == -1)
                {
                    cell.BuildCell_Purchased();
                }
                else
                {
                    Scout.IScoutItem item = Scout.DockyardItem.New(userdata);
                    cell.BuildCell(item);
                    SetCellAppearanceCampaign(cell, item, campaign);
                }
            }
        }
        // The board is sized from the number of cells now held in m_cells.
        this.CalcBoardSize(this.m_cells.Count);
    }

    /// <summary>
    /// Marks a cell only when a campaign exists, the item is a dockyard item, and both its category
    /// type (param2) and group id (param3) match. For example, param2 = 1 and param3 = 7 mark only
    /// items with DockyardCategoryType 1 and GroupId 7.
    /// </summary>
    private void SetCellAppearanceCampaign(ScoutCell cell, Scout.IScoutItem item, SvCampaignData campaign)
    {
        if (campaign == null)
        {
            return;
        }
        if (item.PurchaseCategory != Scout.PurchaceCategory.Dockyard)
        {
            return;
        }
        Scout.DockyardItem dockyard_item = item as Scout.DockyardItem;
        if ((campaign.param2 == dockyard_item.DockyardCategoryType) && (campaign.param3 == dockyard_item.GroupId))
        {
            cell.m_campaign_appearance.SetNumber(string.Empty, 0);
        }
    }

	/// <summary>
	/// Rebuilds the grid after a reset. Dockyard cells, cells without data and unused cells are
	/// destroyed, surviving premium cells are put back first, and new dockyard cells are created
	/// from the reset response.
	/// </summary>
	private void RefreshLineup(SvUserDockyardItemData[] lineup)
	{
		lineup = lineup.Where(i => i.lineup_id != 0).ToArray();

		// Every child is detached so the grid can be refilled in a new order. The kept premium
		// cells are re-attached below.
		this.m_grid.transform.DetachChildren();

		// scout itemでないものを削除する
		ScoutCell[] deleted = this.m_cells.Where(i => i.data == null || i.data.PurchaseCategory == Scout.PurchaceCategory.Dockyard || !i.IsUsing).ToArray();
		foreach (ScoutCell d in deleted)
		{
			UnityEngine.Object.Destroy(d.gameObject);
			this.m_cells.Remove(d);
		}

		// The cells that survived deletion are copied out, and m_cells is rebuilt from the premium
		// ones plus the new dockyard cells.
		ScoutCell[] pre_cells = this.m_cells.ToArray();
		this.m_cells.Clear();

		SvCampaignData campaign;
		CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.DOCKYARD_GROUP_RATE, 0, 0, 0);

        foreach (ScoutCell cell in pre_cells)
        {
            if (cell.data.PurchaseCategory != Scout.PurchaceCategory.PremiumItem)
            {
                continue;
            }
            this.m_cells.Add(cell);
            this.AddToGrid(cell.gameObject);
        }

		// New dockyard cells are added after the premium cells, so premium items stay first.
		for (int i = 0; i < lineup.Length; i++)
		{
			ScoutCell cell = this.CreateCell();

			Scout.IScoutItem item = Scout.DockyardItem.New(lineup[i]);
			cell.BuildCell(item);
			SetCellAppearanceCampaign(cell, item, campaign);
			this.AddToGrid(cell.gameObject);
		}

		// The board size comes from the grid's children, which are now the re-added premium cells
		// plus the new dockyard cells.
		this.CalcBoardSize(this.m_grid.GetChildList().size);
	}

	private void SetResetButton()
	{
		this.m_reset_button.onClick = this.OnClicked_Reset;
	}

	/// <summary>
	/// Stores the server's reset cost for the dialog and the reset call. It then shows the cost on
	/// the reset button through a label with a {0} slot and the gem value passed to SetNumber.
	/// </summary>
	private void SetResetGemNum(int gem)
	{
		this.m_need_reset_gem = gem;
        string label = Localization.Get("SCOUT_RESET") + "\n<icon=font_gem_icon_24>{0}";
        reset_campagin.SetNumber(label, gem);
	}

	private void SetExChangeButton()
	{
		this.m_exchange_button.onClick = this.OnClicked_ExChange;
		this.m_exchange_label.SetTagText(Localization.Get("DOCKYARD_TOP_EXCHANGE_BUTTON"));
	}

	private void SetDockPoint()
	{
		this.m_point_label.SetTagText(SimFunc.GetResourcesStr(UserDataManager.Param.dockyard_point));
		this.m_point_unit_label.SetTagText(Localization.Get("DOCKYARD_TOP_POINT"));
	}

	/// <summary>
	/// The dialog shows the cost through the same GetCost call with the reset rate that
	/// Connection_ResetLineup uses to consume CP. The shown amount and the charged amount therefore
	/// come from one calculation.
	/// </summary>
	private void OnClicked_Reset(UnityEngine.GameObject go)
	{
		string title = Localization.Get("DOCKYARD_RESET_TITLE");
		string message = Localization.Get("DOCKYARD_RESET_CONTEXT");

        UIDialogData dialog = new UIDialogData(title, message, DialogBase.Type.Confirm, 
			"<icon=font_gem_icon_32>" + CampaignUtil.GetCost(this.m_need_reset_gem, CampaignTypeDef.DOCKYARD_RESET_RATE, 0, 0, 0));

        DialogMessage.Open(dialog, null,
			(WindowResponse.Reply rep) =>
			{
				if (WindowResponse.Reply.YES == rep)
				{
					this.Connection_ResetLineup();
				}
			});
	}

	/// <summary>
	/// Once the ship list window on its drawing tab finishes, the end callback reloads the point
	/// label and every cell's price.
	/// </summary>
	private void OnClicked_ExChange(UnityEngine.GameObject go)
	{
		System.Action end = () =>
		{
			this.SetDockPoint();
			this.ResetCellPrice();
		};
		

		this.m_ship_list_window = ShipListWindow.CreateAndOpen(ShipListWindow.TabType.Drawing, end);
	}

	/// <summary>
	/// Only ship and design-drawing cells open the item window. Other categories, and purchase
	/// categories other than premium and dockyard, return before the window is touched. The button
	/// shows the price adjusted by the purchase-rate campaign.
	/// </summary>
	protected override void OnClicked_Cell(ScoutCell cell)
	{
		if ((cell.Category == ScoutCategoryDef.Ship) || (cell.Category == ScoutCategoryDef.DesignDrawing))
		{
			if (cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				Scout.PremiumShopItem premium = cell.data as Scout.PremiumShopItem;
				if (premium.ItemType == ItemDef.SHIP)
				{
					this.m_item_window.SetShip(premium.ItemId, premium.Level, true);
				}
				else
				{
					this.m_item_window.SetItem(premium.ItemType, premium.ItemId, premium.Num, true);
				}
				DataContainerWindowBase.SetButtonText_Dockyard(this.m_item_window, ScoutCell.Conv2Enum(premium.PointType), CampaignUtil.GetCost(premium.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE, 0, 0, 0));
			}
			else if (cell.data.PurchaseCategory == Scout.PurchaceCategory.Dockyard)
			{
				Scout.DockyardItem dockyard = cell.data as Scout.DockyardItem;
				if (dockyard.ItemType == ItemDef.SHIP)
				{
					this.m_item_window.SetShip((int)dockyard.ItemId, dockyard.Level, true);
				}
				else
				{
					this.m_item_window.SetItem(dockyard.ItemType, (int)dockyard.ItemId, dockyard.Num, true);
				}
				DataContainerWindowBase.SetButtonText_Dockyard(this.m_item_window, dockyard.Resource, CampaignUtil.GetCost(dockyard.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE, 0, 0, 0));
			}
			else
			{
				return;
			}
		}
		else
		{
			return;
		}

		// The window carries the cell as Data, so OnWindowResponse and Connection_Purchase can
		// recover the item from it.
		this.m_item_window.eventWindowResponse = this.OnWindowResponse;
		this.m_item_window.Data = cell;
		this.m_item_window.Open();
	}

	/// <summary>
	/// Derives the cost and currency from the cell the same way OnClicked_Cell priced it. The
	/// resource starts as DockyardPoint and the cost as 0, so a cell that matches no branch is
	/// checked against the adjusted cost of 0.
	/// </summary>
	private void OnWindowResponse(WindowResponse.Reply reply, DataContainerWindowBase window)
	{
		ScoutCell cell = window.Data as ScoutCell;
		Scout.IScoutItem item = cell.data;
		ConsumeType resource = ConsumeType.DockyardPoint;
		int resource_cost = 0;
		
		if ((cell.Category == ScoutCategoryDef.Ship) || (cell.Category == ScoutCategoryDef.DesignDrawing))
		{
			if (item.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				Scout.PremiumShopItem p_item = (Scout.PremiumShopItem)item;
				resource_cost = p_item.Price;
				resource = ScoutCell.Conv2Enum(p_item.PointType);
			}
			else if (item.PurchaseCategory == Scout.PurchaceCategory.Dockyard)
			{
				Scout.DockyardItem d_item = (Scout.DockyardItem)item;
				resource_cost = d_item.Price;
				resource = d_item.Resource;
			}
		}
		resource_cost = CampaignUtil.GetCost(resource_cost, CampaignTypeDef.DOCKYARD_PURCHASE_RATE, 0, 0, 0);

		// Only dockyard points are checked locally. With 80 points and an adjusted cost of 100,
		// the shortage message is shown and no request is made. Other currencies go straight to
		// Connection_Purchase.
		switch (resource)
		{
			case ConsumeType.DockyardPoint:
			{
				if (UserDataManager.Param.dockyard_point < resource_cost)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("DOCKYARD_TOP_LESS_DOCKYARD_POINT"));
					return;
				}
			}
			break;
		}

		this.Connection_Purchase(window);
	}

	/// <summary>
	/// The purchase connection gets the window, which holds the cell. Its success callback
	/// refreshes the point label and the cell prices.
	/// </summary>
	private void Connection_Purchase(DataContainerWindowBase window)
	{
		ScoutCell cell = window.Data as ScoutCell;
		Scout.IScoutItem item = cell.data;

		Scout.PurchaseConnection_Dockyard connector = new Scout.PurchaseConnection_Dockyard(window, (bool success) =>
		{
			if (success)
			{
				this.SetDockPoint();
				this.ResetCellPrice();
			}
		});
	}

	/// <summary>
	/// Cells with no item data are skipped.
	/// </summary>
	private void ResetCellPrice()
	{
		foreach (var i in this.m_cells)
		{
			if (i.data != null)
			{
				i.ResetPrice();
			}
		}
	}

	/// <summary>
	/// campaign_id stays 0 unless the reset-rate campaign is valid. CP is consumed at the
	/// campaign-adjusted cost together with the reset request. On success the dockyard cells are
	/// rebuilt from the response and the new reset cost is shown.
	/// </summary>
	private void Connection_ResetLineup()
	{
        int campaign_id = 0;
        if (CampaignUtil.IsCampaignValid(CampaignTypeDef.DOCKYARD_RESET_RATE))
        {
            campaign_id = 36;
        }
        ResourceConsumeManager.Consume(ConsumeType.CP, CampaignUtil.GetCost(m_need_reset_gem, CampaignTypeDef.DOCKYARD_RESET_RATE, 0, 0, 0), null, true,
                                       GameResetUserDockyardLineupRequest.Create(campaign_id),
                                       (bool success, ServerWebResponse response) => {
            if (success)
            {
                GameResetUserDockyardLineupResponse casted = response as GameResetUserDockyardLineupResponse;
                this.RefreshLineup(casted.dockyard_items);
                this.SetResetGemNum(casted.reset_cp);
            }
        }, null, null);
	}
}
