/*
 * Prepares a networked test run. It loads the server URLs if needed, registers a fresh debug
 * account, lets a subclass set tutorial state, then reloads boot and waits for login. Only after
 * all of that does it raise the static ReadyToTest flag. Static helpers lengthen the running
 * test's timeout.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// テスト用ネットワークアクセサ: 新しいデバッグアカウントを登録して boot からログインし, 終わったら ReadyToTest を立てる.
/// 接続先は get_url (NetworkContext.rootURL, 設定 GAME_SERVER_URL) から得る.
/// </summary>
public class TestNetWorkAccessor : MonoBehaviour
{
	/// <summary>
	/// 他のテストが待つフラグ. Awake で下ろす.
	/// </summary>
	public static bool ReadyToTest = false;

	private ConnectBase m_Connector = new ConnectBase();
	private bool m_registered;

	void Awake()
	{
		ReadyToTest = false;
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(LoginCharenge());
		ReadyToTest = true;
	}

	/// <summary>
	/// 新しいデバッグアカウントを登録し, boot からそのアカウントでログインする.
	/// </summary>
	public IEnumerator LoginCharenge()
	{
		// get_url is loaded only when no common URL is known yet; the loop then waits until its
		// singleton exists and reports done.
		if (NetworkContext.commonURL == string.Empty)
		{
			SceneManager.LoadAdditive("get_url");
			while (SingletonBase<GetUrlMain>.Instance == null || !SingletonBase<GetUrlMain>.Instance.isDone)
			{
				yield return null;
			}
		}

		m_registered = false;
		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo(string.Empty, 0);
		m_Connector.Request(
			DbgDbgRegistAccountRequest.Create(login_info.uuid, TestLoginMain.GenerateUserName(), "JA",
				login_info.platform, login_info.platform_id, login_info.device, login_info.carrier),
			CallbackRegister);
		// m_registered is set only by a successful CallbackRegister; after a failed registration
		// this loop keeps waiting.
		while (!m_registered)
		{
			yield return null;
		}

		setTutorialState();

		SceneManager.ChangeScene("boot");
		while (!SceneManager.IsDone)
		{
			yield return null;
		}
		while (SingletonBase<LoginMain>.Instance == null || !SingletonBase<LoginMain>.Instance.isDone)
		{
			yield return null;
		}
	}

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// Stores the new account id with an empty hash before the boot scene's login runs.
			PlayerPrefs.SetString("account_hash", string.Empty);
			PlayerPrefs.SetString("account_id", (response as DbgDbgRegistAccountResponse).account_id);
			m_registered = true;
		}
		else
		{
			Debug.LogError("テスト用アカウントの登録に失敗");
		}
	}

	/// <summary>
	/// 登録の後, ログインの前に呼ぶ. チュートリアルの状態を決める (ここではサーバーの進行のまま).
	/// </summary>
	public virtual void setTutorialState()
	{
	}

	/// <summary>
	/// 実行中のテストの制限時間を延ばす.
	/// </summary>
	public static void ExtendTime(float time)
	{
		var runner = FindObjectOfType<UnityTest.TestRunner>();
		if (runner != null && runner.currentTest != null)
		{
			runner.currentTest.timeout += time;
		}
	}

	/// <summary>
	/// 待つ分だけ制限時間を延ばして待つ.
	/// </summary>
	public static WaitForSeconds TestWaitForSeconds(float time)
	{
		// The timeout grows by the same seconds before the wait starts, so the wait does not use
		// up the test's time limit.
		ExtendTime(time);
		return new WaitForSeconds(time);
	}
}
