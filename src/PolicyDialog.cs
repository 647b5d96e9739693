/*
 * Shows the terms-consent dialog: Open builds the window from its prefab, stores the open and
 * close callbacks, fills text and button handlers through Set, then opens it. Awake has already
 * placed an instance of the web-view prefab under the dialog, which Set hides and the confirm
 * button shows. Accepting sends a consent request and closes the window only when the server
 * reports success; closing passes the stored reply to the close callback and destroys the window.
 */
using UnityEngine;
using System;

public class PolicyDialog : WindowContentBase
{
	public UIEventListener m_button_accept;
	public UICustomLabel m_text_accept;

	public UIEventListener m_button_confirm;
	public UICustomLabel m_text_confirm;
	public UICustomLabel m_text;

	public Transform m_buttons;

	public GameObject prefab_policy_webview = null;
	
	//! イベントオープンコールバック.
	private Action eventOpend = null;
	//! イベントクローズコールバック.
	private Action<WindowResponse.Reply> eventClosed = null;
	private WindowResponse.Reply m_reply;

	private GameObject go_policy_webview = null;

	protected override void Awake(){
		// prefab_policy_webview must be assigned in the Inspector; Set and OnClickConfirm both use
		// the instance made here.
		go_policy_webview = Instantiate(prefab_policy_webview);
		go_policy_webview.transform.parent = this.transform;
		go_policy_webview.transform.localPosition = Vector3.zero;
		go_policy_webview.transform.localScale = Vector3.one;
	}

	public void Set()
	{

		go_policy_webview.gameObject.SetActive(false);
		m_text.SetTagText(Localization.Get("POLICY_PLEASE_ACCEPT"));
		// The first-time caption is used when LoginMain exists and its intro tutorial progress is
		// 0 or less; otherwise the renewed caption is shown.
		if (SingletonBase<LoginMain>.Instance != null && SingletonBase<LoginMain>.Instance.tutorialData.intro_progress <= 0)
			m_window_title = Localization.Get("POLICY_CAPTION");
		else
			m_window_title = Localization.Get("POLICY_CAPTION_RENEWED");

		// With the X button disabled, closing is left to the accept path.
		m_enable_x_button = false;
		
		// ボタン名の設定
		this.SetWindow(m_window);

		// ボタンコールバックの設定
		m_button_accept.onClick = OnClickAccept;
		m_button_confirm.onClick = OnClickConfirm;

		m_text_accept.text  = Localization.Get ("POLICY_BUTTON_ACCEPT");
		m_text_confirm.text  = Localization.Get ("POLICY_BUTTON_CHECK");
	}

	private void OnClickConfirm(GameObject go){
		go_policy_webview.gameObject.SetActive(true);
	}

	private void OnClickAccept(GameObject go)
	{
		// The reply is set before the request is sent, so a failed request leaves it Accept while
		// the dialog stays open.
		m_reply = WindowResponse.Reply.Accept;

		ConnectBase connect = new ConnectBase();
		connect.Request(GameConcentToKiyakuRequest.Create (), (success, resp) => {
			if( success ) {
				Close();
			}
		});


	}

	protected override void OnOpend()
	{
		base.OnOpend();
		
		if( eventOpend != null )
			eventOpend();
	}
	
	protected override void OnClosed()
	{
		base.OnClosed();

		if( eventClosed != null )
			eventClosed( m_reply );

		this.DestroyWindow();
	}

	public static PolicyDialog Open(Action opened, Action<WindowResponse.Reply> closed)
	{
		string folder = "Assets/Resources/Prefabs/Interfaces/Common/";
		string dialog_prefab = folder + "policy_dialog.prefab";

		PolicyDialog dlg = WindowBase.Create<PolicyDialog>(dialog_prefab, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_policy");

		//! イベントコールバックの設定.
		if( opened != null )
			dlg.eventOpend = opened;
		if( closed != null )
			dlg.eventClosed = closed;

		dlg.Set();
		dlg.Open();

		return dlg;
	}
}
