/*
 * Event is a one-shot slot: Regist_OpenHeroListWindow stores an action that opens the hero list
 * window, and the first read of SceneStart hands that action back and empties the slot.
 * HeroListWindowNew is a full-screen window that pairs a HeroList with a HeroInfoContent detail
 * panel. OpenWindow wires the list click, arrow, lock and sell callbacks, then selects the first
 * listed hero so the panel shows a hero whenever the list isn't empty. A sort and filter panel is
 * created on first open; its callbacks reset the list and relabel the sort button. Update runs the
 * base update and then steps m_hero_proc every frame.
 */
using UnityEngine;
using System;

namespace HeroListEvent
{
	public static class Event
	{
		private static Action dnc;
		private static Action evnt = null;

		public static Action SceneStart
		{
			get
			{
				// Reading SceneStart clears the stored action, so a second read returns null until
				// Regist_OpenHeroListWindow is called again.
				Action temp = evnt;
				evnt = null;
				return temp;
			}
		}

		public static void Clear()
		{
			evnt = null;
		}

		public static void Regist_OpenHeroListWindow()
		{
			evnt = ()=>{
				SimMain.GetSimMain().GetSimUI.m_hero_list.OpenWindow();
			};
		}
	}

}

public class HeroListWindowNew : FullWindowBase
{
	[SerializeField] HeroList m_hero_list;
	[SerializeField] HeroInfoContent m_hero_info;
	[SerializeField] UIEventListener m_transit_button;
	[SerializeField] UILabel m_sort_button_label;
	[SerializeField] UIButton m_sort_button;

	[SerializeField] UIEventListener m_sell_heroes_button;

	HeroSortSetting m_sort_setting;

	public System.Action m_hero_selected_callback;

	private Procedure m_hero_proc = new Procedure();

	public HeroList UseHeroList{ get{ return m_hero_list; } }

	public HeroInfoContent HeroInfo{ get{ return m_hero_info; } }

	public GameObject TransitButton{ get{ return m_transit_button.gameObject; } }

	override protected void OnFullWindowCloseButton (GameObject go)
	{
		// Closing is ignored while the info panel is shown and its model preview is still fading.
		if (m_hero_info.InfoRoot.gameObject.activeSelf && m_hero_info.Param.IsPreviewFading)
		{
			return;
		}

		base.OnFullWindowCloseButton (go);
	}

	protected override void OnClose()
	{
		m_hero_info.FavoriteHerorequest(null);
		base.OnClose();
	}

	protected override void OnClosed()
	{
		m_hero_info.Param.DestroyModelPreview ();

		base.OnClosed ();
	}

	protected override void Update()
	{
		base.Update();
		m_hero_proc.Execute ();
	}

	public static HeroListWindowNew Create()
	{
		var obj = (HeroListWindowNew)CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/hero_list_part.prefab", PANEL_TYPE.UI_DIALOG);
		return obj;
	}

