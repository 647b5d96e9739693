using System;

// ギルドチェーンのラウンドごとの情報
[Serializable]
public class SvGvGChainRoundData
{
	// 戦闘経由のラウンド
    public int round;
    // パーティデータ
    public SvShipAllData[] party;
}
