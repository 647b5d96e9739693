using System;

// ギルドチェーンのラウンドごとの情報
[Serializable]
public class SvGuildChainRoundData
{
    // ラウンド
    public int round;
    // ボスデータ
    public int is_boss;
    // パーティデータ
    public SvShipAllData[] party;
}
