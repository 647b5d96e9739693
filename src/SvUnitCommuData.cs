/*
 * One commu entry: serif set, type, progress and threshold, text id and an item by category, id
 * and count.
 */
using System;
using LitJson;

[Serializable]
public class SvUnitCommuData
{
	public int id;
	public int serif_set_id;
	public int commu_type;
	public int progress;
	public int threshold;
	public int text_id;
	public int item_category;
	public int item_id;
	public int item_num;
}
