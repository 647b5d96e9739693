/*
 * Holds the reply to opening a battle. It declares no fields of its own, and parsing runs
 * ParseClass_GameOpenConquestBattleResponse one step at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenConquestBattleResponse : ServerWebResponse {
	public GameOpenConquestBattleResponse // constructor
	(
	) {
		__type = "GameOpenConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameOpenConquestBattleResponse(dictionary, this);
	    while(true)
	    {
                // Any throw goes to SetException and ends the loop. Only MoveNext is inside the
                // try because C# forbids yield there.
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
