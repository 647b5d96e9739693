/*
 * Parses the ConfirmIapUnderAge reply, holding item_id and uniq_id, by handing this object to the
 * shared parse helper and stepping it; exceptions go to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapConfirmIapUnderAgeResponse : ServerWebResponse
{
	public string item_id = string.Empty;
	public string uniq_id = string.Empty;

	public IapConfirmIapUnderAgeResponse()
	{
		this.__type = "IapConfirmIapUnderAge";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_IapConfirmIapUnderAgeResponse(dictionary, this);
        while (true)
        {
            // Only MoveNext is inside the try, because C# rejects yield return in a try with a
            // catch.
            try
            {
                if (!it.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                SetException(e);
                break;
            }
            yield return it;
        }
		
		yield break;
	}
}
