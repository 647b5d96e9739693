/*
 * Consumes crew limit break food. A shortage opens an OK-only dialog, and closing it ends the
 * sequence unconsumed. EndInstruction adds no sound before handing over to the base class.
 */
using System;

public class CrewLimitBreakFoodConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public CrewLimitBreakFoodConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.CREW_LIMIT_BREAK_FOOD; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        // A new dialog is built on each shortage rather than cached. It uses the NoCancel type and
        // passes the OK label for both button slots.
        UIDialogData dialogData = new UIDialogData(Localization.Get("CREW_SET_EVOLVE_LIMIT_BREAK_LESS_ITEM_TITLE"),
                                        Localization.Get("CREW_SET_EVOLVE_LIMIT_BREAK_LESS_ITEM_CONTEXT"),
                                        DialogBase.Type.NoCancel,Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        // Whatever the reply, the sequence ends with nothing consumed.
        DialogMessage.Open(dialogData, null,(rep)=>{ EndInstruction(false, 0);});
    }

    /// <summary>
    /// 開始の指令を実行したタイミングで更新すべき項目に更新し、シーケンス終了を報告する.
    /// </summary>
    protected override void EndInstruction(bool consume, int consume_value)
    {
        base.EndInstruction(consume, consume_value);
    }
}
