/*
 * A landmark with name, type, two flags and a per-level data array.
 */
using System;
using LitJson;


[Serializable]
public class SvLandmarkData
{
	public int id;
	public string landmark_name;
	public int can_levelup;
	public int need_button;
	public int type;
	public SvLandmarkLevelData[] level;
}
