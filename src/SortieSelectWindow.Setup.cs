/*
 * Prepares the sortie selection window for one battle kind and drives its enemy-wave preview.
 * SetupInfo stores the mode flags and sets the start button's caption, cost text and enabled state
 * for that mode. It then removes disallowed rental heroes from ships and may replace the selection
 * with the saved sortie. It places each selected ship on its line, snapshots heroes and sortie
 * indexes, and finally loads add-ons. GetSituation and LoadAddOn read those same flags, so they
 * are only meaningful after SetupInfo has stored them. The wave helpers keep a round-keyed
 * dictionary, and each wave change rebuilds enemy icons and power.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class SortieSelectWindow : WindowContentBase
{
	public enum POOL_LIST_TYPE
	{
		SHIP_HERO,
		HERO_DOUBLE,
		SHIP_DOUBLE,
		/// <summary>
		/// MAX comes after the three list kinds, so its value equals their count, 3.
		/// </summary>
		MAX
	}

	/// <summary>
	/// Serializable, so Unity can store the position array as a nested field on a component.
	/// </summary>
	[Serializable]
	public class ShipPosition
	{
		public Transform[] pos;
	}

	/// <summary>
	/// pool and selected must be non-null. The method changes the ships in both: it strips heroes,
	/// swaps hero ship ids in defence mode and may reset sortie_index to -1. The -1 defaults of
	/// gvg_location and gvg_deck_index mean "not given".
	/// </summary>
	public void SetupInfo(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, bool is_defence, bool is_grandareana, int ga_deck_index, bool is_guild_chain = false, bool is_gvg = false, int gvg_location = -1, int gvg_deck_index = -1, SortieSelectType.TYPE sortie_type = SortieSelectType.TYPE.LEGACY)
	{
		m_is_defence = is_defence;
		m_is_grandareana = is_grandareana;
		m_is_guild_chain = is_guild_chain;
		m_is_gvg = is_gvg;
		m_gvg_location = gvg_location;
		m_gvg_deck_index = gvg_deck_index;
		m_ga_deck_index = ga_deck_index;
		m_friend_level.text = string.Empty;
		m_friend_name.text = string.Empty;
		m_is_event = false;
		bool isSimulationBattle = GameWork.s_map_start_data.IsSimulationBattle;
		SortieSelectType.current_type = sortie_type;
		// Event and expedition detection only runs outside Grand Arena, defence and PvP.
		// m_is_expedition is only ever set to true here, never back to false.
		if (!m_is_grandareana && !m_is_defence && !GameWork.s_map_start_data.m_is_pvp_battle)
		{
			SvQuestData lastBaseQuest = QuestUtil.GetLastBaseQuest();
			if (lastBaseQuest != null && QuestUtil.IsEventQuest(lastBaseQuest.id))
			{
				m_is_event = true;
			}
			if (lastBaseQuest != null && lastBaseQuest.type == GameDef.QUEST_EXPEDITION)
			{
				m_is_expedition = true;
			}
		}
		// A GvG chain battle forces GvG mode unless it is PvP, Grand Arena or guild chain. A
		// gvg_location passed by the caller wins; -1 falls back to the map start data.
		if (GameWork.s_map_start_data.m_is_gvg_chain_battle && !GameWork.s_map_start_data.m_is_pvp_battle && !m_is_grandareana && !m_is_guild_chain)
		{
			m_is_gvg = true;
			if (m_gvg_location == -1)
			{
				m_gvg_location = GameWork.s_map_start_data.m_gvg_location;
			}
		}
		m_sortie_num_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_SORTIE_NUM");
		if (m_is_grandareana)
		{
			if (m_is_defence)
			{
				// Defence setups show one caption-only button and lock the sortie scroll, since no
				// cost or start applies.
				m_single_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_DEFENCE_SETTING_BUTTON");
				m_start_button_caption.gameObject.SetActive(false);
				m_start_button_stamina.gameObject.SetActive(false);
				m_sortie_scroll_view.enabled = false;
				m_sortie_scroll.enabled = false;
				m_start_button_base.normalSprite = "common_button_20";
			}
			else
			{
				m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_START_BUTTON");
				m_single_start_button_caption.gameObject.SetActive(false);
				m_start_button_caption.gameObject.SetActive(true);
				m_start_button_stamina.gameObject.SetActive(true);
				// Simulation battles show a ticket cost of 0; real battles show 1.
				if (isSimulationBattle)
				{
					m_start_button_stamina.SetTagText("<icon=font_item_battle_ticket_icon_32>0");
				}
				else
				{
					m_start_button_stamina.SetTagText("<icon=font_item_battle_ticket_icon_32>1");
				}
			}
			m_diagram.SetActive(true);
		}
		else if (m_is_gvg)
		{
			if (m_is_defence)
			{
				m_single_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_DEFENCE_SETTING_BUTTON");
				m_start_button_caption.gameObject.SetActive(false);
				m_start_button_stamina.gameObject.SetActive(false);
				m_sortie_scroll_view.enabled = false;
				m_sortie_scroll.enabled = false;
				m_campaign_parts.gameObject.SetActive(false);
				m_start_button_base.normalSprite = "common_button_20";
				m_gvg_menu.gameObject.SetActive(true);
				m_diagram.SetActive(true);
			}
			else
			{
				m_is_enemy_wave_visible = true;
				m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_START_BUTTON");
				m_single_start_button_caption.gameObject.SetActive(false);
				m_campaign_parts.gameObject.SetActive(false);
				// Attacking is only allowed while the GvG phase id is 2; any other phase leaves
				// the start button disabled.
				if (GvGMain.GvgData.PhaseId != 2)
				{
					m_start_button_base.isEnabled = false;
				}
				m_gvg_menu.gameObject.SetActive(true);
				m_diagram.SetActive(true);
			}
		}
		else if (m_is_defence)
		{
			m_single_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_DEFENCE_SETTING_BUTTON");
			m_start_button_caption.gameObject.SetActive(false);
			m_start_button_stamina.gameObject.SetActive(false);
			m_sortie_scroll_view.enabled = false;
			m_sortie_scroll.enabled = false;
			m_defense_menu.SetActive(false);
			m_diagram.SetActive(true);
			m_campaign_parts.gameObject.SetActive(false);
			m_start_button_base.normalSprite = "common_button_20";
		}
		else if (m_is_guild_chain)
		{
			m_is_enemy_wave_visible = true;
			m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_START_BUTTON");
			m_single_start_button_caption.gameObject.SetActive(false);
			// Shows the current guild chain stamina against the defined maximum. Zero or negative
			// stamina disables the start button.
			m_start_button_stamina.SetTagText(string.Format(Localization.Get("GUILD_CHAIN_QUEST_CELL_STAMINA"), UserDataManager.Param.guild_chain_stamina, BaseDataManager.GetDefineData(DefineDataType.GUILD_CHAIN_STAMINA_MAX)));
			if (UserDataManager.Param.guild_chain_stamina <= 0)
			{
				m_start_button_base.isEnabled = false;
			}
			m_guild_chain_menu.gameObject.SetActive(true);
			m_diagram.SetActive(true);
		}
		else
		{
			m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_START_BUTTON");
			m_single_start_button_caption.gameObject.SetActive(false);
			if (!GameWork.s_map_start_data.m_is_pvp_battle)
			{
				SvQuestData lastBaseQuest = QuestUtil.GetLastBaseQuest();
				string label_format = "<icon=font_stamina_icon_32>{0}";
				// For activate_condition 7 with chest keys enabled, bits 0 to 31 of
				// activate_parameter are tested in order. The first set bit appends one key icon
				// and stops the scan, so at most one icon is added. For example, 6 fails at bit 0
				// and matches at bit 1; 0 adds nothing.
				if (lastBaseQuest.activate_condition == 7 && QuestUtil.IsEnableChestEventKey())
				{
					int bit = 1;
					for (int i = 0; i < 32; i++)
					{
						if ((lastBaseQuest.activate_parameter & bit) != 0)
						{
							label_format += " <icon=font_kora_key_icon_32>1";
							break;
						}
						bit <<= 1;
					}
				}
				// The stamina cost is read from a fresh GetLastBaseQuest call, not from
				// lastBaseQuest. The other values come from lastBaseQuest, which is assumed
				// non-null here.
				m_campaign_parts.SetNumber(label_format, QuestUtil.GetLastBaseQuest().stamina_cost, lastBaseQuest.area_id, lastBaseQuest.type, lastBaseQuest.id);
				m_diagram.SetActive(true);
				SetMission(lastBaseQuest.id);
			}
			else
			{
				m_campaign_parts.gameObject.SetActive(false);
				if (isSimulationBattle)
				{
					m_start_button_stamina.SetTagText("<icon=font_pvp_icon_32>0");
				}
				else
				{
					m_start_button_stamina.SetTagText("<icon=font_pvp_icon_32>1");
				}
				m_diagram.SetActive(true);
				if (UserDataManager.LeaguePvP != null)
				{
					m_pvp_rank_root.SetActive(true);
					int rank = UserDataManager.LeaguePvP.rank;
					// A rank of -1 is shown as " - " rather than the number.
					if (rank == -1)
					{
						m_pvp_rank.text = " - ";
					}
					else
					{
						m_pvp_rank.text = string.Empty + rank;
					}
				}
				else
				{
					m_pvp_rank_root.SetActive(false);
				}
			}
		}
		// m_is_conquest is not assigned in this method, so it must already be set before SetupInfo
		// is called.
		if (m_is_conquest)
		{
			if (m_is_defence)
			{
				m_conquest_button.normalSprite = "common_button_24";
				m_conquest_button_label.text = Localization.Get("CONQUEST_BATTLES_UPGRADE_BASE_TEXT");
			}
			else
			{
				m_conquest_button.normalSprite = "common_button_24";
				m_conquest_button_label.text = Localization.Get("CONQUEST_BATTLES_BASE_SKILL_TEXT");
				m_start_button_stamina.gameObject.SetActive(false);
				m_start_button_caption.transform.localPosition = Vector3.zero;
				if (m_conquest_button != null)
				{
					// The handler reads the selected passive and active skills from the battle
					// start data when clicked, not when SetupInfo runs.
					m_conquest_button.onClick.Add(new EventDelegate(delegate
					{
						ConquestBattlesReadySkillsWindow.CreateAndOpen(GameWork.s_btl_start_data.selected_skill_passive, GameWork.s_btl_start_data.selected_skill_active);
					}));
				}
			}
			m_conquest_button.gameObject.SetActive(true);
			ConquestSiteLevelData conquestSiteLevelData = GameWork.s_btl_start_data.conquest_site_level_data;
			string explanation = string.Empty;
			// The enemy explanation is shown only when site level data exists and its text lookup
			// is non-null; otherwise the enemy label is left as it was.
			if (conquestSiteLevelData != null && DataTableManager.GetText(conquestSiteLevelData.explanation_id_for_enemy) != null)
			{
				string caption = Localization.Get("CONQUEST_BATTLES_BASE_EFFECT_ENEMY_USE_TEXT");
				// Strips an [rrggbb]...[-] colour wrapper and keeps the inner text, so the whole
				// string can be recoloured red below. For example, "[00ff00]Atk up[-]" becomes
				// "Atk up". The match is greedy, so with two tagged parts it spans from the first
				// tag to the last [-].
				explanation += Regex.Replace(DataTableManager.GetText(conquestSiteLevelData.explanation_id_for_enemy), "\\[[0-9a-f]{6}\\](.*)\\[\\-\\]", "$1", RegexOptions.IgnoreCase);
				m_conquest_skill_explanation_label.gameObject.SetActive(false);
				m_conquest_skill_explanation_enemy_label.gameObject.SetActive(true);
				m_conquest_skill_explanation_enemy_label.text = caption + string.Format("[ff0000]{0}[-]", explanation);
			}
			onActionForBattleSkip = GameWork.s_btl_start_data.onActionForBattleSkip;
		}
		else
		{
			m_conquest_button.gameObject.SetActive(false);
		}
		// Rental heroes not allowed in this mode are taken off pool ships before the pool is
		// stored and displayed.
		foreach (SvShipAllData ship in pool)
		{
			if (IsHeroSet(ship))
			{
				SvUserHeroData hero = UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id];
				bool is_groly_quest = QuestUtil.IsGrolyQuest(QuestUtil.GetLastQuestId());
				if (SortieSelect.IsUnableSelectRentalHero(hero, m_is_defence, GameWork.s_map_start_data.m_is_pvp_battle, m_is_grandareana, m_is_gvg, is_groly_quest))
				{
					UserDataManager.RemoveHeroFromShip(ship.key, hero);
				}
			}
		}
		m_ship_pool = pool;
		m_max = max_sortie;
		m_current_sortie = 0;
		m_sortie_force_scroll = false;
		// In personal defence (not Grand Arena or GvG), each hero's ship id is swapped to its
		// defence assignment so the defence formation is shown.
		foreach (SvShipAllData ship in pool)
		{
			if (!m_is_grandareana && !m_is_gvg && m_is_defence && IsHeroSet(ship))
			{
				ship.soldiers[0].hero.user_ship_id = ship.soldiers[0].hero.defense_user_ship_id;
			}
		}
		// For non-Grand-Arena attacks, a successful LoadShips replaces the caller's selection. It
		// is cleared and refilled with every owned ship (level not 0) whose sortie_index is not
		// -1.
		if (!m_is_grandareana && !m_is_defence)
		{
			m_is_sortie_loaded = SortieSelect.LoadShips();
			if (m_is_sortie_loaded)
			{
				selected.Clear();
				foreach (SvShipAllData ship in UserDataManager.Ships.Values)
				{
					if (ship.level != 0)
					{
						ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
						if (ship.sortie_index != -1)
						{
							selected.Add(ship);
						}
					}
				}
			}
		}
		// Runs the same rental check on the selection, since ships loaded from the saved sortie
		// may not have gone through the pool pass.
		foreach (SvShipAllData ship in selected)
		{
			if (IsHeroSet(ship))
			{
				SvUserHeroData hero = UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id];
				bool is_groly_quest = QuestUtil.IsGrolyQuest(QuestUtil.GetLastQuestId());
				if (SortieSelect.IsUnableSelectRentalHero(hero, m_is_defence, GameWork.s_map_start_data.m_is_pvp_battle, m_is_grandareana, m_is_gvg, is_groly_quest))
				{
					UserDataManager.RemoveHeroFromShip(ship.key, hero);
				}
			}
		}
		// m_hero_pool is appended to here and is not cleared first.
		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			if (!m_is_grandareana && !m_is_gvg && m_is_defence)
			{
				hero.user_ship_id = hero.defense_user_ship_id;
			}
			m_hero_pool.Add(hero);
		}
		if (m_hero_sort_list == null)
		{
			m_hero_sort_list = new SortListHeroSortieSelect();
		}
		// The single and double hero lists both start with the filtered hero count.
		m_hero_content_single.Initialize(m_hero_filter.ScreeningHeroNum(m_hero_pool), HeroScrollIn, HeroScrollOut, 0, HeroRefresh);
		m_hero_content_double.Initialize(m_hero_filter.ScreeningHeroNum(m_hero_pool), HeroScrollIn, HeroScrollOut, 0, HeroRefresh);
		// Each selected ship joins the list for its line, and the capacity is the number of player
		// positions on that line. A ship arriving when the line is full gets sortie_index -1 and
		// no icon. For example, with three front positions the fourth front ship is dropped.
		foreach (SvShipAllData ship in selected)
		{
			if (!m_is_grandareana && !m_is_gvg && m_is_defence && IsHeroSet(ship))
			{
				ship.soldiers[0].hero.user_ship_id = ship.soldiers[0].hero.defense_user_ship_id;
			}
			List<SvShipAllData> selectedList = GetSelectedList(ship);
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
			int line_capacity = 0;
			// An unknown line type leaves line_capacity at 0, so the ship is always treated as not fitting.
			switch (ship_data.sortie_line_type)
			{
			case BTL_SORTIE_LINE_TYPE.BACK:
				line_capacity = m_player_back.Length;
				break;
			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				line_capacity = m_player_center.Length;
				break;
			case BTL_SORTIE_LINE_TYPE.FRONT:
				line_capacity = m_player_front.Length;
				break;
			}
			if (selectedList.Count >= line_capacity)
			{
				ship.sortie_index = -1;
				continue;
			}
			selectedList.Add(ship);
			// Read-only windows create icons without click or press handlers.
			if (m_is_editable)
			{
				m_selected_object_list.Add(CreateIcon(ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon, OnPressSelectedIcon, OnPressSelectedHeroIcon));
			}
			else
			{
				m_selected_object_list.Add(CreateIcon(ship, false, null, null, null, null));
			}
		}
		// Front and centre ships are renumbered from 300 and 200 and reordered by the layout
		// table. Back ships are only sorted by their existing index.
		SortSelectedShips(m_selected_front, 300);
		SortSelectedShips(m_selected_center, 200);
		m_selected_back.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
		UpdateSelectedIcon(true);
		List<SvShipAllData> selectedAllShips = GetSelectedAllShips();
		// The cursor starts on the first selected ship, or on none when nothing is selected.
		SetSelectedCursor((selectedAllShips.Count > 0) ? selectedAllShips[0] : null);
		UpdatePoolShipIcon();
		UpdateRemainCount();
		EventDelegate.Add(m_sortie_scroll.onChange, OnChangeSortieScroll);
		// Snapshots each pool ship's hero id (0 when no hero) and sortie index. These are taken
		// after the removals and renumbering above, so they reflect the state the window opened
		// with.
		foreach (SvShipAllData ship in pool)
		{
			m_backup_ship_heroes[ship.key] = (IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0);
			m_backup_ship_sortie[ship.key] = ship.sortie_index;
		}
		m_ship_scroll.value = 0f;
		LoadAddOn(m_addon);
		m_scroll_arrow.OnChangeScroll();
		if (!m_is_editable)
		{
			m_ship_pool_obj.SetActive(false);
			m_hero_pool_obj.SetActive(false);
			m_auto_select_button.gameObject.SetActive(false);
		}
		// Records whether the sortie scroll ended up enabled; the defence branches disable it.
		m_sortie_scroll_enabled = m_sortie_scroll.enabled;
	}

	/// <summary>
	/// Sorts by current index, renumbers to base_index+0..n-1, then reorders by the table row for
	/// the ship count, so the count must be 6 or less. Example with base 300 and indexes 305, 301,
	/// 310: they renumber to 300, 301, 302. The keys 1, 0, 2 then put the ship now at 301 first.
	/// </summary>
	private void SortSelectedShips(List<SvShipAllData> ships, int base_index)
	{
		int[][] sort_tbl = new int[7][]
		{
			new int[0],
			new int[1],
			new int[2]
			{
				0,
				1
			},
			new int[3]
			{
				1,
				0,
				2
			},
			new int[4]
			{
				1,
				2,
				0,
				3
			},
			new int[5]
			{
				1,
				0,
				2,
				3,
				4
			},
			new int[6]
			{
				1,
				0,
				2,
				4,
				3,
				5
			}
		};
		ships.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
		int offset = 0;
		foreach (SvShipAllData ship in ships)
		{
			ship.sortie_index = base_index + offset;
			offset++;
		}
		ships.Sort((SvShipAllData a, SvShipAllData b) => sort_tbl[ships.Count][a.sortie_index - base_index] - sort_tbl[ships.Count][b.sortie_index - base_index]);
	}

	/// <summary>
	/// i is a round key and must exist in m_enemy_wave_ship_list, or UpdateEnemyShips throws. Icons
	/// are rebuilt before the wave count and power are refreshed.
	/// </summary>
	private void EnemyWaveConditionChanged(int i)
	{
		m_chain_count = i;
		UpdateEnemyShips();
		UpdateWaveCount();
		UpdateFightingPower();
	}

	/// <summary>
	/// The first wave is added with Add, so a duplicate first_round key throws. Follow waves whose
	/// round is already present are skipped. m_chain_first_count becomes the lowest round seen; for
	/// example, first_round 3 with follow rounds 1, 2 and 3 gives 1, and the second round 3 is
	/// skipped.
	/// </summary>
	private void SetEnemyWaveList(SvGuildChainRoundData first_wave, int first_round, SvGuildChainRoundData[] follow_ships)
	{
		m_enemy_wave_ship_list.Add(first_round, first_wave);
		m_chain_first_count = first_round;
		if (follow_ships != null && follow_ships.Length != 0)
		{
			foreach (SvGuildChainRoundData round_data in follow_ships)
			{
				if (m_chain_first_count > round_data.round)
				{
					m_chain_first_count = round_data.round;
				}
				if (!m_enemy_wave_ship_list.ContainsKey(round_data.round))
				{
					m_enemy_wave_ship_list.Add(round_data.round, round_data);
				}
			}
		}
	}

	/// <summary>
	/// Old enemy objects are cleared first. In GvG any party that is not a fleet uses the huge
	/// layout; elsewhere IsHugeEnemy decides.
	/// </summary>
	private void UpdateEnemyShips()
	{
		ClearEnemyShips();
		SvShipAllData[] party = m_enemy_wave_ship_list[m_chain_count].party;
		bool is_huge = false;
		if (m_is_gvg)
		{
			is_huge = !IsFleet(party);
		}
		else
		{
			is_huge = IsHugeEnemy(party);
		}
		if (is_huge)
		{
			m_enemy_huge_root.SetActive(true);
			SetHugeEnemyIcon(party);
		}
		else
		{
			foreach (GameObject root in m_enemy_normal_root)
			{
				root.SetActive(true);
			}
			SetEnemyIcon(party);
		}
		// The guild chain icon appears only when the lowest-numbered round is shown.
		if (m_chain_first_count == m_chain_count)
		{
			SetGuildChainIcon();
		}
		if (m_is_gvg)
		{
			// GvG keeps two powers: one with the map's colour bonus and one without.
			m_enemy_power_bonus = FightingPower.CalcFightingPowerShipAll(party, GameWork.s_map_start_data.m_color_bonus);
			m_enemy_power = FightingPower.CalcFightingPowerShipAll(party);
		}
		else
		{
			m_enemy_power = FightingPower.CalcFightingPowerShipAll(party);
		}
	}

	public void UpdateEnemyPower(SvShipAllData[] fleet)
	{
		m_enemy_power = FightingPower.CalcFightingPowerShipAll(fleet);
		// The red power label is rewritten only while the sortie scroll value is non-zero;
		// otherwise only the stored power changes.
		if (m_sortie_scroll.value != 0f)
		{
			m_power.text = "[ff0000]" + m_enemy_power + "[-]";
		}
	}

	public void ClearEnemyShips()
	{
		// Null or empty lists are skipped. Both lists are emptied after their objects are
		// destroyed.
		if (m_enemy_object_list != null && m_enemy_object_list.Count > 0)
		{
			foreach (SortieShip enemy_object in m_enemy_object_list)
			{
				UnityEngine.Object.Destroy(enemy_object.gameObject);
			}
			m_enemy_object_list.Clear();
		}
		if (m_enemy_invisible_object_list != null && m_enemy_invisible_object_list.Count > 0)
		{
			foreach (GameObject enemy_invisible_object in m_enemy_invisible_object_list)
			{
				UnityEngine.Object.Destroy(enemy_invisible_object);
			}
			m_enemy_invisible_object_list.Clear();
		}
	}

	private string GetColorBonusIconName(int color)
	{
		string result = string.Empty;
		// Colours 1, 2, 3 and 5 map to icon names; 4 and any other value give an empty string.
		switch (color)
		{
		case 1:
			result = "font_hero_icon_g";
			break;
		case 2:
			result = "font_hero_icon_b";
			break;
		case 3:
			result = "font_hero_icon_r";
			break;
		case 5:
			result = "font_hero_icon_w";
			break;
		}
		return result;
	}

	private SortieSelectAddOnBase.SITUATION GetSituation()
	{
		SortieSelectAddOnBase.SITUATION result = SortieSelectAddOnBase.SITUATION.QUEST;
		// Precedence is conquest, then Grand Arena, PvP, guild chain, GvG, expedition, and QUEST
		// by default. Within Grand Arena and PvP, defence is checked before revenge, and revenge
		// before simulation.
		if (m_is_conquest)
		{
			result = (m_is_defence ? SortieSelectAddOnBase.SITUATION.CONQUEST_DEFENCE : SortieSelectAddOnBase.SITUATION.CONQUEST);
		}
		else if (m_is_grandareana)
		{
			if (m_is_defence)
			{
				result = SortieSelectAddOnBase.SITUATION.GA_DEFENCE;
			}
			else if (GameWork.s_map_start_data.m_is_revenge_battle)
			{
				result = SortieSelectAddOnBase.SITUATION.GA_REVENGE;
			}
			else if (GameWork.s_map_start_data.IsSimulationBattle)
			{
				result = SortieSelectAddOnBase.SITUATION.GA_SIMULATION;
			}
			else
			{
				result = SortieSelectAddOnBase.SITUATION.GA;
			}
		}
		else if (GameWork.s_map_start_data.m_is_pvp_battle)
		{
			if (m_is_defence)
			{
				result = SortieSelectAddOnBase.SITUATION.PVP_DEFENCE;
			}
			else if (GameWork.s_map_start_data.m_is_revenge_battle)
			{
				result = SortieSelectAddOnBase.SITUATION.PVP_REVENGE;
			}
			else if (GameWork.s_map_start_data.IsSimulationBattle)
			{
				result = SortieSelectAddOnBase.SITUATION.PVP_SIMULATION;
			}
			else
			{
				result = SortieSelectAddOnBase.SITUATION.PVP;
			}
		}
		else if (m_is_guild_chain)
		{
			result = SortieSelectAddOnBase.SITUATION.GUILD_CHAIN;
		}
		else if (m_is_gvg)
		{
			result = (m_is_defence ? SortieSelectAddOnBase.SITUATION.GVG_DEFENCE : SortieSelectAddOnBase.SITUATION.GVG);
		}
		else if (m_is_expedition)
		{
			result = SortieSelectAddOnBase.SITUATION.EXPEDITION;
		}
		MonoBehaviour.print(result);
		return result;
	}

	/// <summary>
	/// Only settings without a live instance are created, so a repeated call skips add-ons already
	/// loaded. Each add-on is parented under its root node at unit scale and zero position before
	/// Init.
	/// </summary>
	private void LoadAddOn(SortieSelectAddOnSetting[] addons)
	{
		SortieSelectAddOnBase.SITUATION situation = GetSituation();
		SortieSelectWindow win = this;
		foreach (SortieSelectAddOnSetting setting in addons)
		{
			if (!(setting.instance != null))
			{
				GameObject addon_object = (GameObject)SceneManager.Instantiate(setting.prefab);
				Transform addon_transform = addon_object.transform;
				addon_transform.parent = setting.rootNode;
				addon_transform.localScale = Vector3.one;
				addon_transform.localPosition = Vector3.zero;
				UIManager.Manage(addon_object, setting.addPanel);
				setting.instance = addon_object.GetComponent<SortieSelectAddOnBase>();
				// A failed Init destroys the object and clears the instance, so a later call can
				// try again.
				if (!setting.instance.Init(win, situation))
				{
					setting.instance = null;
					UIManager.DestroyUIObject(addon_object);
					continue;
				}
				switch (setting.instance.trigger)
				{
				case SortieSelectAddOnBase.TRIGGER.BUTTON:
					// Copies are captured so each click handler activates its own add-on. The
					// assignment replaces any earlier onClick, and the add-on starts deactivated
					// until clicked.
					UIEventListener triggerButton = setting.triggerButton;
					SortieSelectAddOnBase instance = setting.instance;
					triggerButton.onClick = delegate
					{
						instance.Activate(win);
					};
					setting.instance.Deactivate();
					break;
				// START add-ons activate at once; other trigger values are left as Init set them.
				case SortieSelectAddOnBase.TRIGGER.START:
					setting.instance.Activate(this);
					break;
				}
			}
		}
	}

	private void UnloadAddOn(SortieSelectAddOnSetting[] addons)
	{
		foreach (SortieSelectAddOnSetting setting in addons)
		{
			// Destroys each live add-on by instance id and clears the reference, letting LoadAddOn
			// recreate it.
			if (!(setting.instance == null))
			{
				UIManager.DestroyUIObject(setting.instance.gameObject.GetInstanceID());
				setting.instance = null;
			}
		}
	}

	private void SetMission(int quest_id)
	{
		string missionTexts = BattleMission.GetMissionTexts(quest_id);
		// The mission UI is only shown when text exists. Empty text leaves the root's active state
		// unchanged, and a missing root or label is skipped.
		if (!string.IsNullOrEmpty(missionTexts))
		{
			if (m_mission_root != null)
			{
				m_mission_root.SetActive(true);
			}
			if (m_mission_text != null)
			{
				m_mission_text.text = missionTexts;
			}
		}
	}
}
