/*
 * A cannon type: its name and an array of per-level stats.
 */
using System;


[Serializable]
public class SvShipCannonData
{
	public int id;
	public string cannon_name;
	public SvShipCannonLevelData[] level;
}
