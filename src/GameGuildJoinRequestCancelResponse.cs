/*
 * Acknowledges a cancelled join request and carries no data fields. Parser exceptions are stored
 * through SetException and end the iteration.
 */
using System.Collections.Generic;

public class GameGuildJoinRequestCancelResponse : ServerWebResponse
{
	
	public GameGuildJoinRequestCancelResponse()
	{
		__type = "GameGuildJoinRequestCancel";
	}
	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildJoinRequestCancelResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is inside the try because C# forbids yield return inside a try block
			// that has a catch clause.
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
