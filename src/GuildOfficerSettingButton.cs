/*
 * Sets the sort title to the chosen entry's label, or to empty when the index is past the list.
 */
using UnityEngine;

public class GuildOfficerSettingButton : SortButton
{
	protected override void SetTitle( int sort_count )
	{
		string title = string.Empty;

		if(sort_count<m_filter_button_list.Length){
			title = m_filter_button_list[sort_count].m_name.text;}
		

		m_sort_title.text = title;
	}
}
