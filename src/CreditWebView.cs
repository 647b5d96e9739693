/*
 * Shows the credits page in a web view with an opaque background. Its close delegate hides this
 * object and raises eventClose, and leaves the web view in place. Enabling the object again
 * reloads the page unless SetVisible(false) was called last.
 */
using UnityEngine;

public class CreditWebView : ActionWebView
{
	public System.Action eventClose = null;

	/// <summary>
	/// Remembers the last SetVisible value, so OnEnable does not show and reload a view that was
	/// hidden.
	/// </summary>
	private bool is_visible = true;

	protected override void Start()
	{
		m_URL = NetworkContext.creditURL;
		base.Start();
		m_webViewObject.SetTransparentBackground(false);
		ButtonCloseDelegate += () =>
		{
			this.gameObject.SetActive(false);
			// WebViewの終了コマンドを発行して、webview起動中の状態にすることでButtonCloseDelegateが呼ばれてしまうので、WebViewの破棄は最終メニュークローズ時に行う
			if (eventClose != null)
			{
				eventClose();
			}
		};
	}

	/// <summary>
	/// eventClose runs once, through the close delegate, or directly when no delegate is set.
	/// </summary>
	public override void OnClickWebView( string msg )
	{
		if (ButtonCloseDelegate != null)
		{
			ButtonCloseDelegate();
		}
		//WebViewの終了コマンドを発行して、webview起動中の状態にすることでButtonCloseDelegateが呼ばれてしまうので、WebViewの破棄は最終メニュークローズ時に行う
		if( ButtonCloseDelegate == null && eventClose != null )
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
		if (m_webViewObject != null && is_visible == true)
		{
			m_webViewObject.SetVisibility(true);
			m_webViewObject.LoadURL(m_URL);
		}
	}
}
