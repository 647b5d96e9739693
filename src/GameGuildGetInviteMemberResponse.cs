/*
 * Receives the member array, which stays null until the parse helper assigns it, and parses step
 * by step through a helper enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetInviteMemberResponse : ServerWebResponse
{
	public SvGuildMember[] 	member;

	public GameGuildGetInviteMemberResponse()
	{
		member = null;
		__type = "GameGuildGetInviteMember";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetInviteMemberResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				// Errors are kept on the response through SetException rather than thrown out of
				// the coroutine.
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
