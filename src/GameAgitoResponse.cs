/*
 * Receives the Agito reply: ranking_rewards starts null, and ParseResponse steps the helper's
 * parse enumerator, yielding after each step and stopping on the first exception, which it stores
 * with SetException instead of letting it escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フェス終了
/// </summary>
public class GameAgitoResponse : ServerWebResponse
{
	// メンバ
	public SvRankingRewardInfo[] ranking_rewards;
	
	
	// イニシャライザ
	public GameAgitoResponse()
	{
		ranking_rewards = null;
		__type = "GameAgito";
	}
	
	
	// パース
	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		for( IEnumerator e = ServerResponseParseHelper.ParseClass_GameAgitoResponse( dictionary, this ) ; ; )
		{
			// private メソッドを IEnumerator として渡し、呼び出し元で回すように回避。
			try
			{
				if( false == e.MoveNext() )
				{
					break;
				}
			}
			catch( System.Exception exception )
			{
				SetException( exception );
				break;
			}
			yield return e;
		}
	}
}
