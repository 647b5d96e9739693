using System;
using System.Collections;
using System.Collections.Generic;

public class GameForceEndConquestBattleResponse : ServerWebResponse {
	/// <summary>
	/// This is 0 by default and stays 0 unless parsing assigns it.
	/// </summary>
	public int is_end_conquest_battle = 0;

	public GameForceEndConquestBattleResponse // constructor
	(
	) {
		__type = "GameForceEndConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    // Each successful MoveNext is followed by yielding the helper's enumerator. An exception
	    // ends the loop after SetException records it, so no partial step is yielded.
	    var pie = ServerResponseParseHelper.ParseClass_GameForceEndConquestBattleResponse(dictionary, this);
	    while(true)
	    {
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
