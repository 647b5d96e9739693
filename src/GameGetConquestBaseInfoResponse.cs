/*
 * Holds the base-information reply: a map_id and an array of ConquestMapHubDefenseDeckData. Both
 * are filled through ParseClass_GameGetConquestBaseInfoResponse, which is stepped one MoveNext at
 * a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetConquestBaseInfoResponse : ServerWebResponse {
	public int map_id = 0;
	/// <summary>
	/// This stays null unless parsing assigns it, so readers must check for null before indexing
	/// it.
	/// </summary>
	public ConquestMapHubDefenseDeckData[] base_info = null;

	public GameGetConquestBaseInfoResponse // constructor
	(
	) {
		__type = "GameGetConquestBaseInfo";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameGetConquestBaseInfoResponse(dictionary, this);
	    while(true)
	    {
                // A throw from the helper is passed to SetException and ends parsing. The yield
                // sits outside the try, as C# requires when the try has a catch.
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
