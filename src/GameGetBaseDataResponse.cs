/*
 * Created by GameGetBaseDataRequest.ResponseFactory; the parse helper receives this object, and
 * basedata is its only field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetBaseDataResponse : ServerWebResponse
{
	public BaseData basedata;

	public GameGetBaseDataResponse()
	{
		__type = "GameGetBaseData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetBaseDataResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				// An exception goes to SetException and ends the loop.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
