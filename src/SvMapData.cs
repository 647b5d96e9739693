/*
 * Per area and series: enable and hard-mode flags, a base area, and float ratios for ship and hero
 * hp and attack, hero cannon skill and interval, exp, reward and power.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvMapData
{
	public int area_id;
	public int series_id;
	public int is_enable;
	public int is_hard_mode;
	public int base_area;
	public float ship_hp_ratio;
	public float ship_atk_ratio;
	public float hero_hp_ratio;
	public float hero_atk_ratio;
	public float hero_cannon_skill_ratio;
	public float hero_cannon_interval_ratio;
	public float exp_ratio;
	public float reward_ratio;
	public float power_ratio;
}
