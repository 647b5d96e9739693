/*
 * Runs a store purchase flow as a per-frame state machine. StartInitialize leads Update to fetch
 * the product list from the server, register every product ID with the native InAppPurchase
 * plugin, and poll in SETUP until store data arrives. In MAIN, Update drains a queue of purchased
 * or restored transaction IDs, posting each receipt to the server before finishing it.
 * SelectProduct asks the server to start a purchase, may pass through parental or age confirmation
 * callbacks, and then hands the item to the native store. OnSingletonAwake must create the queue
 * and list before any native message or MAIN frame arrives.
 */
using System;
using System.Collections.Generic;

public class InAppPurchaseControl : SingletonBase<InAppPurchaseControl>
{
    /// <summary>
    /// cpBuyGoogle_dlgt fills cp, remaining_days and buy_again_start_ts from the completion
    /// response and passes 0 for destination.
    /// </summary>
    public delegate void SuccessDelegate(InAppPurchase.TransactionInfo? tinfo, int cp, int destination, int remaining_days, long buy_again_start_ts);
    /// <summary>
    /// tinfo is null when the failure happens before a transaction exists; error_code is the server
    /// res_code, or 0 when the InAppPurchaseException carries the reason.
    /// </summary>
    public delegate void ErrorDelegate(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception);
    public delegate void ConfirmAcceptDelegate(string uniq_id);
    public delegate void ConfirmDenyDelegate(string uniq_id);
    /// <summary>
    /// The receiver shows the confirmation and then calls the accept or deny delegate with the same
    /// uniq_id.
    /// </summary>
    public delegate void ConfirmDelegate(InAppPurchase.ProductInfo pinfo, string uniq_id, ConfirmAcceptDelegate acceptDlgt, ConfirmDenyDelegate denyDlgt);
    public delegate void RedistAgeAcceptDelegate(int year, int month, System.Action<bool, ServerWebResponse> dlgt);
    public delegate void RedistAgeDenyDelegate();
    /// <summary>
    /// The accept delegate sends the entered year and month to the server and hands the response to
    /// the caller's callback.
    /// </summary>
    public delegate void RedistAgeDelegate(RedistAgeAcceptDelegate acceptDlgt, RedistAgeDenyDelegate denyDlgt);

    /// <summary>
    /// Update does nothing in WAIT, GET_PRODUCT and CHECK_RECEIPT; only network callbacks move the
    /// machine out of the last two.
    /// </summary>
    protected enum State
    {
        WAIT,
        INIT,
        GET_PRODUCT,
        SETUP,
        MAIN,
        CHECK_RECEIPT,
        ERROR,
    }

    public class ProductInfo
    {
        public string productID;
        public string name;
        public string price;
        public int addCp;
        public int cpBuy;
        public int cpFree;
        public string img_name;
        public SvCpShopItemLimited limitedItem;
        public SvCpPrizepackData[] prizes;

        public int prizeAddType;
        public int shopItemType;
        public int priority;
        public int group_id;
        public bool display_shop;
        public int restock_hour;
        public long restock_time;
        public int add_daily_cp;
        public int day_count;
        public bool is_purchased;
        public int remaining_days;
        public int add_total_cp;
        public long buy_again_start_ts;
    }

    protected ConnectBase m_connector = new ConnectBase();
    protected bool m_prepared = false;
    /// <summary>
    /// SelectProduct sets this to true. UpdateWaitPurchaseState recomputes it from the queue after
    /// each outcome.
    /// </summary>
    protected bool m_waitPurchase = false;
    /// <summary>
    /// When true, startCpBuy sends is_restriction 1. Only SelectProduct sets it to false, and every
    /// purchase outcome sets it back to true.
    /// </summary>
    protected bool m_isPresentBoxSequence = false;
    protected State m_state = State.WAIT;
    protected IapCpProductListResponse m_productList;
    protected InAppPurchase.ProductInfo[] m_productInfo;
    protected InAppPurchase.TransactionInfo m_transactionInfo;
    /// <summary>
    /// Stays null until OnSingletonAwake, so no message handler or MAIN frame may run before awake.
    /// </summary>
    protected Queue<string> m_purchasedQueue = null;
    /// <summary>
    /// Holds transactions that were still pending at setup; their receipts are always sent with
    /// is_restriction 1, and finishTransaction removes them.
    /// </summary>
    protected List<string> m_leftTransactionList = null;

