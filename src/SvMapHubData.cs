/*
 * A hub within an area: type, title and gold and food production.
 */
using System;
using LitJson;

[Serializable]
public class SvMapHubData
{
	public int area_id;
	public int hub_id;
	public int type;
	public string title_text;
	public int product_gold;
	public int product_food;
}
