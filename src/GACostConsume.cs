/*
 * Handles a GA cost shortage by offering a refill. BeginShortageInstruction looks up the refill
 * product's gem price and product id, then opens the recovery dialog. The reply chooses between
 * paying gems through a nested CpConsume, using one potion through a use-item request, or giving
 * up. Every branch ends with EndInstruction(false, 0), so this sequence itself never reports a
 * consumption.
 */
using System;
using UnityEngine;

public class GACostConsume : ResourceConsumeBase
{
    /// <summary>
    /// Holds the refill's gem price and product id. BeginShortageInstruction stores them, and
    /// OnDialogClosed reads them when gems are chosen.
    /// </summary>
    private int m_fill_cp;
    private int m_stamina_gem_full_id;

    /// <summary>
    /// 生成子.
    /// </summary>
    public GACostConsume()
        : base()
    {
    }


    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.GACost; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        SvShopProduct[] list = BaseDataManager.GetBaseData().shopProductList;
        SvShopProduct rb = Array.Find(list, (a) => { return a.item.category == 31 && a.item.id == 0; });
        // If no product matches, both fields keep their earlier values, which are 0 on a new
        // instance.
        if(rb != null)
        {
            m_fill_cp = rb.req_gem;
            m_stamina_gem_full_id = rb.product_id;
        }

        StaminaRecoveryDialog.Open(m_fill_cp, null, false, false, true, OnDialogClosed);
    }

    private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
    {
        if (rep == StaminaRecoveryDialog.Reply.UseCp)
        {
            // The purchase request carries the campaign id, and the cost given to Consume is the
            // discounted price from CampaignUtil.GetCost. The nested consumer's callback then ends
            // this sequence.
            m_cp_consumer = new CpConsume();
            m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.GACOST_DISCOUNT_RATE)));
            m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.GACOST_DISCOUNT_RATE), OnGemShopClosed);
        }
        else if (rep == StaminaRecoveryDialog.Reply.UsePotion)
        {
            var stamina_potion = UserDataManager.GetItemData(30, 0);
            // With no potion held, nothing is sent and the sequence ends at once.
            if (stamina_potion != null && 0 < stamina_potion.num)
            {
                m_connecting = new ConnectBase();
                m_connecting.Request(GameUseItemRequest.Create(30, 0, 1), (bool success, ServerWebResponse res) =>
                {
                    // GA cost is refilled to its max locally only when the request
                    // succeeded.
                    if (success)
                    {
                        stamina_potion.num--;
                        //  通信してないのでパラメータ書き換えちゃいます
                        UserDataManager.Param.ga_cost = UserDataManager.Param.ga_cost_max;
                    }
                    EndInstruction(false, 0);
                });
            }
            else
            {
                EndInstruction(false, 0);
            }
        }
        else
        {
            EndInstruction(false, 0);
        }
    }
    /// <summary>
    /// The purchased flag is not read, so the outer sequence ends unconsumed whether or not the
    /// gems were spent.
    /// </summary>
    private void OnGemShopClosed(bool purchased)
    {
        EndInstruction(false, 0);
    }
}
