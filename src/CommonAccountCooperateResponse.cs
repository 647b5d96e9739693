/*
 * Holds the AccountCooperate reply, and its __type matches the name its request passes to
 * ServerWebRequest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonAccountCooperateResponse : ServerWebResponse
{
	public CommonAccountCooperateResponse()
	{
		this.__type = "CommonAccountCooperate";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountCooperateResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext sits in the try, because C# forbids yield return inside a try that has
			// a catch; a thrown exception is stored with SetException and ends the loop.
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
