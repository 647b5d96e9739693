/*
 * Parses the UpgradeUserLandmark reply, which has no fields here, by stepping the shared helper
 * and recording any failure through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUpgradeUserLandmarkResponse : ServerWebResponse
{

	public GameUpgradeUserLandmarkResponse()
	{
		this.__type = "GameUpgradeUserLandmark";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameUpgradeUserLandmarkResponse(dictionary, this);
        while (true)
        {
            // Each successful MoveNext is followed by a yield outside the try, as C# requires for
            // iterators with catch blocks.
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
