/*
 * One enemy base in an attack log: id, defenders and destroyed flag.
 */
using System;

[Serializable]
public class SvConquestBattleAttackLogEnemyBaseInfo
{
	// 拠点番号
	public int base_id;

	// 防衛兵士一覧
	public SvUserHeroData[] defense_soldiers;

	// 撃破したかどうか
    public int is_destroyed;
}
