/*
 * Created by GameGetLoginBonusRequest.ResponseFactory; carries one received bonus, the bonus
 * calendar and regulation_id_for_info, and ParseResponse steps the parse helper over this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetLoginBonusResponse : ServerWebResponse
{
	public SvLoginBonus received_bonus;
	public SvLoginBonus[] bonus_calendar;
	public int regulation_id_for_info;

	public GameGetLoginBonusResponse()
	{
		__type = "GameGetLoginBonus";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLoginBonusResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				// A failure is kept through SetException and stops parsing.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
