/*
 * Holds the AccountTransferPasswordRegist reply, which has no fields beyond its __type name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonAccountTransferPasswordRegistResponse : ServerWebResponse
{
	public CommonAccountTransferPasswordRegistResponse()
	{
		this.__type = "CommonAccountTransferPasswordRegist";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountTransferPasswordRegistResponse(dictionary, this);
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
