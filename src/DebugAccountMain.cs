/*
 * Scene object that registers a debug account as soon as it wakes, then moves to the top_title
 * scene. Awake hands RegisterID to m_Proc and additively loads get_url, and Update drives m_Proc
 * each frame. RegisterID sends the debug registration with an empty account ID and clears
 * m_Proc.Func. A successful callback resets PlayerPrefs to the new account ID before changing
 * scene.
 */
using UnityEngine;

public class DebugAccountMain : SceneObject
{
	private ConnectBase m_Connector = new ConnectBase();
	private bool m_Done;
	private Procedure m_Proc = new Procedure();
	private LoginUtil.LoginInfo m_loginInfo;
	private bool m_connecting;

	private string m_account_id = string.Empty;

	public bool isDone { get { return m_Done; } }

	protected override void OnSingletonAwake()
	{
		m_Proc.Func = RegisterID;
		SceneManager.LoadAdditive("get_url");
	}

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;

		if (null != m_Connector && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}

		m_Connector = null;
	}

	public override bool IsSceneLoadCompleted()
	{
		return true;
	}

	public void Update()
	{
		m_Proc.Execute();
	}

	private void RegisterID()
	{

		// Returning here skips clearing m_Proc.Func, so RegisterID stays assigned until a common
		// URL exists.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}


		m_loginInfo = new LoginUtil.LoginInfo(string.Empty, 0);
		int platformID = 2;

		m_Connector.Request(DbgDbgRegistAccountRequest.Create(m_loginInfo.uuid, m_account_id, "JA", m_loginInfo.platform
		                                                      , platformID, m_loginInfo.device, m_loginInfo.carrier)
		                    ,CallbackRegister ,false);
		m_Proc.Func = null;
	}

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if(success)
		{
			// gameサーバーで結果取得
			DbgDbgRegistAccountResponse resultCode = response as DbgDbgRegistAccountResponse;
			m_account_id = resultCode.account_id;

			int tutorial = PlayerPrefs.GetInt("UNITY5_READY", 0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("account_hash", string.Empty);
			PlayerPrefs.SetString("account_id", m_account_id);
			PlayerPrefs.SetInt("UNITY5_READY", tutorial);
			m_Proc.Func = null;

			SceneManager.ChangeScene("top_title");
		}
	}
}
