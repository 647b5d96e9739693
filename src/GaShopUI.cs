/*
 * Runs the peridot point shop with the same flow as the decoration point shop. The point display
 * stays hidden until the background, the base windows and the server lineup are in place. Premium
 * items fill the grid before the shop's own items, and a click opens an info window. Shop items
 * are checked against the peridot balance before the purchase is sent, and a successful purchase
 * relabels the balance from user data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scout;

public class GaShopUI : PubShopUIBase
{
    private const string BG_NAME = "bg_41.png";

    [SerializeField]
    GameObject rootPoint;

    [SerializeField]
    UILabel labelPoint;

    [SerializeField]
    UILabel refreshTime;

    [SerializeField]
    UISprite point_icon;

    ConnectBase m_connector; //通信管理

    void Awake()
    {
        this.rootPoint.SetActive(false);
        this.refreshTime.text = string.Empty;
    }

    /// <summary>
    /// The base Start must run first because it creates the hero and item windows used on click.
    /// The connector is created just before the lineup request that uses it.
    /// </summary>
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(LoadBg());

        yield return StartCoroutine(base.Start());

        this.rootPoint.SetActive(true);
        this.refreshTime.gameObject.SetActive(true);
        SetGaPointLabel();

        m_connector = new ConnectBase();
        Connection_GetLineup();
    }

    void AlignCell(SvUserPubShopItem[] shop_items, SvUserPremiumItemData[] pre_lineup)
    {
        // CreateCell appends to this list, so it has to exist before the first cell is made.
        m_cells = new List<ScoutCell>((shop_items.Length + pre_lineup.Length));

        foreach (var item in pre_lineup)
        {
            var com = CreateCell();
            this.AddToGrid(com.gameObject);
            var so_item = PremiumShopItem.New(item);
            com.BuildCell(so_item);
        }

        foreach (SvUserPubShopItem item in shop_items)
        {
            var com = CreateCell();
            this.AddToGrid(com.gameObject);
            // Slots with lineup_id -1 are already bought: they keep their grid place and show as
            // purchased, so the board width still counts them.
            if (item.lineup_id == -1) { com.BuildCell_Purchased(); continue; }
            com.BuildCell(GaShopItem.New(item));
        }
        this.CalcBoardSize(m_cells.Count);
    }

    protected override void OnClicked_Cell(ScoutCell cell)
    {
        // A GaShop cell always uses the item window, with its button labeled with the peridot
        // price.
        if (cell.data.PurchaseCategory == PurchaceCategory.GaShop)
        {
            var item = (GaShopItem)cell.data;
            m_item_window.SetItem(item.ItemType, item.ItemId, item.Num, true);
            DataContainerWindowBase.SetButtonText_GaShop(m_item_window, item.Price);
            m_current_opening_window = m_item_window;
        }
        else if (cell.data.PurchaseCategory == PurchaceCategory.PremiumItem)
        {
            var prem_item = (PremiumShopItem)cell.data;
            var res_category = ScoutCell.Conv2Enum(prem_item.PointType);
            var res_num = prem_item.Price;
            // Crew and unknown categories return early, so no window is opened or given the
            // response handler.
            switch (cell.Category)
            {
                case ScoutCategoryDef.Hero:
                    var sv = BaseDataManager.GetBaseData().heroList[prem_item.ItemId];
                    m_current_opening_window = m_hero_window;
                    this.SetHeroInfoWindow(sv);
                    break;
                // Crew has no window here, so it opens nothing.
                case ScoutCategoryDef.Crew:
                    return;
                case ScoutCategoryDef.Item:
                case ScoutCategoryDef.DesignDrawing:
                    m_item_window.SetItem(prem_item.ItemType, prem_item.ItemId, prem_item.Num, true);
                    m_current_opening_window = m_item_window;
                    break;
                default:
                    return;
            }
            DataContainerWindowBase.SetButtonText_Scout(m_current_opening_window, cell.Category, res_category, res_num);
        }
        m_current_opening_window.eventWindowResponse = this.OnWindowResponse;
        m_current_opening_window.Data = cell;
        m_current_opening_window.Open();
    }

    void OnWindowResponse(WindowResponse.Reply reply, DataContainerWindowBase window)
    {
        ScoutCell cell = (ScoutCell)window.Data;
        IScoutItem prod = cell.data;

        if (prod.PurchaseCategory == PurchaceCategory.GaShop)
        {
            var ga_shop_item = (GaShopItem)prod;
            // Example: with 40 peridot points and a price of 50, the warning is shown and no
            // request is made; with 50 points the purchase goes ahead.
            if (UserDataManager.Param.peridot_point < ga_shop_item.Price)
            {
                string str = Localization.Get("SCOUT_LESS_POINT");
                SingletonBase<UIInstantMessage>.Instance.Add(str);
                return;
            }
        }
        Connection_Purchase(window);
    }

    void SetGaPointLabel()
    {
        // Relabels from the stored peridot balance, so after a purchase it shows whatever user
        // data holds at that moment.
        point_icon.spriteName = "decoration_point_icon_arena";
        labelPoint.text = SimFunc.GetResourcesStr(UserDataManager.Param.peridot_point);
    }

    void Connection_GetLineup()
    {
        // Only a successful response builds the cells and sets the refresh time.
        m_connector.Request(GameGetUserGaShopLineupRequest.Create(), (bool success, ServerWebResponse response) =>
        {
            if (success)
            {
                var res = (GameGetUserGaShopLineupResponse)response;
                this.AlignCell(res.shop_items, res.premium_items);
                this.SetRefreshTime(refreshTime, res.refresh_unix_time);
            }
        }, false);
    }

    void Connection_Purchase(DataContainerWindowBase window)
    {
        var cell = (ScoutCell)window.Data;
        var prod = cell.data;

		new PurchaseConnection_GaShop(window, (bool success) =>
		{
			if (success)
			{
				this.SetGaPointLabel();
			}
		});
    }
}
