/*
 * Runs a two-list screen for moving heroes between the dormitory and the rest area. OpenWindow
 * builds the shared status panel and two sort panels, and wires the lists so that icon clicks go
 * to OnHeroIconClicked and send buttons go to SendWindow. SwitchList decides which list and status
 * tween are visible, and it is the only method that sets m_mode. SendWindow reads m_mode to pick
 * the list and soldier source, then hands the matches to HeroRestWindow. HeroRestWindow later
 * calls back SwitchList and ResetHeroList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroListWindowNewRest : FullWindowBase
{
	public enum RestState
	{
		/// <summary>
		/// No list is focused. The status window is hidden and both lists are shown with their
		/// selections cleared.
		/// </summary>
		NONE,
		REST,
		DORMITORY,
	}

	public HeroInfoContentRest HeroInfo
	{
		get { return m_hero_info; }
	}

	[SerializeField]
	RestState m_mode;
	[SerializeField]
	HeroListRest m_hero_list_dormitory;
	[SerializeField]
	HeroListRest m_hero_list_rest;
	[SerializeField]
	HeroInfoContentRest m_hero_info;
	[SerializeField]
	GameObject m_status_window;
	[SerializeField]
	GameObject m_hero_status;
	[SerializeField]
	UIEventListener m_status_close;
	[SerializeField]
	UIEventListener m_sort_button;
	[SerializeField]
	UIEventListener m_sort_button_rest;

	HeroSortSetting m_sort_dormitory;
	HeroSortSetting m_sort_rest;

	HeroRestWindow m_hero_rest_window;

	TweenPosition[] m_tween;

	/// <summary>
	/// Invoked after OpenWindow finishes its list setup and after each icon click that
	/// OnIconClicked accepts.
	/// </summary>
	public Action m_hero_selected_callback;

	public static HeroListWindowNewRest Create()
    {
		HeroListWindowNewRest window = (HeroListWindowNewRest)CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Sim/hero_rest.prefab",
			PANEL_TYPE.UI_DIALOG
        );
		return window;
	}

	public void OpenWindow()
	{
		SetDelegate();
		SetActiveFullWindow(true);

        m_full_window.m_hint_button.SetPlaceID(HintPlacementDef.HERO_LIST_REST);

		Open();

		// Must be read before SwitchList, which needs at least two TweenPosition components here:
		// index 0 for REST and index 1 for DORMITORY.
		m_tween = m_status_window.GetComponents<TweenPosition>();

		// ステータスウィンドウ
		if (m_hero_info == null)
		{
			m_hero_info = HeroInfoContentRest.Create(m_hero_status.transform);
		}

		m_hero_info.RemoveObject();
		m_hero_list_dormitory.gameObject.SetActive(true);
		m_hero_list_dormitory.Setup(SendWindow, OnHeroIconClicked);
		// The rest list is set up only when the rest heroes have finished loading. The dormitory
		// list is then reset a second time, after that load.
		RestHeroManager.LoadRestHero(() =>
		{
			m_hero_list_rest.Setup(SendWindow, OnHeroIconClicked);
			m_hero_list_dormitory.Reset(false);
		});
		m_hero_info.SetForRest();
		m_status_window.SetActive(false);
		m_status_close.onClick = delegate (GameObject go)
		{
			SeManager.PlayCancel();
			m_hero_info.Param.DestroyModelPreview();
			m_hero_info.RemoveObject();
			SwitchList(RestState.NONE);
		};

		if (m_hero_selected_callback != null)
		{
			m_hero_selected_callback();
		}


		// 並べ替え
		if (m_sort_dormitory == null)
		{
			m_sort_dormitory = UIManager.Create ("Assets/Resources/Prefabs/Interfaces/Sim/hero_sort_setting.prefab", transform, "hero_sort_setting_dormitory").GetComponent<HeroSortSetting> ();
			m_sort_dormitory.Init ();
		}
		m_sort_dormitory.transform.position = Vector3.zero;

		m_sort_dormitory.gameObject.SetActive (false);

		m_sort_button.onClick = delegate(GameObject go)
		{
			m_sort_dormitory.SetPosition (HeroSortSetting.Position.RIGHT);
			// The list's sort condition is passed by ref. The filter callback then rebuilds this
			// list through ResetForFilterDormitory.
			m_sort_dormitory.OpenWindow (m_hero_list_dormitory.m_key, ref m_hero_list_dormitory.m_sorthero_condition, m_hero_list_dormitory.m_filter, m_hero_list_dormitory.Sort, ResetForFilterDormitory);
		};



		if (m_sort_rest == null)
		{
			m_sort_rest = UIManager.Create ("Assets/Resources/Prefabs/Interfaces/Sim/hero_sort_setting.prefab", transform, "hero_sort_setting_rest").GetComponent<HeroSortSetting> ();
			m_sort_rest.Init ();
		}
		m_sort_rest.transform.position = Vector3.zero;

		m_sort_rest.gameObject.SetActive (false);

		m_sort_button_rest.onClick = delegate(GameObject go)
		{
			m_sort_rest.SetPosition (HeroSortSetting.Position.LEFT);
			m_sort_rest.OpenWindow (m_hero_list_rest.m_key, ref m_hero_list_rest.m_sorthero_condition, m_hero_list_rest.m_filter, m_hero_list_rest.Sort, ResetForFilterRest);
		};


		m_hero_info.Param.DestroyModelPreview();
		// Clears both selections, disables both send buttons, and leaves m_mode at NONE, so
		// SendWindow would throw until an icon is chosen.
		SwitchList(RestState.NONE);

		m_hero_list_dormitory.SetSortButtonLabel ();
		m_hero_list_rest.SetSortButtonLabel ();

	}

	protected override void OnClose()
	{
		if (m_hero_info != null)
		{
			m_status_window.SetActive(false);
			m_hero_info.Param.DestroyModelPreview();
			m_hero_info.RemoveObject();
		}
		base.OnClose();
	}


	void OnHeroIconClicked(HeroIcon icon, RestState type)
	{
		// Ignores clicks while either list reports SelectMax of -1, and while the status preview
		// is fading.
		if (m_hero_list_dormitory.SelectMax == -1 || m_hero_list_rest.SelectMax == -1) return;
		if (m_status_window.activeSelf && m_hero_info.Param.IsPreviewFading)
        {
			return;
        }

		HeroListRest list;
		string error_text;

		if (type == RestState.DORMITORY)
		{
			list = m_hero_list_dormitory;
			error_text = Localization.Get("REST_FULL");
		}
		else
		{
			list =  m_hero_list_rest;
			error_text = Localization.Get("REST_DORMITORY_FULL");
		}

		// With no free slots, the message is shown but the clicked hero's info still opens, and
		// nothing is selected.
		if (list.SelectMax == 0)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(error_text);
			SetHeroInfo(icon.UserData.user_hero_id, type);
		}
		else if (list.SelectOpt.OnIconClicked(icon))
		{
			SetHeroInfo(icon.UserData.user_hero_id, type);
			list.SendButton.gameObject.GetComponent<UIButton>().isEnabled = true;

			if (m_hero_selected_callback != null)
			{
				m_hero_selected_callback();
			}
		}
		else if (list.SelectOpt.m_selected_heros.Count == 0)
		{
			RemoveHeroInfo();
		}
		else
		{
			SetHeroInfo(list.SelectOpt.m_selected_heros[list.SelectOpt.m_selected_heros.Count - 1].UserData.user_hero_id, type);
		}
	}

	void SetHeroInfo(long user_hero_id, RestState type)
	{
		// Switches the list only when the panel is closed, so clicking inside the focused list
		// keeps the current mode.
		if (!m_status_window.activeSelf)
		{
			SwitchList(type);
		}

		m_hero_info.Setup(type, user_hero_id, true, false, false, CrewSlotClosed);
		m_hero_info.Reset(user_hero_id, true);
		m_hero_info.Param.m_chara_tex_button.gameObject.SetActive(false);
		m_hero_info.Param.SellButton.gameObject.SetActive(false);
	}


	public void RemoveHeroInfo()
    {
		m_hero_info.Param.DestroyModelPreview();
		m_hero_info.RemoveObject();
		SwitchList(RestState.NONE);
	}


	void SendWindow()
	{

		List<SvSoldierTeamObj> sol_list = new List<SvSoldierTeamObj>();

		List<HeroList.HeroListIcon> list;
		IEnumerable<SvSoldierTeamObj> target_soldiers;
		if(m_mode == RestState.DORMITORY)
        {
			list = m_hero_list_dormitory.SelectOpt.m_selected_heros;
			// DORMITORY reads every team soldier, and REST reads the rest manager's teams.
			target_soldiers = UserDataManager.Soldiers.Values;
        }
		else if(m_mode == RestState.REST)
        {
			list = m_hero_list_rest.SelectOpt.m_selected_heros;
			target_soldiers = RestHeroManager.Get_SoldierTeams();
		}
		else
        {
			throw new InvalidOperationException("宿舎も休憩所も選択されていないです");
		}

		foreach(HeroList.HeroListIcon hero in list)
        {
			foreach(SvSoldierTeamObj solder in target_soldiers)
            {
				if(solder.hero == hero.UserData)
                {
					sol_list.Add(solder);
					break;
                }
            }
        }

		HeroRestWindow.CreateAndOpen (this,m_mode,sol_list);

	}

	protected override void OnFullWindowCloseButton( GameObject go )
	{
		base.OnFullWindowCloseButton( go );

	}

	protected void CrewSlotClosed(long id)
	{
		m_hero_info.Reset(id, false);
		m_hero_info.Param.SellButton.gameObject.SetActive(false);
	}

	protected void OnArrowButton(HeroList.HeroListIcon hero)
	{
		if (m_mode == RestState.DORMITORY)
		{
			m_hero_list_dormitory.SelectOpt.OnIconClicked(hero);
		}
		else
		{
			m_hero_list_rest.SelectOpt.OnIconClicked(hero);
		}
	}

	public void SwitchList(RestState type)
    {
		switch (type)
		{
			case RestState.DORMITORY:
				m_tween[0].enabled = false;
				m_tween[1].enabled = true;
				m_tween[1].ResetToBeginning();
				m_hero_list_dormitory.gameObject.SetActive(true);
				m_hero_list_rest.gameObject.SetActive(false);
				m_status_window.SetActive(true);
				break;

			case RestState.REST:
				m_tween[0].enabled = true;
				m_tween[1].enabled = false;
				m_tween[0].ResetToBeginning();
				m_hero_list_rest.gameObject.SetActive(true);
				m_hero_list_dormitory.gameObject.SetActive(false);
				m_status_window.SetActive(true);
				break;
			case RestState.NONE:
				m_status_window.SetActive(false);

				m_hero_list_rest.gameObject.SetActive(true);
				// Both lists are made visible here, so closing the status panel always returns to
				// the side-by-side layout.
				m_hero_list_rest.SelectOpt.OnClearClicked(gameObject);
				m_hero_list_rest.SetSendButtonText();
				m_hero_list_rest.SendButton.gameObject.GetComponent<UIButton>().isEnabled = false;


				m_hero_list_dormitory.gameObject.SetActive(true);
				m_hero_list_dormitory.SelectOpt.OnClearClicked(gameObject);
				m_hero_list_dormitory.SetSendButtonText();
				m_hero_list_dormitory.SendButton.gameObject.GetComponent<UIButton>().isEnabled = false;


				break;
		}
		// Mode is set after the layout changes, so SendWindow and the filter resets see the new
		// state.
		m_mode = type;
	}

	public void ResetHeroList()
	{
		m_hero_list_dormitory.Reset(false);
		m_hero_list_rest.Reset(false);
	}


	/// <summary>
	/// The status temp object is removed before the list rebuild and restored after it. Then only
	/// the list matching m_mode is renumbered, and NONE renumbers neither.
	/// </summary>
	public void ResetForFilterRest()
	{
		m_hero_info.RemoveTempObject ();
		m_hero_list_rest.Reset (true);
		m_hero_list_rest.SetSortButtonLabel ();
		m_hero_info.SetTempObject ();
		switch (m_mode)
		{
			case RestState.DORMITORY:
				m_hero_list_dormitory.ReNumberHero ();
				break;
			case RestState.REST:
				m_hero_list_rest.ReNumberHero ();
				break;
		}
	}

	public void ResetForFilterDormitory()
	{
		m_hero_info.RemoveTempObject ();
		m_hero_list_dormitory.Reset (true);
		m_hero_list_dormitory.SetSortButtonLabel ();
		m_hero_info.SetTempObject ();
		switch (m_mode)
		{
			case RestState.DORMITORY:
				m_hero_list_dormitory.ReNumberHero ();
				break;
			case RestState.REST:
				m_hero_list_rest.ReNumberHero ();
				break;
		}
	}

}
