/*
 * Parses the build reply by passing this object, whose user_landmark_id starts at 0, to the shared
 * parse helper step by step, and records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBuildUserLandmarkResponse : ServerWebResponse
{
	public Int64 user_landmark_id = 0;

	public GameBuildUserLandmarkResponse()
	{
		this.__type = "GameBuildUserLandmark";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameBuildUserLandmarkResponse(dictionary, this);
        while (true)
        {
            // MoveNext is wrapped alone because C# forbids yield return inside a try that has a
            // catch; a caught exception stops the loop and is not rethrown.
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
