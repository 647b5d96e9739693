/*
 * Has no payload fields, only the "GameSetHonor" type tag. ParseResponse runs the generated helper
 * step by step and records any exception through SetException instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSetHonorResponse : ServerWebResponse
{
	public GameSetHonorResponse()
	{
		this.__type = "GameSetHonor";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameSetHonorResponse(dictionary, this);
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
