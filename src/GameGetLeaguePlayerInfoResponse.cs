/*
 * Holds a league player's reply, a history array and three party arrays of SvShipAllData, and
 * hands itself to the shared parse helper step by step, recording any exception through
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetLeaguePlayerInfoResponse : ServerWebResponse
{
	public long last_attack_time = 0; // 最後に戦った時間
	/// <summary>
	/// These arrays start null, so code reading them must allow for null if parsing never assigned
	/// them.
	/// </summary>
	public SvUserLeagueData[] history = null;
	public SvShipAllData[] party1 = null;
	public SvShipAllData[] party2 = null;
	public SvShipAllData[] party3 = null;

	public GameGetLeaguePlayerInfoResponse()
	{
		this.__type = "GameGetLeaguePlayerInfo";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GameGetLeaguePlayerInfoResponse(dictionary, this);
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