    protected SuccessDelegate m_successDlgt = null;
    public SuccessDelegate PurchaseSuccessDelegate
    {
        get { return m_successDlgt; }
        set { m_successDlgt = value; }
    }
    protected ErrorDelegate m_errorDlgt = null;
    public ErrorDelegate PurchaseFailureDelegate
    {
        get { return m_errorDlgt; }
        set { m_errorDlgt = value; }
    }
    protected ConfirmDelegate m_confirmDlgt = null;
    public ConfirmDelegate ConfirmPurchaseDelegate
    {
        get { return m_confirmDlgt; }
        set { m_confirmDlgt = value; }
    }
    protected RedistAgeDelegate m_registAgeDlgt = null;
    public RedistAgeDelegate PurchaseRedistAgeDelegate
    {
        get { return m_registAgeDlgt; }
        set { m_registAgeDlgt = value; }
    }

    void Start()
    {
        InAppPurchase.Create(this.gameObject.name);
        changeState(State.WAIT);
    }

    void Update()
    {
        switch (m_state)
        {
            case State.WAIT:
                break;
            case State.INIT:
                // The state changes before the request starts so that the next frame does not send
                // a second product-list request.
                changeState(State.GET_PRODUCT);
                startGetProduct();
                break;
            case State.GET_PRODUCT:
                break;
            case State.SETUP:
                // Polled every frame after InitInAppPurchase_Core has called RequestProductsData.
                if (InAppPurchase.IsProductsDownloaded())
                {
                    // Parallel to product_list at this moment; later RemoveProduct calls shrink
                    // product_list but leave this array as it is.
                    m_productInfo = new InAppPurchase.ProductInfo[m_productList.product_list.Length];
                    for (int i = 0; i < m_productList.product_list.Length; i++)
                    {
                        InAppPurchase.GetProductInfo(m_productList.product_list[i].product_id, out m_productInfo[i]);
                    }

                    // Queues transactions left open by the native store, so MAIN processes them
                    // before any new purchase can start.
                    InsertIncompleteTransaction();
                    m_prepared = true;
                    changeState(State.MAIN);
                }
                break;
            case State.MAIN:
                // At most one transaction starts per frame, and CHECK_RECEIPT blocks further
                // dequeues until the completion callback sets MAIN or ERROR.
                checkPurchasedQueue();
                break;
            case State.CHECK_RECEIPT:
                break;
            case State.ERROR:
                // ERROR comes from the product-list error dialog or from a failed completion. If
                // setup never finished, Update retries from INIT; otherwise it resumes MAIN.
                if (IsPrepared() == false)
                {
                    changeState(State.INIT);
                }
                else
                {
                    changeState(State.MAIN);
                }
                m_isPresentBoxSequence = true;
                break;
        }
    }

    public void StartInitialize()
    {
        // Clearing m_prepared lets the duplicate-call guard in InitInAppPurchase_Core pass again.
        m_prepared = false;
        m_isPresentBoxSequence = true;
        changeState(State.INIT);
    }

    public void Restart()
    {
        // 呼ばれ時、プロダクトの再取得、もしくは未完了のトランザクションが残っていないかどうかのチェックを行いません
        m_isPresentBoxSequence = true;
        // If transactions are still queued, the wait flag stays set.
        UpdateWaitPurchaseState();
    }

    public bool IsPrepared()
    {
        return m_prepared;
    }

    public bool IsWaitingForPurchase()
    {
        return m_waitPurchase;
    }

    public bool CanMakePayments()
    {
        return InAppPurchase.CanMakePayments();
    }

    public uint GetTransactionNum()
    {
        return InAppPurchase.GetTransactionNum();
    }

    public void RequestProductsDataExternal()
    {
        // Does nothing unless a product list has been loaded and setup has not finished.
        InitInAppPurchase_Core();
    }

