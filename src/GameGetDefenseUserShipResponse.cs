/*
 * Created by GameGetDefenseUserShipRequest.ResponseFactory; holds the ship and soldier team
 * arrays, and ParseResponse steps the parse helper over this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetDefenseUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;
	public SvSoldierTeamObj[] soldiers;

	public GameGetDefenseUserShipResponse()
	{
		__type = "GameGetDefenseUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetDefenseUserShipResponse (dictionary, this);
		while(true)
		{
			// Only MoveNext is in the try, as C# bars yield inside a try with a catch.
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
