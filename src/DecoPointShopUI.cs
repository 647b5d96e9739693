/*
 * Runs the decoration point shop. The point display stays hidden until the background, the base
 * windows and the server lineup are ready. The grid then holds premium items first and decoration
 * point items after them. Clicking a cell opens an info window; a decoration point item is checked
 * against the stored balance before the purchase is sent, and a successful purchase reads the
 * label again from user data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scout;

public class DecoPointShopUI : PubShopUIBase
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

	/// <summary>
	/// Runs before Start, so the point display stays hidden and the refresh label blank while the
	/// background and lineup load.
	/// </summary>
	void Awake()
    {
        this.rootPoint.SetActive(false);
        this.refreshTime.text = string.Empty;
	}

	/// <summary>
	/// Order matters here. The base Start creates the info windows that the click handler uses, and
	/// the connector must exist before the lineup request that uses it.
	/// </summary>
	protected override IEnumerator Start()
    {
        yield return StartCoroutine( LoadBg() );

        yield return StartCoroutine( base.Start() );

        this.rootPoint.SetActive(true);
        this.refreshTime.gameObject.SetActive(true);
        SetDecoPointLabel();

        m_connector = new ConnectBase();
        Connection_GetLineup();
	}

    void AlignCell( SvUserPubShopItem[] shop_items, SvUserPremiumItemData[] pre_lineup)
    {
        // Must be created before CreateCell, which appends every new cell to this list; the
        // capacity is the total length of both arrays.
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
            // A lineup_id of -1 marks a slot already bought: it still takes a grid place but shows
            // the purchased state with no item data.
            if (item.lineup_id == -1) { com.BuildCell_Purchased(); continue; }
            com.BuildCell(DecorationPointItem.New(item));
        }
        this.CalcBoardSize(m_cells.Count);
    }

    protected override void OnClicked_Cell(ScoutCell cell)
    {
        if (cell.data.PurchaseCategory == PurchaceCategory.DecorationPoint)
        {
            var item = (DecorationPointItem)cell.data;
            m_item_window.SetItem(item.ItemType, item.ItemId, item.Num, true);
            DataContainerWindowBase.SetButtonText_DecoPoint(m_item_window, item.Price);
            m_current_opening_window = m_item_window;
        }
        else if (cell.data.PurchaseCategory == PurchaceCategory.PremiumItem)
        {
            var prem_item = (PremiumShopItem)cell.data;
            var res_category = ScoutCell.Conv2Enum(prem_item.PointType);
            var res_num = prem_item.Price;
            // Only hero, item and design drawing entries open a window; crew and any other
            // category leave without wiring or opening one.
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

        if (prod.PurchaseCategory == PurchaceCategory.DecorationPoint)
        {
            var dec_point_item = (DecorationPointItem)prod;
            // Only decoration point items are checked against the stored balance here. A shortfall
            // shows a message and sends no request, while premium items go straight to the
            // purchase.
            if (UserDataManager.Param.deco_point < dec_point_item.Price)
            {
                string str = Localization.Get("SCOUT_LESS_DECO_POINT");
                SingletonBase<UIInstantMessage>.Instance.Add(str);
                return;
            }
        }
        Connection_Purchase(window);
    }

    void SetDecoPointLabel()
    {
        point_icon.spriteName = "decoration_point_icon";
        labelPoint.text = SimFunc.GetResourcesStr(UserDataManager.Param.deco_point);
    }

    void Connection_GetLineup()
    {
        // On failure nothing is built, so the grid stays empty and the refresh label blank; on
        // success the cells and the refresh time both come from the same response.
        m_connector.Request(GameGetUserDecorationPointShopLineupRequest.Create(), (bool success, ServerWebResponse response) =>
        {
            if (success)
            {
                var res = (GameGetUserDecorationPointShopLineupResponse)response;
                this.AlignCell(res.shop_items, res.premium_items);
                this.SetRefreshTime(refreshTime, res.refresh_unix_time);
            }
        }, false);
    }

    void Connection_Purchase(DataContainerWindowBase window)
    {
        var cell = (ScoutCell)window.Data;
        var prod = cell.data;

        // The connection object is not kept; its callback only refreshes the balance label when
        // the purchase succeeds.
        new PurchaseConnection_DecoShop(window, (bool success) =>
        {
            if (success)
            {
                this.SetDecoPointLabel();
            }
        });
    }
}
