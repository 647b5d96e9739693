using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WebView制御
/// </summary>
public class InfoWebView : ActionWebView
{
	/// <summary>
	/// Start
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}


	/// <summary>
	/// 閉じるボタンを押したとき.
	/// </summary>
	/// <param name="msg"></param>
	public override void OnClickWebView(string msg)
	{
	}
	
	/// <summary>
	/// Shows or hides the native web view, which draws above the NGUI layer.
	/// </summary>
	public void SetVisible(bool b)
	{
		m_webViewObject.SetVisibility (b);
	}
}
