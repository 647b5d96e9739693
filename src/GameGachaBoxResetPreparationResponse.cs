/*
 * Holds the gacha box state and lineup from before and after the reset, filled in by
 * ServerResponseParseHelper while ParseResponse is stepped through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 召喚ルーレットボックスリセット準備情報
public class GameGachaBoxResetPreparationResponse : ServerWebResponse
{
	public SvGachaBox before_box_gacha;
	
	public SvGachaLineup[] before;
	
	public SvGachaBox after_box_gacha;
	
	public SvGachaLineup[] after;
	
	public string message;
	
	public string webview_url;

	public GameGachaBoxResetPreparationResponse()
	{
		// The box objects start as empty instances but both lineup arrays start null, so readers
		// must null-check before and after unless the parser assigns them.
		before_box_gacha = new SvGachaBox();
		before = null;
		after_box_gacha = new SvGachaBox();
		after = null;
		message = string.Empty;
		webview_url = string.Empty;
		__type = "GameGachaBoxResetPreparation";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGachaBoxResetPreparationResponse(dictionary,this);
		while( true )
		{
			try
			{
				// Only MoveNext sits inside the try because C# forbids yield return inside a try
				// that has a catch; a parse exception is stored with SetException and ends the
				// enumeration instead of reaching the caller.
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
