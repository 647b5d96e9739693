/*
 * One base's defending heroes, keyed by base_id, for defence logs.
 */
using System;

[Serializable]
public class SvConquestBattleDefenceLogMyDeck
{
	// 拠点番号
	public int base_id;

	// 防衛兵士一覧
	public SvUserHeroData[] defense_soldiers;
}
