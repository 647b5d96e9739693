/*
 * Builds the POST to "game/GetUserAchievement.do" with place_id and is_clear_new as form fields,
 * and supplies GameGetUserAchievementResponse for the reply. Create passes both ints to the
 * private constructor, which registers the request and response factories in the inherited
 * delegates and stores the arguments in public fields. The form is filled when RequestFactory
 * runs, so a field changed after Create but before that call is the value that gets sent.
 */
using UnityEngine;


/// <summary>
/// ユーザアチーブメント取得
/// </summary>
public class GameGetUserAchievementRequest : ServerWebRequestFunctions
{
	public int place_id;
	public int is_clear_new;
	
	
	
	// イニシャライザ
	private GameGetUserAchievementRequest( int place_id, int is_clear_new )
	{
		ReqFactoryDelegate  = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		// 引数設定
		this.place_id = place_id;
		this.is_clear_new = is_clear_new;
		
	}
	
	// 生成
	public static GameGetUserAchievementRequest Create( int place_id, int is_clear_new )
	{
		GameGetUserAchievementRequest ret = new GameGetUserAchievementRequest( place_id, is_clear_new );
		
		return ret;
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// http
		string url = stBaseURL + "game/GetUserAchievement.do";
		
		// POSTパラメータ
		WWWForm form     = new WWWForm();
		// Each int goes out as its decimal text, e.g. place_id 12 becomes "12".
		form.AddField("place_id", this.place_id.ToString());
		form.AddField("is_clear_new", this.is_clear_new.ToString());
		
		
		// The tag matches the response's __type, "GameGetUserAchievement".
		ServerWebRequest retWebRequest = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserAchievement", funcs );
		retWebRequest.sessionExist = true;
		retWebRequest.ServerType = SERVER_TYPE.SIM;
		return retWebRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	// 生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserAchievementResponse();
	}
	
}
