/*
 * Use count of one hero id in conquest battles.
 */
using System;
using UnityEngine;

[Serializable]
public class SvConquestBattleUsedHeroInfo
{
	// ヒーローID
	public int id;

	// 使用数
	public int used_num;
}
