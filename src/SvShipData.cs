/*
 * Ship master: mass, speed, bounciness, name, level_max and num_max arrays, per-level data, color
 * and fighting value.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvShipData
{
	public int id;
	public int mass;
	public int speed;
	public float bounciness;
	public string ship_name;
	public int[] level_max;
	public int[] num_max;
	public SvShipLevelData[] level;
	public int color;
	public float fighting;
}
