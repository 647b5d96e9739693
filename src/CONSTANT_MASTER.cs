
// マスタの定数 (SvRegulationBattle.battle_type の値)
public enum CONSTANT_MASTER
{
	MY_RULE = 1,	// 特別無人(レギュレーションPvP)
}
