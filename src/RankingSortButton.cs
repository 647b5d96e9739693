/*
 * Ranking sort button that lets its owner block a sort change. OnSortChangeButton asks
 * CanSortChange, then either applies the change through the base class or restores the toggles and
 * calls SortChangeError.
 */
using UnityEngine;
using System;

public class RankingSortButton : SortButton
{
	[SerializeField] UILabel m_button_title;

	//是否可以返回查看
	public Func<int,bool> CanSortChange;
	//错误时的代理
	public Action SortChangeError;

	protected override void SetTitle(int sort_count)
	{
		string text = string.Empty;
		// A sort count beyond the filter list gives an empty title.
		if(sort_count < m_filter_button_list.Length)
		{
			text = m_filter_button_list[sort_count].m_name.text;
		}

		m_sort_title.text = text;
	}

	protected override string GetFilterTypeButtonName(string value)
	{
		return value;
	}

	protected override void OnSortChangeButton(int sort_count)
	{
		// CanSortChange and SortChangeError must both be assigned before a filter is pressed.
		if(CanSortChange(sort_count))
		{
			base.OnSortChangeButton(sort_count);
		}
		else
		{
			//变换过滤器的状态
			for(int i = 0 ; i < m_filter_button_list.Length; i++)
			{
				// Turns on only the toggle of the current m_sort_count, undoing the refused click.
				m_filter_button_list[i].m_toggle.value = (i == m_sort_count);
			}
			//错误时的处理
			SortChangeError();
		}
	}

	public void SetButtonTitle(string text)
	{
		if(m_button_title != null)
		{
			m_button_title.text = text;
		}
	}
}
