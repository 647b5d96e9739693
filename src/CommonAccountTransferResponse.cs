/*
 * Holds the AccountTransfer reply, identified only by its __type name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonAccountTransferResponse : ServerWebResponse
{
	public CommonAccountTransferResponse()
	{
		this.__type = "CommonAccountTransfer";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountTransferResponse(dictionary, this);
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
