/*
 * Serves as the base for content windows that live inside a FullWindow frame. The static factories
 * create a plain or tab frame, parent the content under it and attach the frame to the panel's
 * center anchor. They then register the frame with the UI manager, link the content to it and
 * leave the frame hidden. Opening fades the frame in and closes banners and multi-buttons. After
 * opening, the scene's mesh renderers are hidden. Closing fades out, restores those renderers and
 * defers Closing until the fade ends.
 */
using System;
using UnityEngine;

public class FullWindowBase : WindowSystem
{
	public FullWindow m_full_window;

	private MeshRenderer[] models;

	/// <summary>
	/// Returns null unless the frame carries a TabWindow, which is the case for frames built by
	/// CreateContentAndTabWindow.
	/// </summary>
	public RankingSortButton SortButton
	{
		get
		{
			TabWindow tabWindow = m_full_window.gameObject.GetComponent<TabWindow>();
			if (tabWindow != null)
			{
				return tabWindow.SortButton;
			}
			return null;
		}
	}

	/// <summary>
	/// The prefab's root must carry a FullWindowBase, because that component is fetched from the
	/// instance and returned.
	/// </summary>
	public static FullWindowBase CreateContentAndFullWindow(string path, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG)
	{
		FullWindow fullWindow = FullWindow.Create();
		UnityEngine.Object prefab = ResourceLoader.Load(path);
		GameObject content = (GameObject)UnityEngine.Object.Instantiate(prefab);
		content.transform.parent = fullWindow.m_bg_root;
		content.transform.localScale = Vector3.one;
		// Unity names an instance after its prefab with a "(Clone)" suffix, so a prefab called
		// "shop" gives a frame named "shop(Clone)_full_window".
		fullWindow.name = content.name + "_full_window";
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		fullWindow.gameObject.transform.parent = anchorTransform;
		fullWindow.gameObject.transform.localScale = Vector3.one;
		UIManager.Manage(fullWindow.gameObject, true);
		FullWindowBase window = content.GetComponent<FullWindowBase>();
		window.m_full_window = fullWindow;
		// The frame starts inactive; the caller activates it with SetActiveFullWindow.
		window.SetActiveFullWindow(false);
		return window;
	}

	/// <summary>
	/// Takes an existing content object instead of loading a prefab. The remaining steps match
	/// CreateContentAndFullWindow.
	/// </summary>
	public static FullWindowBase CreateFullWindow(GameObject content, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG)
	{
		FullWindow fullWindow = FullWindow.Create();
		content.transform.parent = fullWindow.m_bg_root;
		content.transform.localScale = Vector3.one;
		fullWindow.name = content.name + "_full_window";
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		fullWindow.gameObject.transform.parent = anchorTransform;
		fullWindow.gameObject.transform.localScale = Vector3.one;
		UIManager.Manage(fullWindow.gameObject, true);
		FullWindowBase window = content.GetComponent<FullWindowBase>();
		window.m_full_window = fullWindow;
		window.SetActiveFullWindow(false);
		return window;
	}

	public static FullWindowBase CreateContentAndTabWindow(string path, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG)
	{
		// Same as CreateContentAndFullWindow, but the frame comes from TabWindow, which is what
		// SortButton and CreateSortList rely on.
		FullWindow fullWindow = TabWindow.CreateTabWindow();
		UnityEngine.Object prefab = ResourceLoader.Load(path);
		GameObject content = (GameObject)UnityEngine.Object.Instantiate(prefab);
		content.transform.parent = fullWindow.m_bg_root;
		content.transform.localScale = Vector3.one;
		fullWindow.name = content.name + "_full_window";
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		fullWindow.gameObject.transform.parent = anchorTransform;
		fullWindow.gameObject.transform.localScale = Vector3.one;
		UIManager.Manage(fullWindow.gameObject, true);
		FullWindowBase window = content.GetComponent<FullWindowBase>();
		window.m_full_window = fullWindow;
		window.SetActiveFullWindow(false);
		return window;
	}

	public void SetDepth(GameObject content, UIWidget widget)
	{
		SetDepth(content, widget.depth);
	}

