/*
 * Receives the GetUserAchievement reply into the achievements array, which starts null.
 * ParseResponse advances the helper's enumerator inside try/catch and yields outside it, since C#
 * forbids yield return inside a try block that has a catch clause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザアチーブメント取得
/// </summary>
public class GameGetUserAchievementResponse : ServerWebResponse
{
	// メンバ
	public SvAchievement[] achievements;
	
	
	// イニシャライザ
	public GameGetUserAchievementResponse()
	{
		achievements = null;
		__type = "GameGetUserAchievement";
	}
	
	
	// パース
	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		for( IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserAchievementResponse( dictionary, this ) ; ; )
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
