/*
 * Shows one pending guild join request and lets the player cancel it. The owning list passes
 * itself and the server record to SetJoinRequestCell, which keeps the guild and user ids for
 * later. A cancel tap opens a confirmation dialog. A positive reply sends the cancel request. On
 * success the cell asks the list to delete it, and two known error codes are handled locally.
 */
using System;
using UnityEngine;

public class GuildJoinRequestCell : MonoBehaviour
{
	[SerializeField]
	private GuildProfile m_guild_profile = null;
	[SerializeField]
	private UIEventListener m_request_cancel_button = null;
	public GuildJoinRequestList m_request_list;

	private int guild_id;
	private int user_id;

	private ConnectBase m_Connector = new ConnectBase();

	// Use this for initialization
	private void Start ()
	{
		m_request_cancel_button.onClick = OnClickCancelButton;
	}

	/// <summary>
	/// Must run before a cancel can succeed, because it stores the list that later removes this
	/// cell and closes the join window.
	/// </summary>
	public void SetJoinRequestCell(GuildJoinRequestList request_list, SvGuildSearchResult request_guild)
	{
		m_request_list = request_list;
		SetCellData (request_guild);
	}

	private void SetCellData(SvGuildSearchResult request_guild)
	{
		SvGuildHeader guild_header = request_guild.guild_header;
		SvGuildProfile guild_profile = request_guild.guild_profile;
		SvGuildMember guild_member = request_guild.guild_member;

		guild_id = request_guild.guild_id;
		// The user id comes from the embedded guild_member record, not the guild header; together
		// with guild_id it identifies the request to cancel.
		user_id = guild_member.user_id;

		m_guild_profile.SetGuildSearchResult(request_guild);
	}

	private void OnClickCancelButton(GameObject go)
	{
		DialogMessage.Open (DIALOG_KIND.GUILD_JOIN_REQUEST_CANCEL_CONFIRM, null, delegate(WindowResponse.Reply rep) {
			if (rep == WindowResponse.Reply.POSITIVE)
			{
				CancelJoinRequest();
			}
		});
	}

	private void CancelJoinRequest()
	{
		// Uses the ids captured in SetCellData; if no cell data was set, both are still zero.
		m_Connector.Request (GameGuildJoinRequestCancelRequest.Create (guild_id, user_id), CallbackCancelJoinRequest, false, true, JoinRequestCancelErrorHandler);
	}

	private void CallbackCancelJoinRequest(bool success, ServerWebResponse response)
	{
		// On failure nothing changes here; error codes are routed to
		// JoinRequestCancelErrorHandler.
		if (success)
		{
			m_request_list.DeleteRequestCell(this.gameObject);
		}
	}

	/// <summary>
	/// Returns true only for the two codes it handles; any other code returns false.
	/// </summary>
	private bool JoinRequestCancelErrorHandler(ServerWebResponse response)
	{
		if(response.res_code == (int)ServerErrorDef.ReturnCode.ALREADY_CANCEL_JOIN_REQUEST)
		{
			// The server's exception message becomes the dialog body, and both button labels use
			// the same key.
			UIDialogData data = new UIDialogData(string.Empty, response.exception.Message, DialogBase.Type.Confirm, "DIALOG_BUTTON_YES", "DIALOG_BUTTON_YES");
			System.Action<WindowResponse.Reply> OnComplete = delegate(WindowResponse.Reply reply) {
				// Closes the whole join window whatever the reply, since the request list is now
				// out of date.
				m_request_list.CloseJoinWindow();
			};
			DialogMessage.Open(data,null,OnComplete);
			return true;
		}
		if(response.res_code == (int)ServerErrorDef.ReturnCode.ALREADY_HAS_GUILD)
		{
			Guild.TransitionGuildTop(response.exception.Message);
			return true;
		}
		return false;
	}
}
