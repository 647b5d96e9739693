/*
 * Queues requests for one server type and moves each one, one at a time, through idle, request,
 * connecting and processing phases. The current phase is held as a method in m_Proc and run from
 * Update. Requests go to the IServerWebAccessControl given to Init. Once a request's phase becomes
 * Complete or Error, its response is fetched through ServerWebRequestFacade by handle, queued for
 * GetResponseData and passed to the delegates. Failures choose a dialog path: retry, maintenance,
 * or normal or fatal by res_code, and ErrorPhase drops every queued request and response.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public enum SERVER_TYPE{
	SIM,
	CHAT,
	INVALUE,
	/// <summary>
	/// MAX_CLIENT shares INVALUE's value, 2, and serves as the count of client types.
	/// </summary>
	MAX_CLIENT = INVALUE
};

//通信エラーダイアログのコールバックデリゲート
public delegate void ServerResponseDelegate(SERVER_TYPE serverType);


//サーバ通信を管理するクラス
public class ServerWebAccessManager : MonoBehaviour
{
	public delegate bool ErrorMessageHandler(ServerWebResponse response);

	[Serializable]
	public class ConfigParam{
		public bool verbose = false;
	}

	//サーバー通信のタイプ
	public SERVER_TYPE ServerType { get; set; }

	//Tool上で設定した値
	public ConfigParam Config { get; set; }

	//リクエストキュー
	Queue<ServerWebRequest> m_WebRequestQueue;
	//現在のリクエスト
	ServerWebRequest m_CurrentWebRequest;
	/// <summary>
	/// Handle returned by ServerWebRequestFacade.StartResponse, used to poll for the response and
	/// then end it.
	/// </summary>
	int m_FacadeHandle = 0;

	ServerResponseDelegate m_RespDlgt = null;
	ServerResponseDelegate m_RespErrDlgt = null;
	ErrorMessageHandler m_ErrMsgHandler = null;

	//レスポンスキュー
	Queue<ServerWebResponse> m_WebResponseQueue;
	ServerWebResponse m_LastWebResponse;
	int m_ResponseWaitCount = 0;
	bool m_ErrorFlg = false;
	System.Exception m_Exception = null;
	bool m_RetryFlg = false;

	/// <summary>
	/// Number of idle calls to skip before the next request, taken from each response's
	/// client_wait.
	/// </summary>
	int m_ClientWait = 0;

	//リクエスト数
	public int RequestQueueNum{get{return m_WebRequestQueue.Count;}}

	//現在の通信状況を取得(フローやデバッグ出力に使う)
	public bool IsConnecting
	{
		get
		{
			// True while any phase other than IdlePhase runs or while requests are still queued.
			return (m_Proc.Func!=IdlePhase) || (m_WebRequestQueue.Count > 0);
		}
	}

	//通信エラーが発生したかどうかを取得(主に通信エラー発生時に実行させる処理に使う)
	public Exception Exception
	{
		get{return m_Exception;}
	}


	//レスポンスを受け取った時にコールバックしてくるデリゲート
	public System.Action<ServerWebResponse> ResponseDelegate {get;set;}


	Procedure m_Proc = new Procedure();


	/**********************************************************************
	テスト用static関数
	**********************************************************************/
	private static Dictionary<SERVER_TYPE, ServerWebAccessManager> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessManager>();

	void Awake()
	{
		m_WebRequestQueue = new Queue<ServerWebRequest>();
		m_WebResponseQueue = new Queue<ServerWebResponse>();
	}

	void Start()
	{
		m_Proc.Func = IdlePhase;
	}

	void Update()
	{
		m_Proc.Execute();
	}


	public static int debugDummySize = 0;
	string GenerateRandomString(int size)
	{
		char[] chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
		char[] ret = new char[size];
		for( int i = 0; i < size; ++i )
		{
			// Random.Range with int arguments excludes the upper bound, so the index stays within
			// the 62 characters.
			ret[i] = chars[UnityEngine.Random.Range(0,chars.Length)];
		}
		return new string( ret );
	}

	//アイドルフェーズ
	void IdlePhase()
	{
		if( IdlePhaseClientWait() )
		{
			if(m_WebRequestQueue.Count > 0 && m_CurrentWebRequest == null)
			{
				m_CurrentWebRequest = m_WebRequestQueue.Dequeue();
				// The current tick count is added as _tm_ so each sent form differs; retries go
				// straight to RequestPhase and do not add it again.
				m_CurrentWebRequest.oWWWForm.AddField( "_tm_", DateTime.Now.Ticks.ToString() );
				if( debugDummySize > 0 )
				{
					m_CurrentWebRequest.oWWWForm.AddField( "_dummy_", GenerateRandomString(debugDummySize) );
				}
				m_Proc.FuncExec = RequestPhase;
			}
		}
	}

	bool IdlePhaseClientWait()
	{
		// With client_wait 3, three calls return false and the fourth returns true.
		if( m_ClientWait == 0 )
			return true;
		m_ClientWait--;
		return false;
	}

	//リクエストフェーズ
	void RequestPhase()
	{
		// Stays here until the controller accepts, since Receive refuses while it still holds
		// another request.
		if( mController.Receive(m_CurrentWebRequest) )
		{
			m_Proc.FuncExec = ConnectingPhase;
		}
	}

	//コネクトフェーズ
	void ConnectingPhase()
	{
		// The controller sets this phase through isDone or Exception on the request.
		ServerWebRequest.Phase phase = m_CurrentWebRequest.phase;
		if(phase == ServerWebRequest.Phase.Complete || phase == ServerWebRequest.Phase.Error)
		{
			m_FacadeHandle = ServerWebRequestFacade.StartResponse(m_CurrentWebRequest);
			m_LastWebResponse = null;
			m_ResponseWaitCount = 0;
			m_Proc.FuncExec = ProcessingPhase;
		}
	}

	//プロセッシングフェーズ
	void ProcessingPhase()
	{
		m_ResponseWaitCount ++;
		m_LastWebResponse = ServerWebRequestFacade.GetResponse(m_FacadeHandle);
		if(m_LastWebResponse != null)
		{
			// The error check sets m_ErrorFlg and m_Exception, and the delegates are copied from
			// the request, before the branch below uses them.
			ServerWebResponse wk = ProcessingGetResponse();
			ProcessingErrorCheck(wk);
			ProcessingCallbackDelegate(wk);
			if(m_ErrorFlg)
			{
				ProcessingErrorDialog(wk);
			}
			else
			{
				ProcessingSuccess();
			}
		}
	}

	//終了処理(ダイアログ)
	void ErrorPhase()
	{
		// Every pending request and response is dropped, so requests queued behind a failed one
		// are never sent.
		if(m_RespErrDlgt != null) m_RespErrDlgt(ServerType);
		m_ErrorFlg = false;

		//全部の通信リクエストをキャンセル
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		m_CurrentWebRequest = null;

		m_Proc.FuncExec = IdlePhase;
	}

	//リトライ待ち時
	void WaitRetryPhase()
	{
		// The flags are cleared here, and the phase stays here until a dialog callback moves it
		// on.
		SystemFunction.SuspendIndicator();
		m_RetryFlg = false;
		m_ErrorFlg = false;
	}


	/**********************************************************************
	ヘルパー
	**********************************************************************/

	//レスポンスを取得して、レスポンスキューに入れる
	ServerWebResponse ProcessingGetResponse()
	{
		ServerWebRequestFacade.EndResponse(m_FacadeHandle);
		ServerWebResponse wk = m_LastWebResponse;
		m_WebResponseQueue.Enqueue(wk);
		m_ClientWait = m_LastWebResponse.client_wait;

		if( Config.verbose )
		{
			string log = "Call class name : <color=#ffffffff>" + m_CurrentWebRequest.m_RequestType + "</color> / res_code:" + wk.res_code;
			if( wk.exception != null )
				log += " / Error:" + wk.exception.Message;
		}
		return wk;
	}

	//通信が成功した時のみ
	void ProcessingSuccess()
	{
		if(m_RespDlgt != null) m_RespDlgt(ServerType);

		//次の通信に移行
		m_CurrentWebRequest = null;
		m_Proc.FuncExec = IdlePhase;
	}

	//通信が失敗した時のみ
	void ProcessingErrorDialog( ServerWebResponse wk )
	{
		// A handler that returns true takes over the display, and processing goes straight to
		// ErrorPhase.
		if( m_ErrMsgHandler != null && m_ErrMsgHandler(wk) )
		{
			//ダイアログ処理は通知外部に任せる
			m_Proc.FuncExec = ErrorPhase;
			return;
		}

		//致命的なエラーの場合はOKボタンのあるエラーダイアログを出してサーバリセットのアビリティリクエストを投げる
		if(m_RetryFlg)
		{
			ProcessingErrorDialogRetry();
		}
		else if(!string.IsNullOrEmpty(wk.url))
		{
			ProcessingErrorDialogMaintenance(wk.url);
		}
		else
		{
			// Base data can yield states other than 0, 1 and 2, and those match no case.
			switch(GetErrorType(wk.res_code))
			{
			case 0:		//通常
				ProcessingErrorDialogNormal();
				break;
			case 1:		//警告
				ProcessingErrorDialogNormal();
				break;
			case 2:		//致命的なエラー
				ProcessingErrorDialogFatal();
				break;
			}
		}
	}

	/*
	 * ダイアログ処理１：エラーとして扱う
	 */
	void ProcessingErrorDialogFatal()
	{
		DialogBase.SystemDialog.Open(
			NetworkExceptionDialog.GetMessage(
				NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL,
				m_Exception), null, null,
			()=>{
				SystemFunction.ResumeIndicator();
				// The response queued for this attempt is dequeued, then the same request is reset
				// and resent without passing through IdlePhase.
				GetResponseData();
				m_CurrentWebRequest.ResetForRetry();
				m_Proc.Func = RequestPhase;
			}, Localization.Get("ERROR_BUTTON_RETRY"),
			()=>{
				m_Proc.FuncExec = ErrorPhase;
				SceneManager.ReDownload();
			}, Localization.Get("ERROR_BUTTON_FATAL"), false);
		m_Proc.FuncExec = WaitRetryPhase;
	}
	/*
	 * ダイアログ処理２：メンテナンス中だった
	 */
	void ProcessingErrorDialogMaintenance(string url)
	{
		DialogBase.SystemDialog.Open(
			m_Exception.Message, null, null,
			()=>{
				m_Proc.FuncExec = ErrorPhase;
				SceneManager.ReDownload();
			}, Localization.Get("ERROR_BUTTON_FATAL"),
			()=>{
				Application.OpenURL(url);
			}, Localization.Get("ERROR_BUTTON_MAINTENANCE"), true);
		SystemFunction.SuspendIndicator();
		// Processing stops after this dialog until a button handler sets a phase.
		m_Proc.Func = null;
	}
	/*
	 * ダイアログ処理３：OKのみの普通のエラー
	 */
	void ProcessingErrorDialogNormal()
	{
		NetworkExceptionDialog.Request(
			NetworkExceptionDialog.CALLER_ID.WEBACCESS_NORMAL,
			m_Exception, null, Localization.Get("DIALOG_BUTTON_OK"));
		//コールバックは呼び出し元に任せる
		m_Proc.FuncExec = ErrorPhase;
	}
	/*
	 * ダイアログ処理４：リトライ処理
	 */
	void ProcessingErrorDialogRetry()
	{
		NetworkExceptionDialog.Request(
			NetworkExceptionDialog.CALLER_ID.WEBACCESS_RETRY,
			m_Exception,
			() =>{
				SystemFunction.ResumeIndicator();
				GetResponseData();
				m_CurrentWebRequest.ResetForRetry();
				m_Proc.Func = RequestPhase;
			}, Localization.Get("ERROR_BUTTON_RETRY"));

		//通信を再送するまでまつ
		m_Proc.FuncExec = WaitRetryPhase;
	}

	//コールバック用のデリゲートを取得
	void ProcessingCallbackDelegate(ServerWebResponse wk)
	{
		// Copied from each request so the success and error paths call that request's delegates;
		// ResponseDelegate runs for every response, failed or not.
		m_RespDlgt =		m_CurrentWebRequest.m_respDlgt;
		m_RespErrDlgt =		m_CurrentWebRequest.m_respErrDlgt;
		m_ErrMsgHandler =	m_CurrentWebRequest.m_errmsgHandler;

		if( ResponseDelegate != null )
			ResponseDelegate( wk );

	}

	//エラーをチェック
	void ProcessingErrorCheck(ServerWebResponse wk)
	{
		if(!wk.IsSuccess())
		{
			m_Exception = wk.exception;
			// Timeouts and the socket errors below count as retryable; any other failure falls
			// through to the maintenance or res_code handling.
			if(m_Exception is System.TimeoutException)
			{
				m_RetryFlg = true;
			}else if (m_Exception is System.Net.Sockets.SocketException) {
				var sock_err = m_Exception as System.Net.Sockets.SocketException;
				// ネットワーク接続失敗のエラーコードについては以下参照
				// https://msdn.microsoft.com/ja-jp/library/system.net.sockets.socketerror(v=vs.110).aspx
				//	WSAETIMEDOUT = 10060
				//	WSAHOSTNOTFOUND = 11001
				//	WSAENETUNREACH = 10051
				switch(sock_err.ErrorCode) {
				case (int)System.Net.Sockets.SocketError.NetworkUnreachable:
				case (int)System.Net.Sockets.SocketError.TimedOut:
				case (int)System.Net.Sockets.SocketError.HostNotFound:
					m_RetryFlg = true;
					break;
				}
			}
			m_ErrorFlg = true;
		}
	}

	//エラーコードからエラー種別を獲得
	int GetErrorType(int res_code)
	{
		// Missing base data and an unknown res_code both make the error fatal (2).
		if(BaseDataManager.GetBaseData() == null)
		{
			//初回のアクセスはBaseDataが取れていない
			return 2;
		}else{
			SvResCodeData data = Array.Find(BaseDataManager.GetBaseData().resCodeList, (a)=>{return a.res == res_code;});
			if(data == null)
			{
				return 2;
			}else{
				return data.state;
			}
		}
		// ※シーンを遷移してしまって，自動リトライの時にBaseDataが取れない場合が存在した
	}

	void OnDestroy()
	{
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		if( instanceDic.ContainsKey( ServerType ) )
		{
			// The identity check keeps a rejected duplicate from unregistering the registered
			// manager.
			if( instanceDic[ServerType] == this )
			{
				instanceDic.Remove( ServerType );
			}
		}
	}


	public static ServerWebAccessManager Instance( SERVER_TYPE serverType )
	{
		if( !instanceDic.ContainsKey( serverType ) )
		{
			return null;
		}
		return instanceDic[serverType];
	}

	//初期化
	public ServerWebAccessManager Init(SERVER_TYPE serverType, IServerWebAccessControl controller, ConfigParam config )
	{
		ServerType = serverType;
		Config = config;
		mController = controller;
		if( instanceDic.ContainsKey( serverType ) )
		{
			if( TestDefine.TEST_MODE )
			{
				// Test mode removes the duplicate at once instead of at the end of the frame.
				DestroyImmediate(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
			return null;
		}
		instanceDic[serverType] = this;
		DontDestroyOnLoad(gameObject);
		//ここに余分な処理を書かないように注意！
		return this;
	}


	/**********************************************************************
	外部用関数
	**********************************************************************/
	//サーバ通信リクエスト追加
	public void Request(ServerWebRequest oServerWebRequest)
	{
		// Duplicates are not checked; Abort removes every queued entry equal to the request.
		m_WebRequestQueue.Enqueue(oServerWebRequest);
	}

	//レスポンスを取得
	public ServerWebResponse GetResponseData()
	{
		// Queue.Dequeue throws InvalidOperationException when no response is queued.
		return m_WebResponseQueue.Dequeue();
	}

	//アクセスキャンセル
	public void Abort(ServerWebRequest oServerWebRequest)
	{
		if( m_CurrentWebRequest == oServerWebRequest )
		{
			// For the request in flight, the controller aborts its HTTP exchange and the manager
			// returns to idle.
			mController.Abort( m_CurrentWebRequest );
			m_CurrentWebRequest = null;
			m_Proc.FuncExec = IdlePhase;
		}
		else if( m_WebRequestQueue.Contains(oServerWebRequest) )
		{
			// A queued request is removed by rebuilding the queue without it, keeping the order of
			// the rest.
			Queue<ServerWebRequest> wkQueue = new Queue<ServerWebRequest>();
			foreach( var wk in m_WebRequestQueue )
			{
				if( wk != oServerWebRequest )
				{
					wkQueue.Enqueue( wk );
				}
			}
			m_WebRequestQueue = wkQueue;
		}
	}


	IServerWebAccessControl mController = null;
}
