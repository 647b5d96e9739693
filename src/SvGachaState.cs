/*
 * One pull option: point type and count, point and discounted point, item.
 */
using System;

[Serializable]
public class SvGachaState
{
	public int point_type;
	public int multi_num;
	public int point;
    public int discounted_point;
    public int item_category;
    public int item_id;
}
