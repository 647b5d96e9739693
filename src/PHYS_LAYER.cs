
// キャラの当たり判定レイヤー番号
// 地上のキャラは 8、空中(ジャンプ中)は U_AIR、死亡時は 11 (CharaBase / CharaMoveController)
public enum PHYS_LAYER
{
	U_AIR = 10,
}
