/*
 * Consumes the guild-wide shared point pool. A shortage ends the sequence at once with
 * EndInstruction(false, 0) and shows nothing. An ending that reports consume as true plays the
 * CommonGuildPoint sound before the base ending runs.
 */
using System;

/// <summary>
/// ギルド共通ポイント消費.
/// </summary>
public class CommonGuildPointConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public CommonGuildPointConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.CommonGuildPoint; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
		EndInstruction(false, 0);
    }

    /// <summary>
    /// 開始の指令を実行したタイミングで更新すべき項目に更新し、シーケンス終了を報告する.
    /// </summary>
    protected override void EndInstruction(bool consume, int consume_value)
    {
        if (consume) ResourceConsumeManager.PlayConsumeSe(ConsumeType.CommonGuildPoint);
		base.EndInstruction(consume, consume_value);
    }
}
