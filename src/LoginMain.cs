/*
 * Drives the login step: on first run it registers a new account with the server and saves the
 * returned ID in PlayerPrefs under "account_id", then it sends a login request for that ID.
 * OnSingletonAwake gives RegisterID to the Procedure object, and Update calls m_Proc.Execute, so
 * each step moves the flow on by assigning the next method to m_Proc.Func or null. The request
 * callbacks run later and set the next step: registration success leads to Login, login failure
 * leads to Error. A successful login sets isDone and fills in the tutorial progress and
 * isKiyakuRenewed values for other code to read.
 */
using UnityEngine;
using System;

/// <summary>
/// ログイン画面.
/// </summary>
public class LoginMain : SingletonBase<LoginMain>
{
	/// <summary>SceneManager特別対応用 フラグ.</summary>
	private bool m_Done = false;
	/// <summary>完了状態.</summary>
	public bool isDone { get { return m_Done; } }

	/// <summary>エラーレスポンス用.</summary>
	private ServerWebResponse m_Response;

	/// <summary>ログイン通信用.</summary>
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>処理制御用.</summary>
	private Procedure m_Proc = new Procedure();

	/// <summary>任意でログインしたアカウントID.</summary>
	private string account_id;
	/// <summary>新規アカウント.</summary>
	private bool new_account = false;
	/// <summary>規約が再度同意された.</summary>
	private bool is_kiyaku_renewed = false;
	/// <summary>新規アカウントフラグ.</summary>
	public bool isNewAccount { get { return new_account; } }
	/// <summary>規約が再度同意されたかフラグ.</summary>
	public bool isKiyakuRenewed { get { return is_kiyaku_renewed; } }

	// 終了チュートリアル情報一時記録用.
	private TutorialData tutorial_data = new TutorialData();
	/// <summary> 終了チュートリアル情報.</summary>
	public TutorialData tutorialData { get { return tutorial_data; } }

	/// <summary>ログインユーザー情報.</summary>
	private LoginUtil.LoginInfo loginInfo;

	/// <summary>開始.</summary>
	private void Start()
	{
	}

	/// <summary>更新.</summary>
	private void Update()
	{
		// All login steps run through this call; a step that returns without changing m_Proc.Func
		// leaves the flow where it was.
		m_Proc.Execute();
	}

	/// <summary>初期化.</summary>
	protected override void OnSingletonAwake()
	{
		// RegisterID is the entry step and decides between registering a new account and logging
		// in with a stored one.
		m_Proc.FuncExec = RegisterID;
	}

	/// <summary>終了.初期化</summary>
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;

		// Any request still in flight is aborted before the connector and the stored error
		// response are released.
		if (m_Connector != null && m_Connector.IsConnecting)
			m_Connector.Abort();
		m_Connector = null;

