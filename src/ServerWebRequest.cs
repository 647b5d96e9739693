/*
 * Carries one request's URL, form, callbacks and, after sending, its result. Its phase is changed
 * by the controller through isDone and Exception and read by the manager. The constructor resets
 * every field through commonInitialize, then sets the form and the delegates. ResetForRetry
 * returns a failed request to WaitResponse so it can be resent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ServerWebRequest
{
	//コンストラクタ
	public ServerWebRequest(string url, WWWForm wf, ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, string tagName, ServerWebRequestFunctions funcs)
	{
		commonInitialize(url, tagName);

		this.oWWWForm    = wf;
		m_respDlgt       = rspDelegate;
		m_respErrDlgt    = rspErrDelegate;
		m_errmsgHandler  = errmsgHandler;
		m_errmsgHandlerFatal  = errmsgHandlerFatal;
		m_FuncObj        = funcs;
	}

	public SERVER_TYPE ServerType;
	public enum Phase{
		WaitResponse,
		Complete,
		Error,
		MAX
	}
	public Phase phase{get{return ePhase;}}
	// リクエスト組み立て用
	public string stURL;
	public WWWForm oWWWForm;
	// レスポンス用
	public string stReturn;
	public Dictionary<string, string> dcResponseHeader;
	Phase ePhase;
	System.Exception exception;
	public System.Exception Exception{
		get{return exception;}
		set{
			exception = value;
			// Only a non-null value changes the phase; setting null leaves Error or Complete as it
			// was.
			if(value!=null) ePhase = Phase.Error;
		}
	}

	public bool m_IsTime;               //時刻を要求するかどうか
	public string m_RequestType;        //チャットリクエストごとの名前

	//レスポンスコールバック
	public ServerResponseDelegate m_respDlgt;

	//エラーレスポンスコールバック
	public ServerResponseDelegate m_respErrDlgt;

	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandler = null;
	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandlerFatal = null;

	public ServerWebRequestFunctions m_FuncObj;

	public bool sessionExist;


	//完了取得
	public bool isDone
	{
		get
		{
			return (ePhase==Phase.Complete);
		}
		set
		{
			// Setting false never clears an Error phase; it only turns Complete back into
			// WaitResponse.
			if(value) ePhase = Phase.Complete;
			else if(ePhase != Phase.Error) ePhase = Phase.WaitResponse;
		}
	}

	public bool isError
	{
		get
		{
			return (ePhase==Phase.Error);
		}
	}

	public void ResetForRetry()
	{
		exception = null;
		stReturn = null;
		dcResponseHeader = null;
		ePhase = Phase.WaitResponse;
	}

	//共通初期化
	protected void commonInitialize(string stURL, string type)
	{
		this.stURL          = stURL;
		this.m_RequestType  = type;
		exception           = null;
		stReturn            = null;
		dcResponseHeader    = null;
		ePhase              = Phase.WaitResponse;
		m_FuncObj			= null;
		m_respDlgt			= null;
		m_respErrDlgt		= null;
		m_errmsgHandler		= null;
		m_errmsgHandlerFatal = null;
		// Defaults are sessionExist true and server type SIM, unless the caller changes them after
		// construction.
		sessionExist = true;
		ServerType = SERVER_TYPE.SIM;
	}
};
