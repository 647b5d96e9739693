using System;
using LitJson;

// ギルドチェーンクエストリザルト発送データ
[Serializable]
public class SvGuildChainQuestResultData
{
    // 獲得したギルドポイント
    public int guild_chain_point;
}
