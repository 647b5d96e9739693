
public partial class SortieSelectWindow : WindowContentBase
{
	/// <summary>
	/// Picks one start path from the window's mode flags, and the first matching branch wins.
	/// Conquest is checked before grand arena and GvG, and plain defence comes after GvG defence.
	/// Every path ends by sending Accept and closing the window, but only after its chain of
	/// asynchronous steps completes. The checks of this against null skip a callback when the
	/// window object has been destroyed while a step was pending.
	/// </summary>
	private void StartBattle()
	{
		SeManager.PlaySE("SIM_15");
		if (m_is_conquest && !m_is_defence)
		{
			// The selection is captured once here, so every nested callback below saves and
			// restricts this same list even if the on-screen selection changes later.
			System.Collections.Generic.List<SvShipAllData> selected_ships = GetSelectedAllShips();
			int set_deck_scene_id = (!m_is_defence) ? 12 : 13;
			SetSortiePlayerData(selected_ships, m_friend_selected);
			// The steps are nested so each runs only after the previous one reports back: first
			// the conquest deck is set, then the battle starts at the current conquest base, and
			// only then are the ships saved and the window closed.
			SetConquestDeck(delegate
			{
				if (!(this == null))
				{
					BtlStart.StartConquestBattle(0, GameWork.s_btl_start_data.conquest_base_id, delegate
					{
						if (!(this == null))
						{
							// Called on the captured list just before it is copied into an array
							// for SaveShips, matching the order used by the PvP, helper and
							// no-helper paths.
							SortieSelect.RestrictOneHero(selected_ships);
							SaveShips(selected_ships.ToArray());
							eventWindowResponse(WindowResponse.Reply.Accept);
							m_window_base.Close();
						}
					});
				}
			}, GameWork.s_btl_start_data.conquest_base_id, true, set_deck_scene_id);
		}
		else if (m_is_conquest && m_is_defence)
		{
			// Conquest defence hands all work to CreateShipsDataAndSetConquestDeck and passes no
			// callback, so this method neither closes the window nor replies here.
			CreateShipsDataAndSetConquestDeck(null);
		}
		else if (SortieSelectType.current_type.Equals(SortieSelectType.TYPE.REGULATION_PVP_DEFENCE))
		{
			// Every pool ship is reset to -1 first, so any ship that SortSelectedShips does not
			// index keeps -1 rather than an index from an earlier pass.
			foreach (SvShipAllData ship in m_ship_pool)
			{
				ship.sortie_index = -1;
			}
			SortSelectedShips(GetSelectedAllShips());
			// The deck is built before BattleStart, and the window replies and closes only from
			// BattleStart's callback.
			RegulationBattleSelect.CreateDeck(m_ga_deck_index, SortieSelectType.current_type);
			RegulationBattleSelect.BattleStart(SortieSelectType.current_type, delegate
			{
				eventWindowResponse(WindowResponse.Reply.Accept);
				m_window_base.Close();
			});
		}
		else if (m_is_grandareana)
		{
			foreach (SvShipAllData ship in m_ship_pool)
			{
				ship.sortie_index = -1;
			}
			SortSelectedShips(GetSelectedAllShips());
			// Same reset, sort, build and start order as the regulation defence branch;
			// m_is_defence tells GrandArenaSelect which deck is meant.
			GrandArenaSelect.CreateDeck(m_ga_deck_index, m_is_defence);
			GrandArenaSelect.BattleStart(m_is_defence, delegate
			{
				eventWindowResponse(WindowResponse.Reply.Accept);
				m_window_base.Close();
			});
		}
		else if (m_is_defence && m_is_gvg)
		{
			// GvG defence sends the deck straight to the server instead of placing heroes locally;
			// see SetGvgDefense.
			SetGvgDefense();
		}
		else if (m_is_gvg)
		{
			System.Collections.Generic.List<SvShipAllData> selected_ships = GetSelectedAllShips();
			// GvG attacks take no helper, so null is passed in place of m_friend_selected.
			SetSortiePlayerData(selected_ships, null);
			PutUserHeroes(delegate
			{
				if (!(this == null))
				{
					eventWindowResponse(WindowResponse.Reply.Accept);
					m_window_base.Close();
				}
			});
		}
		else if (m_is_defence)
		{
			foreach (SvShipAllData ship in m_ship_pool)
			{
				ship.sortie_index = -1;
			}
			SortSelectedShips(GetSelectedAllShips());
			// After re-indexing, a pool ship still at -1 is not in the deck; if IsHeroSet reports
			// a hero on it, the hero in soldiers[0] is taken off that ship before the remaining
			// heroes are placed.
			foreach (SvShipAllData ship in m_ship_pool)
			{
				if (ship.sortie_index == -1 && IsHeroSet(ship))
				{
					UserDataManager.RemoveHeroFromShip(ship.key, ship.soldiers[0].hero);
				}
			}
			PutUserHeroes(delegate
			{
				if (!(this == null))
				{
					eventWindowResponse(WindowResponse.Reply.Accept);
					m_window_base.Close();
				}
			});
		}
		else if (GameWork.s_map_start_data.m_is_pvp_battle)
		{
			// Runs with true once the PvP cost is accepted; with false nothing happens and the
			// window stays open.
			System.Action<bool> call_back = delegate(bool b)
			{
				if (b)
				{
					bool isRegulationBattle = GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle;
					// A regulation battle passes scene id 8 to PutUserHeroes, and any other PvP
					// battle passes -1.
					int set_deck_scene_id = isRegulationBattle ? 8 : -1;
					System.Collections.Generic.List<SvShipAllData> selected_ships = GetSelectedAllShips();
					SetSortiePlayerData(selected_ships, m_friend_selected);
					PutUserHeroes(delegate
					{
						if (!(this == null))
						{
							// The cost request is sent only after the heroes are placed, and the
							// battle is started from its callback, so a battle never starts before
							// the request returns.
							m_connector.Request(GameConsumePvPCostRequest.Create(GameWork.s_btl_start_data.pvp_oponent_param.user_id), delegate(bool success, ServerWebResponse resp)
							{
								System.Action action = delegate
								{
									if (!(this == null))
									{
										SortieSelect.RestrictOneHero(selected_ships);
										SaveShips(selected_ships.ToArray());
										eventWindowResponse(WindowResponse.Reply.Accept);
										m_window_base.Close();
									}
								};
								// Checked again inside the callback because the same action serves
								// both simulation and normal PvP starts.
								if (GameWork.s_map_start_data.IsSimulationBattle)
								{
									BtlStart.StartPvPSimulationBattle(GameWork.s_btl_start_data.pvp_oponent_param.user_id, action);
								}
								else
								{
									BtlStart.StartPvPBattle(GameWork.s_btl_start_data.pvp_oponent_param.user_id, action);
								}
							});
						}
					}, true, set_deck_scene_id);
				}
			};
			// Simulation battles skip the cost prompt by calling call_back(true) directly; normal
			// battles go through the PvP cost instruction for one unit.
			if (GameWork.s_map_start_data.IsSimulationBattle)
			{
				call_back(true);
			}
			else
			{
				ResourceConsumeManager.PlayInstruction(ConsumeType.PvPCost, 1, call_back, null);
			}
		}
		else if (QuestUtil.GetLastBaseQuest().is_enable_helper == 0)
		{
			// Quests that disallow helpers still charge stamina. The cost is the base quest's
			// stamina_cost put through CampaignUtil.GetCost with the stamina campaign rate and the
			// last area, quest type and quest id. The helper-off dialog opens only if the charge
			// is accepted.
			ResourceConsumeManager.PlayInstruction(ConsumeType.Stamina, CampaignUtil.GetCost(QuestUtil.GetLastBaseQuest().stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, QuestUtil.GetLastAreaId(), QuestUtil.GetLastQuestType(), QuestUtil.GetLastQuestId()), delegate(bool b)
			{
				if (b)
				{
					HelperOffDialog();
				}
			}, null);
		}
		else
		{
			// Same stamina charge as above, but an accepted charge leads to the helper picker
			// instead of the helper-off dialog.
			ResourceConsumeManager.PlayInstruction(ConsumeType.Stamina, CampaignUtil.GetCost(QuestUtil.GetLastBaseQuest().stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, QuestUtil.GetLastAreaId(), QuestUtil.GetLastQuestType(), QuestUtil.GetLastQuestId()), delegate(bool b)
			{
				if (!b)
				{
					return;
				}
				SortieHelperWindow.Open(m_friend, m_friend_index, m_is_guild_chain, delegate(int index)
				{
					// An index of -1 means no helper was chosen; nothing is saved and the window
					// stays open.
					if (index != -1)
					{
						m_friend_index = index;
						m_friend_selected = m_friend[index];
						System.Collections.Generic.List<SvShipAllData> selected_ships = GetSelectedAllShips();
						// The expired-rental check runs after the helper is chosen and before
						// anything is saved. On failure it only shows a message, so the player can
						// pick again.
						if (SortieSelect.HasExpireRenalHero(selected_ships))
						{
							SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_EXPIRE_RENTAL_START"));
						}
						else
						{
							SetSortiePlayerData(selected_ships, m_friend_selected);
							PutUserHeroes(delegate
							{
								if (!(this == null))
								{
									SortieSelect.RestrictOneHero(selected_ships);
									SaveShips(selected_ships.ToArray());
									eventWindowResponse(WindowResponse.Reply.Accept);
									m_window_base.Close();
								}
							});
						}
					}
				});
			}, null);
		}
	}

