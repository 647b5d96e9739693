/*
 * Handles a stamina shortage by offering recovery. BeginShortageInstruction reads the refill
 * product's gem price and id from the shop list, and the recovery dialog's reply chooses a gem
 * purchase through a nested CpConsume, one stamina potion through a use-item request, or neither.
 * Every branch finishes with EndInstruction(false, 0). Unlike the PvP and GA cost versions, a
 * successful potion use here lowers only the local potion count and sets no stamina value.
 */
using System;
using UnityEngine;

/// <summary>
/// スタミナ消費.
/// </summary>
public class StaminaConsume : ResourceConsumeBase
{
    /// <summary>
    /// Gem price and product id of the refill, filled on each shortage and read when gems are
    /// chosen.
    /// </summary>
    private int m_fill_cp;
    private int m_stamina_gem_full_id;

    /// <summary>
    /// 生成子.
    /// </summary>
    public StaminaConsume()
        : base()
    {
    }


    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.Stamina; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        SvShopProduct[] list = BaseDataManager.GetBaseData().shopProductList;
        SvShopProduct rb = Array.Find(list, (a) => { return (a.item.category == 19 && a.item.id == 0); });
        // Array.Find gives null when no product matches, so the shop list must contain one or this
        // line throws.
        m_fill_cp = rb.req_gem;
        m_stamina_gem_full_id = rb.product_id;

        StaminaRecoveryDialog.Open(m_fill_cp, null, false, false, false, OnDialogClosed);
    }

    private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
    {
        if (rep == StaminaRecoveryDialog.Reply.UseCp)
        {
            // The request is tagged with the stamina campaign id, and Consume is given the
            // discounted cost from CampaignUtil.GetCost. OnGemShopClosed ends this sequence
            // whatever the purchase result.
            m_cp_consumer = new CpConsume();
            m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE)));
            m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.STAMINA_DISCOUNT_RATE), OnGemShopClosed);
        }
        else if (rep == StaminaRecoveryDialog.Reply.UsePotion)
        {
            var stamina_potion = UserDataManager.GetItemData(8, 0);
            // With no potion held, nothing is sent and the sequence ends at once.
            if (stamina_potion != null && 0 < stamina_potion.num)
            {
                m_connecting = new ConnectBase();
                m_connecting.Request(GameUseItemRequest.Create(8, 0, 1), (bool success, ServerWebResponse res) =>
                {
                    // The local count drops only when the request succeeded, and the sequence
                    // ends unconsumed.
                    if (success)
                    {
                        stamina_potion.num--;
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
    private void OnGemShopClosed(bool purchased)
    {
        EndInstruction(false, 0);
    }
}
