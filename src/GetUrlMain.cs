/*
 * Fetches the server-provided URL set and feature flags at game start. OnSingletonAwake installs
 * GetUrl as m_Proc's function, and Update runs m_Proc each frame. GetUrl sends the request, and
 * CallbackGetUrl either opens an update dialog or copies the URLs into NetworkContext, applies the
 * function flags and sets m_Done. Callers poll isDone to know the settings are in place. On
 * destroy, a request still in flight is aborted.
 */
using UnityEngine;
using System;

/// <summary>
/// URL取得メイン（ゲーム開始処理）
/// </summary>
public class GetUrlMain : SingletonBase<GetUrlMain>
{
	/// <summary>
	/// Set only at the end of a successful, non-update response, so isDone stays false after a
	/// failed request or an update prompt.
	/// </summary>
	bool m_Done = false;

	ConnectBase m_Connector = new ConnectBase();
	Procedure m_Proc = new Procedure();

	/// <summary>
	/// 終了判定
	/// </summary>
	public bool isDone { get { return m_Done; } }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		m_Proc.Execute();
	}

	/// <summary>
	/// インスタンス取得時の処理
	/// </summary>
	protected override void OnSingletonAwake ()
	{
		//初期化
		m_Proc.FuncExec = GetUrl;
	}

	/// <summary>
	/// インスタンス削除時の処理
	/// </summary>
	protected override void OnSingletonDestroy ()
	{
		if(m_Proc != null)
		{
			m_Proc = null;
		}

		// 通信中なら中断する
		if(m_Connector != null)
		{
			// Abort is called only while a request is in progress.
			if(m_Connector.IsConnecting)
			{
				m_Connector.Abort();
			}
		}
		
		m_Connector = null;
	}

	/// <summary>
	/// URL取得
	/// </summary>
	void GetUrl()
	{
		int platform = 2;

		// CallbackGetUrl runs when the request completes; the version string and platform value go
		// into the request as given.
		m_Connector.Request(CommonGetUrlRequest.Create("3.4.0",platform), CallbackGetUrl);
		m_Proc.Func = null; //最終行に置くこと
	}

	void CallbackGetUrl(bool success, ServerWebResponse response)
	{
		// On failure nothing changes here: m_Done stays false and no retry is issued.
		if(success)
		{
			CommonGetUrlResponse resp = response as CommonGetUrlResponse;
			// アップデートがかかってたら戻す
			if(!string.IsNullOrEmpty(resp.update_url) && resp.update_url != "null")
			{
				// The dialog's callback opens update_url. Returning early leaves m_Done false, so
				// startup does not continue.
				DialogBase.SystemDialog.Open(Localization.Get("ERROR_NETWORK_VERSION_MISMATCH"),
				                  null,
				                  null,
				                  null,
				                  null,
				                  ()=> { Application.OpenURL(resp.update_url); },
				                  Localization.Get("ERROR_BUTTON_UPDATE"),
				                  true);

				m_Proc.Func = null;
				return;
			}

			NetworkContext.assetURL = resp.asset_bundle_url;
			NetworkContext.commonURL = resp.base_data_url;
			NetworkContext.noticeWebURL = resp.notice_url;
			NetworkContext.helpWebURL = resp.help_url;
			NetworkContext.tokushouWebURL = resp.tokushou_url;
			NetworkContext.policyWebURL = resp.kiyaku_url;
			NetworkContext.chatURL = resp.chat_url;
			// At this point update_url is null, empty or "null", because a real update URL
			// returned above.
			NetworkContext.updateURL = resp.update_url;
			NetworkContext.pictureBookURL = resp.picture_book_url;
			NetworkContext.bannerWebURL = resp.banner_web_url;
			NetworkContext.bannerAssetURL = resp.banner_asset_url;
			NetworkContext.contactURL = resp.contact_url;
			NetworkContext.inviteURL = resp.invite_url;
			NetworkContext.creditURL = resp.credit_url;
			NetworkContext.pirateRankingURL = resp.pirate_rank_url;
			NetworkContext.publishment = resp.publishment;
			NetworkContext.privacyPolicyWebURL = resp.privacy_web_url;
			NetworkContext.adUseWebURL = resp.getdata_web_url;
			// Both policy pages fall back to fixed pages when the server leaves them empty.
			if(string.IsNullOrEmpty(NetworkContext.privacyPolicyWebURL)){ NetworkContext.privacyPolicyWebURL = "https://www.game-site.example/note/privacy.html"; }
			if(string.IsNullOrEmpty(NetworkContext.adUseWebURL)){ NetworkContext.adUseWebURL = "https://www.game-site.example/note/getdata.html"; }

			// 機能フラグの設定
			GameFunction.SetGameFunctionData(resp.functions);
			
			// Noahの有効/無効設定
			if(resp.functions.enable_noah == 1)
			{
				NoahHandler.Instance.enabled = true;
			}

            // POST通信を利用するかのフラグ設定
            if (resp.functions.enable_use_post == 1)
            {
                ServerWebAccessControl.isUsePOST = true;
            }

			// Set after every NetworkContext field and flag is written, so a caller that sees
			// isDone true reads complete settings.
			m_Done = true;
		
			m_Proc.Func = null;
		}
	}
}
