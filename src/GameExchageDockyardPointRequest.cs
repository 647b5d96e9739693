/*
 * Builds the request for game/ExchageDockyardPoint.do from three integers: type, drawing_id and
 * num. Create stores them and binds the inherited factory delegates. RequestFactory reads the
 * stored values only when it runs, sends each as a form field against NetworkContext.commonURL,
 * and returns a session-bound SIM-server request. ResponseFactory supplies a
 * GameExchageDockyardPointResponse.
 */
using UnityEngine;

public class GameExchageDockyardPointRequest : ServerWebRequestFunctions
{
	public int type;
	public int drawing_id;
	public int num;

	/// <summary>
	/// Private; Create is the only way in, and fields stay public, so they can still be changed
	/// before RequestFactory runs.
	/// </summary>
	private GameExchageDockyardPointRequest(int type, int drawing_id, int num)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.type = type;
		this.drawing_id = drawing_id;
		this.num = num;
	}

	public static GameExchageDockyardPointRequest Create(int type, int drawing_id, int num)
	{
		return new GameExchageDockyardPointRequest(type,drawing_id,num);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ExchageDockyardPoint.do";

		WWWForm wwwf = new WWWForm();

		// Each integer becomes its decimal text. For example, type 1, drawing_id 205 and num 3 are
		// sent as "1", "205" and "3", in that field order.
		wwwf.AddField( "type", type.ToString() );
		wwwf.AddField( "drawing_id", drawing_id.ToString() );
		wwwf.AddField( "num", num.ToString() );

		// The request name matches the __type string set by GameExchageDockyardPointResponse.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameExchageDockyardPoint",funcs);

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
		return new GameExchageDockyardPointResponse();
	}
}