    /// <summary>
    /// 指定されたプロダクトからオマケを削除します。
    /// </summary>
    public void RemoveProductOmake(string productID)
    {
        // Changes the shared server record in place, so later GetProductInfo calls report an empty
        // prizes array for this product.
        SvProductID prod = Array.Find(m_productList.product_list, t => t.product_id == productID);
        prod.prizes = new SvCpPrizepackData[0];
    }

    /// <summary>
    /// 指定されたグループIDのプロダクトをリストから削除します。
    /// </summary>
    /// <param name="groupId">グループID</param>
    public void RemoveProduct(int groupId)
    {
        // Only the server list shrinks. GetProductInfo skips IDs that are no longer in it, so
        // removed products drop out of the list it returns.
        var list = new List<SvProductID>(m_productList.product_list);
        list.RemoveAll(i => i.group_id == groupId);
        m_productList.product_list = list.ToArray();
    }

    /// <summary>
    /// 指定されたプロダクトIDのプロダクトをリストから削除します。
    /// </summary>
    /// <param name="productID">プロダクトID</param>
    public void RemoveProduct(string productID)
    {
        var list = new List<SvProductID>(m_productList.product_list);
        list.RemoveAll(i => i.product_id == productID);
        m_productList.product_list = list.ToArray();
    }

    /// <summary>
    /// 指定されたプロダクトの再入荷時間を更新します。
    /// </summary>
    /// <param name="productId">プロダクトID</param>
    public void UpdateRestockTime(string productId)
    {
        SvProductID productInfo = SingletonBase<InAppPurchaseControl>.Instance.GetSvProductID(productId);
        if (productInfo != null && productInfo.restock_hour > 0)
        {
            // The product becomes available again at the current time plus restock_hour, converted
            // by TimeUtil.HourToMillisec. Products with restock_hour 0 are left unchanged.
            productInfo.restock_time = TimeManager.CurrentTime + (long)TimeUtil.HourToMillisec(productInfo.restock_hour);
        }
    }

    // プロダクト情報を返す
    public void GetProductInfo(ref List<ProductInfo> info)
    {
        // Cleared first, so the list stays empty before setup has filled m_productInfo.
        info.Clear();
        if (this.m_productInfo != null)
        {
            foreach (InAppPurchase.ProductInfo pi in this.m_productInfo)
            {
                // Only products the store reports as valid and that are still in the server list
                // are returned. The price string comes from the store; all other fields come from
                // the server record.
                if (pi.valid)
                {
                    SvProductID sp = Array.Find(this.m_productList.product_list, t => t.product_id == pi.productID);
                    if (sp != null)
                    {
                        ProductInfo pro = new ProductInfo();
                        pro.productID = pi.productID;
                        pro.name = sp.item_name;
                        pro.price = pi.price;
                        pro.addCp = sp.add_cp;
                        pro.cpBuy = sp.cp_buy;
                        pro.cpFree = sp.cp_free;
                        pro.img_name = sp.img_name;
                        pro.limitedItem = sp.limited_item;
                        pro.prizes = sp.prizes;

                        pro.prizeAddType = sp.prize_add_type;
                        pro.shopItemType = sp.shopitem_type;
                        pro.priority = sp.priority;
                        pro.group_id = sp.group_id;
                        // The server sends ints: 1 becomes true and any other value becomes false.
                        pro.display_shop = (sp.display_shop == 1) ? true : false;
                        pro.restock_hour = sp.restock_hour;
                        pro.restock_time = sp.restock_time;
                        pro.add_daily_cp = sp.add_daily_cp;
                        pro.day_count = sp.day_count;
                        pro.is_purchased = (sp.is_purchased == 1) ? true : false;
                        pro.remaining_days = sp.remaining_days;
                        pro.add_total_cp = sp.add_total_cp;
                        pro.buy_again_start_ts = sp.buy_again_start_ts;

                        info.Add(pro);
                    }
                }
            }
        }
    }

