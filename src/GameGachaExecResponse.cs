/*
 * Receives the result of a gacha run: the item used, granted items, bonus items, heroes and packs,
 * plus reset messages, all assigned by ServerResponseParseHelper as ParseResponse is advanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 召喚ルーレット実行
public class GameGachaExecResponse : ServerWebResponse
{
	public SvItemData used_item;
	
	public int is_present_box;
	
	public string auto_box_reset_msg;
	
	public string auto_box_reset_detail;
	
	public SvItemData[] bonus_items;
	
	public SvItemData[] items;
	
	public SvUserHeroData[] heroes;
	
	public SvGachaPack[] packs;

	public GameGachaExecResponse()
	{
		// used_item starts as an empty object and the strings as empty, but the four arrays stay
		// null until the parser assigns them, so callers must check them for null.
		used_item = new SvItemData();
		is_present_box = 0;
		auto_box_reset_msg = string.Empty;
		auto_box_reset_detail = string.Empty;
		bonus_items = null;
		items = null;
		heroes = null;
		packs = null;
		__type = "GameGachaExec";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGachaExecResponse(dictionary,this);
		while( true )
		{
			try
			{
				// An exception thrown while advancing the parse helper is recorded with
				// SetException and stops parsing; it cannot be caught around the yield because C#
				// disallows yield return in a try with a catch.
				if( e.MoveNext() == false ) break;
			}
			catch( System.Exception exception )
			{
				SetException( exception );
				yield break;
			}
			yield return e;
		}
	}
}
