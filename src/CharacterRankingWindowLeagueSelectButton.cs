/*
 * Uses the chosen entry's name as the title, or blank when the index is out of range.
 */
using UnityEngine;

public class CharacterRankingWindowLeagueSelectButton : SortButton
{
	protected override void SetTitle(int sort_count)
	{
		string title = string.Empty;
		if (sort_count < m_filter_button_list.Length)
		{
			title = m_filter_button_list[sort_count].m_name.text;
		}
		m_sort_title.text = title;
	}
}
