/*
 * Receives the reply to starting an Apple purchase, with need_parental_confirm at 0 and both ids
 * empty until ParseResponse runs the generated helper. A failure in the helper is stored through
 * SetException and stops parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AppleStartIapPurchaseAppleResponse : ServerWebResponse
{
	public int need_parental_confirm;
	public string item_id;
	public string uniq_id;
	public AppleStartIapPurchaseAppleResponse()
	{
		this.need_parental_confirm = 0;
		this.item_id = string.Empty;
		this.uniq_id = string.Empty;
		this.__type = "AppleStartIapPurchaseApple";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AppleStartIapPurchaseAppleResponse(dictionary, this);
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
