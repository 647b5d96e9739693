/*
 * Runs one in-app purchase with no confirmation dialog. The constructor registers its handlers on
 * the shared InAppPurchaseControl singleton and selects the product at once. If an age limit comes
 * up, the player enters a birth date and the same purchase starts again. Success or failure ends
 * in a call to the caller's callback with true or false.
 */
using System;

/// <summary>受け取りを自動で行うIAP購入フロー受付</summary>
public class IapPurchaseFacade
{
    /// <summary>
    /// Caller's result callback; it gets true from the success handler and false from the failure
    /// handler.
    /// </summary>
    private Action<bool> eventResponse;
    private string product_id;
    private long offer_item_uid;

    public IapPurchaseFacade(string product_id, Action<bool> eventResponse, long offer_item_uid = -1)
    {
        this.eventResponse += eventResponse;
        this.product_id = product_id;
        this.offer_item_uid = offer_item_uid;

        // Construction starts the purchase, so the fields must be set first; ProcessBuy reads
        // offer_item_uid.
        this.ProcessBuy(product_id);
    }

    private void ProcessBuy(string product_id)
    {
        // The handlers are stored on the singleton, so the latest facade to reach this point
        // replaces the handlers of any earlier one.
        InAppPurchaseControl.Instance.PurchaseRedistAgeDelegate = this.RedistAge;
        // ダウンロード対象選別をスキップするため処理主体ではないものだが、ここで指定しておく
        InAppPurchaseControlJack control = (InAppPurchaseControlJack)InAppPurchaseControl.Instance;
        // The cast assumes the singleton is an InAppPurchaseControlJack; the success handler can
        // only be set through that type.
        control.purchaseSuccessDelegate = PurchaseSuccess;
        InAppPurchaseControl.Instance.PurchaseFailureDelegate = PurchaseFailed;
        // 購入確認ダイアログ非表示
        InAppPurchaseControl.Instance.ConfirmPurchaseDelegate = null;

        InAppPurchaseControl.Instance.SelectProduct(product_id, this.offer_item_uid);
    }

    ///<summary>年齢購入区画超えダイアログ</summary>
    private void RedistAge(InAppPurchaseControl.RedistAgeAcceptDelegate accept, InAppPurchaseControl.RedistAgeDenyDelegate deny)
    { RedistAgeWindow.Open(
        (WindowResponse.Reply rep, int year, int month) =>
        {
            if (rep == WindowResponse.Reply.Ok)
            {
                // The purchase is retried whatever the server replies to the age entry, which
                // registers every handler again and selects the product again.
                accept(year, month, (bool success, ServerWebResponse res) =>
                {
                    this.ProcessBuy(this.product_id);
                });
            }
            else
            {
                deny();
            }
        });
    }

    private void PurchaseSuccess(InAppPurchase.TransactionInfo? tinfo, int cp, int destination, int remaining_days, long buy_again_start_ts)
    {
        if (this.eventResponse != null)
        {
            this.eventResponse(true);
        }
    }

    private void PurchaseFailed(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception)
    {
        if (this.eventResponse != null)
        {
            this.eventResponse(false);
        }

        // The callback runs before the failure dialog opens, so the caller has its result while
        // the dialog is still showing.
        DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_UNCOMPLETE);
    }
}
