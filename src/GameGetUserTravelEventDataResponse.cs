/*
 * Holds the travel event fields returned by the server. It fills them by stepping through a parse
 * helper's enumerator and records any exception instead of letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserTravelEventDataResponse : ServerWebResponse
{
	public int 					is_event;
	public int 					is_info_enable;
	public int 					my_point;
	public int 					my_rank;
	public SvTravelPointNextReward 	next_reward;

	public GameGetUserTravelEventDataResponse()
	{
		is_event = 0;
		is_info_enable = 0;
		my_point = 0;
		my_rank = 0;
		// Allocated up front, so callers see a non-null object even before parsing.
		next_reward = new SvTravelPointNextReward();
		__type = "GameGetUserTravelEventData";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGetUserTravelEventDataResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
