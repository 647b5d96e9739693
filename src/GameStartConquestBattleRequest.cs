/*
 * Builds the request for game/StartConquestBattle.do from an integer base_id and a string
 * skill_id. Create stores both and binds the inherited request and response factory delegates.
 * RequestFactory reads them when invoked, posts them as form fields to the path under
 * NetworkContext.commonURL, and returns a session-bound request for the SIM server type.
 * ResponseFactory returns the battle response.
 */
using UnityEngine;

public class GameStartConquestBattleRequest : ServerWebRequestFunctions
{
	public int base_id;
	public string skill_id;

	/// <summary>
	/// Private; skill_id is held as given, with no checking here.
	/// </summary>
	private GameStartConquestBattleRequest(int base_id, string skill_id)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.base_id = base_id;
		this.skill_id = skill_id;
	}

	public static GameStartConquestBattleRequest Create(int base_id, string skill_id)
	{
		return new GameStartConquestBattleRequest(base_id,skill_id);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/StartConquestBattle.do";

		WWWForm wwwf = new WWWForm();

		// base_id is converted to text, while skill_id is already a string and is added unchanged;
		// base_id 4 with skill_id "7" sends "4" and "7".
		wwwf.AddField( "base_id", base_id.ToString() );
		wwwf.AddField( "skill_id", skill_id );

		// The name passed here equals the response's __type text.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameStartConquestBattle",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameStartConquestBattleResponse();
	}
}