    // プロダクト情報を返す
    public void GetProductInfo(ref InAppPurchase.ProductInfo info, string productID)
    {
        // If no product matches, the caller sees valid set to false. A match replaces info with
        // the stored entry.
        info.valid = false;
        for (int i = 0; i < this.m_productInfo.Length; i++)
        {
            if (this.m_productInfo[i].productID == productID)
            {
                info = this.m_productInfo[i];
                break;
            }
        }
    }

    public SvProductID GetSvProductID(string productID)
    {
        // Returns null when the ID is not in the current server list.
        SvProductID sp = Array.Find(this.m_productList.product_list, t => t.product_id == productID);
        return sp;
    }

    public bool SelectProduct(string product_id, long offer_item_uid)
    {
        // Only one purchase runs at a time. This returns false while the wait flag is set,
        // including while queued transactions remain.
        if (IsWaitingForPurchase())
        {
            return false;
        }

        m_waitPurchase = true;
        // Marks the purchase as started by the user, so its completion sends is_restriction 0
        // unless the ID is in m_leftTransactionList.
        m_isPresentBoxSequence = false;
        // Kept for the completion request. Restored transactions later reuse whatever value was
        // stored last.
        m_offer_item_uid = offer_item_uid;

        {
            LoginUtil.LoginInfo info = new LoginUtil.LoginInfo(String.Empty, 0);

            m_connector.Request(GoogleStartIapPurchaseGoogleRequest.Create(
                info.language, info.platform_id, info.store_id, product_id, offer_item_uid),
                startPurchaseGoogle_dlgt, false, true, startPurchase_ErrHandler);
        }

        return true;
    }


    private void startPurchaseGoogle_dlgt(bool success, ServerWebResponse res)
    {
        // On success the server returns the store item ID and a uniq_id, which are passed on to
        // the native purchase.
        if (success && res.IsSuccess())
        {
            GoogleStartIapPurchaseGoogleResponse gsender = res as GoogleStartIapPurchaseGoogleResponse;
            // A nonzero need_parental_confirm value routes the purchase through the confirmation
            // delegate.
            startPurchaseCommon(gsender.need_parental_confirm != 0, gsender.item_id, gsender.uniq_id);
        }
        else
        {
            // Only 50208 is handled in this branch: the age-registration callback is raised, and
            // the wait flag is recomputed so that with an empty queue the player can try again.
            if (res.res_code == 50208) // 業界自主規制による購入制限
            {
                if (m_registAgeDlgt != null)
                {
                    m_registAgeDlgt(ConfirmRegistAgeAccepted, ConfirmRedistAgeDenied);
                }
                UpdateWaitPurchaseState();
            }
        }
    }

    private void startPurchaseCommon(bool need_parental_confirm, string item_id, string uniq_id)
    {
        if (need_parental_confirm)
        {
            // Without a confirmation delegate, the purchase is abandoned and the wait flag is
            // recomputed.
            if (m_confirmDlgt != null)
            {
                InAppPurchase.ProductInfo pinfo = new InAppPurchase.ProductInfo();
                // Looked up by store item ID; pinfo.valid stays false if the item is not among the
                // store products.
                GetProductInfo(ref pinfo, item_id);
                m_confirmDlgt(pinfo, uniq_id, ConfirmUnderAgeAccepted, ConfirmUnderAgeDenied);
            }
            else
            {
                m_isPresentBoxSequence = true;
                UpdateWaitPurchaseState();
            }
        }
        else if (!InAppPurchase.SelectProduct(item_id, uniq_id))
        {
            if (m_errorDlgt != null)
            {
                // error_code 0 here; ERRCODE_IAP_SELECTPRODUCT marks that the native store refused
                // to start the purchase.
                m_errorDlgt(null, 0, new InAppPurchaseException(InAppPurchaseException.ERRCODE_IAP_SELECTPRODUCT, String.Empty));
            }
            UpdateWaitPurchaseState();
        }
    }

