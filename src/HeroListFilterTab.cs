/*
 * Labels each filter button with a localized sort condition name and shows the owned hero count
 * against the maximum.
 */
using System;
using UnityEngine;

public class HeroListFilterTab : MonoBehaviour
{
	[SerializeField]
	private UILabel m_count_label;
	[SerializeField]
	private FilterTypeButton[] m_filter_type_buttons;

	private string m_num_format = "{0}/{1}";

	public void SetButtons(Action<int> onSort)
	{
		string[] names = Enum.GetNames(typeof(SortWorkHero.HeroSortCondition));
		for (int i = 0; i < this.m_filter_type_buttons.Length; i++)
		{
			// Buttons take enum names by index, so there must be no more buttons than names; only
			// the first button is passed true.
			this.m_filter_type_buttons[i].Set(Localization.Get(names[i]), 1, i, i == 0, onSort);
		}
		// With 45 owned heroes and a maximum of 100 the label reads "45/100".
		this.m_count_label.text = string.Format(this.m_num_format, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
	}
}
