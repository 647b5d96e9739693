/*
 * One ship level: gold, required item and drawings, time, object ids, and gold, food and plunder
 * caps.
 */
using System;
using LitJson;

[Serializable]
public class SvShipLevelData
{
	public int level_id;
	public int gold;
	public int req_item_category;
	public int req_item_id;
	public int req_drawings;
	public int time;
	public int[] obj_list;
	public int gold_max;
	public int food_max;
	public int plunder_gold_max;
	public int plunder_food_max;
}
