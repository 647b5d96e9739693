/*
 * Carries the quest list and recast state for the glory map, filled by ServerResponseParseHelper
 * while ParseResponse runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ゲート画面
public class GameGloryMapResponse : ServerWebResponse
{
	public SvQuestData[] quests;
	
	public long recast_time_left;
	
	public int is_cast_enable;

	public GameGloryMapResponse()
	{
		// quests stays null unless the parser assigns it; the timer and flag default to zero.
		quests = null;
		recast_time_left = 0L;
		is_cast_enable = 0;
		__type = "GameGloryMap";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGloryMapResponse(dictionary,this);
		while( true )
		{
			try
			{
				// Exceptions from a parse step are stored with SetException and end the
				// enumeration early rather than propagating.
				if( e.MoveNext() == false ) break;
			}
			catch( System.Exception exception )
			{
				SetException( exception );
				yield break;
			}
			yield return e;
		}
	}
}