	/// <summary>
	/// Confirms starting without a helper. The same func serves both the skip path and the dialog
	/// path, so both end in the same save-and-close sequence.
	/// </summary>
	private void HelperOffDialog()
	{
		System.Action<WindowResponse.Reply> func = delegate(WindowResponse.Reply rep)
		{
			// Any reply other than Accept leaves the window open with nothing saved.
			if (rep == WindowResponse.Reply.Accept)
			{
				System.Collections.Generic.List<SvShipAllData> selected_ships = GetSelectedAllShips();
				SetSortiePlayerData(selected_ships, m_friend_selected);
				PutUserHeroes(delegate
				{
					if (!(this == null))
					{
						SortieSelect.RestrictOneHero(selected_ships);
						SaveShips(selected_ships.ToArray());
						eventWindowResponse(WindowResponse.Reply.Accept);
						m_window_base.Close();
					}
				});
			}
		};
		// Glory quests (QUEST_GLORY) skip the "no helper" confirmation dialog and go straight on.
		if (QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_GLORY)
		{
			// Calling func directly with Accept takes the exact path a confirmed dialog would
			// take.
			func(WindowResponse.Reply.Accept);
		}
		else
		{
			DialogMessage.Open(DialogBase.Type.Confirm, Localization.Get("SORTIE_SELECT_HELPER_OFF_DIALOG"), string.Empty, Localization.Get("DIALOG_BUTTON_YES"), string.Empty, null, func);
		}
	}

