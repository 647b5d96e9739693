/*
 * Holds the AccountCooperateSetting reply and carries no data fields of its own, only the __type
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonAccountCooperateSettingResponse : ServerWebResponse
{
	public CommonAccountCooperateSettingResponse()
	{
		this.__type = "CommonAccountCooperateSetting";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountCooperateSettingResponse(dictionary, this);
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
