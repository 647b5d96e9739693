/*
 * Receives remaining_days and buy_again_start_ts from the debug shop call, both starting at zero.
 * Parsing runs the generated helper step by step, and any exception it throws is recorded through
 * SetException rather than propagated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgCpShopExecResponse : ServerWebResponse
{
	public int remaining_days;
	public long buy_again_start_ts;
	public DbgDbgCpShopExecResponse()
	{
		this.remaining_days = 0;
		this.buy_again_start_ts = 0L;
		this.__type = "DbgDbgCpShopExec";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgCpShopExecResponse(dictionary, this);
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