	/// <summary>
	/// Sends the chosen GvG defence deck for m_gvg_location and m_gvg_deck_index to the server in
	/// one request, then stores the returned deck and refreshes the map.
	/// </summary>
	private void SetGvgDefense()
	{
		foreach (SvShipAllData ship in m_ship_pool)
		{
			ship.sortie_index = -1;
		}
		SortSelectedShips(GetSelectedAllShips());
		// Three parallel lists stay aligned by position, so entry i of keys, hero ids and sortie
		// indexes describes the same ship. Each is joined with GetUnderScoreString for the
		// request.
		System.Collections.Generic.List<long> keys = new System.Collections.Generic.List<long>();
		System.Collections.Generic.List<long> hero_user_ids = new System.Collections.Generic.List<long>();
		System.Collections.Generic.List<int> sortie_indexes = new System.Collections.Generic.List<int>();
		foreach (SvShipAllData ship in GetSelectedAllShips())
		{
			keys.Add(ship.key);
			// Each selected ship must have a hero in soldiers[0]; a missing hero makes this access
			// throw.
			hero_user_ids.Add(ship.soldiers[0].hero.user_hero_id);
			sortie_indexes.Add(ship.sortie_index);
		}
		// Fighting power is computed over the same selected ships, including the map's color
		// bonus.
		m_connector.Request(GameGvgSetDeckRequest.Create(m_gvg_location, m_gvg_deck_index, m_connector.GetUnderScoreString(keys.ToArray()), m_connector.GetUnderScoreString(hero_user_ids.ToArray()), m_connector.GetUnderScoreString(sortie_indexes.ToArray()), FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray(), GameWork.s_map_start_data.m_color_bonus), 0), delegate(bool success, ServerWebResponse response)
		{
			if (!(this == null))
			{
				if (success)
				{
					GameGvgSetDeckResponse gameGvgSetDeckResponse = response as GameGvgSetDeckResponse;
					// The response is cast without a check; the cast is reached only when success
					// is true.
					UserDataManager.UpdateUserGvgDeck(m_gvg_location, gameGvgSetDeckResponse.update_deck);
					// The map refresh is skipped when no GvGMap instance exists, but the deck data
					// is still updated.
					if (SingletonBase<GvGMap>.Instance != null)
					{
						SingletonBase<GvGMap>.Instance.UpdateLocation(m_gvg_location, gameGvgSetDeckResponse.update_defenders);
					}
					// Accept is sent only on success, while the window closes in both cases, so a
					// failed request closes the window without a reply.
					eventWindowResponse(WindowResponse.Reply.Accept);
				}
				m_window_base.Close();
			}
		});
	}

	/// <summary>
	/// Copies server save data into the shared battle-start dictionaries, keyed by user ship or
	/// user hero id. An id seen again overwrites the earlier entry, and ids not in save_data keep
	/// their old entries. None of the four collections is null-checked.
	/// </summary>
	public static void SetExpeditionSaveData(SvExpeditionSaveData save_data)
	{
		foreach (SvSaveShip my_ship in save_data.my_ships)
		{
			GameWork.s_btl_start_data.save_my_ship[my_ship.user_ship_id] = my_ship;
		}
		foreach (SvSaveHero my_hero in save_data.my_heroes)
		{
			GameWork.s_btl_start_data.save_my_hero[my_hero.user_hero_id] = my_hero;
		}
		foreach (SvSaveShip enemy_ship in save_data.enemy_ships)
		{
			GameWork.s_btl_start_data.save_enemy_ship[enemy_ship.user_ship_id] = enemy_ship;
		}
		foreach (SvSaveHero enemy_hero in save_data.enemy_heroes)
		{
			GameWork.s_btl_start_data.save_enemy_hero[enemy_hero.user_hero_id] = enemy_hero;
		}
	}

	/// <summary>
	/// Ship icons are updated first because that step can drop defeated ships from the selection.
	/// Heroes are then updated, the pool, count and selected icons refreshed, and enemy icons
	/// updated from the saved enemy data last.
	/// </summary>
	private void SetExpeditionIcon()
	{
		SetExpeditionShipIcon();
		foreach (SvUserHeroData hero in m_hero_pool)
		{
			ReflectExpeditionHero(hero);
		}
		UpdatePoolHeroIcon();
		UpdatePoolShipIcon();
		UpdateRemainCount();
		UpdateSelectedIcon();
		foreach (SortieShip enemy in m_enemy_object_list)
		{
			if (!GameWork.s_btl_start_data.save_enemy_ship.ContainsKey(enemy.m_sv_ship_all_data.key))
			{
				continue;
			}
			SvSaveShip svSaveShip = GameWork.s_btl_start_data.save_enemy_ship[enemy.m_sv_ship_all_data.key];
			// HP rate is saved HP over max HP; for example 300 of 1200 gives 0.25. Zero HP marks
			// the enemy defeated instead of drawing a bar.
			int ship_hp = ShipUtil.CalcHP(enemy.m_sv_ship_all_data, svSaveShip);
			if (ship_hp == 0)
			{
				enemy.SetDefeat();
			}
			else
			{
				int ship_max_hp = ShipUtil.CalcMaxHP(enemy.m_sv_ship_all_data);
				float ship_hp_rate = (float)ship_hp / (float)ship_max_hp;
				enemy.SetHP(ship_hp_rate);
			}
			// An enemy with no hero icon, or whose hero has no save entry, keeps only its ship
			// update.
			if (!(enemy.m_hero_icon != null) || !GameWork.s_btl_start_data.save_enemy_hero.ContainsKey(enemy.m_hero_icon.UserData.user_hero_id))
			{
				continue;
			}
			SvSaveHero svSaveHero = GameWork.s_btl_start_data.save_enemy_hero[enemy.m_hero_icon.UserData.user_hero_id];
			if (svSaveHero.hp == 0)
			{
				enemy.m_hero_icon.SetDefeat();
				continue;
			}
			SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[enemy.m_hero_icon.SvData.skill_data[0].skill_id];
			float skill_rate = SetSkillRate(svHeroSkillData, svSaveHero);
			// The saved hero hp is divided by 1000 for the bar, so a saved 750 gives 0.75.
			float hp = (float)svSaveHero.hp / 1000f;
			enemy.m_hero_icon.SetHPSkill(hp, skill_rate);
		}
	}

	/// <summary>
	/// Only for expeditions. A pool ship with a save entry gets its saved HP, and a ship with none
	/// is shown at full HP.
	/// </summary>
	private void SetExpeditionShipIcon()
	{
		if (!m_is_expedition)
		{
			return;
		}
		foreach (ShipIcon icon in m_ship_pool_object_list)
		{
			if (GameWork.s_btl_start_data.save_my_ship.ContainsKey(icon.m_sv_ship_all_data.key))
			{
				SvShipAllData pool_ship = icon.m_sv_ship_all_data;
				SvSaveShip svSaveShip = GameWork.s_btl_start_data.save_my_ship[pool_ship.key];
				// Matched by ship key, so the pool icon and its selected slot, if any, are updated
				// together.
				SortieShip selected_ship = m_selected_object_list.Find((SortieShip a) => a.m_sv_ship_all_data.key == icon.m_sv_ship_all_data.key);
				int hp = ShipUtil.CalcHP(icon.m_sv_ship_all_data, svSaveShip);
				if (hp == 0)
				{
					icon.SetDefeat();
					if (selected_ship != null)
					{
						// The index is the ship's position in the list GetSelectedList returns for
						// it, which RemoveSelectedShip expects.
						int index = GetSelectedList(pool_ship).FindIndex((SvShipAllData o) => o == pool_ship);
						RemoveSelectedShip(index, icon);
					}
				}
				else
				{
					int max_hp = ShipUtil.CalcMaxHP(icon.m_sv_ship_all_data);
					float hp_rate = (float)hp / (float)max_hp;
					icon.SetHP(hp_rate);
					if (selected_ship != null)
					{
						// The selected slot gets the same rate as the pool icon so both bars
						// agree.
						selected_ship.SetHP(hp_rate);
					}
				}
			}
			else
			{
				icon.SetHP(1f);
			}
		}
	}

	/// <summary>
	/// Loads guild chain enemy state and records heroes already used. Unlike the expedition loader,
	/// each collection may be null and is then skipped.
	/// </summary>
	public static void SetGuildChainSaveData(SvGuildChainSaveData save_data, long[] used_hero_ids)
	{
		if (save_data.enemy_ships != null)
		{
			foreach (SvSaveShip enemy_ship in save_data.enemy_ships)
			{
				GameWork.s_btl_start_data.save_enemy_ship[enemy_ship.user_ship_id] = enemy_ship;
			}
		}
		if (save_data.enemy_heroes != null)
		{
			foreach (SvSaveHero enemy_hero in save_data.enemy_heroes)
			{
				GameWork.s_btl_start_data.save_enemy_hero[enemy_hero.user_hero_id] = enemy_hero;
			}
		}
		// Returning here skips only the used-hero step; the enemy data above is already stored.
		if (used_hero_ids == null)
		{
			return;
		}
		foreach (long hero_id in used_hero_ids)
		{
			GameWork.s_btl_start_data.guild_chain_used_hero.Add(hero_id);
		}
	}

	/// <summary>
	/// Tolerates a null save_data and null collections. Party entries go into the player's save
	/// dictionaries and enemy entries into the enemy ones, with later ids overwriting earlier ones.
	/// </summary>
	public static void SetGvGSaveDataBtl(SvGvGChainSaveData save_data)
	{
		if (save_data == null)
		{
			return;
		}
		if (save_data.party_ships != null)
		{
			foreach (SvSaveShip party_ship in save_data.party_ships)
			{
				GameWork.s_btl_start_data.save_my_ship[party_ship.user_ship_id] = party_ship;
			}
		}
		if (save_data.party_heroes != null)
		{
			foreach (SvSaveHero party_hero in save_data.party_heroes)
			{
				GameWork.s_btl_start_data.save_my_hero[party_hero.user_hero_id] = party_hero;
			}
		}
		if (save_data.enemy_ships != null)
		{
			foreach (SvSaveShip enemy_ship in save_data.enemy_ships)
			{
				GameWork.s_btl_start_data.save_enemy_ship[enemy_ship.user_ship_id] = enemy_ship;
			}
		}
		if (save_data.enemy_heroes == null)
		{
			return;
		}
		foreach (SvSaveHero enemy_hero in save_data.enemy_heroes)
		{
			GameWork.s_btl_start_data.save_enemy_hero[enemy_hero.user_hero_id] = enemy_hero;
		}
	}

	public static void SetGvGSaveData(SvGvGChainSaveData save_data, long[] used_hero_ids, long[] used_ship_ids)
	{
		// The battle state is loaded first, then the used hero and ship ids are appended; each id
		// list may be null.
		SetGvGSaveDataBtl(save_data);
		if (used_hero_ids != null)
		{
			foreach (long hero_id in used_hero_ids)
			{
				GameWork.s_btl_start_data.gvg_used_hero.Add(hero_id);
			}
		}
		if (used_ship_ids == null)
		{
			return;
		}
		foreach (long ship_id in used_ship_ids)
		{
			GameWork.s_btl_start_data.gvg_used_ship.Add(ship_id);
		}
	}

	/// <summary>
	/// Same enemy refresh as the expedition view, but player ships are not given saved HP; heroes
	/// are only checked against the used list. The float overload of SetSkillRate is used here.
	/// </summary>
	private void SetGuildChainIcon()
	{
		foreach (SvUserHeroData hero in m_hero_pool)
		{
			ReflectGuildChainHero(hero);
		}
		UpdatePoolHeroIcon();
		UpdatePoolShipIcon();
		UpdateRemainCount();
		UpdateSelectedIcon();
		foreach (SortieShip enemy in m_enemy_object_list)
		{
			if (!GameWork.s_btl_start_data.save_enemy_ship.ContainsKey(enemy.m_sv_ship_all_data.key))
			{
				continue;
			}
			SvSaveShip svSaveShip = GameWork.s_btl_start_data.save_enemy_ship[enemy.m_sv_ship_all_data.key];
			int ship_hp = ShipUtil.CalcHP(enemy.m_sv_ship_all_data, svSaveShip);
			if (ship_hp == 0)
			{
				enemy.SetDefeat();
			}
			else
			{
				int ship_max_hp = ShipUtil.CalcMaxHP(enemy.m_sv_ship_all_data);
				float ship_hp_rate = (float)ship_hp / (float)ship_max_hp;
				enemy.SetHP(ship_hp_rate);
			}
			if (!(enemy.m_hero_icon != null) || !GameWork.s_btl_start_data.save_enemy_hero.ContainsKey(enemy.m_hero_icon.UserData.user_hero_id))
			{
				continue;
			}
			SvSaveHero svSaveHero = GameWork.s_btl_start_data.save_enemy_hero[enemy.m_hero_icon.UserData.user_hero_id];
			if (svSaveHero.hp == 0)
			{
				enemy.m_hero_icon.SetDefeat();
				continue;
			}
			SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[enemy.m_hero_icon.SvData.skill_data[0].skill_id];
			float skill_rate = SetSkillRate(svHeroSkillData, svSaveHero.skill_wait, svSaveHero.skill);
			float hp = (float)svSaveHero.hp / 1000f;
			enemy.m_hero_icon.SetHPSkill(hp, skill_rate);
		}
	}

	private void SetGvGIcon()
	{
		foreach (ShipIcon icon in m_ship_pool_object_list)
		{
			SvShipAllData pool_ship = icon.m_sv_ship_all_data;
			SortieShip selected_ship = m_selected_object_list.Find((SortieShip a) => a.m_sv_ship_all_data.key == icon.m_sv_ship_all_data.key);
			// Only in attack mode: a selected ship already used in GvG is removed from the
			// selection unless it is a mother ship.
			if (!m_is_defence && GameWork.s_btl_start_data.gvg_used_ship.Contains(pool_ship.key) && selected_ship != null && (bool)selected_ship && !ShipUtil.IsMotherShip(pool_ship.ship_id))
			{
				int index = GetSelectedList(pool_ship).FindIndex((SvShipAllData o) => o == pool_ship);
				RemoveSelectedShip(index, icon);
			}
		}
		foreach (SvUserHeroData hero in m_hero_pool)
		{
			ReflectGvGHero(hero);
		}
		UpdatePoolHeroIcon();
		UpdatePoolShipIcon();
		UpdateRemainCount();
		UpdateSelectedIcon();
		foreach (SortieShip enemy in m_enemy_object_list)
		{
			if (!GameWork.s_btl_start_data.save_enemy_ship.ContainsKey(enemy.m_sv_ship_all_data.key))
			{
				continue;
			}
			SvSaveShip svSaveShip = GameWork.s_btl_start_data.save_enemy_ship[enemy.m_sv_ship_all_data.key];
			int ship_hp = ShipUtil.CalcHP(enemy.m_sv_ship_all_data, svSaveShip);
			if (ship_hp == 0)
			{
				enemy.SetDefeat();
			}
			else
			{
				int ship_max_hp = ShipUtil.CalcMaxHP(enemy.m_sv_ship_all_data);
				float ship_hp_rate = (float)ship_hp / (float)ship_max_hp;
				enemy.SetHP(ship_hp_rate);
			}
			if (!(enemy.m_hero_icon != null) || !GameWork.s_btl_start_data.save_enemy_hero.ContainsKey(enemy.m_hero_icon.UserData.user_hero_id))
			{
				continue;
			}
			SvSaveHero svSaveHero = GameWork.s_btl_start_data.save_enemy_hero[enemy.m_hero_icon.UserData.user_hero_id];
			if (svSaveHero.hp == 0)
			{
				enemy.m_hero_icon.SetDefeat();
				continue;
			}
			SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[enemy.m_hero_icon.SvData.skill_data[0].skill_id];
			float skill_rate = SetSkillRate(svHeroSkillData, svSaveHero.skill_wait, svSaveHero.skill);
			float hp = (float)svSaveHero.hp / 1000f;
			enemy.m_hero_icon.SetHPSkill(hp, skill_rate);
		}
	}

	/// <summary>
	/// Applies saved expedition health to one hero's icons. It returns early when there is no last
	/// quest, when that quest is not an expedition, or when hero is null.
	/// </summary>
	private void ReflectExpeditionHero(SvUserHeroData hero)
	{
		if (QuestUtil.GetLastBaseQuest() == null)
		{
			return;
		}
		// Carried-over health applies only to expedition quests; for other quests, icons stay as
		// they are.
		if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type != GameDef.QUEST_EXPEDITION)
		{
			return;
		}
		if (hero == null)
		{
			return;
		}
		// The hero may appear both in a selected slot and on a pool ship; either lookup may find
		// nothing.
		SortieShip selected_hero = m_selected_object_list.Find((SortieShip a) => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
		ShipIcon ship_hero = m_ship_pool_object_list.Find((ShipIcon a) => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
		if (GameWork.s_btl_start_data.save_my_hero.ContainsKey(hero.user_hero_id))
		{
			SvSaveHero svSaveHero = GameWork.s_btl_start_data.save_my_hero[hero.user_hero_id];
			// A hero with zero saved hp is taken off its ship and cleared from its selected slot
			// instead of getting a bar.
			if (svSaveHero.hp == 0)
			{
				if ((bool)ship_hero)
				{
					UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
					ship_hero.SetHeroIcon();
				}
				if ((bool)selected_hero)
				{
					selected_hero.SetHero(null, m_is_grandareana, m_is_conquest);
				}
				return;
			}
			SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero.hero_id];
			SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[svHeroData.skill_data[0].skill_id];
			float skill_rate = SetSkillRate(svHeroSkillData, svSaveHero);
			float hp = (float)svSaveHero.hp / 1000f;
			if ((bool)ship_hero)
			{
				ship_hero.m_hero_icon.SetHPSkill(hp, skill_rate);
			}
			if ((bool)selected_hero)
			{
				selected_hero.m_hero_icon.SetHPSkill(hp, skill_rate);
			}
		}
		else
		{
			// A hero with no save entry is shown at full hp with an empty skill gauge.
			if ((bool)ship_hero)
			{
				ship_hero.m_hero_icon.SetHPSkill(1f, 0f);
			}
			if ((bool)selected_hero)
			{
				selected_hero.m_hero_icon.SetHPSkill(1f, 0f);
			}
		}
	}

	private void ReflectGuildChainHero(SvUserHeroData hero)
	{
		if (QuestUtil.GetLastBaseQuest() == null)
		{
			return;
		}
		// Used-hero locks apply only to guild chain quests.
		if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type != GameDef.QUEST_GUILD_CHAIN)
		{
			return;
		}
		if (hero == null)
		{
			return;
		}
		if (GameWork.s_btl_start_data.guild_chain_used_hero.Contains(hero.user_hero_id))
		{
			DropHeroFromShipByUserHeroId(hero);
		}
	}

	/// <summary>
	/// In defence, heroes already placed in another deck at the same GvG location are dropped. In
	/// attack, heroes already used in GvG are dropped instead.
	/// </summary>
	private void ReflectGvGHero(SvUserHeroData hero)
	{
		if (!m_is_gvg || hero == null)
		{
			return;
		}
		System.Collections.Generic.HashSet<long> other_deck_hero_ids = new System.Collections.Generic.HashSet<long>();
		// other_deck_hero_ids stays an empty set in attack mode, so only the used-hero test can
		// match there.
		if (m_is_defence)
		{
			other_deck_hero_ids = GvGUtil.OtherGvgDeckHeroIdList(m_gvg_location, m_gvg_deck_index);
		}
		if ((other_deck_hero_ids != null && other_deck_hero_ids.Contains(hero.user_hero_id)) || (!m_is_defence && GameWork.s_btl_start_data.gvg_used_hero.Contains(hero.user_hero_id)))
		{
			DropHeroFromShipByUserHeroId(hero);
		}
	}

	/// <summary>
	/// In defence, any hero already set in a conquest deck is dropped. In attack, usage is counted
	/// per hero_id rather than per user hero: with a max of 3 and 3 uses the remainder is 0, so
	/// every copy matched by hero_id is dropped.
	/// </summary>
	private void ReflectConquestHero(SvUserHeroData hero)
	{
		if (!m_is_conquest || hero == null)
		{
			return;
		}
		if (m_is_defence)
		{
			if (HeroUtil.IsSetDeckForConquest(hero.user_hero_id))
			{
				DropHeroFromShipByUserHeroId(hero);
			}
		}
		else if (GameWork.s_btl_start_data.conquest_used_hero_info.ContainsKey(hero.hero_id))
		{
			if (GameWork.s_btl_start_data.conquest_usable_hero_max_num - GameWork.s_btl_start_data.conquest_used_hero_info[hero.hero_id].used_num <= 0)
			{
				DropHeroFromShipByHeroId(hero);
			}
		}
	}

	/// <summary>
	/// Find returns the first match only. User data is changed only when a pool icon holds the
	/// hero; a selected slot alone is just cleared on screen.
	/// </summary>
	private void DropHeroFromShipByUserHeroId(SvUserHeroData hero)
	{
		SortieShip sortieShip = m_selected_object_list.Find((SortieShip a) => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
		ShipIcon shipIcon = m_ship_pool_object_list.Find((ShipIcon a) => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
		if ((bool)shipIcon)
		{
			UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
			shipIcon.SetHeroIcon();
		}
		if ((bool)sortieShip)
		{
			sortieShip.SetHero(null, m_is_grandareana, m_is_conquest);
		}
	}

	/// <summary>
	/// Same as the user-hero variant, but matches icons by hero_id, so the first icon holding any
	/// copy of that hero counts.
	/// </summary>
	private void DropHeroFromShipByHeroId(SvUserHeroData hero)
	{
		SortieShip sortieShip = m_selected_object_list.Find((SortieShip a) => a.m_hero_icon != null && a.m_hero_icon.UserData.hero_id == hero.hero_id);
		ShipIcon shipIcon = m_ship_pool_object_list.Find((ShipIcon a) => a.m_hero_icon != null && a.m_hero_icon.UserData.hero_id == hero.hero_id);
		if ((bool)shipIcon)
		{
			UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
			shipIcon.SetHeroIcon();
		}
		if ((bool)sortieShip)
		{
			sortieShip.SetHero(null, m_is_grandareana, m_is_conquest);
		}
	}

	/// <summary>
	/// Returns the filled share of the skill gauge. While skill_wait is above 0 the first wait time
	/// is used; for example a first_wait_time of 10 and a skill_wait of 4000 give (10 - 4) / 10 =
	/// 0.6. Otherwise interval and skill are used the same way. A charge time of 0 yields NaN or
	/// infinity in float division rather than throwing.
	/// </summary>
	private float SetSkillRate(SvHeroSkillData skill_data, SvSaveHero save_hero)
	{
		float charge_time = 0f;
		if (save_hero.skill_wait > 0)
		{
			charge_time = skill_data.first_wait_time;
			return (charge_time - (float)save_hero.skill_wait / 1000f) / charge_time;
		}
		charge_time = skill_data.interval;
		return (charge_time - (float)save_hero.skill / 1000f) / charge_time;
	}

	/// <summary>
	/// Same formula with the wait and interval values passed in as floats; the guild chain and GvG
	/// views use this form.
	/// </summary>
	private float SetSkillRate(SvHeroSkillData skill_data, float wait_value, float interval_value)
	{
		float charge_time = 0f;
		if (wait_value > 0f)
		{
			charge_time = skill_data.first_wait_time;
			return (charge_time - wait_value / 1000f) / charge_time;
		}
		charge_time = skill_data.interval;
		return (charge_time - interval_value / 1000f) / charge_time;
	}
}
