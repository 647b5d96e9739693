/*
 * Receives the ReceiveUserAchievementItem reply into next, a single SvAchievement; unlike the
 * array fields of the other responses, it starts as a new object, not null. ParseResponse steps
 * the helper's parse enumerator and records the first exception through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザアチーブメント取得
/// </summary>
public class GameReceiveUserAchievementItemResponse : ServerWebResponse
{
	// メンバ
	public SvAchievement next;
	
	
	// イニシャライザ
	public GameReceiveUserAchievementItemResponse()
	{
		next = new SvAchievement();
		__type = "GameReceiveUserAchievementItem";
	}
	
	
	// パース
	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		for( IEnumerator e = ServerResponseParseHelper.ParseClass_GameReceiveUserAchievementItemResponse( dictionary, this ) ; ; )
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
