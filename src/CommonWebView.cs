/*
 * Adds a title label to ActionWebView and a static factory that opens the shared webview prefab.
 */
using UnityEngine;

/// <summary>
/// Title付きのActionWebView
/// </summary>
public class CommonWebView : ActionWebView
{
	[SerializeField] UILabel m_LabelTitle;
	
	/// <summary>
	/// Shorthand that opens with the fade color applied.
	/// </summary>
	public static void Create(string url, string title, string layer, System.Action close_dlgt)
	{
		Create(url, title, layer, true, close_dlgt);
	}

	public static void Create(string url, string title, string layer, bool apply_fade_color, System.Action close_dlgt)
	{
		// Everything created between BeginGroup and EndGroup belongs to "common_webview". Closing
		// runs the caller's callback first, then clears that group.
		UIManager.BeginGroup("common_webview");

		var ui	= UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/webview.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		var www	= ui.GetComponentInChildren<CommonWebView>();
		www.SetUrl(url);
		www.SetTitle(title);
		www.SetApplyFadeColor(apply_fade_color);
		www.ButtonCloseDelegate += () => {
			if (close_dlgt != null)
				close_dlgt();

			UIManager.ClearGroup("common_webview"); 
		};

		UIManager.EndGroup();
	}

	public void SetTitle(string title)
	{
		m_LabelTitle.text = title;
	}

	public void SetUrl(string url)
	{
		m_URL = url;
	}

	public void SetApplyFadeColor(bool apply_fade_color)
	{
		m_ApplyFadeColor = apply_fade_color;
	}
}
