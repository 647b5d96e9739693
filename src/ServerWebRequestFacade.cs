/*
 * Routes server calls through one singleton. Request has the caller's ServerWebRequestFunctions
 * build a request and hands it to the ServerWebAccessManager for its server type. StartResponse
 * issues an integer handle and starts a coroutine that turns the raw reply into a
 * ServerWebResponse over several frames. Callers poll GetResponse with that handle and call
 * EndResponse to clear the slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
public class ServerWebRequestFacade : SingletonBase<ServerWebRequestFacade>
{
	/// <summary>
	/// Request開始
	/// </summary>
	public static ServerWebRequest Request(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebRequestFunctions funcs, ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		return SingletonBase<ServerWebRequestFacade>.Instance._request(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs);
	}
	
	/// <summary>
	/// Response開始
	/// </summary>
	public static int StartResponse(ServerWebRequest oServerWebRequest)
	{
		return SingletonBase<ServerWebRequestFacade>.Instance._response(oServerWebRequest);
	}
	
	/// <summary>
	/// Responseを取得
	/// </summary>
	public static ServerWebResponse GetResponse(int handle)
	{
		// Unknown handles and handles still being processed both return null, so a null result
		// alone does not tell them apart.
		if(SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse.ContainsKey(handle))
		{
			return SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[handle];
		}
		
		return null;
	}
	
	/// <summary>
	/// Responseを破棄
	/// </summary>
	public static void EndResponse(int handle)
	{
		// Stores null but keeps the key, so a later GetResponse for this handle returns null.
		SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[handle] = null;
	}
	
	/// <summary>
	/// Requestを中断
	/// </summary>
	public static void Abort(ServerWebRequest oServerWebRequest)
	{
		SingletonBase<ServerWebRequestFacade>.Instance._abort(oServerWebRequest);
	}
	
	/// <summary>
	/// Pre-incremented in _response, so the first handle issued is 1.
	/// </summary>
	private int mHandleCount;
		
	/// <summary>
	/// 使用するフレームタイム。これ以上の同期処理をしない。
	/// </summary>
	public float			mFrameOccupyRate = 0.9f;
	
	/// <summary>
	/// 使用するフレームタイム。 これ未満は最低限次の処理をするのに使う。
	/// </summary>
	public float			mFrameMinProcRate = 0.4f;
	
	private Dictionary<int, ServerWebResponse> dicServerWebResponse = new Dictionary<int, ServerWebResponse>();
	
	private ServerWebRequestFacade(){}
	
	protected override void OnSingletonAwake()
	{
	}
	
	protected override void OnSingletonDestroy()
	{
		// Stopping the coroutines leaves any handle still being processed at null for good.
		this.StopAllCoroutines();
	}
	
	/// <summary>
	/// Requestサーバーへの実処理
	/// </summary>
	private ServerWebRequest _request(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		ServerWebRequest oServerWebRequest = funcs.ReqFactoryDelegate(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs);
		ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Request(oServerWebRequest);
		return oServerWebRequest;
	}
	/// <summary>
	/// レスポンスの実処理
	/// </summary>
	private int _response(ServerWebRequest oServerWebRequest)
	{
		int handle = ++mHandleCount;
		
		this.StartCoroutine(this._response_core(oServerWebRequest, handle));
		return handle;
	}
	private IEnumerator _response_core(ServerWebRequest oServerWebRequest, int handle)
	{
		// Marks the handle as in progress, so GetResponse returns null until a result is stored.
		dicServerWebResponse[handle] = null;
		ServerWebResponse oResponse = oServerWebRequest.m_FuncObj.RespFactoryDelegate();
		if(oResponse == null)
			oResponse = new ErrorResponse();
		
		// Errorがあったらそのまま返す
		if(oServerWebRequest.Exception != null)
		{
			oResponse.SetException(oServerWebRequest.Exception);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}
			
		// レスポンスを取得
		ServerSimpleJSON jsonDecode = null;
		try
		{
			jsonDecode = new ServerSimpleJSON(oServerWebRequest.stReturn, true);
		}
		catch(Exception exp) {
			Exception ex = exp;
			oResponse.SetException(ex);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}
		
		// Time budgets come from the target frame rate. At 30 fps a frame is about 0.0333 s, so
		// maxWaitTime is about 0.030 s and minProcTime about 0.0133 s. With targetFrameRate at -1
		// both are negative and the loop yields after every step; at 0 they are infinite and the
		// loop never yields.
		float maxWaitTime = (1f / Application.targetFrameRate)*mFrameOccupyRate;
		float minProcTime = (1f / Application.targetFrameRate)*mFrameMinProcRate;
		float lastTime = Time.realtimeSinceStartup;
		float lastTime2 = lastTime;
		
		// 展開
		Dictionary<string, object> resultDict = default(Dictionary<string, object>);
		try
		{
			resultDict = jsonDecode.parse();
		}
		catch(Exception exp) {
			Exception ex = exp;
			oResponse.SetException(ex);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}
		
		// lastTime restarts after parsing while lastTime2 keeps the earlier stamp, so parse time
		// counts toward minProcTime but not toward maxWaitTime.
		lastTime = Time.realtimeSinceStartup;
			
		// JSON展開
		if(resultDict == null) {
			var socketEx = new SocketException(10051);
			oResponse.SetException(socketEx);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}
		IEnumerator en = oResponse.ParseResponse(resultDict);
		// This first yield waits one frame before the manual MoveNext loop below.
		yield return null;
			
		// Each MoveNext runs one step of the response's own parser. After a step that sets an
		// exception, the partial response is stored and processing stops.
		while (en.MoveNext())
		{
			if(oResponse.exception != null)
			{
				dicServerWebResponse[handle] = oResponse;
				yield break;
			}
			
			float nextTime = Time.realtimeSinceStartup;
			// Yields only when two conditions both hold: the time since the last yield reaches
			// maxWaitTime, and the time since the last resume reaches minProcTime.
			if((nextTime - lastTime) >= maxWaitTime && (nextTime - lastTime2) >= minProcTime)
			{
				yield return null;
				lastTime = nextTime;
				lastTime2 = Time.realtimeSinceStartup;
			}
		}
		dicServerWebResponse[handle] = oResponse;
	}
	
	private void _abort(ServerWebRequest oServerWebRequest)
	{
		ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Abort(oServerWebRequest);
	}
}
