/*
 * Carries the reply to an invite message. last_guild_invite_time starts at 0 and is left for the
 * parse helper to set from the returned dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildSendInviteMsgResponse : ServerWebResponse {
	public long last_guild_invite_time;

	public GameGuildSendInviteMsgResponse() {
		this.last_guild_invite_time = 0L;
		this.__type = "GameGuildSendInviteMsg";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildSendInviteMsgResponse(dictionary, this);
		// Steps the helper one MoveNext at a time; an exception is recorded with SetException and
		// ends parsing.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
