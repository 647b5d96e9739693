/*
 * Dialog that lists purchase offers as cells. Set builds one cell per offer that is not yet
 * confirmed. A cell click runs an IapPurchaseFacade while the close button is disabled, and each
 * successful purchase removes its cell. The window closes once the grid has no children left. On
 * close, every unconfirmed offer is removed locally and reported to the server as confirmed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopOfferWindow : WindowContentBase
{
    public UIGrid m_grid_left_alin;
    public UIGrid m_grid_centering;

    public UIEventListener m_tokushouhou_btn;
    public TokushouhouWebView m_tokushou_webview;

    public UIScrollView m_scroll_view;

    private SvUserCpShopOfferItem[] data = null;
    private InsertionPlaceDef place;
    private System.Action eventClosed = null;

    UIGrid m_grid;

    void Awake()
    {
        m_tokushouhou_btn.onClick = (go) =>
        {
            SeManager.PlayOpenWindow();
            m_tokushou_webview.gameObject.SetActive(true);
        };
    }

    void Set(InsertionPlaceDef place, SvUserCpShopOfferItem[] data, System.Action eventClosed)
    {
        m_scroll_view.ResetPosition();

        // Two offers or fewer use the centring grid. The count includes offers that are already
        // confirmed.
        if (data.Length <= 2)
        {
            m_grid = m_grid_centering;
        }
        else
        {
            m_grid = m_grid_left_alin;
        }

        this.data = data;
        this.place = place;
        // Wall close is turned off, so the window closes only through its close button or when the
        // grid is empty.
        this.SetEnableWallClose(false);

        Object prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Shop/offer_img.prefab");
        foreach (var offer in data)
        {
            if (offer.confirmed == 1)
            {
                // Offers with confirmed set to 1 get no cell.
                continue;
            }

            GameObject go = (GameObject)Instantiate(prefab);
            ShopOfferItemCell cell = go.GetComponent<ShopOfferItemCell>();
            cell.Set(offer, OnClickPurchase);
            m_grid.AddChild(go.transform);
            // The scale is reset after AddChild, so each cell shows at unit scale under the grid.
            go.transform.localScale = Vector3.one;

        }

        m_grid.Reposition();

        this.eventClosed = eventClosed;

        var pos = m_scroll_view.transform.position;
        pos.x = 0f;
    }

    void OnClickPurchase(ShopOfferItemCell cell)
    {
        SeManager.PlaySelect();
        StartCoroutine(StartPurchase(cell));
    }

    IEnumerator StartPurchase(ShopOfferItemCell cell)
    {
        // The close button stays disabled until the purchase reports back.
        SetEnableCloseButton(false);

        bool waiting = true;
        // The offer's uniq_id is passed as the offer item uid for the purchase.
        new IapPurchaseFacade(cell.Data.product_id, (success) =>
        {
            // Cleared on success and on failure alike, so the wait ends either way.
            waiting = false;
            if (success)
            {
                cell.gameObject.SetActive(false);
                UserDataManager.RemoveCpShopOfferData(cell.Data.uniq_id);

                m_grid.Reposition();

                if (m_grid.GetChildList().size == 0)
                {
                    Close();
                }
            }
        }, cell.Data.uniq_id);


        // Yields once per frame until the facade callback has run.
        while (waiting)
        {
            yield return null;
        }

        SetEnableCloseButton(true);
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        if (eventClosed != null)
        {
            eventClosed();
        }


        // Every unconfirmed offer from the original data is collected here, whether or not it was
        // bought.
        List<long> id_list = new List<long>();
        foreach (var offer in data)
        {
            if (offer.confirmed == 1)
            {
                continue;
            }

            long id = offer.uniq_id;
            id_list.Add(id);
            UserDataManager.RemoveCpShopOfferData(id);
        }


        var con = new ConnectBase();
        // Sent with no callback, so the window does not wait for the reply before it is destroyed.
        con.Request(GameNotifyCpShopOfferConfirmedRequest.Create(id_list.ToArray()), null, false, false, null, null);

        DestroyWindow();
    }

    public static void Create(InsertionPlaceDef place, SvUserCpShopOfferItem[] data, System.Action eventClosed = null)
    {
        string prefab_name = "Assets/Resources/Prefabs/Interfaces/Shop/offer_window.prefab";
        var win = WindowBase.Create<ShopOfferWindow>(prefab_name, PANEL_TYPE.UI_DIALOG);
        // Set runs before Open, so the cells exist when the window appears.
        win.Set(place, data, eventClosed);

        win.Open();
    }
}
