/*
 * Holds the friend list reply; friend_code and friend_list start at 0 and null. ParseResponse
 * gives this object to ServerResponseParseHelper and steps the returned enumerator, recording any
 * step's exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetFriendListResponse : ServerWebResponse
{
	public int friend_code;
	/// <summary>
	/// Stays null unless parsing sets it, so readers need a null check.
	/// </summary>
	public SvFriendProfileData[] friend_list;
	public GameGetFriendListResponse()
	{
		friend_code = 0;
		friend_list = null;
		__type = "GameGetFriendList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetFriendListResponse (dictionary, this);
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