	public void OpenWindow()
	{
		SetDelegate();

		SetActiveFullWindow(true);
		m_full_window.m_hint_button.SetPlaceID(HintPlacementDef.HERO_LIST);

		Open();

		// The info panel is built here only when none was assigned in the inspector, and the
		// window depth is then set again against the background.
		if(m_hero_info == null)
		{
			m_hero_info = HeroInfoContent.Create(transform);
			SetDepth(gameObject, m_full_window.m_bg);
		}

		// Rental heroes can't be selected while either of the two SIM_TreatCrew tutorials is
		// playing.
		m_hero_list.UnableSelectRentalHero = TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew) || TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew2);
		m_hero_list.Setup(OnHeroIconClicked);
		//反応者クラスにデリゲードセット

		m_hero_info.SetArrowButton(m_hero_list, OnArrowButton);
		m_hero_info.mLockButtonDelegate = OnLockButton;
		m_hero_info.mSellCompleteDelegate = OnSellComp;

        // The first hero is selected only after the arrow, lock and sell delegates are in place,
        // so its Setup already has them.
        SetFilstHero();

		m_transit_button.onClick = OnTransit;
		m_sell_heroes_button.onClick = OnSellHeroesButton;

		if (m_sort_setting == null)
		{
			m_sort_setting = UIManager.Create ("Assets/Resources/Prefabs/Interfaces/Sim/hero_sort_setting.prefab", transform).GetComponent<HeroSortSetting>();
			m_sort_setting.Init();
		}

		m_sort_setting.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		m_sort_setting.gameObject.SetActive(false);

		//ソートボタンのラベルを設定
		SetSortButton();

		// The sort panel gets the list's key, its sort conditions by ref, its filter and Sort
		// method, with Filtered as the apply callback and CloseSortSetting as the close callback.
		m_sort_button.onClick.Add( new EventDelegate(()=>{
			m_sort_setting.OpenWindow(m_hero_list.m_key,ref m_hero_list.m_sorthero_condition,m_hero_list.m_filter,m_hero_list.Sort,Filtered,CloseSortSetting);
			}) );

		//可変処理指示
		if(m_hero_selected_callback!=null) m_hero_selected_callback();
	}

	public void CloseSortSetting()
	{
		SetFilstHero();
	}

	public void Filtered()
	{
		m_hero_list.Reset();

		SetSortButton ();
	}

	#region コールバック

	protected void OnHeroIconClicked(HeroIcon icon)
	{
		// Clicks are dropped while the preview is fading, so the selection and the panel can't
		// change mid-fade.
		if(m_hero_info.Param.IsPreviewFading)
		{
			return;
		}

		//選択デリゲートに送る
		m_hero_list.SelectOpt.OnIconClicked(icon);

		// CrewSlotClosed is passed as the callback that receives a hero id back from the info
		// panel.
		m_hero_info.Setup(icon.UserData.user_hero_id, true, false, false, CrewSlotClosed);

		//可変処理指示
		if(m_hero_selected_callback!=null) m_hero_selected_callback();
	}

	protected void CrewSlotClosed(long id)
	{
		// Only the first icon with that id is checked; if it is unselected (SelectedNum 0), it is
		// clicked through SelectOpt to select it, and then the panel is reset for the id.
		foreach(var item in m_hero_list.ListingIcons)
		{
			if(item.UserData.user_hero_id == id && item.SelectedNum == 0)
			{
				m_hero_list.SelectOpt.OnIconClicked(item);

				break;
			}
		}

		m_hero_info.Reset(id,false);
	}

	protected void OnArrowButton(HeroList.HeroListIcon hero)
	{
		//選択デリゲートに送る
		m_hero_list.SelectOpt.OnIconClicked(hero);
	}

		protected void OnLockButton(long user_hero_id)
		{
			// Each listed entry for this hero that has a visible icon shows the lock badge when
			// the stored is_locked value is 1.
			foreach(HeroList.HeroListIcon li in m_hero_list.ListingIcons)
			{
				if(li.UserData.user_hero_id == user_hero_id && li.icon != null)
				{
					li.icon.m_lock.gameObject.SetActive(UserDataManager.Heroes[user_hero_id].is_locked == 1);
				}
			}
		}

		protected void OnSellComp()
		{
			// After a sale, the list is rebuilt with the selection kept (Reset(true)), and then
			// the first hero is selected again.
			m_hero_list.Reset(true);
			SetFilstHero();
		}
	#endregion

	private void OnTransit(GameObject go)
	{
		SeManager.PlaySelect();

		SimMain.ChangeSceneFromSim ("compose", SceneManager.Type.Object, false, false, false, true, true, ComposeAssets.GetPaths ());
	}

	private void OnSellHeroesButton(GameObject go)
	{
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sell_heroes));

	}

	public void SetSortButton(){

		// The label is the sort text, a newline, then the filter on or off text; sprite 28 marks
		// an active filter and sprite 27 an inactive one.
		m_sort_button_label.text = Localization.Get ("SORT_SETTING_SORT") + "\n";
		if( m_hero_list.m_filter.IsActiveFilter () )
		{ 
			m_sort_button_label.text +=  Localization.Get("FILTER_ON");
			m_sort_button.normalSprite = "common_button_28";
		}else{
			m_sort_button_label.text +=  Localization.Get("FILTER_OFF");
			m_sort_button.normalSprite = "common_button_27";
		}
	}

	//次にくるヒーロー設定
	public void SetFilstHero()
	{
		// With no listed heroes the info panel is hidden and nothing is selected.
		if(m_hero_list.ListingIcons.Count == 0) {
			m_hero_info.SetActive(false);
			return;
		}

		HeroList.HeroListIcon next_icon = m_hero_list.GetFirstHero();

		if(!m_hero_info.InfoRoot.gameObject.activeSelf)
		{
			m_hero_info.SetActive(true);
		}

		// Only an unselected first hero is selected and loaded, so a first hero that is already
		// selected keeps the panel as it is.
		if(next_icon.SelectedNum <= 0)
		{
			m_hero_list.SelectOpt.OnIconClicked(next_icon);
			m_hero_info.Setup(next_icon.UserData.user_hero_id, true, false, false, CrewSlotClosed );//新しいので再生。
		}
	}

}
