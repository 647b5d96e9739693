using System;
using UnityEngine;


/// <summary>
/// 図鑑用WebView
/// </summary>
public class PictureBookWebView : ActionWebView
{
	/// <summary>
	/// 外部から登録して閉じるボタンが押された時処理を追加する用
	/// </summary>
	public System.Action eventClose;

	// 表示フラグ
	bool is_visible = true;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		// The URL must be set before base.Start, which uses m_URL.
		m_URL = NetworkContext.pictureBookURL ;

		// 親呼び出し
		base.Start();

		// 背景変更
		m_webViewObject.SetTransparentBackground(false);

		// ボタンが押された時のイベント設定
		ButtonCloseDelegate += () =>
		{
			// The view hides itself before the external close handler runs.
			gameObject.SetActive(false);
			
			// 外部から登録してある処理実行
			if(eventClose != null)
			{
				eventClose();
			}
		};
	}

	/// <summary>
	/// WebViewクリックコールバック
	/// </summary>
	/// <remarks>
	/// Androidで使用する用に残しとく
	/// </remarks>
	public override void OnClickWebView( string msg )
	{
		// 親呼び出し
		if( ButtonCloseDelegate != null)
			ButtonCloseDelegate() ;
		
		// 外部から登録してある処理実行
		else if(eventClose != null)
		{
			// When ButtonCloseDelegate is set from Start, eventClose already runs inside the
			// delegate, so it is called here only when no delegate is set.
			eventClose();
		}
	}

	/// <summary>
	/// WebView表示非表示
	/// </summary>
	public void SetVisible( bool b )
	{
		m_webViewObject.SetVisibility(b) ;
		this.is_visible = b ;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// 非表示から復帰時リロード
		if( m_webViewObject != null && is_visible == true )
		{
			// Each reactivation reloads the page, unless SetVisible(false) was called last.
			m_webViewObject.SetVisibility(true) ;
			// ReLoad
			m_webViewObject.LoadURL(m_URL) ;
		}
	}
}
