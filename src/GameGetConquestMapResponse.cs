/*
 * Holds the conquest map reply: the opponent's id, level and name, the battle finish time, a clear
 * rate, and per-base enemy status. The values are filled by stepping
 * ParseClass_GameGetConquestMapResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetConquestMapResponse : ServerWebResponse {
	public int is_end_conquest_battle = 0;
	public int opponent_user_id = 0;
	public int opponent_user_level = 0;
	/// <summary>
	/// This starts as an empty string rather than null, so it is safe to display before parsing
	/// sets it.
	/// </summary>
	public string opponent_user_name = string.Empty;
	public long battle_finish_time = 0;
	public int clear_rate = 0;
	/// <summary>
	/// Unlike the scalar fields, this stays null unless parsing assigns it, so check for null
	/// before iterating.
	/// </summary>
	public ConquestMapHubAttackData[] enemy_base_status = null;

	public GameGetConquestMapResponse // constructor
	(
	) {
		__type = "GameGetConquestMap";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameGetConquestMapResponse(dictionary, this);
	    while(true)
	    {
                // An exception from MoveNext is passed to SetException and ends parsing; the yield
                // lies outside the try, as C# requires.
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
