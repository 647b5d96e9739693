// Stand-in for unity-webview's WebViewObject: a web view component. Nothing is shown, no page is
// loaded and no message comes back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void Init(Action<string> callback)
	{
	}

	public void LoadURL(string url)
	{
	}

	public void SetVisibility(bool visibility)
	{
	}

	public void SetTransparentBackground(bool transparent)
	{
	}
}
