/*
 * Fills one row of the pending join-request list. GuildPendingMemberList calls
 * SetPendingMemberCell when the row scrolls in and Dispose when it scrolls out. The Accept and
 * Reject buttons open a GuildPendingMemberDialog. Once the server confirms, that dialog calls
 * ClearPendingMemberCell, so the list removes this applicant by the index stored here.
 */
using UnityEngine;

public class GuildPendingMemberCell : MonoBehaviour
{
	[SerializeField] private UILabel				m_user_name;				//	名前
	[SerializeField] private UILabel				m_user_level;				//	レベル
	[SerializeField] private UILabel				m_total_status;				//	総合力
	[SerializeField] private UILabel				m_comment;					//	コメント
	[SerializeField] private UIEventListener		m_visit_button;
	[SerializeField] private UIEventListener		m_accept_button;
	[SerializeField] private UIEventListener		m_reject_button;
	[SerializeField] private GameObject				m_icon_node;
	[SerializeField] private UIWidget				m_bg;
	private SvGuildMember							m_user_data;
	GuildPendingMemberList							m_pending_list;
	private GuildPendingMemberDialog				m_dialog;
	private HeroIcon								m_hero_icon;
	/// <summary>
	/// Position of m_user_data in the list's pending-member list, handed back to
	/// DeletePendingMemberCell. It is only as current as the last SetPendingMemberCell call.
	/// </summary>
	private int										m_cell_index;

	//通信用
	private ConnectBase m_Connector = new ConnectBase();

	//-----------------------.
	
	void Start()
	{
		m_visit_button.onClick = OnClickVisitButton;
		m_accept_button.onClick = OnClickAcceptButton;
		m_reject_button.onClick = OnClickRejectButton;
	}
	public void SetPendingMemberCell( SvGuildMember member, SvGuildMember my_status, GuildPendingMemberList list ,int index)
	{
		m_user_data		= member;
		m_pending_list	= list;
		m_cell_index	= index;

		m_user_name.text	= m_user_data.user_name;
		m_user_level.text	= string.Format( Localization.Get("GUILD_PENDING_CELL_LEVEL"),m_user_data.user_level );
		m_comment.text		= m_user_data.comment;

		m_total_status.text	= GuildUtil.GetMemberPower(m_user_data).ToString();

		// ヒーロー作成
		m_hero_icon = HeroIcon.Create();
		m_hero_icon.SetHeroGuild(	m_user_data.hero_id, 
									m_user_data.hero_level, 
									m_user_data.hero_rarity, 
									m_user_data.hero_job_level, 
									HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_user_data.hero_awakening_type), 
									100,
									HeroUtil.GetEventEffectValue_ItemDrop(m_user_data.hero_id),
									HeroUtil.GetEventEffectValue_Exp(m_user_data.hero_id), false);

		m_hero_icon.gameObject.transform.parent = m_icon_node.gameObject.transform;
		m_hero_icon.gameObject.transform.localPosition = Vector3.zero;
		m_hero_icon.gameObject.transform.localScale = UnityEngine.Vector3.one;
		m_hero_icon.SetDepth(m_bg);


		// With no own-member status, both buttons keep their current state. Otherwise they are
		// disabled when CanAcceptJoinRequest returns false for the viewer's roll_status. Nothing
		// here enables them again.
		if( my_status != null && !GuildUtil.CanAcceptJoinRequest(my_status.roll_status) )
		{
			m_accept_button.gameObject.GetComponent<UIButton>().isEnabled	= false;
			m_reject_button.gameObject.GetComponent<UIButton>().isEnabled	= false;
		}
	}

	public void Dispose()
	{
		Destroy(m_hero_icon.gameObject);
	}

	public void ClearPendingMemberCell()
	{
		m_pending_list.DeletePendingMemberCell(m_cell_index);
	}

	private void OnClickVisitButton(GameObject go)
	{
		FriendUtil.VisitFriend(m_user_data.user_id,m_user_data.user_name,m_user_data.user_level);
	}
	
	private void OnClickRejectButton(GameObject go)
	{
		m_dialog = GuildPendingMemberDialog.Create( GuildPendingMemberDialog.DialogType.Reject, m_user_data, this, m_pending_list );
	}

	private void OnClickAcceptButton(GameObject go)
	{
		// This check runs before the dialog opens. With, say, 30 members against a cap of 30,
		// IsFullMember is true, so a message is shown and no dialog or request follows.
		if( m_pending_list.IsFullMember() )
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("GUILD_JOIN_ACCEPT_FULL_MEMBER"));
			return;//加入申請を受諾できませんでした。【戦団人数満員】
		}

		m_dialog = GuildPendingMemberDialog.Create( GuildPendingMemberDialog.DialogType.Accept, m_user_data, this, m_pending_list );
	}
}
