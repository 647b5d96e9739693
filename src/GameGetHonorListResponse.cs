/*
 * Holds the honor list as an SvHonorInfo array that stays null unless the generated helper assigns
 * it. A parse that throws is only recorded through SetException, so readers should expect null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetHonorListResponse : ServerWebResponse
{
	public SvHonorInfo[] honorObjs;
	public GameGetHonorListResponse()
	{
		this.honorObjs = null;
		this.__type = "GameGetHonorList";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetHonorListResponse(dictionary, this);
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
