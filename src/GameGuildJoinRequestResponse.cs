/*
 * Holds the accept_status returned for a join request, filled by stepping the shared parser. A
 * parser exception is recorded through SetException instead of being thrown.
 */
using System.Collections.Generic;

public class GameGuildJoinRequestResponse : ServerWebResponse
{
	public int accept_status;
	
	public GameGuildJoinRequestResponse()
	{
		// Callers see 0 unless the parser assigns another value.
		accept_status = 0;
		__type = "GameGuildJoinRequest";
	}
	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildJoinRequestResponse(dictionary, this);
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
