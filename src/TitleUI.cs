/*
 * Drives the title screen. Awake locks every button and the background tap. Start then waits for
 * the URL fetch and for any pending cache clear to be confirmed, unlocks input, shows the account
 * ID and version, attaches the click handlers, and finally waits for the ad handler to connect
 * before showing a banner. Tapping the background moves on to the boot scene, passing first
 * through a policy dialog for a new account or a permission dialog when permissions are missing.
 * When a permission check sends the player to the system settings, OnApplicationPause resumes it
 * as the app comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TitleUI : MonoBehaviour
{
	/// <summary>
	/// バージョンチェックのスキップ.
	/// </summary>
    public bool develop = false;

    /// <summary>
    /// アカウントを新しくセットアップしたかどうか.
    /// </summary>
    private bool m_new_account;

    /// <summary>
    /// Set while the player is in the permission settings. It blocks a second permission dialog and
    /// tells OnApplicationPause to recheck on resume.
    /// </summary>
    private bool m_check_permission;


	/// <summary>
	/// データの引き継ぎボタン.
	/// </summary>
	[SerializeField]
	private UIEventListener m_btn_data;

	/// <summary>
	/// キャッシュクリアボタン.
	/// </summary>
	[SerializeField]
	private UIEventListener m_btn_cache;

	/// <summary>
	/// 問い合わせボタン.
	/// </summary>
	[SerializeField]
	private UIEventListener m_btn_call;

	/// <summary>
	/// 連携ボタン.
	/// </summary>
	[SerializeField]
	private UIEventListener m_btn_coordination;

	/// <summary>
	/// 通信IDラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_transfer_id;

	/// <summary>
	/// リビジョンラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_revision;

	/// <summary>
	/// 背景画像.
	/// </summary>
	[SerializeField]
	private UIEventListener m_bg;

	/// <summary>
	/// ゲームロゴ.
	/// </summary>
	[SerializeField]
	private GameObject m_logo;

	/// <summary>
	/// 表示文字列.
	/// </summary>
	[SerializeField]
	private UILabel m_publishment;

	// データ系
	[SerializeField]
	private UnityEngine.Object m_asset_obj;
	/// <summary>
	/// Kept so OnDestroy can unload the opening bundle, and everything loaded from it, when the
	/// title UI goes away.
	/// </summary>
	private AssetBundle m_asset;

	private string SPECIAL_BG_PATH = "Assets/Download/Prefabs/Models/Opening/";
	private string SPECIAL_BG_FILE = "_op_data_";
	private string SPECIAL_BG_EXT = ".prefab";



	public void DevelopMode()
	{
	}


	// Use this for initialization
	private void Awake()
	{
		//============================
		// 一旦すべての入力を受け付けないようにする.
		this.Disable_UI();

		// These are prefixes only; Start appends the account ID and version once the screen is
		// ready.
		m_transfer_id.text = "ID:";
		m_revision.text = "Ver.";

		// coor機能削除に伴い、ボタンを非表示.
		m_btn_coordination.gameObject.SetActive(false);

	    // The transfer button stays visible; it is only disabled until Start calls Enable_UI.
	    m_btn_data.gameObject.SetActive(true);
	}

	void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}


	private void OnDestroy()
	{
		// データを解放.
		if (null != m_asset)
		{
			// Passing true also destroys objects loaded from the bundle, such as m_asset_obj.
			m_asset.Unload(true);
		}
	}


	// Use this for initialization
	private IEnumerator Start()
	{
		GetUrlMain get_url;
		// Reuses the URL loader if one already exists; otherwise it loads the loader's scene
		// additively and takes the component from it.
		if (SingletonBase<GetUrlMain>.Instance != null)
		{
			get_url = SingletonBase<GetUrlMain>.Instance;
		}
		else
		{
			get_url = SceneManager.LoadAdditive("get_url").GetComponent<GetUrlMain>();
		}

		// NetworkContext values such as publishment and the contact URL are read only after the
		// loader reports done.
		while (!get_url.isDone)
		{
			yield return null;
		}
		m_publishment.text = NetworkContext.publishment;

		// キャッシュ削除をしていれば、処理を待つ
		bool cache_cleared = false;
		// A cache clear requested earlier is carried out here at startup. The flag is reset before
		// the dialog opens, so the clear runs once.
		if (PlayerPrefs.GetInt("CACHE_CLEAR", 0) == 1)
		{
			AssetBundleData.Instance.DeleteFolder();
			PlayerPrefs.SetInt("CACHE_CLEAR", 0);
			UIDialogData data = new UIDialogData(Localization.Get("OPTION_CACHE_CLEAR"), Localization.Get("TITLE_CACHE_CLEAR_DONE"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
			DialogMessage.Open(data, null,
				(WindowResponse.Reply rep) =>
				{
					cache_cleared = true;
				});
		}
		else
		{
			cache_cleared = true;
		}

		// Input stays locked until the OK reply of the cache-clear dialog sets cache_cleared.
		// Without a pending clear it is already true.
		while (!cache_cleared)
		{
			yield return null;
		}

		this.Enable_UI();

		string account_id = PlayerPrefs.GetString("account_id");
		// An empty or missing stored account ID marks a new account, which routes the first
		// background tap through the policy dialog.
		this.m_new_account = string.IsNullOrEmpty(account_id);

		m_transfer_id.text += account_id;
		m_revision.text += "3.4.0";

		//=========================================
		// イベント.
		m_btn_data.onClick = new UIEventListener.VoidDelegate(OnClicked_Transfer);
        m_btn_cache.onClick = new UIEventListener.VoidDelegate(OnClicked_Cacheclear);
		m_btn_call.onClick = new UIEventListener.VoidDelegate(OnClicked_Callback);
		m_btn_coordination.onClick = new UIEventListener.VoidDelegate(OnClicked_Coordination);
		// The whole background acts as the start button.
		m_bg.onClick = new UIEventListener.VoidDelegate(OnClicked_GameStart);

		// 広告表示.
		while (!NoahHandler.Instance.enabled || !NoahHandler.connected)
		{
			yield return null;
		}

		// The banner is offset horizontally by the safe area's x position.
		NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize._320x53, (float) SafeArea.safeArea.x, 0f);
		NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.Curl);
	}

	/// <summary>
	/// データの引き継ぎボタンが押されました.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClicked_Transfer(GameObject btn)
	{
		SeManager.PlaySelect();
		DataTransferSelectWindow.Open(
			(is_new) =>
			{
				// A new account chosen in the transfer window needs its data downloaded again.
				if (is_new)
				{
					SceneManager.ReDownload();
				}
			});
	}


	/// <summary>
	/// キャッシュクリアボタンが押されました.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClicked_Cacheclear(GameObject btn)
	{
		SeManager.PlaySelect();
		UIDialogData data = new UIDialogData(Localization.Get("OPTION_CACHE_CLEAR"), Localization.Get("TITLE_CACHE_CLEAR_CONFIRM"), DialogBase.Type.YesNo, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
		DialogMessage.Open(data, null,
			(WindowResponse.Reply rep) =>
			{
				// Only Accept deletes the cache; any other reply closes the dialog with nothing
				// changed.
				if (rep == WindowResponse.Reply.Accept)
				{
					AssetBundleData.Instance.DeleteFolder();
					UIDialogData suc_data = new UIDialogData(Localization.Get("OPTION_CACHE_CLEAR"), Localization.Get("TITLE_CACHE_CLEAR_DONE"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
					DialogMessage.Open(suc_data);
				}
			});
	}



	/// <summary>
	/// 外部リンクボタンが押されました.
	/// </summary>
	/// <param name="btn">Go.</param>
	private void OnClicked_Callback(GameObject btn)
	{
		SeManager.PlaySelect();

		// With no contact URL configured, the tap only plays the sound.
		if (string.IsNullOrEmpty(NetworkContext.contactURL))
		{
			return;
		}
		Application.OpenURL(NetworkContext.contactURL);
	}

	/// <summary>
	/// 連携ボタンが押されました.
	/// </summary>
	/// <param name="btn">Go.</param>
	private void OnClicked_Coordination(GameObject btn)
	{
		SeManager.PlaySelect();
		CoordinationSelectWindow.Open(
			(is_change) =>
			{
				if (is_change)
				{
					SceneManager.ReDownload();
				}
			});
	}

	/// <summary>
	/// バックグラウンドがクリックされました.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClicked_GameStart(GameObject btn)
	{
		SeManager.PlaySpecialSelect();
		// New accounts go through the policy dialog, which is given NextScene to call; permissions
		// are not checked on this path.
		if (m_new_account)
		{
			PolicyDialogWindow.Create(true, NextScene);
		}
        else if (RuntimePermissionUtil.CheckPermissionAll())
        {
        	// 新規アカウント以外(引き継ぎ済み)ならすぐに地図へ.
            NextScene();
        }
        else
        {
			OpenWindowForCheckPermission();
        }
	}

	/// <summary>
	/// 入力可能状態に.
	/// </summary>
	private void Enable_UI()
	{

		// The coordination button is enabled too, even though Awake hid its GameObject.
		m_btn_data.GetComponent<UIButton>().isEnabled = true;
		m_btn_cache.GetComponent<UIButton>().isEnabled = true;
		m_btn_call.GetComponent<UIButton>().isEnabled = true;
		m_btn_coordination.GetComponent<UIButton>().isEnabled = true;

		m_bg.GetComponent<BoxCollider>().enabled = true;

        m_logo.SetActive(true);
	}

	/// <summary>
	/// 入力不可状態に.
	/// </summary>
	private void Disable_UI()
	{
		m_btn_data.GetComponent<UIButton>().isEnabled = false;
		m_btn_cache.GetComponent<UIButton>().isEnabled = false;
		m_btn_call.GetComponent<UIButton>().isEnabled = false;
		m_btn_coordination.GetComponent<UIButton>().isEnabled = false;

		m_bg.GetComponent<BoxCollider>().enabled = false;

        m_logo.SetActive(false);
	}

	/// <summary>
	/// オープニング読み込み.
	/// </summary>
	private IEnumerator LoadOP()
	{
		if (ResourceLoader.NeedDownloadData)
		{
			// The resulting path is the data root followed by
			// Assets/Download/Prefabs/Models/Opening/_op_data_.prefab.unity3d.
			string path = ABD.GetWWWDataPath() + SPECIAL_BG_PATH + SPECIAL_BG_FILE + SPECIAL_BG_EXT + ".unity3d";
			WWW www = new WWW(path);
			while (!www.isDone)
			{
				yield return null;
			}
			if (null == www.error)
			{
				m_asset = www.assetBundle;
				// The asset is looked up by the bare file name, without folder or extension.
				m_asset_obj = www.assetBundle.LoadAsset(SPECIAL_BG_FILE);
			}
			else
			{
				// On a download error m_asset stays null, so OnDestroy has nothing to unload.
				Debug.LogError("No");
			}
		}
		else
		{
		}
	}

	private void NextScene()
	{
		SceneManager.ChangeScene("boot");
	}

    private void OpenWindowForCheckPermission()
    {
        // Returns while the player is away in the settings, so repeated taps or Back do not stack
        // dialogs.
        if (m_check_permission)
        {
            return;
        }

        UIDialogData data = new UIDialogData(Localization.Get("ANDROID_PERMISSION_TITLE"), Localization.Get("ANDROID_PERMISSION_CONTEXT"), DialogBase.Type.YesNo, Localization.Get("ANDROID_PERMISSION_BUTTON_ACCEPT"), Localization.Get("TRANSFER_CANCEL_CAPTION"));

        DialogMessage.Open(data, null,
            (WindowResponse.Reply rep) =>
            {
                switch (rep )
                {
                    // Only Accept is handled; cancelling closes the dialog, and the player can tap
                    // the background again to retry.
                    case WindowResponse.Reply.Accept:
                        // パーミッション設定ウィンドウを開きます.
                        if (RuntimePermissionUtil.OpenWindowPermissionAll())
                        {
                            // 「Back」入力で地図へ進むのを防止するためフラグに格納して戻ってきたときに処理します.
                            m_check_permission = true;
                        }
                        else
                        {
                            // If the settings window cannot be opened, the game proceeds without
                            // waiting for permissions.
                            NextScene();
                        }
                        break;
                }
            });

    }

    void OnApplicationPause(bool pausestatus)
    {
        // false means the app has returned to the foreground.
        if (!pausestatus) // previous was paused, now resuming
        {
            // 設定などから戻ってきたとき再度パーミッションの有無チェックをします.
            if ( m_check_permission )
            {
                // Clearing the flag first lets OpenWindowForCheckPermission open its dialog again
                // if permissions are still missing.
                m_check_permission = false;

                // 設定したパーミッションをチェック.
                if ( RuntimePermissionUtil.CheckPermissionAll() )
                {
                    // OK OPへ.
                    NextScene();
                }
                else
                {
                    // なければ再度OpenWindow.
                    OpenWindowForCheckPermission();
                }
            }
        }
    }
}
