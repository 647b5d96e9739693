/*
 * Receives the rewards, the updated glory quests and the remaining recast time after a glory map
 * reward claim, assigned by ServerResponseParseHelper as ParseResponse is advanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 栄誉イベントマップ獲得報酬
public class GameGloryMapRewardResponse : ServerWebResponse
{
	public SvItemData[] rewards;
	
	public SvGloryUserQuest[] glory_quests;
	
	public long recast_time_left;

	public GameGloryMapRewardResponse()
	{
		// Both arrays start null and stay so unless the parser assigns them; recast_time_left
		// starts at zero.
		rewards = null;
		glory_quests = null;
		recast_time_left = 0L;
		__type = "GameGloryMapReward";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGloryMapRewardResponse(dictionary,this);
		while( true )
		{
			try
			{
				// A failing parse step is captured with SetException and parsing stops there
				// instead of throwing to the caller.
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
