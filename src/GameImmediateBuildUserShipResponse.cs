/*
 * Receives the resulting ships array. The loop yields en, the helper's enumerator object, once per
 * successful MoveNext, and an exception ends the loop after being passed to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameImmediateBuildUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;

	public GameImmediateBuildUserShipResponse()
	{
		__type = "GameImmediateBuildUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipResponse (dictionary, this);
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
