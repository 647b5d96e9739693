using System;

/// <summary>
/// DP消費.
/// </summary>
public class DockyardPointConsume : ResourceConsumeBase
{
    /// <summary>
    /// 生成子.
    /// </summary>
    public DockyardPointConsume() : base()
    {
    }

    /// <summary>
    /// 種類.
    /// </summary>
    public override ConsumeType Type { get { return ConsumeType.DockyardPoint; } }

    /// <summary>
    /// 資源が足りなかった時の処理.
    /// </summary>
    protected override void BeginShortageInstruction(int value)
    {
		// Shortage ends silently with no message, reporting false to the caller.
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
