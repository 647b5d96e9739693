/*
 * Holds the reply to a completed Google purchase, with the same fields and zero or empty defaults
 * as the Apple completion response. ParseResponse drives the generated helper one step at a time,
 * yielding the helper enumerator itself at each step. If MoveNext throws, it stores the exception
 * with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GoogleCompleteIapPurchaseGoogleResponse : ServerWebResponse
{
	public int cp;
	public int cp_destination;
	public string msg;
	public int stat;
	public int remaining_days;
	public long buy_again_start_ts;
	public GoogleCompleteIapPurchaseGoogleResponse()
	{
		this.cp = 0;
		this.cp_destination = 0;
		this.msg = string.Empty;
		this.stat = 0;
		this.remaining_days = 0;
		this.buy_again_start_ts = 0L;
		this.__type = "GoogleCompleteIapPurchaseGoogle";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GoogleCompleteIapPurchaseGoogleResponse(dictionary, this);
		while (true)
		{
			bool move;
			try
			{
				move = en.MoveNext();
			}
			catch (Exception ex)
			{
				Exception e = ex;
				base.SetException(e);
				break;
			}
			if (!move)
			{
				break;
			}
			yield return en;
		}
		yield break;
	}
}
