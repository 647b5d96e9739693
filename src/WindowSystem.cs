using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the windows that open and close in steps. Open and Close set the step that m_Proc runs
/// every frame (Opening / Closing) and then call OnOpen / OnClose, so an override there may put
/// its own waiting step in m_Proc; the step ends by calling the base Opening / Closing, which
/// raises OpenedDelegate / ClosedDelegate.
/// </summary>
public class WindowSystem : MonoBehaviour, IClosable
{
	private enum State
	{
		Closed,
		Opening,
		Opened,
		Closing,
	}

	// ----------------------------------------------------------------
	// Every live window, for CloseAll.
	private static List<WindowSystem> s_windows = new List<WindowSystem>();

	protected Procedure m_Proc = new Procedure();

	protected Action m_OpenedDelegate = null;

	protected Action m_ClosedDelegate = null;

	protected Action<GameObject> m_CloseButtonDelegate = null;

	private State m_State = State.Closed;

	public Action OpenedDelegate
	{
		get { return m_OpenedDelegate; }
		set { m_OpenedDelegate = value; }
	}

	public Action ClosedDelegate
	{
		get { return m_ClosedDelegate; }
		set { m_ClosedDelegate = value; }
	}

	/// <summary>
	/// Replaces the default action of the close button (Close).
	/// </summary>
	public Action<GameObject> CloseButtonDelegate
	{
		get { return m_CloseButtonDelegate; }
		set { m_CloseButtonDelegate = value; }
	}

	public Action AndroidBackKeyDelegate { get; set; }

	public bool IsOpening { get { return m_State == State.Opening; } }

	public bool IsClosing { get { return m_State == State.Closing; } }

	/// <summary>
	/// Closes every window that is open or opening.
	/// </summary>
	public static void CloseAll()
	{
		// Copied, because a closed delegate may destroy windows or open new ones.
		foreach (WindowSystem window in s_windows.ToArray())
		{
			if (window != null) window.Close();
		}
	}

	// ----------------------------------------------------------------
	protected virtual void Awake()
	{
		s_windows.Add(this);
	}

	protected virtual void OnDestroy()
	{
		s_windows.Remove(this);
	}

	protected virtual void Update()
	{
		m_Proc.Execute();
	}

	// ----------------------------------------------------------------
	/// <summary>
	/// Starts opening; a window that is already open or opening stays as it is. The window takes
	/// the back key until it closes.
	/// </summary>
	public virtual void Open()
	{
		if (m_State == State.Opening || m_State == State.Opened) return;
		m_State = State.Opening;
		StaticManager.Push(gameObject);
		m_Proc.Func = Opening;
		OnOpen();
	}

	/// <summary>
	/// Starts closing; a window that is already closed or closing stays as it is.
	/// </summary>
	public virtual void Close()
	{
		if (m_State == State.Closing || m_State == State.Closed) return;
		m_State = State.Closing;
		StaticManager.Pop(gameObject);
		m_Proc.Func = Closing;
		OnClose();
	}

	protected virtual void OnOpen()
	{
	}

	protected virtual void OnClose()
	{
	}

	/// <summary>
	/// Last step of opening: the window is open and OpenedDelegate is raised.
	/// </summary>
	protected virtual void Opening()
	{
		m_State = State.Opened;
		m_Proc.Func = null;
		if (m_OpenedDelegate != null) m_OpenedDelegate();
	}

	/// <summary>
	/// Last step of closing: the window is closed and ClosedDelegate is raised.
	/// </summary>
	protected virtual void Closing()
	{
		m_State = State.Closed;
		m_Proc.Func = null;
		if (m_ClosedDelegate != null) m_ClosedDelegate();
	}

	protected virtual void OnClickClose(GameObject go)
	{
		if (m_CloseButtonDelegate != null)
		{
			m_CloseButtonDelegate(go);
		}
		else
		{
			Close();
		}
	}

	/// <summary>
	/// The back key (StaticManager): AndroidBackKeyDelegate when set, else the default action.
	/// </summary>
	protected virtual void SendMessageBack()
	{
		if (AndroidBackKeyDelegate != null)
		{
			AndroidBackKeyDelegate();
		}
		else
		{
			OnAndroidBackKey_DefaultAction();
		}
	}

	protected virtual void OnAndroidBackKey_DefaultAction()
	{
		Close();
	}
}
