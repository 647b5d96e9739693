/*
 * Parses the cancel reply; the class has no fields of its own, so parsing only drives the helper
 * and stores any failure via SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCancelUserLandmarkResponse : ServerWebResponse
{

	public GameCancelUserLandmarkResponse()
	{
		this.__type = "GameCancelUserLandmark";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameCancelUserLandmarkResponse(dictionary, this);
        while (true)
        {
            // Only MoveNext is guarded, since a yield return cannot sit in a try with a catch
            // clause.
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
