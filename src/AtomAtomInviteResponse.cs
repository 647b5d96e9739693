/*
 * Holds the invite URL and code the AtomInvite call returns, filled by a parse helper that
 * ParseResponse steps through.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AtomAtomInviteResponse : ServerWebResponse
{
	public string invite_url;
	public string invite_code;

	public AtomAtomInviteResponse()
	{
		__type = "AtomAtomInvite";
	}

	/// <summary>
	/// An exception from the helper is stored with SetException and ends the loop instead of
	/// escaping the iterator.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomInviteResponse (dictionary, this);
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
