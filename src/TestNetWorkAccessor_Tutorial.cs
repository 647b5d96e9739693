/*
 * Drives a tutorial test from a fresh account. Start runs testStart, which sets the frame rate and
 * server address and then hands off to LoadState. LoadState points NetworkContext.rootURL at the
 * test server, loads the account scenes and registers a new account through ConnectBase. It then
 * waits for login to finish, runs the optional prepareDelegate coroutine and presses the policy
 * dialog's accept button. CallbackRegister and LoadState meet through account_connection_finish.
 * The static ReadyToTest flag is cleared in Awake and set once registration succeeds and the
 * "boot" scene change has been requested.
 */
using UnityEngine;
using System.Collections;
using System;

public class TestNetWorkAccessor_Tutorial : MonoBehaviour
{
	public bool account_connection_finish { get; private set; }
	public Func<IEnumerator> prepareDelegate;
	private string DefaultTestServerIPAddress = "10.25.161.24";
	public string TestTragetServerIPAddress;
	private string ipAddress;
	private ConnectBase m_Connector = new ConnectBase();
	private string m_account_id;

    public static bool ReadyToTest = false;

	void Awake()
	{
		ReadyToTest = false;
	}

	void Start()
	{
		StartCoroutine(testStart());
	}
	IEnumerator testStart()
	{
        Application.targetFrameRate = 60;

        Debug.LogWarning("== Connect of TestNetworkAccesser TestAPI ==");

        this.ipAddress = this.DefaultTestServerIPAddress;

        yield return null;

        this.StartCoroutine(LoadState());
	}

	void RegisterID()
	{
		DateTime now = DateTime.Now;
		m_account_id = now.ToString("yyMMddHHmmss");

        m_account_id = TestLoginMain.GenerateUserName();
		// With no common URL this returns without sending a request, so account_connection_finish
		// stays false and LoadState keeps waiting.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}

		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo(string.Empty, 0);

		int tutorial_type = 2; 
		
		m_Connector.Request(
			DbgDbgRegistAccountRequest.Create(
			login_info.uuid,
			m_account_id,
			"JA" ,
			login_info.platform, 
			tutorial_type, 
			login_info.device,
			login_info.carrier),
			CallbackRegister
		);
		

	}

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			DbgDbgRegistAccountResponse reg_resp = response as DbgDbgRegistAccountResponse;
			// The id the server returns replaces the locally generated name and is saved to
			// PlayerPrefs for the later login.
			m_account_id = reg_resp.account_id;
			PlayerPrefs.SetString("account_id", m_account_id);

			account_connection_finish = true;
			PlayerPrefs.SetString("no_tutorial", "false");

			//ダミーのアカウント情報でログインする
			SceneManager.ChangeScene("boot");
            ReadyToTest = true;
		}
		else
		{
			Debug.LogError("ログインに失敗している");
		}
	}

	IEnumerator LoadState()
	{
		// TestAccountなし専用ページでTestAPIに接続する
		NetworkContext.rootURL = "https://" + this.ipAddress + "/socialsv/";

		SceneManager.LoadAdditive("get_url");
        SceneManager.ChangeScene("debug_account");

		// Both scene loads must be done before RegisterID, which reads NetworkContext.commonURL.
		while (!SceneManager.IsDone)
		{
			yield return null;
		}

		this.RegisterID();

		// Set only by a successful CallbackRegister, which has also requested the "boot" scene;
		// the next loop waits for that scene change.
		while (!account_connection_finish)
		{
			yield return null;
		}

		while (!SceneManager.IsDone)
		{
			yield return null;
		}

		// Waits until the LoginMain singleton exists and reports isDone.
		while (SingletonBase<LoginMain>.Instance == null || !SingletonBase<LoginMain>.Instance.isDone)
		{
			yield return null;
		}

		// これより後に用意した番組表を挟み込む
		if (prepareDelegate != null)
		{
			yield return StartCoroutine(prepareDelegate());
		}

		// ここから boot のロードが走り始める

		while (true)
		{
			// 環境によっては、ダイアログが OnPause で破棄されて飛ばされてしまうので、http通信毎にチェックするようにする。
			var go_plicy = GameObject.Find("dialog_policy");
			// The dialog is looked up again each frame until it appears, then its accept button's
			// OnClick is invoked through TestUtil, and the loop ends.
			if (go_plicy != null)
			{
                var pod = go_plicy.GetComponent<PolicyDialog>();
				var accep_button = pod.m_button_accept;
				TestUtil.Invoke(accep_button, "OnClick");

				break;
			}

			yield return null;
		}

        yield return TestNetWorkAccessor.TestWaitForSeconds(1f);
    }

}
