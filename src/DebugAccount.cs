/*
 * Registers an account with the game server and, on a successful response, resets local
 * PlayerPrefs to hold only the new account ID. RegisterID sends the normal registration request
 * when no ID is given, and the debug request carrying that ID otherwise. Each request goes through
 * m_Connector to its own callback. Both callbacks keep the UNITY5_READY integer, wipe every other
 * key, store an empty account_hash and the returned account_id, then raise isDone; a failed
 * response leaves isDone false.
 */
using UnityEngine;

public class DebugAccount : MonoBehaviour
{
	private ConnectBase m_Connector = new ConnectBase();
	private bool	m_Done;
	private Procedure m_Proc = new Procedure();
	private LoginUtil.LoginInfo m_loginInfo;
	private bool m_connecting;

	private string m_account_id = string.Empty;

	public bool isDone { get { return m_Done; } }

	protected void RegisterID(string account_id)
	{

		// With no common URL set, nothing is sent and isDone keeps its previous value.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}


		m_loginInfo = new LoginUtil.LoginInfo(string.Empty, 0);
		string language = "JA";

		if (string.IsNullOrEmpty(account_id))
		{
			m_Connector.Request(GameRegistAccountRequest.Create(m_loginInfo.uuid, language, m_loginInfo.platform
			                                                    , m_loginInfo.platform_id, m_loginInfo.device, m_loginInfo.carrier)
			                    ,CallbackRegister ,false);
		}
		else
		{
			m_Connector.Request(DbgDbgRegistAccountRequest.Create(m_loginInfo.uuid, account_id, language, m_loginInfo.platform
			                                                      , m_loginInfo.platform_id, m_loginInfo.device, m_loginInfo.carrier)
			                    ,CallbackRegister_Debug ,false);
		}
		m_Done = false;
		m_Proc.Func = null;
	}

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if(success)
		{
			// gameサーバーで結果取得
			GameRegistAccountResponse resultCode = response as GameRegistAccountResponse;
			m_account_id = resultCode.account_id;

			int tutorial = PlayerPrefs.GetInt("UNITY5_READY", 0);
			// DeleteAll also removes keys saved by other code, such as the tutorial debug
			// settings, so only UNITY5_READY is read beforehand and written back.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("UNITY5_READY", tutorial);
			PlayerPrefs.SetString("account_hash", string.Empty);
			PlayerPrefs.SetString("account_id", m_account_id);

			m_Done = true;
		}
		else
		{

		}
	}

	protected void CallbackRegister_Debug(bool success, ServerWebResponse response)
	{
		if(success)
		{
			// gameサーバーで結果取得
			DbgDbgRegistAccountResponse resultCode = response as DbgDbgRegistAccountResponse;
			m_account_id = resultCode.account_id;

			int tutorial = PlayerPrefs.GetInt("UNITY5_READY", 0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("UNITY5_READY", tutorial);
			PlayerPrefs.SetString("account_hash", string.Empty);
			PlayerPrefs.SetString("account_id", m_account_id);

			m_Done = true;
		}
		else
		{

		}
	}
}
