/*
 * Holds the reply to GameBuildUserShipObj; ParseResponse runs the parse helper over this object
 * one step at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameBuildUserShipObjResponse : ServerWebResponse
{
	public long user_ship_obj_id;

	public GameBuildUserShipObjResponse()
	{
		__type = "GameBuildUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameBuildUserShipObjResponse (dictionary, this);
		while(true)
		{
			// Only MoveNext is guarded, since C# forbids yield return inside a try that has a
			// catch.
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
