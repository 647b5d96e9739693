/*
 * Receives the league menu reply as three SvLeagueMenu values, passing itself to the shared parse
 * helper step by step and recording any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetLeagueMenuResponse : ServerWebResponse
{
	/// <summary>
	/// The menus are created up front, so all three are non-null from construction even if parsing
	/// stops early.
	/// </summary>
	public SvLeagueMenu pvp = new SvLeagueMenu();
	public SvLeagueMenu ga = new SvLeagueMenu();
	public SvLeagueMenu conquest = new SvLeagueMenu();

	public GameGetLeagueMenuResponse()
	{
		this.__type = "GameGetLeagueMenu";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameGetLeagueMenuResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!it.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                SetException(e);
                break;
            }
            yield return it;
        }
		
		yield break;
	}
}
