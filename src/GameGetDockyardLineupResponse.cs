using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the dockyard lineup reply: a refresh time, two item arrays, and two integer values.
/// </summary>
public class GameGetDockyardLineupResponse : ServerWebResponse
{
	/// <summary>
	/// A long, so Unix seconds beyond the int range still fit.
	/// </summary>
	public long refresh_unix_time;
	/// <summary>
	/// Both arrays start null, so readers must handle null until ParseResponse has assigned them.
	/// </summary>
	public SvUserDockyardItemData[] dockyard_items;
	public SvUserPremiumItemData[] premium_items;
	public int is_renewed;
	public int reset_cp;

	public GameGetDockyardLineupResponse()
	{
		this.refresh_unix_time = 0L;

		this.dockyard_items = null;

		this.premium_items = null;

		this.is_renewed = 0;

		this.reset_cp = 0;

		__type = "GameGetDockyardLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// Parsing fills this instance in place, one helper step per loop pass.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetDockyardLineupResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!enumerator.MoveNext())
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				// 例外をゲームで処理
				System.Exception exception = ex;
				this.SetException(exception);
				break;
			}
			yield return enumerator;
		}
	}
}
