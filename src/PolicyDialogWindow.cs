/*
 * Presents the terms, privacy and data-use consent window with agree and disagree buttons. Create
 * loads the layout prefab, Set wires each button and its localized text and stores the callback,
 * then the window opens. Each document button opens a web-view prefab inside its own UIManager
 * group, and that group is cleared when the web view closes. Agreeing either runs the callback and
 * closes at once, or, when a runtime permission window is opened, waits until the app resumes and
 * checks the permissions first.
 */
using UnityEngine;
using System;

public class PolicyDialogWindow : WindowContentBase
{
	private LOG_TYPE m_log_type = LOG_TYPE.Android;

	
	[SerializeField] private UICustomLabel m_description_text;					//! 説明テキスト

	[SerializeField] private UIButton m_button_agreement;						//! 利用規約ボタン
	[SerializeField] private UILabel m_button_agreement_text;					//! 利用規約ボタンテキスト

	[SerializeField] private UIButton m_button_privacy;							//! プライバシーポリシーボタン
	[SerializeField] private UILabel m_button_privacy_text;						//! プライバシーポリシーボタンテキスト

	[SerializeField] private UIButton m_button_data;							//! データ利用ボタン
	[SerializeField] private UILabel m_button_data_text;						//! データボタンテキスト

	[SerializeField] private UIButton m_button_agree;							//! 同意するボタン
	[SerializeField] private UILabel m_button_agree_text;						//! 同意するボタンテキスト

	[SerializeField] private UIButton m_button_disagree;							//! 同意しないボタン
	[SerializeField] private UILabel m_button_disagree_text;						//! 同意しないボタンテキスト

	private bool m_check_permission = false;

	private System.Action m_callback = null;

