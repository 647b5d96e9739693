/*
 * Builds the request for game/UpgradeConquestBase.do, which sends a single integer base_id. Create
 * stores it and binds RequestFactory and ResponseFactory into the inherited delegates. When
 * RequestFactory runs, it adds base_id as a form field, targets the path under
 * NetworkContext.commonURL, and returns a request marked as session-bound and for the SIM server
 * type.
 */
using UnityEngine;

public class GameUpgradeConquestBaseRequest : ServerWebRequestFunctions
{
	public int base_id;

	/// <summary>
	/// Private; base_id is stored after the delegates are bound.
	/// </summary>
	private GameUpgradeConquestBaseRequest(int base_id)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.base_id = base_id;
	}

	public static GameUpgradeConquestBaseRequest Create(int base_id)
	{
		return new GameUpgradeConquestBaseRequest(base_id);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/UpgradeConquestBase.do";

		WWWForm wwwf = new WWWForm();

		// Sent as decimal text; base_id 12 becomes "12".
		wwwf.AddField( "base_id", base_id.ToString() );

		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameUpgradeConquestBase",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is fixed to NetworkContext.commonURL for this overload.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameUpgradeConquestBaseResponse();
	}
}
