/*
 * Receives the guild member list and fills it by stepping ServerResponseParseHelper's parser. An
 * exception thrown by the parser is stored through SetException and ends parsing; it is not
 * rethrown.
 */
using System.Collections.Generic;

public class GameGuildGetMemberResponse : ServerWebResponse
{
	public SvGuildMember[] member;
	
	public GameGuildGetMemberResponse()
	{
		// Stays null until the parser assigns it, so readers must handle null.
		member = null;
		__type = "GameGuildGetMember";
	}
	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildGetMemberResponse(dictionary, this);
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
