/*
 * One lock entry: an item by category and id, a count and an int open_time.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvQuestLockData
{
	public int id;
	public int item_category;
	public int item_id;
	public int num;
	public int open_time;
}
