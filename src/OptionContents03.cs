using UnityEngine;

/// <summary>
/// オプション画面03
/// </summary>
/// <remarks>
/// 追加修正
/// </remarks>
public class OptionContents03 : MonoBehaviour
{
	//--- inspector参照 ---
	//-------------------------------------------------

	[SerializeField]
	private UIGrid m_grid;

	[SerializeField]
	private UIScrollView m_scroll_view ;

	/// <summary>
	/// お問い合わせ
	/// </summary>
	[SerializeField]
	private UIEventListener m_inquiry;

	/// <summary>
	/// 権利表記
	/// </summary>
	[SerializeField]
	private UIEventListener m_copyright;

	/// <summary>
	/// ゲール機会社情報
	/// </summary>
	[SerializeField]
	private UIEventListener m_information;

	/// <summary>
	/// オープニング
	/// </summary>
	[SerializeField]
	private UIEventListener m_opening;

	/// <summary>
	/// クレジット
	/// </summary>
	[SerializeField]
	private UIEventListener m_credit;

	/// <summary>
	/// ヘルプ
	/// </summary>
	[SerializeField]
	private UIEventListener m_help;

	/// <summary>
	/// 招待コード
	/// </summary>
	[SerializeField]
	private UIEventListener m_invite_code;

	/// <summary>
	/// 利用規約
	/// </summary>
	[SerializeField]
	private UIEventListener m_policy;

	/// <summary>
	/// 引き継ぎ・認証用コード取得
	/// </summary>
	[SerializeField]
	private UIEventListener m_transfer_code;

	/// <summary>
	/// 引き継ぎ
	/// </summary>
	[SerializeField]
	private UIEventListener m_transfer;

	/// <summary>
	/// キャッシュクリア
	/// </summary>
	[SerializeField]
	private UIEventListener m_cache_clear;

	/// <summary>
	/// 認証用コード設定
	/// </summary>
	[SerializeField]
	private UIEventListener m_coordination_code;

	/// <summary>
	/// 認証
	/// </summary>
	[SerializeField]
	private UIEventListener m_coordination;

	/// <summary>
	/// プライバシーポリシー
	/// </summary>
	[SerializeField]
	private UIEventListener m_privacy_policy;

	/// <summary>
	/// 広告の利用
	/// </summary>
	[SerializeField]
	private UIEventListener m_ad_use;

	/// <summary>
	/// 各パネル部初期化
	/// </summary>
	/// <param name="depth">Depth.</param>
	public void SetPanelDepth(int depth)
	{
		// The scroll view is optional, so the depth is applied only when one is assigned.
		if(m_scroll_view != null )
		{
			m_scroll_view.panel.depth = depth ;
		}
	}

	/// <summary>
	/// 先頭で一度だけ呼ばれます
	/// </summary>
	private void Start()
	{
		// 登録
		m_inquiry.onClick = OnClickInquiry;
		// 登録
		m_copyright.onClick = OnClickCopyRight;
		// 登録
		m_information.onClick = OnClickInformation;
		// 登録
		m_opening.onClick = OnClickOpening;
		// 登録
		m_credit.onClick = OnClickCredit;
		// 登録
		m_help.onClick = OnClickHelp;
		// 登録
		m_invite_code.onClick = OnClickInviteCode;
		// 登録
		m_policy.onClick = OnClickPolicy;
		// 登録
		m_transfer_code.onClick = OnClickTransferCode;
		// 登録
		m_transfer.onClick = OnClickTransfer;
		// 登録
		m_cache_clear.onClick = OnClickCacheClear;
		// 登録
		m_coordination_code.onClick = OnClickCoordinationCode;
		// 登録
		m_coordination.onClick = OnClickCoordination;
		// 登録
		m_privacy_policy.onClick = OnClickPrivacyPolicy;
		// 登録
		m_ad_use.onClick = OnClickAdUse;

		// 有効判定
		m_invite_code.gameObject.SetActive( GameFunction.IsEnabled( GameFunction.EnableType.INVITE ) );
		// The credit entry is always hidden, so its handler can never be reached from this screen.
		m_credit.gameObject.SetActive( false );

		// 認証パワ忘備
		m_coordination_code.gameObject.SetActive( false );
		// 認証忘備
		m_coordination.gameObject.SetActive( false );

		// 整列有効
		m_grid.repositionNow = true;

		// 表示の先頭化
		m_scroll_view.ResetPosition();
	}

