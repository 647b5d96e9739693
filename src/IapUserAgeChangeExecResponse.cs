/*
 * Parses the UserAgeChangeExec reply, whose limit field starts at 0, by stepping the shared parse
 * helper with this object and recording any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapUserAgeChangeExecResponse : ServerWebResponse
{
	public int limit = 0;

	public IapUserAgeChangeExecResponse()
	{
		this.__type = "IapUserAgeChangeExec";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_IapUserAgeChangeExecResponse(dictionary, this);
        while (true)
        {
            // MoveNext alone is guarded, because C# forbids yield return inside a try with a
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
