/*
 * Builds and drives a pop-up tab menu that lists ships or heroes for the player to pick from.
 * CreateTabMenu instantiates the prefab under a panel anchor and leaves it inactive. One of the
 * Set...List methods then resets the menu with Init, installs the caller's callbacks on
 * SelectTabMenuList, activates the object, fills the list and plays the position tweens forward.
 * Closing through the back button, the wall collider or SendMessageBack runs the close callback,
 * clears all callbacks, plays the tweens in reverse and destroys the object when the close
 * animation finishes. Awake pushes the object onto StaticManager and CloseAndDestroy pops it.
 */
using System;
using UnityEngine;

public class SelectTabMenu : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently awakened menu; Awake assigns it.
	/// </summary>
	public static SelectTabMenu s_select_tab_menu;
	[SerializeField]
	private UIEventListener m_back_button;
	[SerializeField]
	private GameObject m_back_button_root;
	[SerializeField]
	private UIGrid m_ui_grid;
	[SerializeField]
	private TweenPosition[] m_tween_pos;
	[SerializeField]
	private UISprite m_sort_button_bg;
	[SerializeField]
	private SortButton m_sort_button;
	[SerializeField]
	private BoxCollider m_wall_col;
	[SerializeField]
	public SelectTabMenuList m_list;

	private Action<GameObject> m_CloseButtonDelegate;

	/// <summary>
	/// Child widgets collected once in Awake. GetComponentsInChildren without the includeInactive
	/// flag skips inactive children, so SetDepth only shifts widgets that were active at that
	/// moment.
	/// </summary>
	private UIWidget[] m_widgets;

	private SortWorkHeroTablist m_sort_work;

	/// <summary>
	/// Background width when the hero sort button is shown; SetBgDimension switches between this
	/// value and the narrower one below.
	/// </summary>
	[SerializeField]
	private int m_bg_size_can_sort = 240;
	[SerializeField]
	private int m_bg_size_can_not_sort = 80;

	/// <summary>
	/// Only the name of parent is used, for example parent "crew" gives "crew_tab_menu". The menu
	/// is returned inactive, so a Set...List method must be called to activate and fill it.
	/// </summary>
	public static SelectTabMenu CreateTabMenu(GameObject parent, PANEL_TYPE panel = PANEL_TYPE.UI_MAIN)
	{
		GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/select_tab_item.prefab") as GameObject;
		GameObject menu_object = UnityEngine.Object.Instantiate(prefab);
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		menu_object.transform.parent = anchorTransform;
		menu_object.transform.localScale = Vector3.one;
		menu_object.name = parent.name + "_tab_menu";
		UIManager.Manage(menu_object, true);
		SelectTabMenu result = menu_object.GetComponent<SelectTabMenu>();
		menu_object.SetActive(false);
		return result;
	}

	/// <summary>
	/// True while any position tween component is enabled. OpenAnim and CloseAndDestroy enable
	/// them.
	/// </summary>
	public bool IsTweenPlaying
	{
		get
		{
			TweenPosition[] tween_pos = this.m_tween_pos;
			for (int i = 0; i < tween_pos.Length; i++)
			{
				if (tween_pos[i].enabled)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Static helper for selection callbacks: an item counts as rental when its rental_text is
	/// non-empty. In that case it shows the localized reason as an instant message and returns true
	/// so the caller can ignore the pick.
	/// </summary>
	public static bool IsUnableSelectRentalHero(SelectTabItemPart item_part)
	{
		if (item_part.m_tab_item_data.IsRental())
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("RENTAL_UNABLE_SELECT_REASON"));
			return true;
		}
		return false;
	}

	public void SetDepth(UIWidget bg)
	{
		if (bg != null)
		{
			this.SetDepth(bg.depth);
		}
	}

	/// <summary>
	/// Adds the offset rather than setting it, so calling it twice stacks. For example, a widget at
	/// depth 3 with a background at depth 10 ends at 13.
	/// </summary>
	public void SetDepth(int depth)
	{
		UIWidget[] widgets = this.m_widgets;
		for (int i = 0; i < widgets.Length; i++)
		{
			UIWidget uiwidget = widgets[i];
			uiwidget.depth += depth;
		}
	}

	private void Awake()
	{
		SelectTabMenu.s_select_tab_menu = this;
		this.m_widgets = base.GetComponentsInChildren<UIWidget>();
		StaticManager.Push(base.gameObject);
	}

	public Action<GameObject> CloseButtonDelegate
	{
		get
		{
			return this.m_CloseButtonDelegate;
		}
		set
		{
			this.m_CloseButtonDelegate = value;
		}
	}

	/// <summary>
	/// The click handler is only attached when showing the button; hiding it keeps whatever onClick
	/// was set before.
	/// </summary>
	private void SetActiveCloseButotn(bool is_active)
	{
		this.m_back_button.gameObject.SetActive(is_active);
		if (is_active)
		{
			this.m_back_button.onClick = new UIEventListener.VoidDelegate(this.OnClickClose);
		}
	}

	/// <summary>
	/// Common reset before every list: back button on, sort button hidden and the narrow
	/// background. The hero lists widen the background again later.
	/// </summary>
	private void Init()
	{
		this.SetActiveCloseButotn(true);
		this.m_sort_button.gameObject.SetActive(false);
		this.SetBgDimension(false);
	}

	/// <summary>
	/// A null argument leaves the existing callback untouched. Callbacks from an earlier call
	/// therefore survive unless InitDelegate cleared them.
	/// </summary>
	private void SetDelegate(Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		if (selectItem != null)
		{
			this.m_list.SelectItem = selectItem;
		}
		if (selectInfo != null)
		{
			this.m_list.SelectInfo = selectInfo;
		}
		if (close != null)
		{
			this.CloseButtonDelegate = close;
		}
		if (dragOut != null)
		{
			this.m_list.DragOutItem = dragOut;
		}
	}

	/// <summary>
	/// Called first in CloseAndDestroy, so no selection, info, drag or close callback fires while
	/// the close animation runs.
	/// </summary>
	public void InitDelegate()
	{
		if (this.m_list != null)
		{
			this.m_list.SelectItem = null;
			this.m_list.SelectInfo = null;
			this.m_list.DragOutItem = null;
		}
		this.CloseButtonDelegate = null;
	}

	public void SetShipList(Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		this.Init();
		this.SetDelegate(selectItem, selectInfo, close, dragOut);
		base.gameObject.SetActive(true);
		this.m_list.SetShipList();
		this.OpenAnim();
	}

	/// <summary>
	/// Passes dock_in false, dock_out true and include_resouce_ship false. Only ships with a
	/// nonzero level and placement that are not resource ships are listed, and user_ship_id is
	/// shown as the current selection. A full-screen wall then closes the menu on an outside click.
	/// </summary>
	public void SetShipListInHomePort(long user_ship_id, Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		this.Init();
		this.SetDelegate(selectItem, selectInfo, close, dragOut);
		base.gameObject.SetActive(true);
		this.m_list.SetShipList(user_ship_id, false, true, false);
		this.SetWall(true);
		this.OpenAnim();
	}

	/// <summary>
	/// The tweens are switched off before activation and re-enabled by OpenAnim at the end. The
	/// sort button is built only after the list is filled, because it is wired to the list's
	/// OnSortChange.
	/// </summary>
	public void SetOnBoardHeroList(long user_ship_id, Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		this.Init();
		this.SetDelegate(selectItem, selectInfo, close, dragOut);
		TweenPosition[] tween_pos = this.m_tween_pos;
		for (int i = 0; i < tween_pos.Length; i++)
		{
			tween_pos[i].enabled = false;
		}
		base.gameObject.SetActive(true);
		this.SetBgDimension(true);
		this.m_list.SetOnboardHeroList(user_ship_id);
		this.SetSortHero();
		this.SetWall(true);
		this.OpenAnim();
	}

	/// <summary>
	/// now_user_hero_id is listed with a "selecting" marker. When unable_select_rental is true,
	/// rental heroes get a notice text.
	/// </summary>
	public void SetCrewSettingHeroList(long now_user_hero_id, Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null, bool unable_select_rental = false)
	{
		this.Init();
		this.SetDelegate(selectItem, selectInfo, close, dragOut);
		TweenPosition[] tween_pos = this.m_tween_pos;
		for (int i = 0; i < tween_pos.Length; i++)
		{
			tween_pos[i].enabled = false;
		}
		base.gameObject.SetActive(true);
		this.SetBgDimension(true);
		this.m_list.SetupHeroList(now_user_hero_id, unable_select_rental);
		this.SetSortHero();
		this.SetWall(true);
		this.OpenAnim();
	}

	/// <summary>
	/// Sort options are the names of HeroSortCondition, and the chosen index goes to
	/// SelectTabMenuList.OnSortChange.
	/// </summary>
	private void SetSortHero()
	{
		this.m_sort_button.gameObject.SetActive(true);
		this.m_sort_button.CreateSortList(new Action<int>(this.m_list.OnSortChange), Enum.GetNames(typeof(SortListHero.HeroSortCondition)), -1);
		this.SetBgDimension(true);
	}

	private void SetBgDimension(bool sort)
	{
		if (sort)
		{
			this.m_sort_button_bg.width = this.m_bg_size_can_sort;
		}
		else
		{
			this.m_sort_button_bg.width = this.m_bg_size_can_not_sort;
		}
	}

	/// <summary>
	/// Passing false changes nothing. Passing true sizes the collider to 1800×1200 and routes
	/// clicks on it to the same close path as the back button.
	/// </summary>
	private void SetWall(bool active)
	{
		if (active)
		{
			this.m_wall_col.size = new Vector3(1800f, 1200f);
			UIEventListener.Get(this.m_wall_col.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnWall);
		}
	}

	/// <summary>
	/// The caller's close callback runs before CloseAndDestroy, while the menu and its callbacks
	/// are still in place. Then the cancel sound plays.
	/// </summary>
	private void OnClickClose(GameObject go)
	{
		if (this.m_CloseButtonDelegate != null)
		{
			this.m_CloseButtonDelegate(go);
		}
		SeManager.PlayCancel();
		this.CloseAndDestroy();
	}

	private void OnWall(GameObject go)
	{
		this.OnClickClose(go);
	}

	/// <summary>
	/// Every tween is reversed, but the destroy callback goes only on the first tween whose object
	/// is active, so the object is destroyed once. If no tween object is active, no destroy
	/// callback is attached. StaticManager.Pop happens at once, not after the animation.
	/// </summary>
	public void CloseAndDestroy()
	{
		this.InitDelegate();
		bool destroy_set = false;
		for (int i = 0; i < this.m_tween_pos.Length; i++)
		{
			TweenPosition tween = this.m_tween_pos[i];
			tween.enabled = true;
			tween.PlayReverse();
			if (!destroy_set && tween.gameObject.activeSelf)
			{
				tween.AddOnFinished(new EventDelegate(new EventDelegate.Callback(this.OnFinishCloseAnim)));
				destroy_set = true;
			}
		}
		StaticManager.Pop(base.gameObject);
	}

	private void OnFinishCloseAnim()
	{
		UIManager.DestroyUIObject(base.gameObject);
	}

	public void OpenAnim()
	{
		SeManager.PlayOpenWindow();
		for (int i = 0; i < this.m_tween_pos.Length; i++)
		{
			TweenPosition tween = this.m_tween_pos[i];
			tween.enabled = true;
			tween.PlayForward();
		}
	}

	/// <summary>
	/// During a tutorial, this opens the quit confirmation dialog instead of closing the menu.
	/// </summary>
	private void SendMessageBack()
	{
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			this.OnClickClose(base.gameObject);
		}
	}
}