	/// <summary>
	/// Raises each child widget's depth by depth + 1, so the content draws above the reference. For
	/// example, with a reference depth of 10, a widget at 2 becomes 13. The offset adds to existing
	/// depths, so calling this twice stacks it.
	/// </summary>
	public void SetDepth(GameObject content, int depth)
	{
		foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>())
		{
			widget.depth += depth + 1;
		}
	}

	/// <summary>
	/// OnClosed sets both window delegates to null, so these handlers last for one open-close
	/// cycle. SetDelegate must run again before the next open.
	/// </summary>
	public void SetDelegate()
	{
		m_full_window.CloseButtonDelegate = OnFullWindowCloseButton;
		ClosedDelegate += OnClosed;
		OpenedDelegate += OnOpened;
	}

	protected override void OnOpen()
	{
		m_full_window.OpenFullWindow();
		if (SimBannerList.Instance != null)
		{
			SimBannerList.Instance.ForceClose();
		}
		if (MultiButtonManager.Instance != null)
		{
			MultiButtonManager.Instance.CloseAll();
		}
	}

	protected virtual void OnFullWindowCloseButton(GameObject go)
	{
		Close();
	}

	protected override void OnClose()
	{
		m_full_window.CloseFullWindow();
		// Hands m_Proc over to WaitForAnimEnd, which calls Closing only once the fader has stopped
		// fading.
		m_Proc.Func = WaitForAnimEnd;
		if (SingletonBase<SceneObject>.Instance != null)
		{
			SingletonBase<SceneObject>.Instance.SetEnableWhenWindowActive(true);
		}
		// Only renderers hidden in OnOpened are restored. Null entries are skipped, and each
		// character under a restored renderer restarts its idle motion.
		if (models != null)
		{
			foreach (MeshRenderer meshRenderer in models)
			{
				if (meshRenderer != null)
				{
					meshRenderer.gameObject.SetActive(true);
					foreach (SimChara simChara in meshRenderer.transform.GetComponentsInChildren<SimChara>())
					{
						simChara.PlayIdleMotion();
					}
				}
			}
		}
	}

	private void WaitForAnimEnd()
	{
		if (!m_full_window.m_fader.IsFading)
		{
			Closing();
		}
	}

	protected virtual void OnOpened()
	{
		if (SingletonBase<SceneObject>.Instance != null)
		{
			SingletonBase<SceneObject>.Instance.SetEnableWhenWindowActive(false);
		}
		if (SingletonBase<SceneManager>.Instance != null)
		{
			// GetComponentsInChildren skips inactive objects by default, so renderers already
			// hidden before opening are not collected and stay hidden on close.
			models = SingletonBase<SceneManager>.Instance.gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in models)
			{
				meshRenderer.gameObject.SetActive(false);
			}
		}
	}

	protected virtual void OnClosed()
	{
		ClosedDelegate = null;
		OpenedDelegate = null;
		// Hides the frame after the close completes; a later open has to activate it again.
		SetActiveFullWindow(false);
	}

	public void DestroyFullWindow()
	{
		UIManager.DestroyUIObject(m_full_window.gameObject);
	}

	public void SetActiveFullWindow(bool active)
	{
		m_full_window.gameObject.SetActive(active);
	}

	protected override void OnAndroidBackKey_DefaultAction()
	{
		// While the frame's back button is active, the back key acts like a click on it; otherwise
		// the base default runs.
		if (m_full_window.m_backbutton.backButton.isActiveAndEnabled)
		{
			m_full_window.m_backbutton.backButton.onClick(m_full_window.m_backbutton.backButton.gameObject);
		}
		else
		{
			base.OnAndroidBackKey_DefaultAction();
		}
	}

	protected void CreateSortList(string button_title, Func<int, bool> can_sort_change, Action sort_change_error, Action<int> sort_change, string[] sort_value, int default_sort_count = -1)
	{
		// Does nothing when the frame has no TabWindow, that is for frames not created as tab
		// windows.
		TabWindow tabWindow = m_full_window.gameObject.GetComponent<TabWindow>();
		if (!(tabWindow == null))
		{
			tabWindow.CreateSortList(can_sort_change, sort_change_error, sort_change, sort_value, default_sort_count);
			tabWindow.SetButtonTitle(button_title);
		}
	}
}
