using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the in-app web pages: Start opens a web view on m_URL, and every message the page
/// sends comes to OnClickWebView.
/// </summary>
public class ActionWebView : MonoBehaviour
{
	protected const bool ENABLE_WEB_VIEW = true;

	protected WebViewObject m_webViewObject = null;

	public string m_URL = string.Empty;

	protected bool m_ApplyFadeColor = true;

	public Action ButtonCloseDelegate = null;

	/// <summary>
	/// m_URL must be set before this runs.
	/// </summary>
	protected virtual void Start()
	{
		GameObject go = new GameObject("WebViewObject");
		go.transform.parent = transform;
		m_webViewObject = go.AddComponent<WebViewObject>();
		m_webViewObject.Init(OnClickWebView);
		m_webViewObject.LoadURL(m_URL);
		m_webViewObject.SetVisibility(ENABLE_WEB_VIEW);
	}

	/// <summary>
	/// A message the page sends; by default it closes the page.
	/// </summary>
	public virtual void OnClickWebView(string msg)
	{
		if (ButtonCloseDelegate != null)
		{
			ButtonCloseDelegate();
		}
	}

	/// <summary>
	/// Splits a page message "command?key=value&amp;key=value" (an optional "scheme://" before the
	/// command is dropped) into the command and its parameters; the values are left escaped.
	/// </summary>
	protected void GetUriMessage(out string cmd, out Dictionary<string, string> reqbody, string msg)
	{
		reqbody = new Dictionary<string, string>();
		string body = string.Empty;
		int query = msg.IndexOf('?');
		if (query >= 0)
		{
			cmd = msg.Substring(0, query);
			body = msg.Substring(query + 1);
		}
		else
		{
			cmd = msg;
		}
		int scheme = cmd.IndexOf("://");
		if (scheme >= 0)
		{
			cmd = cmd.Substring(scheme + 3);
		}
		foreach (string pair in body.Split('&'))
		{
			if (string.IsNullOrEmpty(pair)) continue;
			int eq = pair.IndexOf('=');
			if (eq >= 0)
			{
				reqbody[pair.Substring(0, eq)] = pair.Substring(eq + 1);
			}
			else
			{
				reqbody[pair] = string.Empty;
			}
		}
	}
}