		m_Response = null;
	}

	/// <summary>IDを新規登録した事をサーバーへ送信.</summary>
	private void RegisterID()
	{
		// Nothing is requested while the common URL is empty; the method returns before touching
		// account_id or the next step.
		if (NetworkContext.commonURL == string.Empty) {
			return;
		}
		// 定義されたアカウントが存在するか確認する.
		account_id = PlayerPrefs.GetString("account_id");
		// GetString returns an empty string for a missing key, so a missing or empty "account_id"
		// means a new account must be registered first.
		new_account = string.IsNullOrEmpty(account_id);
		if (new_account)
		{
			// Get login information.
			loginInfo = new LoginUtil.LoginInfo (string.Empty, 0);

			m_Response = null;
			string prefetch_card = "JA";
			LocalizationManager.SetLanguage (loginInfo.language);
			// CallbackRegister receives the result; on success it stores the new ID and sets Login
			// as the next step.
			m_Connector.Request(GameRegistAccountRequest.Create (loginInfo.uuid, prefetch_card, loginInfo.platform, loginInfo.platform_id, loginInfo.device, loginInfo.carrier), CallbackRegister);
			// The step is cleared so registration is sent once; the flow resumes only from
			// CallbackRegister.
			m_Proc.Func = null;
		}
		else
		{
			m_Proc.Func = Login;
		}
	}

	/// <summary>ログインした事をサーバーへ送信.</summary>
	private void Login()
	{
		// While the NoahHandler is enabled but not yet connected, Login returns without sending
		// and leaves m_Proc.Func set to Login.
		if (NoahHandler.Instance.enabled && !NoahHandler.connected)
		{
			return;
		}

		string device_id = string.Empty;
		// device_id stays empty unless the NoahHandler is enabled; a null ID from GetNoahID is
		// also turned into an empty string before it is sent.
		if (NoahHandler.Instance.enabled)
		{
			NoahUnity.Noah.Instance.SetGUID(account_id, null);
			device_id = NoahUnity.Noah.Instance.GetNoahID();
			if (device_id == null)
			{
				device_id = string.Empty;
			}
		}

		CroProHelper.SendConfig(account_id);

		// GPGSが有効かチェック.
		if(PlayerPrefs.GetInt("GPGS_SingnedIn", 1) == 1){
			// GPGSにログイン
			GooglePlayGameServiceUtil.SignIn(null);
		}

		// loginInfo is only set in the registration branch, so an existing account builds it here
		// with the same arguments.
		if (loginInfo == null) {
			loginInfo = new LoginUtil.LoginInfo (string.Empty, 0);
		}

		m_Response = null;
		LocalizationManager.SetLanguage (loginInfo.language);
		// CallbackLogin handles both outcomes; the two trailing handlers return true for every
		// response.
		m_Connector.Request(GameLoginRequest.Create	(account_id, loginInfo.uuid, loginInfo.hash, "JA", loginInfo.platform, loginInfo.device, loginInfo.carrier, loginInfo.platform_id, device_id),
			CallbackLogin,
			false,
			true,
			(ServerWebResponse response) => {
				return true;
			},
			(ServerWebResponse response) => {
				return true;
			});
		m_Proc.Func = null;
	}

	/// <summary>接続エラー.</summary>
	private void Error()
	{
		if (m_Response != null)
		{
			// This dialog appears only when CallbackLogin stored a failed response; its button
			// triggers SceneManager.ReDownload.
			NetworkExceptionDialog.Request (NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL, m_Response.exception, () => {
				SceneManager.ReDownload ();
				m_Proc.Func = null;
			}, Localization.Get ("ERROR_BUTTON_FATAL"));
		}
		// The step is cleared at once so Error does not open the dialog again on the next
		// Procedure run.
		m_Proc.Func = null;
	}

	/// <summary>登録送信コールバック.</summary>
	/// <param name="success">成功ならTrue.</param>
    /// <param name="response">サーバーから返された結果情報.</param>
    private void CallbackRegister(bool success, ServerWebResponse response)
	{
		// Only the success path stores the new ID, together with an empty "account_hash", so later
		// runs take the Login branch of RegisterID.
		if (success)
		{
			var dat = response as GameRegistAccountResponse;
			account_id = dat.account_id;

			PlayerPrefs.SetString ("account_hash", string.Empty);
			PlayerPrefs.SetString ("account_id", account_id);

			m_Proc.Func = Login;
		}
		// リトライは行わない。リトライ通信を復活させるとアカウント重複エラーになってしまう。
	}

	/// <summary>ログイン送信コールバック.</summary>
	/// <param name="success">成功ならTrue.</param>
    /// <param name="response">サーバーから返された結果情報.</param>
    private void CallbackLogin(bool success, ServerWebResponse response)
	{
		if (success)
		{
			var dat = response as GameLoginResponse;

			// サーバの時間情報を設定
			TimeManager.ServerTime = dat.server_time;

			m_Proc.Func = null;
			m_Done = true;

			long ingame_tutorial = dat.ingame_tutorial;
			long ingame_tutorial_2 = dat.ingame_tutorial_2;
			tutorial_data.ingame_progress = ingame_tutorial;
			tutorial_data.ingame2_progress = ingame_tutorial_2;
			tutorial_data.intro_progress = dat.intro_tutorial;
			tutorial_data.tutorial_gacha_hero_data = null;

			// isKiyakuRenewed is true exactly when the response's kiyaku_consent is 0; any other
			// value leaves it false.
			is_kiyaku_renewed = ( dat.kiyaku_consent == 0);
			HelpedInfo.SetBorrowedNum(dat.borrowed_num);
			HelpedInfo.SetItemRewardList(dat.item_reward_list);

			// Local time is stored as text through DateTime.ToString, whose format follows the
			// current culture.
			PlayerPrefs.SetString ("LOGIN_TIME", DateTime.Now.ToString());
		}
		else
		{
			// A failed login keeps the response for Error, which shows the network dialog when the
			// Procedure runs it.
			m_Response = response;
			m_Proc.Func = Error;
		}
	}

	/// <summary>
	/// Debug_TryInitUserData
	/// </summary>
	/// <param name="fact_intro_progress">.</param>
	void Debug_TryInitUserData(
		int fact_intro_progress,		// イントロチュートリアルの実際の進行状態
		int debug_intro_progress)		// イントロチュートリアルを進める段階.
	{
		// Once DEBUG_SKIP_INTRO is 1 this path does nothing; the request callback below sets that
		// flag.
		if (PlayerPrefs.GetInt ("DEBUG_SKIP_INTRO", 0) == 1) {
			return;
		}

		// indroを進める必要がある場合のみ.
		if(fact_intro_progress <= 13 && 13 < debug_intro_progress) {
            // Reached only when the real intro progress is at most 13 and the requested stage is
            // past 13, e.g. 5 and 20; isDone is held false until the name request answers.
            m_Done = false;

			// This local account_id hides the field, so the trimming below does not change the ID
			// that Login sends.
			string account_id = PlayerPrefs.GetString ("account_id");

			// --------- ここから
			// 4文字の忌み文字が入っている場合は外す
			string[] reject_strs = { "CON", "CUL", "CUM", "DOQ", "DQN", "FUC", "FUD", "FUK", "FUQ", "GAY", "GM", "JAP", "JEW", "JIZ", "JUD", "KKK", "LSD", "PEE", "PMP", "PMS", "POO", "PUD", "S3X", "SEX", "SGN", "SHT", "SM", "VAG", "WEE", "WOG", "WOP", "XXX", "080", "090", "4SS" , "A55"};	
			// Every listed substring is removed wherever it appears in the ID.
			foreach(string reject_str in reject_strs) {
				if(account_id.IndexOf (reject_str) > -1) {
					account_id = account_id.Replace (reject_str, string.Empty);
				}
			}
			// 4文字の忌み文字のみで作ったアカウントの場合はtestにする
			if (account_id.Length == 0) {
				// If the removals leave nothing, "test" is used as the name.
				account_id = "test";
			}

			// 10文字を超えている場合は11文字以降を外す
			int len = account_id.Length;
			// Keeps at most the first 10 characters: a 14-character result is cut to its first 10,
			// a 6-character one is kept whole.
			len = Mathf.Clamp (len, 0, 10);
			account_id = account_id.Substring(0, len);
			// ----------- ここまで
			m_Connector.Request (GameInputUserNameRequest.Create (account_id), (success, resp) => {
				// 以後は実行しない.
				PlayerPrefs.SetInt ("DEBUG_SKIP_INTRO", 1);
				// The callback ignores success, so the skip flag is set and isDone restored
				// whether or not the name was accepted.
				m_Done = true;
			});
		}
	}

	/// <summary>
	/// デバッグ用再チュートリアル.
	/// </summary>
	void Debug_IngameTutorial()
	{
        // isDone is false while the debug tutorial reset is pending and turns true in the callback
        // whatever the outcome.
        m_Done = false;
        m_Connector.Request(DbgDbgUserIngameTutorialRequest.Create(0), (success, resp) => {
            m_Done = true;
        });
	}
}
