/*
 * Holds the reply to the end-of-battle request. It declares no data fields of its own, and parsing
 * is driven one step at a time through ParseClass_GameEndConquestBattleResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameEndConquestBattleResponse : ServerWebResponse {
	public GameEndConquestBattleResponse // constructor
	(
	) {
		__type = "GameEndConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameEndConquestBattleResponse(dictionary, this);
	    while(true)
	    {
                // Only MoveNext sits inside the try, because C# forbids yield return inside a try
                // that has a catch. The first exception goes to SetException and stops parsing.
                try
                {				
				    if(pie.MoveNext() == false )
				    {
					    break;
				    }
                }
                catch (System.Exception e)
                {
                    SetException(e);
                    break;
                }
                     yield return pie;
	    }

    }//end of func
}
