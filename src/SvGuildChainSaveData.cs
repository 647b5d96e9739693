using System;

// ギルドチェーンの保存データ
[Serializable]
public class SvGuildChainSaveData
{
    // 船
    public SvSaveShip[] enemy_ships;
    // ヒーロー
    public SvSaveHero[] enemy_heroes;
}
