/*
 * Consumes peridot points. A shortage adds a brief on-screen message with the localized point text
 * and ends the sequence at once unconsumed. EndInstruction passes straight through to the base
 * class without a sound.
 */
using System;

/// <summary>
/// ペリドットポイント消費.
/// </summary>
public class PeridotPointConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public PeridotPointConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.PeridotPoint; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
        string msg = Localization.Get("SCOUT_LESS_POINT");
        SingletonBase<UIInstantMessage>.Instance.Add(msg);
		EndInstruction(false, 0);
    }

    /// <summary>
    /// 開始の指令を実行したタイミングで更新すべき項目に更新し、シーケンス終了を報告する.
    /// </summary>
    protected override void EndInstruction(bool consume, int consume_value)
    {
		base.EndInstruction(consume, consume_value);
    }
}