	public static PolicyDialogWindow Create(bool isnew, System.Action callback)
	{
		string res_path = null;

		LOG_TYPE log_type = LOG_TYPE.Android;
		// Android maps to the feature_win_and prefab; iOS and any other value fall through to
		// feature_win_iOS.
		switch (log_type) {
		case LOG_TYPE.Android:
			res_path = "Assets/Resources/Prefabs/Interfaces/Common/feature_win_and.prefab";
			break;
		case LOG_TYPE.iOS:
		default:
			res_path = "Assets/Resources/Prefabs/Interfaces/Common/feature_win_iOS.prefab";
			break;
		}

		var window = WindowBase.Create<PolicyDialogWindow>(res_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

		window.Set(isnew, callback);

		window.Open();

		return window;
	}

	void Set(bool isnew, System.Action callback)
	{
		// Each onClick list is cleared before adding, so calling Set again still leaves one
		// handler per button.
		m_button_agreement.onClick.Clear ();
		EventDelegate.Add (m_button_agreement.onClick, OnClicked_Agreement);
		m_button_agreement_text.text = Localization.Get ("POLICY_BUTTON_CHECK");

		m_button_privacy.onClick.Clear ();
		EventDelegate.Add (m_button_privacy.onClick, OnClicked_Privacy);
		m_button_privacy_text.text = Localization.Get ("POLICY_BUTTON_PRIVACY");
		// The data-use button is optional in the prefab; when it is absent its handler and text
		// are skipped.
		if(m_button_data != null)
		{
			m_button_data.onClick.Clear ();
			EventDelegate.Add (m_button_data.onClick, OnClicked_Data);
			m_button_data_text.text = Localization.Get ("POLICY_BUTTON_DATAUSE");
		}

		m_button_agree.onClick.Clear ();
		EventDelegate.Add (m_button_agree.onClick, OnClicked_Agree);
		m_button_agree_text.text = Localization.Get ("POLICY_BUTTON_ACCEPT");

		m_button_disagree.onClick.Clear ();
		EventDelegate.Add (m_button_disagree.onClick, OnClicked_Disagree);
		m_button_disagree_text.text = Localization.Get ("POLICY_BUTTON_NOACCEPT");

		m_description_text.SetTagText(Localization.Get("POLICY_PLEASE_ACCEPT"));

		// isnew selects the first-time caption; otherwise the renewed caption is shown.
		if( isnew ) 
			m_window_title = Localization.Get("POLICY_CAPTION");
		else
			m_window_title = Localization.Get("POLICY_CAPTION_RENEWED");

		m_window.TitleText = m_window_title;
		m_callback = callback;
    }

    protected override void OnClosed()
	{
        base.OnClosed();

		DestroyWindow();
	}

	protected void OnClicked_Agreement()
	{	
		// Creating the prefab between BeginGroup and EndGroup puts it in the "policy" group, so
		// the close handler can remove it with ClearGroup.
		UIManager.BeginGroup("policy");
		var go_policy_prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/policy.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		UIManager.EndGroup();
		PolicyWebView webview = go_policy_prefab.GetComponent<PolicyWebView>();
		webview.eventClose = delegate {
			UIManager.ClearGroup("policy");
		};
    }

	protected void OnClicked_Privacy()
	{
		UIManager.BeginGroup("privacypolicy");
		var go_privacy_policy_prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/privacy_policy.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		UIManager.EndGroup();
		PrivacyPolicyWebView webview = go_privacy_policy_prefab.GetComponent<PrivacyPolicyWebView>();
		webview.eventClose = delegate {
			UIManager.ClearGroup("privacypolicy");
		};
	}

	protected void OnClicked_Data()
	{
		UIManager.BeginGroup("aduse");
		var go_aduse_prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/ad_use.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		UIManager.EndGroup();
		AdUseWebView webview = go_aduse_prefab.GetComponent<AdUseWebView>();
		webview.eventClose = delegate {
			UIManager.ClearGroup("aduse");
		};
	}

	protected void OnClicked_Agree()
	{	// 同意するボタン
		// When the permission window is opened, the callback and Close wait for
		// OnApplicationPause; otherwise agreement completes here.
		if (RuntimePermissionUtil.OpenWindowPermissionAll()) {
			m_check_permission = true;
		} else {
			// The callback runs before Close, while the window still exists.
			m_callback();
			Close();
		}
	}
		
	protected void OnClicked_Disagree()
	{	// 同意しないボタン
		UIDialogData data = new UIDialogData (Localization.Get("POLICY_NOACCEPT_TITLE"), Localization.Get("POLICY_NOACCEPT_CONTEXT"), DialogBase.Type.Confirm, Localization.Get("TRANSFER_CANCEL_CAPTION"), Localization.Get("TRANSFER_CANCEL_CAPTION"));
		// The notice has an empty reply handler, so this window stays open and the user must still
		// agree.
		DialogMessage.Open (data, null, (WindowResponse.Reply rep) => {}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	private void OpenWindowForCheckPermission(){
		// Skips the notice while a permission check is still pending.
		if (m_check_permission) {
			return;
		}
		UIDialogData data = new UIDialogData (Localization.Get("ANDROID_PERMISSION_TITLE"), Localization.Get("ANDROID_PERMISSION_CONTEXT"), DialogBase.Type.Confirm, Localization.Get("TRANSFER_CANCEL_CAPTION"), Localization.Get("TRANSFER_CANCEL_CAPTION"));
		DialogMessage.Open (data, null, (WindowResponse.Reply rep) => {}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	void OnApplicationPause(bool pausestatus)
	{
		// Only a resume with a pending check acts: the flag is cleared first, then full permission
		// completes agreement, and anything else shows the permission notice and leaves the window
		// open for another Agree.
		if (pausestatus == false) {
			if (m_check_permission) {
				m_check_permission = false;
				if (RuntimePermissionUtil.CheckPermissionAll ()) {
					m_callback ();
					Close ();
				} else {
					OpenWindowForCheckPermission ();
				}
			}
		}
	}

	private enum LOG_TYPE
	{
		Android = 0,
		iOS = 1,
	}
}
