using System;
using UnityEngine;

/// <summary>
/// Frame of a window: title, close (X) button, window sprite and the wall behind the window. The
/// window prefab holds the frame at its root and the content (a WindowContentBase) in its
/// hierarchy; Create builds it under a panel's anchor and hands the frame to the content.
/// </summary>
public class WindowBase : WindowSystem
{
	[SerializeField]
	protected UILabel m_TitleLabel = null;

	[SerializeField]
	protected UISprite m_WindowSprite = null;

	/// <summary>
	/// The X button.
	/// </summary>
	[SerializeField]
	protected Collider m_ColliderButton = null;

	/// <summary>
	/// Other buttons of the frame that close the window like the X button; may be left empty.
	/// </summary>
	public UIEventListener[] m_CloseButtons = null;

	/// <summary>
	/// The screen-wide wall behind the window; a tap on it closes the window while EnableWallClose
	/// is set.
	/// </summary>
	[SerializeField]
	protected UIWidget m_Wall = null;

	[SerializeField]
	protected bool m_EnableWallClose = true;

	public bool BackKeyLock { get; set; }

	public UISprite WindowSprite { get { return m_WindowSprite; } }

	public string TitleText
	{
		get { return m_TitleLabel.text; }
		set { m_TitleLabel.text = value; }
	}

	public bool EnableCloseButton
	{
		get { return m_ColliderButton.gameObject.activeSelf; }
		set { m_ColliderButton.gameObject.SetActive(value); }
	}

	public bool VisibleWall
	{
		get { return m_Wall.enabled; }
		set { m_Wall.enabled = value; }
	}

	public bool EnableWall
	{
		get { return m_Wall.GetComponent<Collider>().enabled; }
		set { m_Wall.GetComponent<Collider>().enabled = value; }
	}

	public bool EnableWallClose
	{
		get { return m_EnableWallClose; }
		set { m_EnableWallClose = value; }
	}

	/// <summary>
	/// Loads the window prefab under the anchor of the panel (UIManager.Create) and hands the frame
	/// to the content; the content opens at once when its m_open_default is set.
	/// </summary>
	public static T Create<T>(string path, PANEL_TYPE window_type = PANEL_TYPE.UI_MAIN, UIAnchor.Side side = UIAnchor.Side.Center, string name = null)
		where T : WindowContentBase
	{
		GameObject go = UIManager.Create(path, window_type, side, name);
		T content = go.GetComponentInChildren<T>();
		content.SetWindow(go.GetComponentInChildren<WindowBase>());
		return content;
	}

	// ----------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(m_ColliderButton.gameObject).onClick = OnClickClose;
		if (m_CloseButtons != null)
		{
			foreach (UIEventListener button in m_CloseButtons)
			{
				if (button != null) button.onClick = OnClickClose;
			}
		}
		UIEventListener.Get(m_Wall.gameObject).onClick = OnClickWall;
	}

	/// <summary>
	/// Sizes the window sprite to the content's window size.
	/// </summary>
	public void SetSize(WindowContentBase content)
	{
		m_WindowSprite.width = (int)content.m_window_size.x;
		m_WindowSprite.height = (int)content.m_window_size.y;
	}

	protected override void SendMessageBack()
	{
		if (!BackKeyLock) base.SendMessageBack();
	}

	private void OnClickWall(GameObject go)
	{
		if (m_EnableWallClose) OnClickClose(go);
	}
}