    private bool startPurchase_ErrHandler(ServerWebResponse res)
    {
        // 業界自主規制による購入制限は、IAP開始APIに成功してから発生するため、IAP開始APIで50208エラーが発生することはない
        if (res.res_code == 50208)
        {
            return true;
        }

        // Every other code is reported with the server res_code and ERRCODE_IAP_STARTPURCHASE, and
        // the handler returns false.
        if (m_errorDlgt != null)
        {
            m_errorDlgt(null, res.res_code, new InAppPurchaseException(InAppPurchaseException.ERRCODE_IAP_STARTPURCHASE, res.exception.Message));
        }
        UpdateWaitPurchaseState();

        return false;
    }

    private void ConfirmUnderAgeAccepted(string uniq_id)
    {
        // When the server confirms, confirmPurchase_dlgt starts the native purchase with the item
        // and uniq_id from the response.
        m_connector.Request(IapConfirmIapUnderAgeRequest.Create(uniq_id), confirmPurchase_dlgt);
    }

    private void ConfirmUnderAgeDenied(string uniq_id)
    {
        m_isPresentBoxSequence = true;
        UpdateWaitPurchaseState();
    }

    private void confirmPurchase_dlgt(bool success, ServerWebResponse res)
    {
        if (success && res.IsSuccess())
        {
            IapConfirmIapUnderAgeResponse concsender = res as IapConfirmIapUnderAgeResponse;
            // Same failure handling as in startPurchaseCommon: error code 0 and
            // ERRCODE_IAP_SELECTPRODUCT.
            if (!InAppPurchase.SelectProduct(concsender.item_id, concsender.uniq_id))
            {
                if (m_errorDlgt != null)
                {
                    m_errorDlgt(null, 0, new InAppPurchaseException(InAppPurchaseException.ERRCODE_IAP_SELECTPRODUCT, String.Empty));
                }
                UpdateWaitPurchaseState();
            }
        }
    }

    private void ConfirmRegistAgeAccepted(int year, int month, System.Action<bool, ServerWebResponse> dlgt)
    {
        // The response goes straight to the caller's callback. The wait flag was already
        // recomputed when the age callback was raised.
        m_connector.Request(IapUserAgeChangeExecRequest.Create(year, month), dlgt);
    }

    private void ConfirmRedistAgeDenied()
    {
        m_isPresentBoxSequence = true;
        UpdateWaitPurchaseState();
    }

    protected void UpdateProductListMessage(string res)
    {
        // The plugin message arrives URL-escaped and is unescaped before it is handed to the
        // plugin.
        string text = UnityEngine.WWW.UnEscapeURL(res);
        InAppPurchase.UpdateProductList(text);
    }

    protected void PurchasedMessage(string transaction_id)
    {
        // Only enqueues the ID; checkPurchasedQueue processes it in MAIN. The queue stays
        // non-empty until then, so the wait flag stays set.
        m_purchasedQueue.Enqueue(transaction_id);
    }

    protected void FailedMessage(string transaction_id)
    {
        // The failed transaction is finished natively and dropped from m_leftTransactionList
        // before the error is reported.
        finishTransaction(transaction_id);

        if (m_errorDlgt != null)
        {
            InAppPurchase.TransactionInfo info = new InAppPurchase.TransactionInfo();
            InAppPurchase.GetTransactionInfo(transaction_id, out info);

            m_errorDlgt(info, 0, new InAppPurchaseException(InAppPurchaseException.ERRCODE_IAP_FAILEDMESSAGE, String.Empty));
        }
        UpdateWaitPurchaseState();
    }

    protected void RestoreMessage(string transaction_id)
    {
        m_purchasedQueue.Enqueue(transaction_id);
    }

    protected void DeferredMessage(string transaction_id)
    {
        // A deferred transaction is neither finished nor queued; it is only reported, and the wait
        // flag is recomputed.
        if (m_errorDlgt != null)
        {
            InAppPurchase.TransactionInfo info = new InAppPurchase.TransactionInfo();
            InAppPurchase.GetTransactionInfo(transaction_id, out info);

            m_errorDlgt(info, 0, new InAppPurchaseException(InAppPurchaseException.ERRCODE_IAP_DEFERREDMESSAGE, String.Empty));
        }
        UpdateWaitPurchaseState();
    }

    protected void changeState(State st)
    {
        UnityEngine.Debug.Log("InAppPurchaseControl:change State " + st.ToString());
        m_state = st;
    }

