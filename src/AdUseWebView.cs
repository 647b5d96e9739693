using UnityEngine;

/// <summary>
/// The page on the use of data for advertising.
/// </summary>
public class AdUseWebView : ActionWebView
{
	public System.Action eventClose;

	protected override void Start()
	{
		m_URL = NetworkContext.adUseWebURL;
		base.Start();
		m_webViewObject.SetTransparentBackground(false);
		ButtonCloseDelegate += () =>
		{
			this.gameObject.SetActive(false);
			if (eventClose != null)
			{
				eventClose();
			}
		};
	}
}
