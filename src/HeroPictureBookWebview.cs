using UnityEngine;

public class HeroPictureBookWebview : ActionWebView
{
	public System.Action eventClose;
	bool is_visible = true;
	public void Open(int hero_id)
	{
		// The hero id goes into the query string of the picture book URL.
		m_URL = NetworkContext.pictureBookURL + "?hero_id=" + hero_id.ToString();
		gameObject.SetActive(true);
	}

	protected override void Start()
	{
		base.Start();

		m_webViewObject.SetTransparentBackground(false);

		// Closing calls eventClose and then destroys this object.
		ButtonCloseDelegate += () => 
		{
			if(null != eventClose)
			{
				eventClose();
			}
			Destroy(gameObject);
		};
	}

	/// <summary>
	/// Any message from the page closes it. When ButtonCloseDelegate is set, eventClose runs once,
	/// inside the delegate; here it runs only when no delegate is set.
	/// </summary>
	public override void OnClickWebView(string msg)
	{
		if (ButtonCloseDelegate != null)
		{
			ButtonCloseDelegate();
		}

		else if(null != eventClose)
		{
			eventClose();
		}
	}

	public void SetVisible(bool b)
	{
		m_webViewObject.SetVisibility(b);
		is_visible = b;
	}

	/// <summary>
	/// Re-enabling keeps the visibility last set through SetVisible.
	/// </summary>
	void OnEnable()
	{
		if(null != m_webViewObject)
		{
			m_webViewObject.SetVisibility(true && is_visible);
		}
	}
}
