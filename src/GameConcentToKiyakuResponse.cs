/*
 * Holds the ConcentToKiyaku reply, which has no fields besides its __type name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameConcentToKiyakuResponse : ServerWebResponse
{
	public GameConcentToKiyakuResponse()
	{
		this.__type = "GameConcentToKiyaku";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameConcentToKiyakuResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
					break;
			}
			catch (System.Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
