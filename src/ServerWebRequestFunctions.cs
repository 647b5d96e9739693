/*
 * Abstract holder for a pair of factories that a subclass fills in. ServerWebRequestFacade calls
 * ReqFactoryDelegate to build the request, passing this object along, and calls
 * RespFactoryDelegate once the reply is ready to be parsed.
 */
using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// ReqとRespのペアを作るためのクラス(継承する)
/// </summary>
public abstract class ServerWebRequestFunctions
{
	public ServerWebRequestFactoryDelegate 	ReqFactoryDelegate;		// Requestのオブジェクト生成関数へのポインタ
	public ServerResponseFactoryDelegate	RespFactoryDelegate;	// Responseのオブジェクト生成関数へのポインタ
	
	/// <summary>
	/// リクエストのオブジェクト生成関数
	/// </summary>
	public delegate ServerWebRequest ServerWebRequestFactoryDelegate(
		ServerResponseDelegate rspDelegate, 
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs
	);
	
	/// <summary>
	/// レスポンスのオブジェクト生成関数
	/// </summary>
	public delegate ServerWebResponse ServerResponseFactoryDelegate();
}
