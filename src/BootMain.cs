/*
 * Drives the boot scene as a chain of polled steps. Update runs m_proc every frame, and each step
 * returns early until login, downloads, asset loads or table loads are finished, then assigns the
 * next step to m_proc.Func. Setting Func to null pauses the chain while a callback is pending,
 * such as a download completion, the terms-consent response or a tutorial download, and that
 * callback assigns the step to resume with. The static m_is_only_download flag, set through
 * OnlyDownload or NormalBoot before the singleton awakes, skips login and ends after the common
 * load. The normal path runs through login, optional terms consent, the tutorial or download
 * branch, then BGM and SE loading before switching to the "sim" scene. IsDone is reset on awake
 * and set when either path finishes.
 */
using UnityEngine;

/// <summary>
/// ブートシーンのメイン処理
/// </summary>
public class BootMain : SingletonBase<BootMain>
{
	// ---------------------------------------------------------------- //
	// public variables
	// ---------------------------------------------------------------- //
	public static bool IsDone = false;

	// ---------------------------------------------------------------- //
	// private variables
	// ---------------------------------------------------------------- //
	private static bool m_is_only_download = false;
	private BootUI		m_boot_ui;
	private Procedure	m_proc;
	/// <summary>
	/// Step to resume with once the current download finishes; DownloadStart stores it and
	/// DownloadComplete installs it.
	/// </summary>
	private System.Action m_after_download;

	// ---------------------------------------------------------------- //
	// public method
	// ---------------------------------------------------------------- //
	/// <summary>
	/// UI(暗転)を有効にする。
	/// </summary>
	public void EnableFadeTween()
	{
		// BootUI starts the fade only while its tween value is exactly zero, so calling this again
		// does not restart it.
		m_boot_ui.EnableFadeTween();
	}

	// ---------------------------------------------------------------- //
	// private method
	// ---------------------------------------------------------------- //

	/// <summary>
	/// DL開始
	/// </summary>
	/// <param name="after_download">DL終了後処理</param>
	private void DownloadStart(System.Action after_download)
	{
		EnableFadeTween();
		// DL画面表示
		GameObject go = null;
		// Reuses a download scene that is already loaded instead of loading a second copy.
		if (SceneManager.IsExistScene("download")) {
			go = SceneManager.GetSceneObject("download");
		} else {
			go = SceneManager.LoadAdditive("download");
		}
		DownloadMain dm = go.GetComponent<DownloadMain>();
		// Stored before the wait so DownloadComplete can hand control to it, whether it runs at
		// once or later from the callback.
		m_after_download = after_download;
		// Procedure循環を止める
		m_proc.Func = null;
		// DL終了待ち
		if (dm.isDone) {
			// A download that has already finished resumes the chain immediately instead of
			// waiting on a callback.
			DownloadComplete();
		} else {
			dm.m_complete_delegate = DownloadComplete;
		}
	}
	
	/// <summary>
	/// DLコンプリート処理
	/// </summary>
	private void DownloadComplete()
	{
		// Procedure循環を戻す
		m_proc.Func = m_after_download;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// m_proc.Func holds the current step; each step replaces it with the next one, and null
		// pauses the chain.
		m_proc.Execute();
	}

	// ---------------------------------------------------------------- //
	// SingletonBase片付け
	// ---------------------------------------------------------------- //
	protected override void OnSingletonAwake()
	{
		NetworkContext.rootURL = "https://social.example/socialsv/";		// 接続先
		// m_boot_ui must be set here because DownloadStart and later steps call into it.
		UIManager.BeginGroup("boot");
		GameObject boot_ui =UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/boot_ui.prefab", PANEL_TYPE.UI_DIALOG);
		m_boot_ui = boot_ui.GetComponent<BootUI>();
		UIManager.EndGroup();

		IsDone = false;
		Loading.SetColor(Color.clear);
		// ゲーム内データ初期化
		SingletonBase<GameWork>.Instance.Clear();
		// Procedure作成
		m_proc = new Procedure();
		// m_proc must already exist at this point, because DownloadStart assigns m_proc.Func.
		// Download-only mode skips login and starts with the user data scene and WaitDownload;
		// otherwise the chain waits on the login and base data scenes.
		if (m_is_only_download) {
			SceneManager.LoadAdditive("userdata");
			DownloadStart(WaitDownload);
		} else {
			m_proc.Func = WaitLogin;
			SceneManager.LoadAdditive("login");
			SceneManager.LoadAdditive("basedata");
		}
	}

	private void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	protected override void OnSingletonDestroy()
	{
		// BootUI lowers the frame rate to 10 during downloads, so it is set back to 60 when the
		// boot scene goes away.
		Application.targetFrameRate = 60;
		// Procedure循環を止める
		m_proc.Func = null;
		// DL,Login画面削除
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("download");
		SceneManager.RemoveScene("userdata");
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("login");
		SceneManager.RemoveScene("basedata");
		SceneManager.RemoveScene("in_app_purchase_init");
	}

