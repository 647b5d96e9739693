/*
 * Full-screen shop window that lists products, confirms a choice and drives the in-app purchase
 * flow. Awake builds the item list from the purchase control's product info, sorted by priority.
 * Start waits for every item image to load and then creates one grid cell per listed item. A cell
 * click opens a confirmation dialog; accepting stores the item in m_attempt_to_buy and hands its
 * product id to InAppPurchaseControl together with this window's handlers. Success, failure or a
 * declined age check clear m_attempt_to_buy and set m_answer, which OnClosed passes to the
 * callback given to Open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shop;

public class ShopWindow : FullWindowBase
{
    [SerializeField] private TokushouhouWebView m_tokushou_webview;
    [SerializeField] private UIEventListener m_tokushou_button;
    [SerializeField] private GameObject		 m_cell_btn_prefab;
    [SerializeField] private UIGrid			 m_grid;
    [SerializeField] private GameObject storeUnableObject;

    public enum Reply
    {
        Canceled,
        Purchased,
    }

    /// <summary>
    /// Callbacks supplied through SetEvent; either may be null, and each is checked before it is
    /// called.
    /// </summary>
    System.Action<Reply>			m_closed;
    System.Action					m_opened;
    /// <summary>
    /// Result passed to m_closed. It starts as Canceled, the first enum value, and only
    /// PurchaseSuccess sets Purchased.
    /// </summary>
    Reply							m_answer;
    List<Shop.ShopItem>				m_items;
    /// <summary>
    /// Item whose purchase is in progress; while it is set, further cell clicks are ignored. It is
    /// cleared on success, on failure or when the age check is declined.
    /// </summary>
    Shop.ShopItem					m_attempt_to_buy;
    /// <summary>
    /// Offer id passed to SelectProduct. It is set only for items that carry an offer; otherwise it
    /// keeps its current value, which is 0 until an offer item has been processed.
    /// </summary>
    long							m_offer_item_uid;
    /// <summary>
    /// Asset paths collected in Start and reused in OnClosed, so exactly the same images are
    /// unloaded.
    /// </summary>
    List<string>					m_img_names;

    protected override void Awake()
    {
        base.Awake();

        m_img_names = new List<string>();

        // The lineup is built in Awake so that Start can derive image paths from m_items.
        this.BuildLineupData();

        ((TokushouhouWebView)m_tokushou_webview).gameObject.SetActive(false);

        m_tokushou_button.onClick = OnClick_Tokushou;

        storeUnableObject.SetActive(false);
    }

    IEnumerator Start()
    {
        foreach (Shop.ShopItem item in m_items)
        {
            // Each item adds one path built from its img_name, so an image named banner becomes
            // Assets/Download/Textures/Shop/banner.png.
            m_img_names.Add("Assets/Download/Textures/Shop/" + item.img_name + ".png");
        }

        // Cells are created only after all listed images have finished loading.
        yield return StartCoroutine(AssetBundleManager.WaitForLoad(m_img_names.ToArray()));

        this.CreateLineupCell();
        if (storeUnableObject != null)
        {
            var store_enable = GameFunction.IsEnabled(GameFunction.EnableType.STORE);
            // The overlay is shown whenever the store function is disabled.
            storeUnableObject.SetActive(!store_enable);
        }
        m_grid.transform.parent.localPosition = Vector3.zero;
    }

    protected override void OnClickClose(GameObject go)
    {
        base.OnClickClose(go);
        m_answer = Reply.Canceled;
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        // The images requested in Start are unloaded before the caller is notified.
        AssetBundleManager.UnloadFile(m_img_names.ToArray());
        AssetBundleManager.UnloadExec();

        if (null != m_closed)
        {
            m_closed(m_answer);
        }

        InAppPurchaseControlJack jack = (InAppPurchaseControlJack)InAppPurchaseControl.Instance;
        // The success handler is detached here, so the shared purchase control no longer calls
        // into this window after it closes.
        jack.purchaseSuccessDelegate = null;

        this.DestroyFullWindow();
    }

    protected override void OnOpened()
    {
        base.OnOpened();
        if (null != m_opened)
        {
            m_opened();
        }
    }

    void CreateLineupCell()
    {
        foreach (Shop.ShopItem item in m_items)
        {
            // When the store is disabled, only NOAH_OFFER items are listed.
            if (!GameFunction.IsEnabled(GameFunction.EnableType.STORE) &&
                item.type != CpShopItemDef.NOAH_OFFER)
            {
                continue;
            }
            //display_shopフラグがfalseなら非表示
            if (!item.display_shop)
            {
                continue;
            }
            GameObject gobj = Instantiate(m_cell_btn_prefab) as GameObject;
            ShopItemCell sic = gobj.GetComponent<ShopItemCell>();
            if (sic != null)
            {
                sic.SetItem(item);
                sic.eventCellClicked = OnItemClicked;
                // Each cell reports its click through eventCellClicked to OnItemClicked, with its
                // collider sized to the grid's cell width.
                sic.SetColliderWidth(m_grid.cellWidth);
            }
            m_grid.AddChild(gobj.transform);
            gobj.transform.localScale = Vector3.one;
        }
    }

    void OnItemClicked(Shop.ShopItem item)
    {
        // This guard blocks a second purchase while one is pending. Items cancelled at the
        // confirmation dialog never set m_attempt_to_buy, so they do not block later clicks.
        if (null != m_attempt_to_buy)
        {
            return;
        }
        // NOAH_OFFER items open the offer wall with the stored account_id when the handler is
        // enabled, and they never reach the purchase flow.
        if (item.type == CpShopItemDef.NOAH_OFFER)
        {
            // ノアのオファーウォール
            if (NoahHandler.Instance.enabled)
            {
                NoahUnity.Noah.Instance.Offer(PlayerPrefs.GetString("account_id"), NoahUnity.Noah.Orientation.PORTRAIT);
            }
            return;
        }

        OpenConfirmDialog(item);
    }

    void OpenConfirmDialog(Shop.ShopItem item)
    {
        // Each tag fills one placeholder in the text of UIDialogData 41, and any tag left empty
        // simply removes its placeholder.
        string tag_omake = string.Empty;
        string tag_pay = string.Empty;
        string tag_free = string.Empty;
        string tag_itemset = string.Empty;
        string tag_item = string.Empty;

        // 有償Gemがあるならメッセージを付与する
        if (0 < item.num_pay)
        {
            tag_pay = @"<icon=font_gem_icon_24>" + string.Format(Localization.Get("SHOP_CONFIRM_PAY"), SimFunc.GetResourcesStr(item.num_pay));
        }

        // 無償Gemがあるならメッセージを付与する
        if (0 < item.num_free)
        {
            tag_free = @"<icon=font_gem_icon_24>" + string.Format(Localization.Get("SHOP_CONFIRM_FREE"), SimFunc.GetResourcesStr(item.num_free));
        }

        // アイテムがあるならメッセージを付与する
        if (item.type == CpShopItemDef.ITEM_PACK)
        {
            // Prize lines are joined with newlines and the trailing newline is cut, so two prizes
            // give two lines. A null prize array leaves the item-set text empty.
            tag_itemset = Localization.Get("SHOP_CONFIRM_ITEMSET");
            string item_num = string.Empty;
            if (item.prizes != null)
            {
                foreach (SvCpPrizepackData iprize in item.prizes)
                {
                    string unit = string.Format(Localization.Get("SHOP_GEM_UNIT"), iprize.prize_num);
                    item_num = item_num + IconTagDef.Get_24(iprize.prize_type, iprize.prize_id) + unit + "\n";
                }
                item_num = item_num.TrimEnd('\n');
                tag_itemset = string.Format(tag_itemset, item_num);
            }
            else
            {
                tag_itemset = item_num;
            }
        }
        else if (item.type == CpShopItemDef.CP)
        {   // おまけアイテムがあるならメッセージを付与する
            // CP items get the bonus text only when they have at least one prize.
            if (item.prizes != null && item.prizes.Length > 0)
            {
                string omake_message = string.Empty;
                omake_message = Localization.Get("SHOP_CONFIRM_OMAKE");
                foreach (SvCpPrizepackData iprize in item.prizes)
                {
                    string item_num = string.Format(Localization.Get("SHOP_GEM_UNIT"), iprize.prize_num);
                    tag_omake = tag_omake + IconTagDef.Get_24(iprize.prize_type, iprize.prize_id) + item_num + "\n";
                }
                tag_omake = tag_omake.TrimEnd('\n');
                tag_omake = string.Format(omake_message, tag_omake);
            }
        }
        else if (item.type == CpShopItemDef.OMAKE ||
                 item.type == CpShopItemDef.SHOP_OFFER)
        {
            string item_name = string.Empty;
            tag_item = Localization.Get("SHOP_CONFIRM_ITEM");
            // Here each prize line also puts the item name between its icon and its count; a null
            // prize array leaves the item text empty.
            if (item.prizes != null)
            {
                foreach (SvCpPrizepackData iprize in item.prizes)
                {
                    string item_num = string.Format(Localization.Get("SHOP_GEM_UNIT"), iprize.prize_num);
                    item_name += IconTagDef.Get_24(iprize.prize_type, iprize.prize_id) +
                                 ItemUtil.GetItemName(iprize.prize_type, iprize.prize_id)
                                 + item_num + "\n";
                }
                item_name = item_name.TrimEnd('\n');
                tag_item = string.Format(tag_item, item_name);
            }
            else
            {
                tag_item = item_name;
            }
        }
        else if (item.type == CpShopItemDef.MONTHLY)
        {
            // MONTHLY items drop the pay and free tags and instead format five values as {0} to
            // {4}: day count, daily gems, total gems, paid count and free count. The string[] is
            // accepted as the argument array itself.
            tag_itemset = Localization.Get("SHOP_CONFIRM_MONTHLY");

            tag_pay = string.Empty;
            tag_free = string.Empty;

            int add_daily_cp = item.add_daily_cp;
            int day_count = item.day_count;
            int add_total_cp = item.add_total_cp;

            tag_itemset = string.Format(tag_itemset, 
                new string[] {
                        day_count.ToString(), 
                        "<icon=font_gem_icon_24>" + add_daily_cp.ToString(),
                        "<icon=font_gem_icon_24>" + add_total_cp.ToString(),
                        "<icon=font_gem_icon_24>" + item.num_pay.ToString(),
                        "<icon=font_gem_icon_24>" + item.num_free.ToString()});
        }
        string tag_once = string.Empty;
        // SHOP_OFFER items never get the once-only text, even when is_first_only is 1.
        if (item.type != CpShopItemDef.SHOP_OFFER &&
            item.limited_item != null && item.limited_item.is_first_only == 1)
        {
            tag_once = Localization.Get("SHOP_CONFIRM_ONCE");
        }

        // A positive restock period replaces any once-only text with the restock wait time.
        if (item.restock_hour > 0)
        {
            string restock = TimeUtil.Time2String((long)TimeUtil.HourToSeconds(item.restock_hour), TimeUtil.TIME_TYPE.DHMM_JP);
            tag_once = string.Format(Localization.Get("SHOP_RESTOCK_TIME_NEEDED"), restock);
        }

        UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>(41);
        string title = Localization.Get(dialog_data.title);
        string message = Localization.Get(dialog_data.context);
        // Every placeholder is replaced even when its tag is empty, and trailing newlines are
        // trimmed afterwards so that empty tags at the end leave no blank lines.
        message = message.Replace("{pay}", tag_pay).Replace("{free}", tag_free).Replace("{itemset}", tag_itemset).Replace("{item}", tag_item).Replace("{once}", tag_once).Replace("{omake}", tag_omake);
        message = message.TrimEnd('\n');

        DialogMessage.Open(
            dialog_data.dialog_type,
            message,
            title,
            Localization.Get(dialog_data.btn_txt_accept),
            Localization.Get(dialog_data.btn_txt_deny),
            null,
            delegate(WindowResponse.Reply rep)
            {
                // Only Yes continues; any other reply ends here and changes no state.
                if (rep == WindowResponse.Reply.Yes)
                {
                    OnConfirmed(item);
                }
            },
            NGUIText.Alignment.Left,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG);
    }

    void OnConfirmed(Shop.ShopItem item)
    {
        // ITEM_PACK items need a second confirmation before the purchase starts. CP, OMAKE,
        // SHOP_OFFER and MONTHLY items start at once, and any other type does nothing.
        if (item.type == CpShopItemDef.ITEM_PACK)
        {
            DialogMessage.Open(
                DIALOG_KIND.SHOP_PURCHASE_CONFIRM_STARTER_PACK,
                null,
                delegate(WindowResponse.Reply rep)
                {
                   if (rep == WindowResponse.Reply.Yes)
                   {
                       m_attempt_to_buy = item;
                       this.ProcessBuy(m_attempt_to_buy);
                   }
                }
            );
        }
        else if ((CpShopItemDef.CP == item.type) ||
                 (CpShopItemDef.OMAKE == item.type) ||
                 (CpShopItemDef.SHOP_OFFER == item.type) ||
                 (CpShopItemDef.MONTHLY == item.type))
        {
               m_attempt_to_buy = item;
               this.ProcessBuy(m_attempt_to_buy);
        }
    }

    void ProcessBuy(Shop.ShopItem item)
    {
        if (item.offer != null)
        {
            m_offer_item_uid = item.offer.uniq_id;
        }

        // Handlers are assigned on every call rather than added, replacing whatever the shared
        // purchase control held before, and the confirm handler is cleared.
        InAppPurchaseControl.Instance.PurchaseRedistAgeDelegate  = RedistAge;
        var jack   = (InAppPurchaseControlJack)InAppPurchaseControl.Instance;
        jack.purchaseSuccessDelegate = PurchaseSuccess;
        InAppPurchaseControl.Instance.PurchaseFailureDelegate = PurchaseFailed;
        InAppPurchaseControl.Instance.ConfirmPurchaseDelegate = null;
        InAppPurchaseControl.Instance.SelectProduct(item.product_id, m_offer_item_uid);
    }

    /// <summary>
    /// The purchase control calls this for its age step. Accepting sends the year and month and
    /// then restarts ProcessBuy for the pending item, whatever the callback reports. Declining
    /// clears the pending item, marks the answer Canceled and calls deny.
    /// </summary>
    private void RedistAge(InAppPurchaseControl.RedistAgeAcceptDelegate accept, InAppPurchaseControl.RedistAgeDenyDelegate deny)
    {
        RedistAgeWindow.Open((rep, year, month) =>
        {
            if (rep == WindowResponse.Reply.Yes)
            {
                accept(year, month, (success, res) =>
                {
                    this.ProcessBuy(m_attempt_to_buy);
                });
            }
            else
            {
                m_attempt_to_buy = null;
                m_answer = Reply.Canceled;
                deny();
            }
        });
    }

    /// <summary>
    /// When transaction info is present, the restock time for its product is updated. An offer item
    /// is then removed from user data, and the window closes with Purchased as its answer.
    /// </summary>
    void PurchaseSuccess(InAppPurchase.TransactionInfo? tinfo, int cp, int destination, int remaining_days, long buy_again_start_ts)
    {
        // 再入荷時間更新
        if (tinfo.HasValue)
        {
            InAppPurchaseControl.Instance.UpdateRestockTime(tinfo.Value.productID);
        }
        SvUserCpShopOfferItem offer_item = m_attempt_to_buy.offer;
        if (offer_item != null)
        {
            UserDataManager.RemoveCpShopOfferData(offer_item.uniq_id);
        }
        m_attempt_to_buy = null;
        m_answer = Reply.Purchased;
        Close();
    }

    /// <summary>
    /// The pending item is cleared so another one can be bought, and the window stays open behind
    /// the dialog.
    /// </summary>
    void PurchaseFailed(InAppPurchase.TransactionInfo? tinfo, int error_code, System.Exception exception)
    {
        m_attempt_to_buy = null;
        m_answer = Reply.Canceled;
        DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_UNCOMPLETE, null, null);
    }

    /// <summary>
    /// イベントのセット
    /// </summary>
    /// <param name="opend"></param>
    /// <param name="closed"></param>
    public void SetEvent(System.Action opend, System.Action<Reply> closed)
    {
        m_opened = opend;
        m_closed = closed;
    }

#region 特商法ボタン
    private void OnClick_Tokushou(GameObject go)
    {
        SeManager.PlayOpenWindow();
        ((TokushouhouWebView)m_tokushou_webview).gameObject.SetActive(true);
    }
    #endregion

#region 商品データ関係
    List<Shop.ShopItem> GetIapLineupData()
    {
        // While the purchase control is not prepared the lineup is empty, so the shop shows no
        // cells.
        if (!InAppPurchaseControl.Instance.IsPrepared())
        {
            return new List<Shop.ShopItem>();
        }
        var shop_data = new List<InAppPurchaseControl.ProductInfo>();
        InAppPurchaseControl.Instance.GetProductInfo(ref shop_data);
        //CPショップオファーは別口でsvdataを引っ張るのでここでは除外リストに突っ込む
        List<InAppPurchaseControl.ProductInfo> cp_shop_offer_data = new List<InAppPurchaseControl.ProductInfo>();

        List<Shop.ShopItem> lineup = new List<Shop.ShopItem>(shop_data.Count);
        for (int i = 0; i < shop_data.Count; i++)
        {
            InAppPurchaseControl.ProductInfo product_info = shop_data[i];
            //CPショップオファーは除外
            if (product_info.shopItemType == 4)
            {
                // These products are not listed directly. Each one is added once for every
                // confirmed offer with the same product_id, so two such offers give two items.
                cp_shop_offer_data.Add(product_info);
                continue;
            }
            var si = CreateShopItemWork(product_info, null);
            lineup.Add(si);
        }
        //CPショップオファーを処理
        foreach (var offer_item in UserDataManager.CpShopOffer.Values)
        {
            foreach (var offer_data in cp_shop_offer_data)
            {
                if(offer_data.productID != offer_item.product_id){ continue;}
                if(offer_item.confirmed == 0){continue;}
                lineup.Add(CreateShopItemWork(offer_data, offer_item));
            }
        }
        return lineup;
    }

    Shop.ShopItem CreateShopItemWork(InAppPurchaseControl.ProductInfo info, SvUserCpShopOfferItem offer_item)
    {
        var si = new Shop.ShopItem();
        // An empty price, or a price made of a single null character, is replaced by a fixed
        // placeholder price.
        if (string.IsNullOrEmpty(info.price) || 
            info.price == "\0")
        {
            si.price = "￥0\n(ストア非接続)";
        }
        else
        {
            si.price = info.price;
        }
        si.num_free = info.cpFree;
        si.num_pay = info.cpBuy;
        si.name = info.name;
        si.product_id = info.productID;
        si.type = (CpShopItemDef)info.shopItemType;
        si.limited_item = info.limitedItem;
        
        si.prizes = info.prizes;
        si.priority = info.priority;
        si.display_shop = info.display_shop;
        si.add_daily_cp = info.add_daily_cp;
        si.day_count = info.day_count;
        si.is_purchased = info.is_purchased;
        si.remaining_days = info.remaining_days;
        si.add_total_cp = info.add_total_cp;
        si.buy_again_start_ts = info.buy_again_start_ts;
        si.restock_hour = info.restock_hour;
        si.restock_time = info.restock_time;
        // img_name stays null when the product has no image name.
        if (!string.IsNullOrEmpty(info.img_name))
        {
            si.img_name = info.img_name;
        }
        if(offer_item != null)
        {
            si.offer = offer_item;
            long current_time = TimeManager.CurrentTime;
            // Until the offer expires, the item is forced visible, uses the offer's image and gets
            // limit data with is_first_only 1. For expire_time 1000 and current time 400, 600 is
            // left, and GetTimeLeftMessage turns that into the message. Expired offers keep the
            // product's own flag, image and limit data.
            if (info.productID == si.product_id && current_time <= offer_item.expire_time)
            {
                si.display_shop = true;
                si.img_name = offer_item.shop_img_name;
                
                //ショップ画像に有効期間情報が入っているのでここで入れておく
                SvCpShopItemLimited limit = new SvCpShopItemLimited();
                limit.is_first_only = 1;
                //表示用の残り時間（毎回ここで見るものとする）
                long time_left = offer_item.expire_time - current_time;
                limit.message = CommonUtil.GetTimeLeftMessage(time_left);
                si.limited_item = limit;
            }
        }
        return si;
    }

    /// <summary>
    /// Builds six fixed CP entries with prices and gem counts but no product id or prizes, without
    /// asking the purchase control.
    /// </summary>
    List<Shop.ShopItem> GetDebugLineup()
    {
        Shop.ShopItem[] si = {	new Shop.ShopItem()	{ price="￥1,000",	num_pay=5000, num_free=50, type=CpShopItemDef.CP,}
                            ,	new Shop.ShopItem()	{ price="$1.00",	num_pay=5000, num_free=50, type=CpShopItemDef.CP,}
                            ,	new Shop.ShopItem()	{ price="₩10,000",	num_pay=5000, num_free=50, type=CpShopItemDef.CP,}
                            ,	new Shop.ShopItem()	{ price="€1.00",	num_pay=5000, num_free=50, type=CpShopItemDef.CP,}
                            ,	new Shop.ShopItem()	{ price="￡1.00",	num_pay=5000, num_free=50, type=CpShopItemDef.CP,}
								,  new Shop.ShopItem() { price = Localization.Get("SHOP_NOAH_ITEM"), num_pay = 100000, num_free = 50, type = CpShopItemDef.CP, }
        };
        return new List<Shop.ShopItem>(si);
    }

    void BuildLineupData()
    {
        m_items = new List<Shop.ShopItem>();
        m_items.AddRange(this.GetIapLineupData());
        // The sort is by ascending priority, so priority 1 comes before 5. List.Sort is not
        // stable, so items with equal priority may come out in any order.
        m_items.Sort(
            (Shop.ShopItem a, Shop.ShopItem b) =>
            {
                if (a == null || b == null)
                {
                    return 0;
                }

                return a.priority - b.priority;
            }
        );
    }
    #endregion

#region 作成関連処理
    /// <summary>
    /// 生成
    /// </summary>
    static public ShopWindow Open(
                        System.Action opened,
                        System.Action<Reply> closed)
    {
        string resource_path = "Assets/Resources/Prefabs/Interfaces/Shop/shop_window.prefab";

        // The window is created from its prefab path, the callbacks are stored before Open, and
        // the full window and delegates are set up after it; the same instance is returned.
        ShopWindow win = (ShopWindow)FullWindowBase.CreateContentAndFullWindow(resource_path, PANEL_TYPE.UI_DIALOG);
        win.SetEvent(opened, closed);
        win.Open();
        win.SetActiveFullWindow(true);
        win.SetDelegate();
        
        return win;
    }
    #endregion
}
