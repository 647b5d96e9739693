/// <summary>
/// Clear bonus item for a quest, with status, max count and map flag.
/// </summary>
[System.Serializable]
public class SvQuestRewardClearBonus
{
	public int quest_id;
	public int bonus_id;
	public SvItemData item;
	public int bonus_status;
	public int bonus_max_num;
	public int show_map;
}
