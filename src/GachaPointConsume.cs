/*
 * Consumes gacha points. A shortage opens the gacha point shortage dialog, and any reply ends the
 * sequence unconsumed. EndInstruction hands over to the base class with no sound.
 */
using System;

/// <summary>
/// ガチャポイント消費.
/// </summary>
public class GachaPointConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public GachaPointConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.GachaPoint; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
		DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE, null, 
                           (rep) => { EndInstruction(false, 0); });
    }

    /// <summary>
    /// 開始の指令を実行したタイミングで更新すべき項目に更新し、シーケンス終了を報告する.
    /// </summary>
    protected override void EndInstruction(bool consume, int consume_value)
    {
        base.EndInstruction(consume, consume_value);
    }
}
