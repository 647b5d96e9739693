/*
 * Sends a debug request that changes one user resource by amount, with resType naming the
 * resource, and parses the returned user parameters into DbgDbgConsumeResourceResponse.param.
 * Create, RequestFactory and RequestFactory_Common build the form POST against
 * NetworkContext.commonURL plus the endpoint path. ResponseFactory supplies the response object.
 * Its ParseResponse runs the generated helper and records any parse exception on the response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// デバッグ用リソース消費
/// </summary>
// HTTPリクエストクラス
public class DbgDbgConsumeResourceRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public int		amount;		// 減らす量(マイナス値も可)
		public string		resType;		// リソースタイプ

	/// <summary>
	/// Create is the only way in because this constructor is private; it sets the factory delegates
	/// before storing the two parameters.
	/// </summary>
	private DbgDbgConsumeResourceRequest( int amount, string resType)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.amount = amount;
				this.resType = resType;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static DbgDbgConsumeResourceRequest Create(int amount, string resType)
	{
		return new DbgDbgConsumeResourceRequest(amount, resType);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "dbg/DbgConsumeResource.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("amount", amount.ToString());
				// amount, added just above, is sent as decimal text, so a value of -50 travels as
				// "-50"; resType goes into the form as the given string, without conversion.
				form.AddField("resType", resType);


		// The name "DbgDbgConsumeResource" matches the __type set in the response constructor,
		// which keeps the request and its response under one label.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgConsumeResource", funcs);

		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)	
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	/// <summary>
	/// レスポンスインスタンス生成
	/// </summary>
	public static ServerWebResponse ResponseFactory()	
	{
		return new DbgDbgConsumeResourceResponse();
	}

}


// HTTPレスポンスクラス
public class DbgDbgConsumeResourceResponse : ServerWebResponse
{

	// レスポンスフィールド
		public SvUserParam  		param;		// ユーザーパラメータ


	/// <summary>
	/// param is created here, so it is a real object rather than null before parsing begins.
	/// </summary>
	public DbgDbgConsumeResourceResponse()
	{

		// レスポンスフィールド初期化
			this.param = new SvUserParam();	
			

		__type = "DbgDbgConsumeResource";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// Only MoveNext sits in the try because yield return cannot appear in a try that has a
		// catch. An exception is kept through SetException, and the loop stops without rethrowing.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgConsumeResourceResponse(dictionary, this);
		while(true)
		{
			try
			{
				if ( !enumerator.MoveNext() )
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				this.SetException(ex);
				break;
			}
			yield return enumerator;
		}

	}

}
