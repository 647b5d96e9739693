/*
 * A ship object: name, effect flag and per-level stats array.
 */
using System;

[Serializable]
public class SvShipObjectData
{
	public int id;
	public string obj_name;
	public int has_effect;
	public SvShipObjectLevelData[] level;
}
