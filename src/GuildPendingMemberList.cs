/*
 * Loads the guild's pending join requests and feeds them to a recycling UIDynamicContent.
 * GetPendingMemberList asks the server, and the callback stores the applicants and the viewer's
 * own status. It also reads current and maximum member counts from Guild.GuildData and sizes the
 * scroll list. Cells are filled as they scroll in and emptied as they scroll out. Removing an
 * applicant shrinks the list and resets the scroller.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildPendingMemberList : MonoBehaviour
{
	[SerializeField] private UIDynamicContent		m_dynamic_content;
	[SerializeField] private UILabel				m_member_count_label;
	[SerializeField] private GameObject				m_empty_txt;
	private List<SvGuildMember>						m_pending_members;
	private SvGuildMember							m_my_member_status;
	private int										m_member_count;
	public int MemberCount
	{
		get
		{
			return m_member_count;
		}
		set
		{
			m_member_count = value;
		}
	}
	private int										m_max_member_count;

	//通信用
	private ConnectBase m_Connector = new ConnectBase();

	//-----------------------.
	public void SetActive( bool is_active )
	{
		this.gameObject.SetActive( is_active );
	}

	public void GetPendingMemberList()
	{
		// Once a list has loaded, this returns at once and later calls reuse the cached
		// applicants. If the reply failed or carried no members, the field stays null and the next
		// call asks the server again.
		if( m_pending_members != null )
			return;

		//申請者一覧を取得
		m_Connector.Request( GameGuildGetPendingMemberRequest.Create(), GetPendingMemberListCallback);
	}

	public void DeletePendingMemberCell(int index)
	{
		// The index comes from the cell. Removing it shifts every later applicant down by one; the
		// scroller is then reset to the new count and the empty text is checked again.
		m_pending_members.RemoveAt(index);
		m_dynamic_content.Reset(m_pending_members.Count, 0, false);
		CheckEmptyList();
	}

	public void UpdateMemberCount()
	{
		m_member_count_label.text = string.Format( Localization.Get("GUILD_PENDING_MEMBER_COUNT"),m_member_count,m_max_member_count );
	}

	public bool IsFullMember()
	{
		// Equal counts already count as full, e.g. 30 of 30 returns true.
		if( m_member_count >= m_max_member_count )
			return true;

		return false;
	}

	private void GetPendingMemberListCallback(bool success, ServerWebResponse response)
	{
		if( success )
		{
			GameGuildGetPendingMemberResponse	res = response as GameGuildGetPendingMemberResponse;

			if( res.member != null )
			{
				m_pending_members		= new List<SvGuildMember>(res.member);
				m_my_member_status		= res.my_info;
				SetPendingMemberList();
			}
		}
	}

	private void SetPendingMemberList()
	{
		// Counts come from the cached Guild.GuildData header rather than this response. Afterwards
		// MemberCount changes only through the dialog's accept path.
		m_member_count = Guild.GuildData.guild_header.member_num;
		m_max_member_count	= Guild.GuildData.guild_header.max_member_num;
		UpdateMemberCount();

		m_dynamic_content.Initialize(m_pending_members.Count, ScrollInEvent, ScrollOutEvent);
		CheckEmptyList();
	}

	private void CheckEmptyList()
	{
		if( m_pending_members.Count > 0 )
		{
			m_empty_txt.SetActive( false );
		}
		else
		{
			m_empty_txt.SetActive( true );
		}
	}

	private void ScrollInEvent(int index, Transform go)
	{
		GuildPendingMemberCell	Pending_member_cell;
		Pending_member_cell = go.GetComponent<GuildPendingMemberCell>();
		Pending_member_cell.SetPendingMemberCell( m_pending_members[index] ,m_my_member_status ,this ,index );
	}

	private void ScrollOutEvent(int index, Transform go)
	{
		GuildPendingMemberCell	Pending_member_cell;
		Pending_member_cell = go.GetComponent<GuildPendingMemberCell>();
		Pending_member_cell.Dispose();
	}
}
