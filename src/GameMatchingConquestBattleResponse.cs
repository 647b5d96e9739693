/*
 * Holds the matching reply: an is_battle value, the enemy list, the skill list and
 * enable_skill_total_num. Parsing steps through ParseClass_GameMatchingConquestBattleResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameMatchingConquestBattleResponse : ServerWebResponse {
	public int is_battle = 0;
	/// <summary>
	/// Both arrays start null and stay null unless parsing assigns them, so callers must check
	/// before use.
	/// </summary>
	public SvConquestMatchingData[] enemy_list = null;
	public SvConquestUserSkillInfo[] skill_list = null;
	public int enable_skill_total_num = 0;

	public GameMatchingConquestBattleResponse // constructor
	(
	) {
		__type = "GameMatchingConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameMatchingConquestBattleResponse(dictionary, this);
	    while(true)
	    {
                // The first exception is handed to SetException and stops parsing. The yield stays
                // outside the try because C# disallows it inside a try with a catch.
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
