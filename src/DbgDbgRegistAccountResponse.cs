/*
 * Holds the DbgRegistAccount reply, whose one data field is account_id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgRegistAccountResponse : ServerWebResponse
{
	public string account_id;


	public DbgDbgRegistAccountResponse()
	{
		// Starting at string.Empty means reading account_id without a filled reply gives "" rather
		// than null.
		this.account_id = string.Empty;
		this.__type = "DbgDbgRegistAccount";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgRegistAccountResponse(dictionary, this);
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
