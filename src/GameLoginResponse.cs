/*
 * Holds the login reply: tutorial progress fields, borrowed_num, kiyaku_consent, server_time and
 * an item_reward_list array. The helper coroutine that ParseResponse advances fills them, and a
 * thrown exception is stored through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameLoginResponse : ServerWebResponse
{
	public int intro_tutorial;
	public long ingame_tutorial;
	public long ingame_tutorial_2;
	public int borrowed_num;
	public int kiyaku_consent;
	public long server_time;
	public SvItemData[] item_reward_list;

	public GameLoginResponse()
	{
		__type = "GameLogin";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameLoginResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