	/// <summary>
	/// おといあわせ
	/// </summary>
	/// <param name="go">GameObject</param>
	private void OnClickInquiry(GameObject go)
	{
		// ウェブページ表示
		OpenURL(NetworkContext.contactURL);
	}
		
	/// <summary>
	/// 権利
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickCopyRight(GameObject go)
	{
		// 外部用（WebPageへ移動）
		string url = "file:///android_asset/license-android.txt";
		// This prints to the Unity log.
		print(url);

		// The license text is a bundled Android asset loaded through a file URL.
		InfoWindow.Open(null, url, false);
	}
	
	/// <summary>
	/// 情報
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickInformation(GameObject go)
	{
		InfoWindow.Open(null, null, false);
	}

	/// <summary>
	/// オープニング
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickOpening(GameObject go)
	{
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.opening));
	}

	/// <summary>
	/// Credit
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickCredit(GameObject go)
	{
		// The objects created between BeginGroup and EndGroup belong to the "credit" group, so
		// ClearGroup on close removes the whole dialog.
		UIManager.BeginGroup("credit");
		GameObject obj = UIManager.Create(
			                        "Assets/Resources/Prefabs/Interfaces/Common/credit.prefab",
			                        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
		UIManager.EndGroup();

		CreditWebView webview = obj.GetComponent<CreditWebView>();
		webview.eventClose = () =>
		{
			UIManager.ClearGroup("credit");
		};
	}

	/// <summary>
	/// ヘルプ
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickHelp(GameObject go)
	{
		UIManager.BeginGroup("help");
		GameObject obj = UIManager.Create(
			                        "Assets/Resources/Prefabs/Interfaces/Common/help.prefab",
			                        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
		UIManager.EndGroup();

		HelpWebView webview = obj.GetComponent<HelpWebView>();
		webview.eventClose = () =>
		{
			UIManager.ClearGroup("help");
		};
	}

	/// <summary>
	/// 招待コード
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickInviteCode(GameObject go)
	{
		// 招待コード
		string FESName = "sen_no_kaizoku_invite";
		// The empty string and 0 build a LoginInfo only to read its platform_id.
		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo( string.Empty, 0 );
		ConnectBase connecter = new ConnectBase();
		
		connecter.Request(
				AtomAtomInviteRequest.Create( FESName, login_info.platform_id ),
				(bool success, ServerWebResponse resp) => 
				{
					if (success)
					{
						// The cast assumes the response to an invite request is always an
						// AtomAtomInviteResponse.
						AtomAtomInviteResponse response = (AtomAtomInviteResponse )resp;
						// OpenURL ignores a null or empty invite_url.
						OpenURL(response.invite_url);
					}
				}
			);
	}

	/// <summary>
	/// 利用規約
	/// </summary>
	/// <param name="go">GameObject.</param>
	private void OnClickPolicy(GameObject go)
	{
		UIManager.BeginGroup("policy");
		GameObject obj = UIManager.Create(
			                        "Assets/Resources/Prefabs/Interfaces/Common/policy.prefab",
			                        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
		UIManager.EndGroup();

		PolicyWebView webview = obj.GetComponent<PolicyWebView>();
		webview.eventClose = () =>
		{
			UIManager.ClearGroup("policy");
		};
	}

	/// <summary>
	/// 引き継ぎ・認証用コード取得
	/// </summary>
	/// <param name="go">GameObject.</param>
	private void OnClickTransferCode(GameObject go)
	{
		OptionTransfer.Open(null) ;
	}
	
	/// <summary>
	/// 引き継ぎ
	/// </summary>
	/// <param name="go">GameObject.</param>
	/// <remarks>
	/// 修正・追加
	/// </remarks>
	void OnClickTransfer(GameObject go)
	{
		// 全コンポーネント無効
		this.gameObject.SetActive(false);

		// This component is hidden while the window is open and re-shown from the callback. A true
		// result restarts the download flow.
		DataTransferWindow.Open( (bool b)=>
		                        {
			//  全コンポーネント有効
			this.gameObject.SetActive(true);
			// 成功時取り直し
			if( b ) SceneManager.ReDownload() ;
		});
	}

	/// <summary>
	/// 認証コード登録
	/// </summary>
	/// <param name="go">GameObject.</param>
	void OnClickCoordinationCode(GameObject go)
	{
		OptionCoordination.Open(null) ;
	}

	/// <summary>
	/// 認証
	/// </summary>
	/// <param name="go">GameObject.</param>
	private void OnClickCoordination(GameObject go)
	{
		// 全コンポーネント無効
		this.gameObject.SetActive(false);

		// Same hide and restore pattern as the transfer window.
		CoordinationWindow.Open( (bool b)=>
		                        {
			//  全コンポーネント有効
			this.gameObject.SetActive(true);
			// 成功時取り直し
			if( b ) SceneManager.ReDownload() ;
		});
	}

	/// <summary>
	/// キャッシュクリア処理
	/// </summary>
	/// <remarks>
	/// [12055]キャッシュクリアの改善
	/// </remarks>
	private void OnClickCacheClear(GameObject go)
	{
		//	確認ダイアログ表示
		UIDialogData dataDialog = new UIDialogData( Localization.Get("OPTION_CACHE_CLEAR"),
			Localization.Get("OPTION_CACHE_CLEAR_CONFIRM"),
			DialogBase.Type.YesNo,
			Localization.Get("DIALOG_BUTTON_YES"),
			Localization.Get("DIALOG_BUTTON_NO") );

		// Only Ok acts. The flag is left in PlayerPrefs for the redownload to pick up.
		DialogMessage.Open(dataDialog, null, (WindowResponse.Reply rep) =>
		{
			if(rep == WindowResponse.Reply.Ok)
			{

				// キャッシュクリア
				PlayerPrefs.SetInt( "CACHE_CLEAR", 1 );
				// 再取得
				SceneManager.ReDownload() ;
			}
		});
	}

	/// <summary>
	/// プライバシーポリシー
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickPrivacyPolicy(GameObject go)
	{
		UIManager.BeginGroup("privacypolicy");
		GameObject obj = UIManager.Create(
			                        "Assets/Resources/Prefabs/Interfaces/Common/privacy_policy.prefab",
			                        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
		UIManager.EndGroup();

		PrivacyPolicyWebView webview = obj.GetComponent<PrivacyPolicyWebView>();
		webview.eventClose = () =>
		{
			UIManager.ClearGroup("privacypolicy");
		};
	}

	/// <summary>
	/// 広告の利用
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickAdUse(GameObject go)
	{
		UIManager.BeginGroup("aduse");
		GameObject obj = UIManager.Create(
			                        "Assets/Resources/Prefabs/Interfaces/Common/ad_use.prefab",
			                        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
		UIManager.EndGroup();

		AdUseWebView webview = obj.GetComponent<AdUseWebView>();
		webview.eventClose = () =>
		{
			UIManager.ClearGroup("aduse");
		};
	}

	/// <summary>
	/// ブラウザを開く
	/// </summary>
	/// <param name="url">URL</param>
	private static void OpenURL(string url)
	{
		// A missing URL is ignored, so no empty browser is opened.
		if(string.IsNullOrEmpty( url )){ return ;}
		// 開く
		Application.OpenURL(url);
	}
}
