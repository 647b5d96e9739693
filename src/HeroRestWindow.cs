/*
 * Confirmation dialog listing the soldiers chosen in HeroListWindowNewRest. On send, it asks the
 * server to move them and then mirrors the move in local data. After a successful reply it resets
 * the parent window and closes. After a failed one, nothing changes and the dialog stays open.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroRestWindow : WindowContentBase
{

	[SerializeField]
	UIGrid m_grid;
	[SerializeField]
	UIEventListener m_send_button;
	[SerializeField]
	HeroListWindowNewRest.RestState m_type;
	[SerializeField]
	UILabel m_label;

	ConnectBase m_Connector = new ConnectBase();

	HeroListWindowNewRest m_window;

	List<SvSoldierTeamObj> m_soldiers;

	public static HeroRestWindow CreateAndOpen(HeroListWindowNewRest rest, HeroListWindowNewRest.RestState type, List<SvSoldierTeamObj> list )
	{
		HeroRestWindow window = WindowBase.Create<HeroRestWindow>(
			"Assets/Resources/Prefabs/Interfaces/Sim/hero_rest_window.prefab",
			PANEL_TYPE.UI_DIALOG
		);
		window.m_window = rest;
		window.m_soldiers = list;
		// m_type decides both the request type and which local move runs after success.
		window.m_type = type;

		window.m_send_button.onClick = window.OnClickSend;

		window.SetWindow(list);

		switch(type)
		{
			case HeroListWindowNewRest.RestState.DORMITORY:
				window.SetTitle(Localization.Get("REST_DIALOG_TITLE"));
				// The extra label is shown only for DORMITORY. A NONE type leaves title and label
				// as they are in the prefab.
				window.m_label.gameObject.SetActive(true);
				break;
			case HeroListWindowNewRest.RestState.REST:
				window.SetTitle(Localization.Get("REST_DORMITORY_DIALOG_TITLE"));
				window.m_label.gameObject.SetActive(false);
				break;
		}

		window.Open();

		return window;
	}

	private void SetWindow(List<SvSoldierTeamObj> list)
	{
		Transform parent = m_grid.transform;

		foreach (var soldier in list)
		{
			var hero = HeroIcon.Create();
			hero.SetHero(soldier.hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)soldier.hero.awakening_type));
			hero.SetActiveCollider(false);
			var trans = hero.transform;
			trans.parent = parent;
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
		}

		// Icons are parented at the origin, and the grid lays them out on its next update.
		m_grid.repositionNow = true;
	}

	void OnClickSend(GameObject go)
	{
		SeManager.PlaySelect();

		int type = -1;
		List<long> list = new List<long>();

		foreach (var soldier in m_soldiers)
		{
			list.Add( soldier.hero.user_hero_id );
		}

		switch (m_type)
		{
			case HeroListWindowNewRest.RestState.DORMITORY:
				// DORMITORY sends 1 and REST sends 0. Any other mode leaves -1.
				type = 1;
				break;
			case HeroListWindowNewRest.RestState.REST:
				type = 0;
				break;
		}

		m_Connector.Request
		(
			GameSetHeroLoungeRequest.Create(type, list.ToArray() ),
			(bool success, ServerWebResponse resp) =>
			{
				if( success )
				{
					if(m_type == HeroListWindowNewRest.RestState.DORMITORY)
					{
						foreach (var soldier in m_soldiers)
						{
							// A DORMITORY send reloads each hero in the sim scene when one exists.
							// The soldier is then taken out of its team and added to the rest
							// manager with its crew.
							if (SimMain.GetSimMain() != null)
							{
								SimMain.GetSimMain().GetCharaManager.ReloadHero(soldier.hero.user_hero_id, 0);
							}
							UserDataManager.DeleteTeam(soldier);
							RestHeroManager.Insert_solder(soldier.hero, soldier.crew_list);
						}
					}
					else if(m_type == HeroListWindowNewRest.RestState.REST)
					{
						foreach (var soldier in m_soldiers)
						{
							m_window.HeroInfo.m_object = null;
							UserDataManager.SetUserSoldiers_Team(soldier);
							RestHeroManager.DeleteSolder(soldier);
						}
					}
					// Clears the parent's selections and rebuilds both lists before closing.
					m_window.SwitchList(HeroListWindowNewRest.RestState.NONE);
					m_window.ResetHeroList();
					Close();

				}
			},
			false,
			true
		);
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		DestroyWindow();
	}

}
