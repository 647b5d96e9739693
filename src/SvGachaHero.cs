/*
 * Hero stats for a gacha lineup: id, rarity, level, attack, hp, cannon values.
 */
using System;

[Serializable]
public class SvGachaHero
{
	public int hero_id;
	public int rarity;
	public int level;
	public int atk;
	public int hp;
	public int cannon_skill;
	public int cannon_interval;
}