	// ---------------------------------------------------------------- //
	// 外部からアクセスするためのstaticメソッド
	// ---------------------------------------------------------------- //
	/// <summary>
	/// DLのみを行うモードへ。
	/// </summary>
	public static void OnlyDownload()
	{
		// Read by the next OnSingletonAwake; WaitLoad clears it again once a download-only boot
		// finishes.
		m_is_only_download = true;
	}
	/// <summary>
	/// DLのみ行うモードをやめて通常ロードモードに戻る
	/// </summary>
	public static void NormalBoot()
	{
		m_is_only_download = false;
	}

	// ---------------------------------------------------------------- //
	// procedure methodes 
	// ---------------------------------------------------------------- //
	/// <summary>
	/// ログイン待ち
	/// </summary>
	private void WaitLogin()
	{
		// Polled every frame until LoginMain reports done.
		if (false == SingletonBase<LoginMain>.Instance.isDone) {
			return;
		}

		SceneManager.LoadAdditive("in_app_purchase_init");

		// When the terms were renewed, the chain is paused and resumes only through
		// SendConcentToKiyakuRequest, which calls MainSequence on success. An intro_progress of 0
		// or less sends consent without showing the policy dialog.
		if (SingletonBase<LoginMain>.Instance.isKiyakuRenewed) {
			// 規約同意
			if (null != SingletonBase<LoginMain>.Instance && 0 >= SingletonBase<LoginMain>.Instance.tutorialData.intro_progress) {
				// 初回
				SendConcentToKiyakuRequest();
			} else {
				// 規約同意 ポリシー画面を表示.
				PolicyDialogWindow.Create(false, SendConcentToKiyakuRequest);
			}
			m_proc.Func = null;
		} else {
			MainSequence();
		}
	}

	/// <summary>
	/// 規約同意を送信
	/// </summary>
	void SendConcentToKiyakuRequest()
	{

		ConnectBase conn = new ConnectBase();
		// Only a successful response continues to MainSequence; on failure nothing is called and
		// the chain stays paused.
		conn.Request(
			GameConcentToKiyakuRequest.Create(),
			(bool success, ServerWebResponse resp)=>{
				if (success) {
					MainSequence();
				}
			}
		);

	}

	/// <summary>
	/// メイン処理
	/// </summary>
	private void MainSequence()
	{
		// Branches on intro_progress. Values of 13 or below start the intro directly, 14 or 15
		// download tutorial data and resume after name input, and 16 or more restore in-game
		// tutorial progress and run the normal download. For example, 15 takes the
		// download_tutorial branch and ends in StartTutorialAfterInputNameDownload.
		if( SingletonBase<LoginMain>.Instance.tutorialData.intro_progress < 16 ) {
			if( SingletonBase<LoginMain>.Instance.tutorialData.intro_progress > 13 ) {
				// チュートリアル用DLの後、チュートリアルを続きから進める
				GameObject go = SceneManager.LoadAdditive("download_tutorial");
				DownloadMain dm = go.GetComponent<DownloadMain>();
				m_proc.Func = null;
				// The chain stays paused until the tutorial download completes; the callback then
				// destroys that object, loads the user data scene and resumes.
				dm.m_complete_delegate = () => {
				Destroy(go);
				SceneManager.LoadAdditive("userdata");
				m_proc.Func = StartTutorialAfterInputNameDownload;
				};
			} else {
				// In-game tutorial progress is reset to 0, and the intro starts at the stored
				// intro_progress.
				TutorialManager.SetProgress_Ingame(0);
				TutorialManager.SetProgress_Ingame2(0);
				int progress = SingletonBase<LoginMain>.Instance.tutorialData.intro_progress;
				TutorialManager.BeginTutorial_Intro(progress, SingletonBase<LoginMain>.Instance.tutorialData.tutorial_gacha_hero_data);

				m_proc.Func = WaitTutorial;
			}
		} else {
			// Players past the intro keep their saved in-game tutorial progress, and the tutorial
			// tips preference is cleared.
			PlayerPrefs.SetInt("IS_TUTORIAL_TIPS", 0);
			TutorialManager.SetProgress_Ingame(SingletonBase<LoginMain>.Instance.tutorialData.ingame_progress);
			TutorialManager.SetProgress_Ingame2(SingletonBase<LoginMain>.Instance.tutorialData.ingame2_progress);

			SceneManager.LoadAdditive("userdata");
			m_boot_ui.EnableFadeTween();
			GameObject go = SceneManager.LoadAdditive("download_tutorial");
			DownloadMain dm = go.GetComponent<DownloadMain>();
			m_proc.Func = null;
			// After the tutorial data download, its object is destroyed and the normal download
			// begins through StartNormalDownload.
			dm.m_complete_delegate = () => {
				Destroy(go);
				m_proc.Func = StartNormalDownload;
			};
		}
	}


	/// <summary>
	/// アバター名入力後のダウンロード開始
	/// </summary>
	private void StartTutorialAfterInputNameDownload()
	{
		DownloadStart(WaitTutorialAfterInputName);
	}

