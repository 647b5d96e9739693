/*
 * Issues server requests while tracking a Connecting state and an optional spinner. Success
 * responses carry user data into UserDataManager, either as live data or as a pool. The caller's
 * callback receives true with the response, or false with the error data.
 */
using System;

public class ConnectBase
{
	protected enum Mode
	{
		Wait = 0 ,
		Connecting ,
	}
	protected Mode m_Mode;

	public bool IsConnecting
	{
		get
		{
			return (m_Mode == Mode.Connecting);
		}
	}

	/// <summary>
	/// Joins the values with underscores: {1,2,3} gives "1_2_3", and an empty array gives "".
	/// </summary>
	public string GetUnderScoreString<T>(T[] a) where T : System.IFormattable
	{
		string str = string.Empty;
		foreach (T i in a) {
			str += i.ToString();
			str += "_";
		}
		str = str.TrimEnd(new[] { '_' });

		return str;
	}

	/// <summary>
	/// コネクションのリクエスト
	/// </summary>
	/// <param name="req">サーバリクエスト用の構造体</param>
	/// <param name="dlgt">コネクションからのコールバック</param>
	/// <param name="userdata_pool">ユーザデータプールを指定対象に格納する</param>
	public bool Request(
		  ServerWebRequestFunctions		req
		, System.Action<bool, ServerWebResponse>		dlgt
		, bool							userdata_pool			= false
		, bool							indicator				= true
		, ServerWebAccessManager.ErrorMessageHandler	errmsgHandler			= null
		, ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal		= null
	) {
		// チュートリアル
		if (TutorialManager.IsTutorial && TutorialManager.DummyCommunication(req, dlgt)) {
			// During the tutorial a dummy reply may be used instead. In that case m_Mode and the
			// spinner are left untouched.
			return true;
		}

		m_Mode = Mode.Connecting;

		if (indicator)
			SystemFunction.ShowIndicator(true, Spinner.Msg.Connecting);

		// The first lambda handles a response and the second an error. Both reset the mode and the
		// request before calling dlgt, so dlgt can start a new Request.
		m_CurrentWebRequest = ServerWebRequestFacade.Request((serverType) => {
			// レスポンス
			if (indicator)
				SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);

			m_Mode = Mode.Wait;
			m_CurrentWebRequest = null;

			var res = ServerWebAccessManager.Instance(serverType).GetResponseData();
			// If the response is null or not a success, the success lambda calls no callback.
			if (res != null && res.IsSuccess())
			{
				if (res.user_data != null)
				{
					if( !userdata_pool )
					{
						// ユーザデータを展開
						if (req.GetType() == typeof(GameGetUserDataRequest)){
							// データ取得時に変更されたKeyを記録
							UserDataManager.SetUserData(res.user_data, true);
						} else {
							UserDataManager.SetUserData(res.user_data);
						}
					}
					else
					{
						// ユーザデータプールを展開
						UserDataManager.SetUserDataPool( res.user_data );
					}
				}

				if (dlgt != null)
					dlgt(true, res);
			}
		}, (serverType) => {
			// エラー
			if (indicator)
				SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);

			m_Mode = Mode.Wait;
			m_CurrentWebRequest = null;

			var err = ServerWebAccessManager.Instance(serverType).GetResponseData();

			if (dlgt != null)
				dlgt(false, err);
		}, req, errmsgHandler, errmsgHandlerFatal);

		// Returns true whether or not a dummy reply was used.
		return true;
	}

	~ConnectBase()
	{
		// The finalizer runs on the collector's thread; as under the engine's runtime, an exception
		// thrown here (the facade already destroyed) is logged and does not end the program.
		try
		{
			if (IsConnecting)
			{
				Abort();
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}

	int m_Counter = 0;

	/// <summary>
	/// コネクションを強制終了
	/// </summary>
	public void Abort()
	{
		// Brings m_Counter down to zero if it was positive.
		while (m_Counter > 0) {
			m_Counter--;
		}
		// The spinner is hidden here even when the request was made without one.
		SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);

		if (m_CurrentWebRequest != null)
		{
			ServerWebRequestFacade.Abort( m_CurrentWebRequest );
			m_CurrentWebRequest = null;
		}
		m_Mode = Mode.Wait;
	}
	
	ServerWebRequest m_CurrentWebRequest;
}
