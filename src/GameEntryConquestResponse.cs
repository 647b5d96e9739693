/*
 * Receives the reply to the entry request. It has no fields beyond the inherited ones, and parsing
 * is delegated step by step to ParseClass_GameEntryConquestResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameEntryConquestResponse : ServerWebResponse {
	public GameEntryConquestResponse // constructor
	(
	) {
		__type = "GameEntryConquest";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameEntryConquestResponse(dictionary, this);
	    while(true)
	    {
                // Stepping ends when the helper is finished or when it throws; a throw is passed
                // to SetException. The yield stays outside the try because C# allows no yield
                // inside a try that has a catch.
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
