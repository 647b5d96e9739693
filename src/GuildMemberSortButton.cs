/*
 * Closes the sort list by calling the close button's click handler, but only while its BoxCollider
 * is enabled.
 */
using UnityEngine;

public class GuildMemberSortButton : SortButton
{
	public void CloseSortList()
	{
		BoxCollider col = m_sort_close_button.GetComponent<BoxCollider>();
		if( col.enabled == true )
		{
			m_sort_close_button.onClick( m_sort_close_button.gameObject );
		}
	}
}
