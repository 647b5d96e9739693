/*
 * Full-screen hero detail window kept as a single live instance. Create builds it, and it is then
 * opened with either an owned hero id or raw hero parameters. Opening sets depth once, wires
 * delegates, opens the base window and hands the data to HeroInfoContent. Closing sends the
 * favorite request, fires the static close event, and destroys the model preview once the close
 * has finished.
 */
using System;
using System.IO;
using UnityEngine;

public class HeroInfoWindow : FullWindowBase
{
	private static HeroInfoWindow instance;
	private HeroInfoContent m_hero_info_content;
	private bool m_set_depth;
	public Action<bool> mArrowButtonDelegate;
	public Action<long> mLockButtonDelegate;
	public static Action s_eventClose;

	public static HeroInfoWindow Instance
	{
		get
		{
			return HeroInfoWindow.instance;
		}
	}

	public HeroInfoContent Content
	{
		get
		{
			return this.m_hero_info_content;
		}
	}

	public HeroInfoMainPart Main
	{
		get
		{
			return this.Content.Main;
		}
	}

	public HeroInfoParameterPart Param
	{
		get
		{
			return this.Content.Param;
		}
	}

	public HeroInfoAttachmentPart Attachment
	{
		get
		{
			return this.Content.Attachment;
		}
	}

	public long SelectedUserHeroID
	{
		get
		{
			return this.Content.SelectedUserHeroID;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The first instance becomes the shared one; any later one destroys its own GameObject.
		if (HeroInfoWindow.instance == null)
		{
			HeroInfoWindow.instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	protected override void OnDestroy()
	{
		// Only the registered instance clears the static state, so destroying a duplicate leaves
		// s_eventClose and instance intact.
		if (HeroInfoWindow.instance == this)
		{
			HeroInfoWindow.s_eventClose = null;
			HeroInfoWindow.instance = null;
		}
		base.OnDestroy();
	}

	protected override void OnClose()
	{
		this.Content.FavoriteHerorequest(null);
		if (HeroInfoWindow.s_eventClose != null)
		{
			HeroInfoWindow.s_eventClose();
		}
		base.OnClose();
	}

	protected override void OnClosed()
	{
		this.Param.DestroyModelPreview();
		base.OnClosed();
	}

	public static HeroInfoWindow Create()
	{
		// AddComponent on this active object runs Awake at once, so the singleton is registered
		// before CreateFullWindow and CreateContent use the window.
		GameObject window_object = new GameObject(typeof(HeroInfoWindow).ToString());
		window_object.AddComponent<HeroInfoWindow>();
		HeroInfoWindow window = (HeroInfoWindow)FullWindowBase.CreateFullWindow(window_object, PANEL_TYPE.UI_DIALOG);
		window.CreateContent(window_object.transform);
		return window;
	}

	public void CreateContent(Transform parent)
	{
		if (this.m_hero_info_content == null)
		{
			this.m_hero_info_content = HeroInfoContent.Create(parent);
		}
	}

	public void OpenWindow(long user_hero_id, Action close = null)
	{
		base.SetActiveFullWindow(true);
		this.SetDepth();
		this.SetDelegate();
		base.Open();
		this.Content.Setup(user_hero_id, true, false, false, null);
		if (close != null)
		{
			// Added with +=, so callbacks passed on earlier opens stay attached to ClosedDelegate.
			this.ClosedDelegate += close;
		}
	}

	public void OpenWindow(int hero_id, bool is_awaken, int job_level, int level = 1, int rarity = -1, Action closed = null, bool start_voice = true)
	{
		base.SetActiveFullWindow(true);
		this.SetDepth();
		this.SetDelegate();
		base.Open();
		this.Content.Setup(hero_id, is_awaken, job_level, level, rarity, closed, start_voice);
		if (closed != null)
		{
			this.ClosedDelegate += closed;
		}
	}

	private void SetDepth()
	{
		// Depth is applied only on the first open of this window.
		if (!this.m_set_depth)
		{
			base.SetDepth(base.gameObject, this.m_full_window.m_bg);
			this.m_set_depth = true;
		}
	}

	public void Reset(long user_hero_id, bool start_voice = true)
	{
		this.m_hero_info_content.Reset(user_hero_id, true);
	}

	private void SendMessageBack()
	{
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			// Outside tutorials a back action acts like a click on the close button; during
			// tutorials it opens the quit confirmation instead.
			this.m_full_window.m_close_button.onClick.Invoke(this.m_full_window.m_close_button.gameObject);
		}
	}
}
