/*
 * Pairs the sent battle parameters with the enemy deck for one conquest battle.
 */
using System;
using UnityEngine;

[Serializable]
public class SvConquestBattleData
{	
	// 送信パラメータ
	public SvConquestBattleParam param;

	// 敵艦隊
	public SvConquestBattleEnemyDeckData enemy_deck_data;
}
