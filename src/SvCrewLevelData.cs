/// <summary>
/// Per crew level_id, three food-related requirements stored as ints.
/// </summary>
[System.Serializable]
public class SvCrewLevelData
{
	public int level_id;
	public int req_food;
	public int req_food_lv;
	public int req_food_fire;
}
