/*
 * Builds hero ship buttons for player 0 and routes their clicks and selections. A click raises
 * eventSpawnShip with the ship index. A selection outside skill mode records that ship as
 * SelectedShipIndex, and in skill mode it tries to use the bound hero's skill. Init creates the
 * buttons from the battle start data, binds each CharaHero by ship and team index, and decides
 * whether the grid needs scrolling. After OnClickAllAttack starts the battle, the buttons switch
 * to skill mode. The public lookup methods find buttons by ship and team index to update skill,
 * death and resurrection state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIShipSelector : BtlUIComponent
{
	private const int BUTTON_GROUP = 0;

	public GameObject buttonPrefab;

	public UIGrid grid;

	public UIPanel panel;

	public UIScrollView scroll_view;

	public Transform hideRoot;

	public GameObject movingFoodPrefab;

	public Transform movingFoodDest;

	public UIBtlHeroShipButton[] heroShipButtons;

	private GameObject movingFood;

	/// <summary>
	/// -1 means no ship button is selected.
	/// </summary>
	private int selectedIndex = -1;

	public int SelectedShipIndex => selectedIndex;

	/// <summary>
	/// Becomes true once any button is created; nothing in this class sets it back to false.
	/// </summary>
	public bool HasRemain
	{
		get;
		private set;
	}

	public event System.Action<int> eventSpawnShip;

	public event System.Action<int> eventCharaSkill;

	public override void Init()
	{
		int pl_idx = 0;
		BtlStartPlayerData btlStartPlayerData = BtlMain.GetBtlMain().m_start_data.player_data[pl_idx];
		BtlStartShipData[] ship_data = btlStartPlayerData.ship_data;
		List<UIBtlHeroShipButton> button_list = CreateShipButton(btlStartPlayerData, ship_data);
		heroShipButtons = button_list.ToArray();
		// The grid is laid out only if at least one button was made.
		if (0 < heroShipButtons.Length)
		{
			grid.Reposition();
		}
		if (hideRoot != null)
		{
			foreach (UITweener tweener in hideRoot.GetComponents<UITweener>())
			{
				tweener.ResetToBeginning();
			}
		}
		BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		// Binds each hero to the button with the same ship and team index; SetSkillChara does
		// nothing for a hero with no matching button.
		for (int j = 0; j < btlPlayer.m_hero.Length; j++)
		{
			SetSkillChara(btlPlayer.m_hero[j], btlPlayer.m_hero[j].m_ship_idx, btlPlayer.m_hero[j].m_team_idx);
		}
		UISelectButton.eventSelectionChanged += OnSelectionChanged;
		CheckScrollView();
	}

	private void CheckScrollView()
	{
		float view_width = panel.GetViewSize().x;
		float cellWidth = grid.cellWidth;
		// Counts the whole cells that fit. Example: a view 600 wide with cells of 150 gives 4, so
		// 3 heroes disable scrolling while 4 keep it on.
		int visible_cells = (int)(view_width / cellWidth);
		BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		if (visible_cells > btlPlayer.m_hero.Length)
		{
			scroll_view.enabled = false;
		}
		StartCoroutine(CorrectScroll());
	}

	private IEnumerator CorrectScroll()
	{
		// Waiting for the end of the frame lets this frame's updates run before the grid's x
		// offset is reset to zero.
		yield return new WaitForEndOfFrame();
		Vector3 localPosition = grid.transform.localPosition;
		localPosition.x = 0f;
		grid.transform.localPosition = localPosition;
	}

	private List<UIBtlHeroShipButton> CreateShipButton(BtlStartPlayerData player_data, BtlStartShipData[] ship_datas)
	{
		List<UIBtlHeroShipButton> button_list = new List<UIBtlHeroShipButton>();
		for (int i = 0; i < ship_datas.Length; i++)
		{
			SvShipAllData ship_all_data = ship_datas[i].ship_all_data;
			// A ship with no soldier teams gets one button with team index -1 and hero ID 0.
			// Otherwise each team whose hero_id is above 0 gets its own button, so a ship whose
			// teams all lack a hero gets none.
			if (ship_all_data.soldiers.Length == 0)
			{
				button_list.Add(CreateButton(player_data, i, -1, ship_datas[i]));
			}
			else
			{
				for (int j = 0; j < ship_all_data.soldiers.Length; j++)
				{
					SvSoldierTeamObj soldier_team = ship_all_data.soldiers[j];
					if (soldier_team.hero.hero_id > 0)
					{
						button_list.Add(CreateButton(player_data, i, j, ship_datas[i]));
					}
				}
			}
		}
		return button_list;
	}

	private UIBtlHeroShipButton CreateButton(BtlStartPlayerData player_data, int ship_idx, int team_hero_idx, BtlStartShipData ship_data)
	{
		int pl_idx = 0;
		GameObject button_object = (GameObject)SceneManager.Instantiate(buttonPrefab);
		grid.AddChild(button_object.transform);
		button_object.transform.localPosition = Vector3.zero;
		button_object.transform.localScale = Vector3.one;
		UIBtlHeroShipButton button = button_object.AddComponent<UIBtlHeroShipButton>();
		button.group = BUTTON_GROUP;
		// pl_idx is fixed at 0, matching Init, so friend status is always checked for player 0.
		bool is_friend = BtlFunc.IsFriendHero(pl_idx, ship_idx, team_hero_idx);
		FRIEND_NAME_TYPE friendNameType = BtlFunc.GetFriendNameType(player_data.helper_data, is_friend);
		int heroID = GetHeroID(team_hero_idx, ship_data);
		int btl_ship_id = ship_data.btl_ship_id;
		// Awakening is checked only when the button has a team; a -1 index short-circuits before
		// the soldiers array is indexed.
		bool is_awoken = team_hero_idx != -1 && CharaHero.IsAwokenHero(ship_data.ship_all_data.soldiers[team_hero_idx].hero);
		button.Load(btl_ship_id, heroID, is_awoken, friendNameType);
		button.SetInfo(ship_idx, team_hero_idx);
		HasRemain = true;
		button.OnClickEvent += OnClick;
		return button;
	}

	private int GetHeroID(int team_hero_idx, BtlStartShipData ship_data)
	{
		if (team_hero_idx != -1)
		{
			return ship_data.ship_all_data.soldiers[team_hero_idx].hero.hero_id;
		}
		return 0;
	}

	private void OnDestroy()
	{
		UISelectButton.eventSelectionChanged -= OnSelectionChanged;
	}

	public override void Exec()
	{
		// Buttons that are null or destroyed are skipped.
		foreach (UIBtlHeroShipButton button in heroShipButtons)
		{
			if (!(button == null))
			{
				button.Exec();
			}
		}
		if (hideRoot != null )
		{
			// The slide-in plays only while the battle mode is QUEST_BATTLE_WAIT. Init rewound
			// these tweeners, and in that mode they are played forward on every frame.
			if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.QUEST_BATTLE_WAIT)
			{
				return;
			}
			foreach (UITweener tweener in hideRoot.GetComponents<UITweener>())
			{
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}
	}

	private void OnSelectionChanged(UISelectButton selectedBtn)
	{
		// Selecting a button of any other type clears the selection to -1.
		UIBtlHeroShipButton button = selectedBtn as UIBtlHeroShipButton;
		if (button != null)
		{
			if (button.m_is_skill_mode)
			{
				CharaSkillController.CHECK_SKILL_TARGET_TYPE check_result = button.m_hero.m_skill_controller.CheckSkillTarget();
				if (check_result == CharaSkillController.CHECK_SKILL_TARGET_TYPE.OK)
				{
					// AI skill play is switched off only for the tap and then restored to its
					// earlier value. The button leaves the skill state only if the tap was
					// accepted.
					bool skill_play_ai = BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai;
					BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai = false;
					bool one_tap = false;
					bool tapped = BtlUI.Instance.touchOperator.TapChara(button.m_hero, one_tap);
					BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai = skill_play_ai;
					if (tapped)
					{
						button.SetSkill(flag: false);
					}
				}
				else if (check_result == CharaSkillController.CHECK_SKILL_TARGET_TYPE.NO_TARGET)
				{
					// Each failed target check shows its own localized message and leaves the
					// button unchanged.
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_TARGET"));
				}
				else if (check_result == CharaSkillController.CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_SHIP_OBJ"));
				}
				else if (check_result == CharaSkillController.CHECK_SKILL_TARGET_TYPE.NO_SHIP_TYPE)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_SHIP_TYPE"));
				}
			}
			else
			{
				// Outside skill mode, a selection only records the ship index.
				selectedIndex = button.m_ship_idx;
			}
		}
		else
		{
			selectedIndex = -1;
		}
	}

	private void OnClick(int ship_idx)
	{
		if (this.eventSpawnShip != null)
		{
			this.eventSpawnShip(ship_idx);
		}
	}

	public void OnClickAllAttack()
	{
		// Nothing happens while there is no player.
		if (!(BtlMain.GetBtlMain().m_player == null))
		{
			BtlMain.GetBtlMain().BattleStart();
			if (heroShipButtons != null)
			{
				foreach (UIBtlHeroShipButton button in heroShipButtons)
				{
					if (button.m_hero == null)
					{
						continue;
					}
					button.SetIconActive(button.m_hero.m_skill_controller.IsSkillReady());
					// After the battle starts, every button with a hero switches from spawning to skill mode;
					// the icon shows whether the skill is ready.
					button.SetSkillMode(flag: true);
				}
			}
		}
	}

	public void SetSkillButton(int ship_idx, int team_idx, bool flag)
	{
		// Every button that matches both indices is updated, not just the first.
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == team_idx)
			{
				heroShipButtons[i].SetSkill(flag);
			}
		}
	}

	public void SetSkillButtonEff(int ship_idx, int team_idx, bool flag)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == team_idx)
			{
				heroShipButtons[i].SetSkillEff(flag);
			}
		}
	}

	public bool IsSkillButtonActive(int ship_idx, int team_idx)
	{
		// Returns the effect state of the first matching button, or false if no button matches.
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == team_idx)
			{
				return heroShipButtons[i].IsSkillEffActive();
			}
		}
		return false;
	}

	public void SetSkillChara(CharaHero c, int ship_idx, int team_idx)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == team_idx)
			{
				heroShipButtons[i].m_hero = c;
			}
		}
	}

	public void SelectShip(int ship_idx)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			// Selects only the first button of that ship, even if the ship has several hero
			// buttons.
			if (heroShipButtons[i].m_ship_idx == ship_idx)
			{
				heroShipButtons[i].IsSelected = true;
				break;
			}
		}
	}

	public void SetHeroDead(int ship_idx, int hero_idx)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == hero_idx)
			{
				heroShipButtons[i].SetHeroDead();
			}
		}
	}

	public void SetHeroResurrection(int ship_idx, int hero_idx)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			if (heroShipButtons[i].m_ship_idx == ship_idx && heroShipButtons[i].m_hero_idx == hero_idx)
			{
				heroShipButtons[i].SetHeroResurrection();
			}
		}
	}

	public void SetShipDead(int ship_idx)
	{
		for (int i = 0; i < heroShipButtons.Length; i++)
		{
			// A ship's death marks the icon on every button belonging to that ship.
			if (heroShipButtons[i].m_ship_idx == ship_idx)
			{
				heroShipButtons[i].m_icon.SetShipDead();
			}
		}
	}
}
