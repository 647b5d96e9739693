/*
 * Response object for the DbgDbgReadyPvPBattle request; ParseResponse fills its fields by stepping
 * the helper's parse coroutine one item per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgReadyPvPBattleResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;
	public SvPvPPointData points;
	public SvPvPLeaderData leader;
	public int next_ready_req_gold;

	public DbgDbgReadyPvPBattleResponse()
	{
		__type = "DbgDbgReadyPvPBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgReadyPvPBattleResponse (dictionary, this);
		while(true)
		{
			// C# allows no yield inside a try with a catch, so only MoveNext is guarded; a failure
			// is stored with SetException and ends the loop.
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
