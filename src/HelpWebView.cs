using UnityEngine;

public class HelpWebView : ActionWebView, IClosable
{
	public System.Action eventClose = null;

	private bool is_visible = true;

	protected override void Start()
	{
		m_URL = NetworkContext.helpWebURL;
		base.Start();
		m_webViewObject.SetTransparentBackground(false);
		ButtonCloseDelegate += () =>
		{
			// 共通メニュー削除イベント
			Close();
		};
	}

	/// <summary>
	/// Close in the delegate already calls eventClose, so it runs here only when no delegate is set.
	/// </summary>
	public override void OnClickWebView( string msg )
	{
		if (ButtonCloseDelegate != null)
		{
			ButtonCloseDelegate();
		}

		else if( eventClose != null )
		{
			eventClose();
		}
	}

	public void SetVisible(bool b)
	{
		m_webViewObject.SetVisibility(b);
		is_visible = b;
	}

	private void OnEnable()
	{
		if ( m_webViewObject != null && is_visible == true )
		{
			m_webViewObject.SetVisibility(true);
			m_webViewObject.LoadURL(m_URL);
		}
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
		// WebViewの終了コマンドを発行して、webview起動中の状態にすることでButtonCloseDelegateが呼ばれてしまうので、WebViewの破棄は最終メニュークローズ時に行う
		if (eventClose != null)
		{
			eventClose();
		}
	}
}
