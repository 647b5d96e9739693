/*
 * Holds the conquest log reply, with attack_logs and defense_logs. Parsing runs
 * ParseClass_GameGetConquestLogResponse one step per MoveNext and stops at the first exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetConquestLogResponse : ServerWebResponse {
	/// <summary>
	/// Both log containers are created up front, so they are never null even if parsing never
	/// assigns them.
	/// </summary>
	public SvConquestBattleAttackLogs attack_logs = new SvConquestBattleAttackLogs();
	public SvConquestBattleDefenceLogs defense_logs = new SvConquestBattleDefenceLogs();

	public GameGetConquestLogResponse // constructor
	(
	) {
		__type = "GameGetConquestLog";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameGetConquestLogResponse(dictionary, this);
	    while(true)
	    {
                // The try wraps only MoveNext because C# forbids yield inside a try with a catch.
                // Any exception goes to SetException and ends the loop.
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
