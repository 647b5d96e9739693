// Stand-in for unity-webview's WebViewObject: a web view component. It keeps the URL it was told
// to load, its visibility and its message callback; nothing is shown and no page is loaded.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url { get; private set; }
	public bool Visibility { get; private set; }
	Action<string> m_callback;

	public void Init(Action<string> callback)
	{
		m_callback = callback;
	}

	public void LoadURL(string url)
	{
		Url = url;
	}

	public void SetVisibility(bool visibility)
	{
		Visibility = visibility;
	}

	public void SetTransparentBackground(bool transparent)
	{
	}
}
