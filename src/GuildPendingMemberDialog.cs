/*
 * Confirmation window for accepting or rejecting one join request. Create instantiates the prefab
 * and stores the applicant and the cell that opened it. InitDialog then wires the single action
 * button and fills in the applicant's details plus a hero and a ship icon. Clicking the button
 * sends an accept or reject request, chosen by m_type. On success the callback closes the window
 * and tells the cell to remove itself from the list; an accept also raises the list's member
 * count.
 */
using UnityEngine;

public class GuildPendingMemberDialog : WindowContentBase
{
	const string SPRITE_ACCEPT		= "common_button_03";
	const string SPRITE_REJECT		= "common_button_05";
	[SerializeField] private UILabel		m_user_name;				//	名前
	[SerializeField] private UILabel		m_user_level;				//	レベル
	[SerializeField] private UILabel		m_total_status;				//	総合力
	[SerializeField] private UILabel		m_login_date;				//	最終ログイン日
	[SerializeField] private UILabel		m_request_comment;			//	加入希望コメント
	[SerializeField] private UILabel		m_reject_comment;			//	拒否コメント
	[SerializeField] private GameObject		m_reject_comment_form;		//	拒否コメントinput
	[SerializeField] private UIGrid			m_icon_grid;				//	アイコン
	[SerializeField] private UIButton		m_button;
	[SerializeField] private UILabel		m_button_label;
	[SerializeField] private UIWidget		m_bg;
	private GuildPendingMemberCell			m_member_cell;
	GuildPendingMemberList					m_pending_list;
	private SvGuildMember					m_user_data;
	/// <summary>
	/// Set once in InitDialog and read by OnClickButton to choose between the accept and reject
	/// requests.
	/// </summary>
	private DialogType						m_type;

	public enum DialogType
	{
		Accept,
		Reject,
	}

	//通信用
	private ConnectBase m_Connector = new ConnectBase();

	//-----------------------.
	
	public static GuildPendingMemberDialog Create( DialogType dialog_type, SvGuildMember member ,GuildPendingMemberCell cell ,GuildPendingMemberList pending_list)
	{
		GuildPendingMemberDialog instance = WindowBase.Create< GuildPendingMemberDialog >(
			"Assets/Resources/Prefabs/Interfaces/Guild/guild_check_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center
		);
		instance.m_member_cell	= cell;
		instance.m_user_data	= member;
		// InitDialog runs before m_pending_list is assigned. This works because InitDialog reads
		// m_user_data, not the list, so m_user_data must be set first.
		instance.InitDialog(dialog_type);
		instance.m_pending_list	= pending_list;

		return instance;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Closing also destroys the window, so each Create gives a dialog that is used once.
		DestroyWindow();
	}

	private void InitDialog( DialogType dialog_type )
	{
		{
			// The UIEventListener must already be on the button's object; GetComponent does not
			// add one.
			UIEventListener	 listener = m_button.gameObject.GetComponent<UIEventListener>();
			listener.onClick = OnClickButton;
		}

		m_type = dialog_type;
		//受諾
		if( dialog_type == DialogType.Accept )
		{
			m_reject_comment_form.SetActive( false );
			m_button_label.text	= Localization.Get("GUILD_PENDING_CELL_ACCEPT_TITLE");
			m_button.normalSprite	= SPRITE_ACCEPT;
		}
		else
		{
			m_reject_comment_form.SetActive( false );
			m_button_label.text	= Localization.Get("GUILD_PENDING_CELL_REJECT_TITLE");
			m_button.normalSprite	= SPRITE_REJECT;
		}
		m_user_name.text	= m_user_data.user_name;
		m_user_level.text	= m_user_data.user_level.ToString();
		m_total_status.text	= GuildUtil.GetMemberPower( m_user_data ).ToString();
		m_login_date.text	= TimeUtil.Date2String(TimeUtil.GetDateTime(m_user_data.last_access_time, true), TimeUtil.DATE_TYPE.DATE);
		m_request_comment.text	= m_user_data.comment;


		// Unlike the pending cell's icon, this icon is not kept in a field; it exists only as a
		// child of m_icon_grid.
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.SetHeroGuild(	m_user_data.hero_id, 
								m_user_data.hero_level, 
								m_user_data.hero_rarity, 
								m_user_data.hero_job_level, 
								HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_user_data.hero_awakening_type), 
								100,
								HeroUtil.GetEventEffectValue_ItemDrop(m_user_data.hero_id),
								HeroUtil.GetEventEffectValue_Exp(m_user_data.hero_id), false);

		hero_icon.gameObject.transform.parent = m_icon_grid.gameObject.transform;
		hero_icon.gameObject.transform.localPosition = Vector3.zero;
		hero_icon.gameObject.transform.localScale = UnityEngine.Vector3.one;
		hero_icon.SetDepth(m_bg);

		ShipIcon ship_icon = ShipIcon.Create();
		ship_icon.SetShip( m_user_data.ship_id ,m_user_data.ship_level ,false);
		ship_icon.gameObject.transform.parent = m_icon_grid.gameObject.transform;
		ship_icon.gameObject.transform.localPosition = Vector3.zero;
		ship_icon.gameObject.transform.localScale = UnityEngine.Vector3.one;
		ship_icon.SetDepth(m_bg);
	}

	private void OnClickButton(GameObject go)
	{
		//受諾
		if( m_type == DialogType.Accept )
		{
			// Both requests send the applicant's guild_id and user_id with string.Empty as the
			// third argument, and pass Guild.GuildErrorHandler as the error handler.
			m_Connector.Request( GameGuildJoinRequestAcceptRequest.Create(m_user_data.guild_id, m_user_data.user_id, string.Empty), CallbackAccept,false,true,Guild.GuildErrorHandler);
		}
		else
		{
			m_Connector.Request( GameGuildJoinRequestRejectRequest.Create(m_user_data.guild_id, m_user_data.user_id, string.Empty), CallbackReject,false,true,Guild.GuildErrorHandler);
		}
	}

	private void CallbackAccept(bool success, ServerWebResponse response)
	{
		if( success )
		{
			// The window closes first in both branches. Only on success is the row removed and the
			// count raised: 29 of 30 becomes 30 of 30, so the next Accept click is stopped by
			// IsFullMember.
			OnClosed();
			m_member_cell.ClearPendingMemberCell();
			m_pending_list.MemberCount ++;
			m_pending_list.UpdateMemberCount();
		}
		else
		{
			OnClosed();
		}
	}
	private void CallbackReject(bool success, ServerWebResponse response)
	{
		if( success )
		{
			OnClosed();
			// A rejection removes the row but leaves the member count unchanged.
			m_member_cell.ClearPendingMemberCell();
		}
		else
		{
			OnClosed();
		}
	}
}
