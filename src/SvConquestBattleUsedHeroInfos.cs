/*
 * Maps hero ids to use counts; Unity's built-in serializer skips Dictionary fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SvConquestBattleUsedHeroInfos
{
	// ヒーローIDごとの使用数
	public Dictionary<int, SvConquestBattleUsedHeroInfo> used_hero_info;
}
