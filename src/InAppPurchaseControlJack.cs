/*
 * Extends the purchase controller with Android startup and a success handler that updates the
 * shop's product data after each completed purchase. OnSingletonAwake calls the Java plugin's
 * Create before the base class creates its queue, then installs OnSuccessDelegate as
 * PurchaseSuccessDelegate. OnSuccessDelegate reports revenue, removes bonuses or sold-out
 * products, and marks purchased items before forwarding to the public purchaseSuccessDelegate
 * field. Outside code must assign that field, because replacing PurchaseSuccessDelegate would
 * bypass this handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseControlJack : InAppPurchaseControl
{
    public SuccessDelegate purchaseSuccessDelegate;

    protected override void OnSingletonAwake()
    {
        AppPreference.SetIAPDef("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");

        AndroidJavaClass cls = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.InAppPurchase");
        AndroidJavaClass players = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = players.GetStatic<AndroidJavaObject>("currentActivity");
        cls.CallStatic("Create");
        // Runs after the Java Create call, so the queue and transaction list exist before any
        // purchase message.
        base.OnSingletonAwake();

        this.PurchaseSuccessDelegate = OnSuccessDelegate;
    }

    private void OnSuccessDelegate(InAppPurchase.TransactionInfo? tinfo, int cp, int destination, int remaining_days, long buy_again_start_ts)
    {
        List<ProductInfo> pinfo = new List<ProductInfo>();
        if (SingletonBase<InAppPurchaseControl>.Instance != null)
        {
            SingletonBase<InAppPurchaseControl>.Instance.GetProductInfo(ref pinfo);
        }

        ProductInfo pif = null;
        foreach (ProductInfo inf in pinfo)
        {
            if (inf.productID == tinfo.Value.productID)
            {
                pif = inf;
                break;
            }
        }

        // The shop data below is changed only when the purchased product is still in the current
        // product list.
        if (0 < pinfo.Count && pif != null) //商品情報がある
        {
            // adjust
            if (string.IsNullOrEmpty(pif.price) == false && pif.price != "\0")
            {
                // 円記号が取れないので、数字とピリオドの文字列のみ
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.]");
                // Keeps only digits and periods: "¥1,200" becomes "1200" and "$4.99" becomes
                // "4.99". The amount is then always reported as JPY.
                string priceNumber = regex.Replace(pif.price, string.Empty);

                AdjustHelper.TrackRevenue(double.Parse(priceNumber),tinfo.Value.transactionID,"JPY");

                // croPro側で有料購入時の対応
                CroProHelper.SendPurchase(double.Parse(priceNumber),"JPY");
            }


            InAppPurchase.ProductInfo info = new InAppPurchase.ProductInfo();
            SingletonBase<InAppPurchaseControl>.Instance.GetProductInfo(ref info, pif.productID);


            // The bonus is stripped after purchase unless prizeAddType is 1.
            if (pif.prizes != null && 0 < pif.prizes.Length && pif.prizeAddType != 1)
            {
                SingletonBase<InAppPurchaseControl>.Instance.RemoveProductOmake(pif.productID);
            }

            // For first-only limited items, every product sharing the group_id is removed and the
            // shop badge is cleared.
            if (pif.limitedItem != null && pif.limitedItem.is_first_only == 1)
            {
                SingletonBase<InAppPurchaseControl>.Instance.RemoveProduct(pif.group_id);
                UserDataManager.InvalidateBadge((int)GameDef.BADGE_CP_SHOP);
            }

            // 再入荷時間が設定されていない場合はリストから削除
            //	既に削除しているのに、再度削除することにならないように
            if (pif.shopItemType == 3
                && pif.prizeAddType != 1
                && pif.restock_hour == 0)
            {
                // Only products of shopItemType 3 with no bonus add type of 1 and no restock hours
                // are removed.
                SingletonBase<InAppPurchaseControl>.Instance.RemoveProduct(pif.productID);
            }

            //  購入済アイテムの更新
            if (pif.shopItemType == 5 && remaining_days > 0)
            {
                // Updated in place, so GetProductInfo reports the item as purchased with the new
                // remaining days and start timestamp.
                SvProductID productInfo =
                    SingletonBase<InAppPurchaseControl>.Instance.GetSvProductID(pif.productID);
                productInfo.is_purchased = 1;
                productInfo.remaining_days = remaining_days;
                productInfo.buy_again_start_ts = buy_again_start_ts;
            }
        }


        // Always forwarded, even when the product was not found in the list.
        if (purchaseSuccessDelegate != null)
        {
            purchaseSuccessDelegate(tinfo, cp, destination, remaining_days, buy_again_start_ts);
        }
    }
}
