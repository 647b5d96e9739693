/// <summary>
/// A fixed reward list under one id, one SvFixedItemData per slot.
/// </summary>
[System.Serializable]
public class SvQuestRewardFixedData
{
	public int id;
	public SvFixedItemData[] reward_fixed_list;
}
