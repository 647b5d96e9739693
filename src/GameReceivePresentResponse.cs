/*
 * Reply to GameReceivePresent; the parse helper fills presents and is_delete on this object.
 * ParseResponse steps the helper while catching its exceptions, since C# allows no yield inside a
 * try with a catch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReceivePresentResponse : ServerWebResponse
{
	public SvPresent[] presents;
	public int is_delete;

	public GameReceivePresentResponse()
	{
		__type = "GameReceivePresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameReceivePresentResponse (dictionary, this);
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
