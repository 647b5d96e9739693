using UnityEngine;

/// <summary>
/// Base of the contents shown in a WindowBase frame. The content keeps the frame's settings
/// (title, X button, size, open on creation) and hears of the frame's open and close through
/// OnOpend / OnClosed.
/// </summary>
public class WindowContentBase : MonoBehaviour, IClosable
{
	public WindowBase m_window = null;

	[SerializeField]
	protected string m_window_title = string.Empty;

	[SerializeField]
	protected bool m_enable_x_button = true;

	/// <summary>
	/// When set, the window opens as soon as the frame is handed over (SetWindow).
	/// </summary>
	[SerializeField]
	protected bool m_open_default = false;

	public Vector2 m_window_size = Vector2.zero;

	public static T Create<T>(string path, PANEL_TYPE window_type = PANEL_TYPE.UI_MAIN, UIAnchor.Side side = UIAnchor.Side.Center, string name = null)
		where T : WindowContentBase
	{
		return WindowBase.Create<T>(path, window_type, side, name);
	}

	// ----------------------------------------------------------------
	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}

	// ----------------------------------------------------------------
	/// <summary>
	/// Takes the frame: its open/close reach OnOpend/OnClosed, its X button closes this content,
	/// and it gets this content's title, X button setting and size.
	/// </summary>
	public void SetWindow(WindowBase window)
	{
		m_window = window;
		m_window.OpenedDelegate = OnOpend;
		m_window.ClosedDelegate = OnClosed;
		m_window.CloseButtonDelegate = (GameObject go) => { Close(); };
		m_window.TitleText = m_window_title;
		m_window.EnableCloseButton = m_enable_x_button;
		m_window.SetSize(this);
		if (m_open_default)
		{
			m_window.Open();
		}
	}

	public void SetTitle(string title)
	{
		m_window_title = title;
		m_window.TitleText = title;
	}

	public void SetEnableCloseButton(bool enable)
	{
		m_enable_x_button = enable;
		m_window.EnableCloseButton = enable;
	}

	public void SetEnableWallClose(bool enable)
	{
		m_window.EnableWallClose = enable;
	}

	public virtual void Open()
	{
		m_window.Open();
	}

	public virtual void Close()
	{
		m_window.Close();
	}

	/// <summary>
	/// Destroys the window, this content with it.
	/// </summary>
	public virtual void DestroyWindow()
	{
		UIManager.DestroyUIObject(m_window.gameObject);
	}

	protected virtual void OnOpend()
	{
	}

	protected virtual void OnClosed()
	{
	}

	protected virtual void OnReplied(WindowResponse.Reply rep)
	{
	}
}
