/// <summary>
/// A reward pack: an id and its array of items.
/// </summary>
[System.Serializable]
public class SvQuestRewardPackData
{
	public int id;
	public SvItemData[] reward_list;
}
