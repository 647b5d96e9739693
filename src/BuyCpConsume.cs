/*
 * Runs the consume sequence for the paid-gem balance, cp_buy. When
 * ResourceConsumeOption.s_ask_use_cp is set, a confirmation dialog showing the amount comes first,
 * and only a Yes passes value and callback on to base.Consume. When the flag is clear,
 * base.Consume is called directly. On a shortage, BeginShortageInstruction opens a confirm dialog
 * whose Yes opens the shop, and every way out of that dialog or the shop ends with
 * EndInstruction(false, 0). The gem sound plays only when an ending reports consume as true.
 */
using System;
using UnityEngine;

/// <summary>
/// CP消費.
/// </summary>
public class BuyCpConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public BuyCpConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.BUY_CP; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        //資源ショートによるダイアログ表示
        if (m_dialog == null)
        {
            // The dialog data is built once per instance and kept in m_dialog, so a second
            // shortage on the same object reopens the same data.
            m_dialog = new UIDialogData(Localization.Get("DIALOG_LESS_BUY_GEM_TITLE"),
                                                    Localization.Get("DIALOG_LESS_BUY_GEM_CONTEXT"),
                                                    DialogBase.Type.Confirm, Localization.Get("DIALOG_LESS_GEM_BUTTON"), string.Empty);
        }
        DialogMessage.Open(m_dialog, null, OnDialogClosed);
    }

    /// <summary>
    /// 消費する.
    /// </summary>
    public override void Consume(int value, Action<bool> callback)
    {
        if (ResourceConsumeOption.s_ask_use_cp)
        {
            // The amount is prefixed with an icon tag to fill the confirmation text's format slot.
            // For example, value 50 gives "<icon=font_gem_icon_24>50". It is set before the dialog
            // opens so the text can use it.
            DialogBase.SetContextFormatStrings(new string[] { "<icon=font_gem_icon_24>" + value });
            DialogPossessResource.Open(DIALOG_KIND.DIALOG_CONFIRM_USE_GEM, null, delegate(WindowResponse.Reply rep)
            {
                if (rep == WindowResponse.Reply.Yes)
                {
                    base.Consume(value, callback);
                }
                else
                {
                    // A No skips base.Consume, so the caller's callback is put into
                    // m_sequence_finished here before ending. A null callback leaves that field as
                    // it was.
                    if (callback != null)
                    {
                        m_sequence_finished = callback;
                    }
                    EndInstruction(false, 0);
                }
            },
            3000, 0, UserDataManager.Cp.cp_buy);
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
            // Whatever the shop replies, OnGemShopClosed ends the sequence unconsumed, so a
            // purchase made there does not resume this consumption.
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
        if (consume) ResourceConsumeManager.PlayConsumeSe(ConsumeType.BUY_CP);
        base.EndInstruction(consume, consume_value);
    }
}
