/*
 * Raid enemy entry: raid and enemy ids, name, area and background model.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvRaidEnemyData
{
	public int raid_id;
	public int enemy_id;
	public string name;
	public int area_id;
	public string bg_model;
}
