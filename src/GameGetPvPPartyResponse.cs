/*
 * Holds the PvP party reply, whose party_list stays null unless parsing sets it. ParseResponse
 * yields the helper's enumerator after each step and stops at the end or on an exception, which it
 * stores with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetPvPPartyResponse : ServerWebResponse
{
	public SvPvPParty[] party_list;
	public GameGetPvPPartyResponse()
	{
		party_list = null;

		__type = "GameGetPvPParty";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetPvPPartyResponse (dictionary, this);
		while(true)
		{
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