    protected bool findLeftTransactionID(string id)
    {
        // Linear scan with exact string comparison.
        foreach (var left_id in m_leftTransactionList)
        {
            if (left_id == id)
            {
                return true;
            }
        }
        return false;
    }

    protected void startGetProduct()
    {
        {
            LoginUtil.LoginInfo info = new LoginUtil.LoginInfo(String.Empty, 0);

            // Success goes to productList_dlgt and errors go to productList_ErrHandler.
            m_connector.Request(IapCpProductListRequest.Create(info.platform_id, info.store_id),
                productList_dlgt, false, false, productList_ErrHandler);
        }
    }

    private void productList_dlgt(bool success, ServerWebResponse res)
    {
        if (success && res.IsSuccess())
        {
            m_productList = res as IapCpProductListResponse;
            InitInAppPurchase_Core();
        }
    }

    private void InitInAppPurchase_Core()
    {
        // 重複呼び出しチェック
        if (m_prepared || m_productList == null)
        {
            return;
        }

        InAppPurchase.Create(this.gameObject.name);
        foreach (SvProductID item in m_productList.product_list)
        {
            InAppPurchase.AddProductID(item.product_id);
            // Each product with a first-only limited item sets the shop badge bit in the user
            // data.
            if (item.limited_item != null
             && item.limited_item.is_first_only == 1)
            {
                UserData data = new UserData();
                data.new_badge_flags |= (int)GameDef.BADGE_CP_SHOP;
                UserDataManager.SetUserData(data, false);
            }
        }
        // After this call, SETUP polls IsProductsDownloaded every frame.
        InAppPurchase.RequestProductsData();
        changeState(State.SETUP);
    }

    private bool productList_ErrHandler(ServerWebResponse res)
    {
        // After the dialog is closed, the state moves to ERROR; because m_prepared is still false,
        // Update restarts from INIT.
        NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.WEBACCESS_NORMAL, res.exception,
            () =>
            {
                changeState(State.ERROR);
            },
            Localization.Get("DIALOG_BUTTON_OK"));

