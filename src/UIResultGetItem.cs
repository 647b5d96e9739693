using UnityEngine;

/// <summary>
/// An item won in a battle, shown on the result screen through its result icon.
/// </summary>
public class UIResultGetItem : MonoBehaviour
{
	public UIResultItem m_owner;

	public ItemIconResult m_item_icon;

	public SvQuestRewardData m_sv_reward_data;

	/// <summary>
	/// A non-empty campaign param means a campaign raised the count, which is then coloured.
	/// </summary>
	public void SetItemData(SvQuestRewardData reward_data, string campaign_param)
	{
		m_sv_reward_data = reward_data;
		m_item_icon.SetItem(reward_data);
		m_item_icon.SetRareEffect(reward_data);
		if (!string.IsNullOrEmpty(campaign_param))
		{
			m_item_icon.SetCampaignDraw();
		}
	}
}
