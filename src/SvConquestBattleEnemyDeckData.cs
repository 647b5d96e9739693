/*
 * Enemy deck for a conquest battle: a random seed and its ship list.
 */
using System;
using UnityEngine;

[Serializable]
public class SvConquestBattleEnemyDeckData
{
	// シード値
	public int rand_seed;

	// 船一覧
	public SvShipAllData[] ships;
}