	/// <summary>
	/// 通常ダウンロード開始
	/// </summary>
	private void StartNormalDownload()
	{
		DownloadStart(WaitDownload);
	}

	/// <summary>
	/// アバター名入力後のダウンロード待ち
	/// </summary>
	private void WaitTutorialAfterInputName()
	{
		// Waits until no download or asset load is running and, if the user data connection
		// exists, until it has completed.
		if ( AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad ) {
			return;
		}
		if (null != SingletonBase<UserDataConnectMain>.Instance && !SingletonBase<UserDataConnectMain>.Instance.IsCompleted ) {
			return;
		}
		// Starts the common bundle and data table loads that WaitTutorialCommonLoad polls.
		AssetBundleManager.Load("common_load");
		DataTableManager.LoadCommonLoad();
		m_proc.Func = WaitTutorialCommonLoad;
	}

	/// <summary>
	/// アバター名入力後のCommonLoad待ち
	/// </summary>
	private void WaitTutorialCommonLoad()
	{
		if ( AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad ) {
			return;
		}
		if ( DataTableManager.IsLoading() ) {
			return;
		}
		// Starts the BGM, SE and localization loads here; WaitTutorial later checks BGM and SE
		// initialization.
		CriAtomWrapper.LoadBGM("BGM");
		CriAtomWrapper.LoadSE("SE");
		LocalizationManager.LoadAssetBundle();
		
		TutorialManager.SetProgress_Ingame(0);
		TutorialManager.SetProgress_Ingame2(0);

		int progress = SingletonBase<LoginMain>.Instance.tutorialData.intro_progress;
		// A stored progress of 14 starts the intro at 15, while 15 stays at 15.
		if( progress == 14 ) {
			++progress;
		}
		TutorialManager.BeginTutorial_Intro(progress, SingletonBase<LoginMain>.Instance.tutorialData.tutorial_gacha_hero_data);
		m_boot_ui.EnableFadeTween();

		m_proc.Func = WaitTutorial;

	}

	/// <summary>
	/// チュートリアル終了待ち
	/// </summary>
	private void WaitTutorial()
	{
		// Moves on only while a download or load is active and both audio managers report
		// initialized.
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad) {
			if( BgmManager.CheckInitialized() && SeManager.CheckInitialized() ) {
				m_proc.Func = WaitTutorialDownload;
			}
		}
	}
	private void WaitTutorialDownload()
	{

	}

	/// <summary>
	/// ダウンロード確認、待ち
	/// </summary>
	private void WaitDownload()
	{
		// Each check is skipped when its singleton does not exist, so a missing component counts
		// as finished.
		if (null != AssetBundleDownload.Instance && AssetBundleDownload.Instance.IsDownload) {
			return;
		}
		if (null != AssetBundleLoad.Instance && AssetBundleLoad.Instance.IsLoad) {
			return;
		}
		if (null != SingletonBase<UserDataConnectMain>.Instance && !SingletonBase<UserDataConnectMain>.Instance.IsCompleted ) {
			return;
		}
		if (null != SingletonBase<DownloadMain>.Instance && !SingletonBase<DownloadMain>.Instance.isDone ) {
			return;
		}
		AssetBundleManager.Load("common_load");
		DataTableManager.LoadCommonLoad();
		m_proc.Func = WaitLoad;
	}

	/// <summary>
	/// ロード待ち
	/// </summary>
	private void WaitLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad) {
			return;
		}
		if ( DataTableManager.IsLoading() ) {
			return;
		}
		// Localization loads on both paths; download-only mode then ends the boot and clears the
		// flag so the next boot runs normally.
		LocalizationManager.LoadAssetBundle();
		if( m_is_only_download == false ) {
			m_proc.Func = WaitSimLoad;
		} else {
			m_is_only_download = false;
			IsDone = true;
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// シーンのロード待ち
	/// </summary>
	private void WaitSimLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad) {
			return;
		}
		// The next step is assigned before the load it polls is started; BGM and then SE load one
		// after the other.
		m_proc.Func = WaitBgmLoad;
		CriAtomWrapper.LoadBGM("BGM");
	}

	private void WaitBgmLoad()
	{
		if( BgmManager.CheckInitialized() == false ) {
			return;
		}
		m_proc.Func = WaitSeLoad;
		CriAtomWrapper.LoadSE("SE");
	}

	private void WaitSeLoad()
	{
		if( SeManager.CheckInitialized() == false ) {
			return;
		}
		// boot_ui is taken out of UIManager management before the change to "sim", and
		// BootUI.FadeOut is registered to run when the scene reports loaded.
		UIManager.Unmanage("boot_ui");
		SceneManager.ChangeScene("sim", SceneManager.Type.Object);
		SceneManager.SetLoadedSceneDelegate(m_boot_ui.FadeOut);

		IsDone = true;
		m_proc.Func = null;
	}
}
