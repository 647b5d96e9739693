/*
 * Holds the battle result reply: an end flag, a ConquestResult and the leader's hero icon. Parsing
 * steps ParseClass_GameResultConquestBattleResponse until it finishes or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameResultConquestBattleResponse : ServerWebResponse {
	public int is_end_conquest_battle = 0;
	/// <summary>
	/// result and leader are created up front, so they are never null even if parsing does not
	/// assign them.
	/// </summary>
	public ConquestResult result = new ConquestResult();
	public SvConquestHeroIcon leader = new SvConquestHeroIcon();

	public GameResultConquestBattleResponse // constructor
	(
	) {
		__type = "GameResultConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameResultConquestBattleResponse(dictionary, this);
	    while(true)
	    {
                // A throw from MoveNext goes to SetException and ends parsing. The yield stays
                // outside the try because C# forbids yield inside a try that has a catch.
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
