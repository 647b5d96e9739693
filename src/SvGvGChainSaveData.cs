using System;

// ギルドチェーンの保存データ
[Serializable]
public class SvGvGChainSaveData
{
	// 戦闘経由の船
	public SvSaveShip[] party_ships;
    // 戦闘経由のヒーロー
	public SvSaveHero[] party_heroes;
    // 船
    public SvSaveShip[] enemy_ships;
    // ヒーロー
    public SvSaveHero[] enemy_heroes;
}
