/*
 * Runs one HTTP request at a time for a single server type. A phase machine in Update drives the
 * work, and a WebGet coroutine performs the exchange. A caller hands over a ServerWebRequest
 * through Receive. Update waits out the access interval, starts WebGet by name, then watches
 * eHTTPPhase and stException, which the coroutine sets, to choose between Done and Error. Either
 * way the result, headers or exception are written back onto the request and the slot is freed.
 * Init registers each instance per server type in a static dictionary, and cookies from responses
 * accumulate in oCookieCollection across requests.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Net;

//サーバ通信を行うクラス
public interface IServerWebAccessControl
{
	void SetAccessWaitTime(int time);
	SERVER_TYPE ServerType { get; set; }
	bool Receive(ServerWebRequest oWebRequest);
	void Abort(ServerWebRequest oWebRequest);
	ServerWebRequest CurrentRequest { get; }
	CookieCollection GetCookieCollection();
}
public class ServerWebAccessControl : MonoBehaviour, IServerWebAccessControl
{
	/// <summary>
	/// Static, so the GET or POST choice is shared by every instance; when false, form data is sent
	/// as a query string.
	/// </summary>
	public static bool isUsePOST=false;
	public bool isUseProxy;
	public enum Phase
	{
		Listen,
		RequestWait,
		Request,
		Requested,
		Wait,
		Done,
		Error,
		MAX
	};

	public enum HTTPPhase
	{
		Listen,
		Busy,
		Done,
		Complete,
		Error,
		MAX
	};


	Phase ePhase;
	/// <summary>
	/// Written by WebGet and abort, and reset to Listen after Done or Error; Update reads it to
	/// leave Requested and to enter Done.
	/// </summary>
	HTTPPhase eHTTPPhase;
	ServerWebRequest oWebRequest;
	HTTP.Request oRequest = null;
	Dictionary<string, string> oWebHeaderCollection = null;
	CookieCollection oCookieCollection = null;
	HttpStatusCode oHttpStatusCode = HttpStatusCode.OK;
	/// <summary>
	/// Set by WebGet on any failure; Update checks it before Complete in the Wait phase.
	/// </summary>
	System.Exception stException = null;
	string stReturn;
	//時間停止のための対応
	bool m_TimeoutFlg = false;
	/// <summary>
	/// Seconds to wait between taking a request and sending it, compared in RequestWait against the
	/// summed Time.deltaTime.
	/// </summary>
	protected float m_accessWaitTime = 0;    //アクセス間隔
	protected float m_accessWaitCount = 0;

	/// <summary>
	/// One control per server type; Init fills it and OnDestroy removes only its own entry.
	/// </summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessControl> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessControl>();

	public SERVER_TYPE ServerType{ get; set; }
	public ConfigParam Config { get; set; }

	public class ConfigParam{
		public bool encryptParam = false;
		public string stUserAgent;
	}


	public void SetAccessWaitTime( int time )
	{
		if( time >= 0 )
		{
			// The value is divided by 30, so 60 gives a wait of 2.0 seconds; a negative time keeps
			// the previous wait but still resets the counter.
			m_accessWaitTime = time / 30.0f;
		}
		m_accessWaitCount = 0;
	}

	//自身アクセスのプロパティ
	public ServerWebRequest CurrentRequest{get{return oWebRequest;}}

	//タイムアウトプロパティ
	bool TimeoutFlg{get{return m_TimeoutFlg;}set{m_TimeoutFlg = value;}}
	string m_RequestCoroutineName;

	void Awake()
	{
	}

	void Start()
	{
		ePhase = Phase.Listen;
		eHTTPPhase = HTTPPhase.Listen;
	}

	void Update()
	{
		switch(ePhase)
		{
		case Phase.Listen:
			if(oWebRequest == null) break;
			// A request stored by Receive starts the cycle, and the counter restarts so each
			// request waits the full interval.
			ePhase = Phase.RequestWait;
			m_accessWaitCount = 0;//カウントを初期化
			break;
		case Phase.RequestWait:
			m_accessWaitCount += Time.deltaTime;
			if( m_accessWaitCount < m_accessWaitTime ) break;	//待ち時間を経過していない
			// Clearing the previous error and timeout flag keeps an earlier failure from sending
			// this request straight to Error.
			stException = null;
			m_TimeoutFlg = false;
			ePhase = Phase.Request;
			break;

		case Phase.Request:
			m_RequestCoroutineName = "WebGet";
			// Starting by name lets abort stop it with StopCoroutine using the same string, which
			// Unity supports only for coroutines started by name.
			StartCoroutine( m_RequestCoroutineName, oWebRequest );
			ePhase = Phase.Requested;
			break;

		case Phase.Requested:
			// WebGet leaves Listen only once Send has run or setup has failed, so this holds until
			// the coroutine has done its setup.
			if(eHTTPPhase != HTTPPhase.Listen) ePhase = Phase.Wait;
			break;

		case Phase.Wait:
			if(stException != null)
			{
				ePhase = Phase.Error;
			}
			else if(eHTTPPhase == HTTPPhase.Complete)
			{
				ePhase = Phase.Done;
			}
			break;

		case Phase.Done:	//終了処理
			oWebRequest.isDone = true;
			oWebRequest.Exception = null;
			oWebRequest.stReturn = stReturn;
			// A new dictionary is made even when no headers were read, so a completed request
			// never has null here.
			oWebRequest.dcResponseHeader = new Dictionary<string, string>();
			if(oWebHeaderCollection != null)
			{
				foreach(string headerKey in oWebHeaderCollection.Keys)
				{
					oWebRequest.dcResponseHeader[headerKey] = oWebHeaderCollection[headerKey];
				}
			}

			//次のリクエストを待つ
			oWebRequest = null;
			ePhase = Phase.Listen;
			// Without this reset, Requested would see the old Complete value and move on at once
			// for the next request.
			eHTTPPhase = HTTPPhase.Listen;
			break;

		case Phase.Error:	//エラー処理
			if(oWebRequest != null)
			{
				if(stException != null)
				{
					oWebRequest.Exception = stException;
				}
				else
				{
					// Setting Exception also switches the request's phase to Error, which the
					// manager's ConnectingPhase waits for.
					oWebRequest.Exception = new System.Exception("error");
				}

				//次のリクエストを待つ
				oWebRequest = null;
			}

			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
			break;
		}
	}


	//破棄時にディクショナリから削除する
	void OnDestroy()
	{
		if( instanceDic.ContainsKey( ServerType ) )
		{
			// The identity check keeps a rejected duplicate from unregistering the instance that
			// owns this server type.
			if( instanceDic[ServerType] == this )
			{
				instanceDic.Remove( ServerType );
			}
		}
	}


	public static ServerWebAccessControl Instance( SERVER_TYPE serverType )
	{
		if( !instanceDic.ContainsKey( serverType ) )
		{
			return null;
		}
		return instanceDic[serverType];
	}

	//初期化
	public ServerWebAccessControl Init(SERVER_TYPE serverType, ConfigParam config )
	{
		ServerType = serverType;
		Config = config;
		// A second control for the same type destroys its own GameObject and returns null, so
		// callers must check the result.
		if( instanceDic.ContainsKey( serverType ) )
		{
			Destroy(gameObject);
			return null;
		}
		instanceDic[serverType] = this;
		DontDestroyOnLoad(gameObject);

		//ここに余分な処理を書かないように注意！
		return this;
	}


	//自身アクセスを送信依頼
	public bool Receive(ServerWebRequest oWebRequest)
	{
		return receive(oWebRequest);
	}

	//自身アクセスを中断依頼
	public void Abort(ServerWebRequest oWebRequest)
	{
		abort(oWebRequest);
	}

	//保存Cookieを取得
	public CookieCollection GetCookieCollection()
	{
		return oCookieCollection;
	}


	/*********************************************************
	プライベート関数
	*********************************************************/
	bool receive(ServerWebRequest oWebRequest)
	{
		// Only one request is held at a time; a false return leaves the caller to try again, as
		// the manager's RequestPhase does until it is accepted.
		if(this.oWebRequest != null) return false;

		this.oWebRequest = oWebRequest;

		return true;
	}

	void abort(ServerWebRequest oWebRequest)
	{
		// Calls for any request other than the one in flight are ignored.
		if(this.oWebRequest == oWebRequest)
		{
			if( oRequest != null )
			{
				oRequest.Abort();
			}
			oRequest = null;
			// The coroutine is stopped before the phases are reset so it cannot overwrite them
			// afterwards.
			StopCoroutine( m_RequestCoroutineName );
			eHTTPPhase = HTTPPhase.Listen;
			this.oWebRequest = null;
			ePhase = Phase.Listen;
		}
	}

	IEnumerator WebGet(ServerWebRequest serverWebRequest)
	{
		// A single one-frame yield if the previous exchange has not been reset yet, not a loop.
		if(eHTTPPhase != HTTPPhase.Listen)
		{
			yield return null;
		}

		//タイマー開始
		DateTime timeout = DateTime.Now.AddMilliseconds(NetworkContext.timeoutMsec);

		try
		{
			string stURL = serverWebRequest.stURL;

			// The form data becomes the query string for GET or the body for POST.
			byte[] abDataForPostData = serverWebRequest.oWWWForm.data;

			if( isUseProxy )
			{
				stURL = stURL.Replace("http:", "https:");
			}

			if( isUsePOST )
			{
				oRequest = new HTTP.Request("POST",stURL);
			}
			else
			{
				//GETパラメータ作成
				if(abDataForPostData.Length > 0)
				{
					if( Config.encryptParam )
					{
						// When encrypted, the whole form, read as ASCII, goes through
						// ServerParamsUtil.Encrypt and is sent as one value, as in
						// URL?param=result.
						string paramEncoded = "param="+ServerParamsUtil.Encrypt(System.Text.Encoding.ASCII.GetString(abDataForPostData), serverWebRequest.sessionExist);
						stURL += "?" + paramEncoded;
					}
					else
					{
						// An empty form leaves the URL without a query string.
						stURL += "?" + System.Text.Encoding.ASCII.GetString(abDataForPostData);
					}
				}
				oRequest = new HTTP.Request("GET",stURL);
			}

			//Cookie設定
			if(oCookieCollection != null)
			{
				// Saved cookies go into HTTP.Request's static cookie store, which every request
				// shares.
				HTTP.Request.cookies.Add(oCookieCollection);
			}

			if( isUsePOST )
			{
				oRequest.headers.Set("Content-Type","application/x-www-form-urlencoded");
				if( Config.encryptParam )
				{
					string paramEncoded = "param="+ServerParamsUtil.Encrypt(System.Text.Encoding.ASCII.GetString(abDataForPostData),serverWebRequest.sessionExist);
					oRequest.bytes = System.Text.Encoding.ASCII.GetBytes(paramEncoded);
				}
				else
				{
					oRequest.bytes = abDataForPostData;
				}
				// The length is taken from the final body, so it matches the encrypted form when
				// encryption is on.
				oRequest.headers.Set("Content-Length",oRequest.bytes.Length.ToString());
			}

			oRequest.headers.Set("User-Agent", Config.stUserAgent );

			if( isUseProxy )
			{
				oRequest.proxy_addr = "proxy.corp.example";
				oRequest.proxy_port = 8080;
			}

			//HTTP-AUTH
			if(!string.IsNullOrEmpty(NetworkContext.authUser))
			{
				// Base64に変換して、HTTP認証を使用する
				System.Text.Encoding oEncodingASCII = System.Text.Encoding.ASCII;
				// Standard Basic authentication: ASCII user:password encoded in Base64.
				string base64str = System.Convert.ToBase64String(oEncodingASCII.GetBytes(NetworkContext.authUser + ":" + NetworkContext.authPassword));
				oRequest.headers.Set("Authorization", "Basic " + base64str);
			}

			//リクエスト開始
			timeout = DateTime.Now.AddMilliseconds(NetworkContext.timeoutMsec);
			// The deadline was just renewed so setup time does not count; the Busy value set next
			// tells Update that the exchange has started.
			oRequest.Send();

			//通信後フェーズ
			eHTTPPhase = HTTPPhase.Busy;
		}
		catch(System.Exception ex)
		{
			stException = ex;
			eHTTPPhase = HTTPPhase.Error;
		}

		//リクエスト通信エラー処理
		if(eHTTPPhase == HTTPPhase.Error)
		{
			oRequest = null;
			yield break;
		}

		float progress = 0.0f;//通信状況監視用
		// Polled every 0.016 seconds. Each rise in Progress pushes the deadline forward, so only a
		// stall longer than timeoutMsec times out, not a slow but moving transfer.
		while(!oRequest.isDone)
		{
			if(oRequest.Progress > progress)
			{
				//タイマーをリセット
				timeout = DateTime.Now.AddMilliseconds(NetworkContext.timeoutMsec);
				progress = oRequest.Progress;
			}
			try
			{

				// タイムアウト処理
				if(System.DateTime.Now > timeout)
				{
					oRequest.Abort();
					TimeoutFlg = true;
					// Thrown and caught at once so a timeout takes the same Error path as other
					// failures; the manager treats TimeoutException as retryable.
					throw new System.TimeoutException("Request Time Out");
				}
			}
			catch(System.Exception ex)
			{
				stException = ex;
				eHTTPPhase = HTTPPhase.Error;
			}
			if(eHTTPPhase == HTTPPhase.Error)
			{
				oRequest = null;
				yield break;
			}

			yield return new WaitForSeconds(0.016f);

		}

		try
		{
			if(oRequest.exception != null)
			{
				throw oRequest.exception;
			}
			HTTP.Response oResponse = oRequest.response;

			oWebHeaderCollection = new Dictionary<string, string>();
			foreach(string headerKey in oResponse.headers.Keys){
				oWebHeaderCollection[headerKey] = oResponse.headers.Get(headerKey);
			}

			// Cookies for the request's URI are merged into oCookieCollection, which is re-added
			// to the shared store before each send.
			if(HTTP.Request.cookies.Count > 0)
			{
				if(oCookieCollection == null)
				{
					oCookieCollection = HTTP.Request.cookies.GetCookies(oRequest.uri);
				}else{
					oCookieCollection.Add(HTTP.Request.cookies.GetCookies(oRequest.uri));
				}
			}

			oHttpStatusCode = (HttpStatusCode)oResponse.status;

			// Update does not act on Done; it acts only on Complete or on the exception set when
			// the status is not OK.
			eHTTPPhase = HTTPPhase.Done;

			//ステータスチェック
			if(oHttpStatusCode == HttpStatusCode.OK) {
				//評価処理
				System.Text.Encoding oEncoding = System.Text.Encoding.UTF8;
				stReturn = oEncoding.GetString(oResponse.Bytes);
				eHTTPPhase = HTTPPhase.Complete;
			}else{
				// Any status other than OK is reported as a SocketException with code 10051, one
				// of the codes the manager's error check treats as retryable.
				throw new System.Net.Sockets.SocketException(10051);
			}
		}
		catch(System.Exception ex)
		{
			stException = ex;
			eHTTPPhase = HTTPPhase.Error;
		}




		oRequest = null;


		yield return null;
	}
}
