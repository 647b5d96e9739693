/*
 * Holds the caller's own member record and the pending member list. Both are filled by stepping
 * the shared parser, and a parser exception goes to SetException instead of being thrown.
 */
using System.Collections.Generic;

public class GameGuildGetPendingMemberResponse : ServerWebResponse
{
	public SvGuildMember my_info;
	public SvGuildMember[] member;
	
	public GameGuildGetPendingMemberResponse()
	{
		// Starts as an empty object rather than null, unlike member, so it can be read safely even
		// if parsing never assigns it.
		my_info = new SvGuildMember();
		member = null;
		__type = "GameGuildGetPendingMember";
	}
	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildGetPendingMemberResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext()) break;
			}
			catch(System.Exception ex)
			{
				SetException( ex );
				break;
			}
			yield return en;
		}
	}
}
