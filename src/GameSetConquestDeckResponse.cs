/*
 * Holds the reply to saving a deck. It has no fields of its own, and parsing runs
 * ParseClass_GameSetConquestDeckResponse one step at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSetConquestDeckResponse : ServerWebResponse {
	public GameSetConquestDeckResponse // constructor
	(
	) {
		__type = "GameSetConquestDeck";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameSetConquestDeckResponse(dictionary, this);
	    while(true)
	    {
                // Any exception is handed to SetException and ends the loop. Only MoveNext is
                // inside the try because C# disallows yield there.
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
