/*
 * Per landmark level: gold, time, a float coefficient and an additional value.
 */
using System;
using LitJson;

[Serializable]
public class SvLandmarkLevelData
{
	public int level_id;
	public int gold;
	public int time;
	public float coefficient;
	public int additional;
}
