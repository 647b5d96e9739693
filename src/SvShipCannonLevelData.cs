/*
 * Cannon stats per level: attack, initial ammo, reload seconds, four search range bounds, random
 * range and an attack frame.
 */
using System;


[Serializable]
public class SvShipCannonLevelData
{
	public int level_id;
	public int atk;
	public int ammo_init;
	public float reload_sec;
	public float search_range_out;
	public float search_range_in;
	public float search_range_height;
	public float search_range_low;
	public float random_range;
	public int attack_frame;
}
