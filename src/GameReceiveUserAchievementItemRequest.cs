/*
 * Builds the POST to "game/ReceiveUserAchievementItem.do" that sends achievement_type and
 * achievement_id, and supplies GameReceiveUserAchievementItemResponse for the reply. Create
 * forwards both ints to the private constructor, which registers the request and response
 * factories in the inherited delegates and keeps the values in public fields that
 * RequestFactory_Common reads later. Like the other requests here, it is marked as needing a
 * session and targets SERVER_TYPE.SIM.
 */
using UnityEngine;


/// <summary>
/// ユーザアチーブメント取得
/// </summary>
public class GameReceiveUserAchievementItemRequest : ServerWebRequestFunctions
{
	public int achievement_type;
	public int achievement_id;
	
	
	
	// イニシャライザ
	private GameReceiveUserAchievementItemRequest( int achievement_type, int achievement_id )
	{
		ReqFactoryDelegate  = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		// 引数設定
		this.achievement_type = achievement_type;
		this.achievement_id = achievement_id;
		
	}
	
	// 生成
	public static GameReceiveUserAchievementItemRequest Create( int achievement_type, int achievement_id )
	{
		GameReceiveUserAchievementItemRequest ret = new GameReceiveUserAchievementItemRequest( achievement_type, achievement_id );
		
		return ret;
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// http
		string url = stBaseURL + "game/ReceiveUserAchievementItem.do";
		
		// POSTパラメータ
		WWWForm form     = new WWWForm();
		// Both ids are sent as decimal strings, e.g. achievement_type 2 and achievement_id 105
		// become "2" and "105".
		form.AddField("achievement_type", this.achievement_type.ToString());
		form.AddField("achievement_id", this.achievement_id.ToString());
		
		
		ServerWebRequest retWebRequest = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceiveUserAchievementItem", funcs );
		retWebRequest.sessionExist = true;
		retWebRequest.ServerType = SERVER_TYPE.SIM;
		return retWebRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// The base URL is read from NetworkContext.commonURL when this runs, not when Create ran.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	// 生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceiveUserAchievementItemResponse();
	}
	
}
