/*
 * Holds the prizepack_id and info_msg the AtomReward call returns; ParseResponse fills them by
 * stepping a parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AtomAtomRewardResponse : ServerWebResponse
{
	public int prizepack_id;
	public string info_msg;

	public AtomAtomRewardResponse()
	{
		__type = "AtomAtomReward";
	}

	/// <summary>
	/// Each MoveNext runs inside try, so a helper failure is recorded by SetException and parsing
	/// stops there.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomRewardResponse (dictionary, this);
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
