/*
 * Runs the consume sequence for the gem total, cp_total, in the same way as the paid-gem consumer,
 * except that the confirmation is given cp_total and callback defaults to null. With
 * ResourceConsumeOption.s_ask_use_cp set, a Yes hands value and callback to base.Consume and a No
 * ends unconsumed; with the flag clear, base.Consume runs directly. A Yes in the shortage dialog
 * opens the shop, and every path through it ends with EndInstruction(false, 0).
 */
using System;
using UnityEngine;

/// <summary>
/// CP消費.
/// </summary>
public class CpConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public CpConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.CP; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        //資源ショートによるダイアログ表示
        if (m_dialog == null)
        {
            // Built only on the first shortage and reused from m_dialog after that, for as long as
            // this instance lives.
            m_dialog = new UIDialogData(Localization.Get("DIALOG_LESS_GEM_TITLE"),
                                                    Localization.Get("DIALOG_LESS_GEM_CONTEXT"),
                                                    DialogBase.Type.Confirm, Localization.Get("DIALOG_LESS_GEM_BUTTON"), string.Empty);
        }
        DialogMessage.Open(m_dialog, null, OnDialogClosed);
    }

    /// <summary>
    /// 消費する.
    /// </summary>
    public override void Consume(int value, Action<bool> callback = null)
    {
        if (ResourceConsumeOption.s_ask_use_cp)
        {
            // The format slot receives the icon tag followed by the amount, for example
            // "<icon=font_gem_icon_24>120" for value 120, before the confirmation opens.
            DialogBase.SetContextFormatStrings(new string[] { "<icon=font_gem_icon_24>" + value });
            DialogPossessResource.Open(DIALOG_KIND.DIALOG_CONFIRM_USE_GEM, null, delegate(WindowResponse.Reply rep)
            {
                if (rep == WindowResponse.Reply.Yes)
                {
                    base.Consume(value, callback);
                }
                else
                {
                    // Because base.Consume is not reached on a No, the callback is stored in
                    // m_sequence_finished here. A null callback leaves the field unchanged.
                    if (callback != null)
                    {
                        m_sequence_finished = callback;
                    }
                    EndInstruction(false, 0);
                }
            }, 
            3, 0, UserDataManager.Cp.cp_total);
        }
        else
        {
            base.Consume(value, callback);
        }
    }

    private void OnDialogClosed(WindowResponse.Reply rep)
    {
        if (rep == WindowResponse.Reply.Yes)
        {
            // The shop's reply is ignored. Closing it always ends this sequence with nothing
            // consumed.
            ShopWindow.Open(null, OnGemShopClosed);
        }
        else
        {
            EndInstruction(false, 0);
        }
    }
    private void OnGemShopClosed(ShopWindow.Reply rep)
    {
        EndInstruction(false, 0);
    }

    /// <summary>
    /// 開始の指令を実行したタイミングで更新すべき項目に更新し、シーケンス終了を報告する.
    /// </summary>
    protected override void EndInstruction(bool consume, int consume_value)
    {
        if (consume) ResourceConsumeManager.PlayConsumeSe(ConsumeType.CP);
        base.EndInstruction(consume, consume_value);
    }
}