        return true;
    }

    protected void startCpBuy()
    {
        // 転送フォーマットを合わせる
        string s_string = System.Text.Encoding.ASCII.GetString(
            System.Text.Encoding.UTF8.GetBytes(m_transactionInfo.receipt));
        // Decoding UTF-8 bytes as ASCII turns each byte above 0x7F into '?', so only ASCII is
        // Base64-encoded. For example, the receipt "ab" becomes bytes 0x61 0x62 and then "YWI=".
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s_string);
        string checkdata = System.Convert.ToBase64String(bytes);

        LoginUtil.LoginInfo info = new LoginUtil.LoginInfo(String.Empty, 0);

        int is_restriction = 0;
        // A receipt counts as restricted when it did not come from a purchase started by
        // SelectProduct, or when it was already pending at setup.
        if (m_isPresentBoxSequence || findLeftTransactionID(m_transactionInfo.transactionID))
        {
            is_restriction = 1;
        }

        string package_id = BundleInfo.GetBundleIdentifier();

        // Success goes to cpBuyGoogle_dlgt and errors go to cpBuy_ErrHandler.
        m_connector.Request(GoogleCompleteIapPurchaseGoogleRequest.Create(
            info.language, info.platform_id, info.store_id, package_id, m_transactionInfo.transactionID, checkdata, is_restriction, m_offer_item_uid), cpBuyGoogle_dlgt, false, false, cpBuy_ErrHandler);
    }

    protected void finishTransaction(string id)
    {
        InAppPurchase.FinishTransaction(id);
        // Removing an ID that is not in the list is a no-op, so this is fine for transactions that
        // were never pending.
        m_leftTransactionList.Remove(id);
    }

    protected void checkPurchasedQueue()
    {
        if (m_purchasedQueue.Count > 0)
        {
            // The ID is dequeued before its lookup. If GetTransactionInfo fails, the ID is
            // dropped, the state stays MAIN, and the next ID is tried on the next frame.
            string id = m_purchasedQueue.Dequeue();
            m_transactionInfo = new InAppPurchase.TransactionInfo();
            if (InAppPurchase.GetTransactionInfo(id, out m_transactionInfo))
            {
                startCpBuy();
                // Set after the request is issued. Only the completion callback moves the state on
                // to MAIN or ERROR.
                changeState(State.CHECK_RECEIPT);
            }
        }
    }

    private void cpBuyGoogle_dlgt(bool success, ServerWebResponse res)
    {
        if (success && res.IsSuccess())
        {
            GoogleCompleteIapPurchaseGoogleResponse cpsender = res as GoogleCompleteIapPurchaseGoogleResponse;
            // The native transaction is finished only after the server accepts the receipt.
            finishTransaction(m_transactionInfo.transactionID);

            if (m_successDlgt != null)
            {
                m_successDlgt(m_transactionInfo, cpsender.cp, 0, cpsender.remaining_days, cpsender.buy_again_start_ts);
            }
            changeState(State.MAIN);
        }
        else
        {
            // The transaction is not finished here. ERROR returns to MAIN on the next frame once
            // setup is done.
            changeState(State.ERROR);
        }
        // Resetting this to true means any further queued receipts, such as restores, are sent
        // with is_restriction 1.
        m_isPresentBoxSequence = true;
        UpdateWaitPurchaseState();
    }

    private bool cpBuy_ErrHandler(ServerWebResponse res)
    {
        // Only code 301 finishes the transaction here; for other codes it stays open in the native
        // store.
        if (res.res_code == 301)
        {
            finishTransaction(m_transactionInfo.transactionID);
        }

        if (m_errorDlgt != null)
        {
            m_errorDlgt(m_transactionInfo, res.res_code, res.exception);
        }

        m_isPresentBoxSequence = true;
        UpdateWaitPurchaseState();

        return false;
    }

    private void InsertIncompleteTransaction()
    {
        // Any pending transaction with a non-empty ID is enqueued. The list check only prevents
        // duplicate entries in m_leftTransactionList, so a second call enqueues the same IDs
        // again.
        uint num = InAppPurchase.GetTransactionNum();
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                string transactionId = InAppPurchase.GetTransactionID(i);
                if (String.IsNullOrEmpty(transactionId) != true)
                {
                    if (findLeftTransactionID(transactionId) == false)
                    {
                        m_leftTransactionList.Add(transactionId);
                    }
                    m_purchasedQueue.Enqueue(transactionId);
                }
            }
        }

        // With anything queued, the wait flag becomes true and blocks SelectProduct until the
        // queue drains.
        UpdateWaitPurchaseState();
    }

    private void UpdateWaitPurchaseState()
    {
        // Depends only on queue length: with 0 queued it is false, with 2 queued it is true.
        m_waitPurchase = 0 < m_purchasedQueue.Count;
    }

    protected override void OnSingletonAwake()
    {
        // Both collections must exist before Update, the native messages or
        // InsertIncompleteTransaction use them.
        m_purchasedQueue = new Queue<string>();
        m_leftTransactionList = new List<string>();
    }

    protected override void OnSingletonDestroy()
    {
        InAppPurchase.Destroy();
    }

    /// <summary>
    /// Set by SelectProduct and sent with every completion request until the next SelectProduct
    /// call.
    /// </summary>
    private long m_offer_item_uid = 0;
} // class InAppPurchaseControl

/// <summary>
/// ErrorCode tells which client-side step failed. The message is empty except for
/// ERRCODE_IAP_STARTPURCHASE, which carries the server exception's message.
/// </summary>
internal class InAppPurchaseException : Exception
{
    public const int ERRCODE_IAP_SELECTPRODUCT = 1;
    public const int ERRCODE_IAP_STARTPURCHASE = 2;
    public const int ERRCODE_IAP_FAILEDMESSAGE = 3;
    public const int ERRCODE_IAP_DEFERREDMESSAGE = 4;

    public int ErrorCode;

    public InAppPurchaseException(int errorCode, string msg)
        : base(msg)
    {
        ErrorCode = errorCode;
    }
} // class InAppPurchaseException
