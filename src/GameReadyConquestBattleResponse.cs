/*
 * Holds the ready-battle reply: the usable hero cap, the opponent data, the used hero infos, an
 * end flag and the selected passive and active skills. Parsing steps through
 * ParseClass_GameReadyConquestBattleResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadyConquestBattleResponse : ServerWebResponse {
	public int usable_hero_max_num = 0;
	/// <summary>
	/// These two objects are created up front, so they are never null even if parsing skips them.
	/// </summary>
	public SvConquestBattleData opponent_data = new SvConquestBattleData();
	public SvConquestBattleUsedHeroInfos used_hero_infos = new SvConquestBattleUsedHeroInfos();
	public int is_end_conquest_battle = 0;
	/// <summary>
	/// Both skill arrays start null and stay null unless parsing assigns them.
	/// </summary>
	public SvReadyConquestSkill[] selected_skill_passive = null;
	public SvReadyConquestSkill[] selected_skill_active = null;

	public GameReadyConquestBattleResponse // constructor
	(
	) {
		__type = "GameReadyConquestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {


	    var pie = ServerResponseParseHelper.ParseClass_GameReadyConquestBattleResponse(dictionary, this);
	    while(true)
	    {
                // The first exception is passed to SetException and stops parsing. The yield sits
                // outside the try, as C# requires when a catch is present.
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
