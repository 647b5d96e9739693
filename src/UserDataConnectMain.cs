/*
 * Requests the user's data from the server after GetUrlMain and LoginMain are done, then stores it
 * in UserDataManager, GameFunction and TimeManager. OnSingletonAwake gives Connect to a Procedure
 * that Update executes every frame. Connect returns early while either of those singletons exists
 * and is unfinished; otherwise it sends the request through ConnectBase and clears m_Proc.Func.
 * CallbackUserData applies a successful response and sets IsCompleted, which stays false if the
 * request fails.
 */
using UnityEngine;

/// <summary>
/// ユーザーデータ通信
/// ユーザー情報を取得する
/// GetUrl、Loginと同時に通信はできないため、完了を待ってから通信する
/// </summary>
public class UserDataConnectMain : SingletonBase<UserDataConnectMain>
{
	/// <summary>
	/// 完了
	/// </summary>
	private bool m_Completed = false;

	/// <summary>
	/// 通信管理クラス
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// 呼び出し関数管理クラス
	/// </summary>
	private Procedure m_Proc = new Procedure();

	/// <summary>
	/// 終了しているか
	/// </summary>
	public bool IsCompleted { get { return m_Completed; } }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		m_Proc.FuncExec = Connect;
	}

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;

		// 通信中なら中断する
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			// A request still in flight when the singleton is destroyed is aborted.
			m_Connector.Abort();
		}
		m_Connector = null;
	}

	private void CallbackUserData(bool success, ServerWebResponse response)
	{
		//----------------------------------------
		// 通信成功.
		if (success)
		{
			// レスポンス取得
			GameGetUserDataResponse res = response as GameGetUserDataResponse;

			// ユーザーデータ設定する
			UserDataManager.SetUserData(res.user_id, res.friend_code, res.user_data, true);
			UserDataManager.SetUserGuildData(res.user_guild_data, res.guild_name, res.last_guild_invite_time);

			GameFunction.SetGameFunctionData(res.functions);
			TimeManager.ServerTime = res.server_time;

			// 完了.
			m_Completed = true;
		}
	}

	private void Connect()
	{
		// A singleton that does not exist is treated as finished and does not block the request.
		if (SingletonBase<GetUrlMain>.Instance != null && !SingletonBase<GetUrlMain>.Instance.isDone) return;
		if (SingletonBase<LoginMain>.Instance != null && !SingletonBase<LoginMain>.Instance.isDone) return;

		// ユーザーデータ通信
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			CallbackUserData,
			true,
			true
		);
		m_Proc.Func = null;
	}
}
