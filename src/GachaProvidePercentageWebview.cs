/*
 * Web view for gacha rate pages. Open sets the URL and activates the object. Start turns off the
 * transparent background and makes the close button call eventClose and then destroy the object.
 * SetVisible stores a visibility flag that OnEnable applies again.
 */
using System;
using UnityEngine;

public class GachaProvidePercentageWebview : ActionWebView
{
	public Action eventClose;
	private bool is_visible = true;

	public void Open(string url)
	{
		m_URL = url;
		gameObject.SetActive(true);
	}

	protected override void Start()
	{
		// 初回のため、親クラスのStartを先に実行。
		base.Start();

		m_webViewObject.SetTransparentBackground(false);

		this.ButtonCloseDelegate += () =>
		{
			if (eventClose != null)
			{
				eventClose();
			}
			Destroy(gameObject);
		};
	}

	public override void OnClickWebView(string msg)
	{
		if (this.ButtonCloseDelegate != null)
		{
			this.ButtonCloseDelegate();
		}
		else if (eventClose != null)
		{
			eventClose();
		}
	}

	public void SetVisible(bool b)
	{
		m_webViewObject.SetVisibility(b);
		is_visible = b;
	}

	void OnEnable()
	{
		if (m_webViewObject != null)
		{
			m_webViewObject.SetVisibility(true && is_visible);
		}
	}
}
