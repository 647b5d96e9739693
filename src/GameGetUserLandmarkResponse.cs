/*
 * Parses the user landmark reply, whose landmarks array starts null, by advancing the shared
 * helper with this object and passing any exception to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetUserLandmarkResponse : ServerWebResponse
{
	public SvLandmarkAllData[] landmarks = null; // ユーザー拠点情報

	public GameGetUserLandmarkResponse()
	{
		this.__type = "GameGetUserLandmark";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameGetUserLandmarkResponse(dictionary, this);
        // The try holds only MoveNext because C# disallows yield return inside a try that has a
        // catch.
        while (true)
        {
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
