/*
 * Holds the server's reply to a completed Apple purchase, preset to zeros and an empty message,
 * and fills it by stepping a generated parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AppleCompleteIapPurchaseAppleResponse : ServerWebResponse
{
	public int cp;
	public int cp_destination;
	public string msg;
	public int stat;
	public int remaining_days;
	public long buy_again_start_ts;
	public AppleCompleteIapPurchaseAppleResponse()
	{
		this.cp = 0;
		this.cp_destination = 0;
		this.msg = string.Empty;
		this.stat = 0;
		this.remaining_days = 0;
		this.buy_again_start_ts = 0L;
		this.__type = "AppleCompleteIapPurchaseApple";
	}
	/// <summary>
	/// Yields the helper enumerator itself, not its Current, once per successful step. A throw from
	/// MoveNext goes to SetException and ends iteration without being rethrown.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AppleCompleteIapPurchaseAppleResponse(dictionary, this);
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
