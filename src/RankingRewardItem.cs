/*
 * Shows one reward item: an item icon under m_icon_root, plus the item's name and count joined by
 * ×.
 */
using UnityEngine;

public class RankingRewardItem : MonoBehaviour {
	[SerializeField] UILabel m_item_name;
	[SerializeField] Transform m_icon_root;

	void Awake()	//初期化
	{
		// Clears the name so an unset row shows no text.
		m_item_name.text = string.Empty;
	}

	public void Setup(SvItemData item_data)
	{
		var item_icon = IconBase.Create<ItemIcon>(IconType.Item);
		item_icon.transform.parent = m_icon_root;
		item_icon.transform.localPosition = Vector3.zero;
		item_icon.transform.localScale = Vector3.one;
		item_icon.transform.localRotation = Quaternion.identity;
		item_icon.SetButtonStyle(false);
		//奖章图标
		item_icon.SetItem(item_data);
		//奖章名称和数量
		m_item_name.text = string.Format("{0}×{1}", ItemUtil.GetItemName(item_data.category, item_data.id), item_data.num);
	}
}
