/*
 * Shows one reward item: SetData creates an item icon, parents it under m_icon_root with reset
 * position, rotation and scale, sets the item name, and shows the fixed-item marker only when
 * fixed_item is true.
 */
using UnityEngine;

public class QuestItemCell : MonoBehaviour
{
	[SerializeField] protected	Transform	m_icon_root;
	[SerializeField] protected	UILabel		m_name;
	[SerializeField] protected	GameObject	m_fixed_item;

	public	void	SetData(SvItemData item, bool fixed_item)
	{
		var itemicon = IconBase.Create<ItemIcon>(IconType.Item);
		itemicon.SetItem(item);
		itemicon.Extend_TouchInfoFrame();

		GameObject	obj = itemicon.gameObject;
		Transform	tf = obj.transform;
		tf.parent = m_icon_root;
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;

		m_name.text = ItemUtil.GetItemName(item.category, item.id);

		m_fixed_item.SetActive(fixed_item);
	}
};
