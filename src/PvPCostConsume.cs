/*
 * Handles a PvP cost shortage by offering a refill. BeginShortageInstruction reads the refill
 * product's gem price and id from the shop list and opens the recovery dialog. The reply leads to
 * a gem purchase through a nested CpConsume, to using one potion through a use-item request, or to
 * giving up. Every branch finishes with EndInstruction(false, 0), so no consumption is reported by
 * this sequence.
 */
using System;
using UnityEngine;

/// <summary>
/// PvPコスト消費.
/// </summary>
public class PvPCostConsume : ResourceConsumeBase
{
    /// <summary>
    /// Holds the refill's gem price and product id, set on each shortage and read when the dialog
    /// reply is gems.
    /// </summary>
    private int m_fill_cp;
    private int m_stamina_gem_full_id;

    /// <summary>
    /// 生成子.
    /// </summary>
    public PvPCostConsume()
        : base()
    {
    }


    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.PvPCost; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        SvShopProduct[] list = BaseDataManager.GetBaseData().shopProductList;
        SvShopProduct rb = Array.Find(list, (a) => { return a.item.category == 25 && a.item.id == 0; });
        // Array.Find returns null when nothing matches, so the product list must contain a match
        // or this line throws.
        m_fill_cp = rb.req_gem;
        m_stamina_gem_full_id = rb.product_id;

        StaminaRecoveryDialog.Open(m_fill_cp, null, false, true, false, OnDialogClosed);
    }

    private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
    {
        if (rep == StaminaRecoveryDialog.Reply.UseCp)
        {
            // The purchase request is tagged with the PvP campaign id, and the nested consumer is
            // asked for the discounted price from CampaignUtil.GetCost. Its callback then ends
            // this sequence.
            m_cp_consumer = new CpConsume();
            m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.PVPCOST_DISCOUNT_RATE)));
            m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.PVPCOST_DISCOUNT_RATE), OnGemShopClosed);
        }
        else if (rep == StaminaRecoveryDialog.Reply.UsePotion)
        {
            var stamina_potion = UserDataManager.GetItemData(9, 0);
            // With no potion held, nothing is sent and the sequence ends unconsumed.
            if (stamina_potion != null && 0 < stamina_potion.num)
            {
                m_connecting = new ConnectBase();
                m_connecting.Request(GameUseItemRequest.Create(9, 0, 1), (bool success, ServerWebResponse res) =>
                {
                    // The local potion count and PvP cost are set directly once the
                    // request succeeded.
                    if (success)
                    {
                        stamina_potion.num--;
                        //  通信してないのでパラメータ書き換えちゃいます
                        UserDataManager.Param.pvp_cost = UserDataManager.Param.pvp_cost_max;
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
    /// The purchase outcome is ignored, and the sequence ends unconsumed in every case.
    /// </summary>
    private void OnGemShopClosed(bool purchased)
    {
        EndInstruction(false, 0);
    }
}
