/*
 * Manages regulation-battle deck editing on top of UserDataManager.DeckList, keyed by the deck
 * type that each SortieSelectType maps to. Init sizes the per-deck ship caps and deep-copies the
 * current decks as a backup. OpenSortieSelectWindow then loads one deck into the user ship state,
 * builds the ship pool and opens SortieSelectWindow. On closing, defence edits are compared with
 * the backup and can be rolled back through a confirmation dialog. AutoSelect fills the decks
 * automatically, CanStartBattle validates them, and BattleStart hands deck 0 to SortieDeck before
 * starting a battle or running a callback; all of this state is static and shared.
 */
using System;
using System.Collections.Generic;

//  レギュレーションバトルのセレクト.
public class RegulationBattleSelect
{
	// 開いた時に一旦バックアップをとっておいて.
	// 操作の結果，決定ボタンを押さずに出た時に戻すためのしくみ
	static SvSortieShipData[][] m_backup_deck;
	/// <summary>
	/// Ship cap per deck index, filled by Init; OpenSortieSelectWindow and CanAddShip index it, so
	/// Init must have run for the same type first.
	/// </summary>
	static int[] m_deck_max;

	/// <summary>
	/// Ships whose sortie_index is not -1, a subset of m_ship_pool; CreateSortieList rebuilds both
	/// lists, and the same list objects are handed to SortieSelectWindow.Open.
	/// </summary>
	private static List<SvShipAllData> m_selected = new List<SvShipAllData>();
	private static List<SvShipAllData> m_ship_pool = new List<SvShipAllData>();

	public static List<SvShipAllData> Selected
	{
		get
		{
			return m_selected;
		}
	}

	public static int[] DeckMax
	{
		get
		{
			return m_deck_max;
		}

		set
		{
			m_deck_max = value;
		}
	}

	/// <summary>
	/// Compares the live decks with m_backup_deck position by position on hero_id, ship_id and
	/// sortie_index; both were sorted by sortie_index through GetDecks, so equal decks line up
	/// entry for entry.
	/// </summary>
	static bool IsDefenseChanged(SortieSelectType.TYPE type)
	{
		// 防衛隊に変化があったか

		var decks = GetDecks(type);

		for (int i = 0; i < decks.Count; i++)
		{
			bool current_null = decks[i].deck == null;
			bool old_null = m_backup_deck[i] == null;

			// nullがあったら絶対違う
			if (current_null != old_null)
			{
				return true;
			}

			// どっちもNullじゃなかったら
			if (!current_null && !old_null)
			{
				// 数が違ったら違う
				if (decks[i].deck.Length != m_backup_deck[i].Length)
				{
					return true;
				}

				// 1つずつ見て行く
				for (int j = 0; j < decks[i].deck.Length; j++)
				{
					if (decks[i].deck[j].hero_id != m_backup_deck[i][j].hero_id)
					{
						return true;
					}
					if (decks[i].deck[j].ship_id != m_backup_deck[i][j].ship_id)
					{
						return true;
					}
					if (decks[i].deck[j].sortie_index != m_backup_deck[i][j].sortie_index)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the stored list for the type's deck type, first creating max_round empty decks when
	/// none exists; for example, max_round 3 gives decks with index 1, 2 and 3 and null deck
	/// arrays.
	/// </summary>
	static List<SvDeckData> GetDecks(SortieSelectType.TYPE type)
	{
		// タイプによってデフェンスかどうか、デフェンス上限の分
		bool is_defence = SortieSelectType.isDefense(type);
		int deck_type = SortieSelectType.GetDeckType(type);
		int max_round = SortieSelectType.GetMaxRound(type);

		List<SvDeckData> ret = null;

		if (is_defence)
		{
			if (!UserDataManager.DeckList.ContainsKey(deck_type))
			{
				UserDataManager.DeckList[deck_type] = new List<SvDeckData>();
				for (int i = 0; i < max_round; i++)
				{
					SvDeckData data = new SvDeckData();
					data.type = deck_type;
					data.index = i + 1;
					UserDataManager.DeckList[deck_type].Add(data);
				}
			}
			ret = UserDataManager.DeckList[deck_type];
		}
		else
		{
			if (!UserDataManager.DeckList.ContainsKey(deck_type))
			{
				UserDataManager.DeckList[deck_type] = new List<SvDeckData>();
				for (int i = 0; i < max_round; i++)
				{
					SvDeckData data = new SvDeckData();
					data.type = deck_type;
					data.index = i + 1;
					UserDataManager.DeckList[deck_type].Add(data);
				}
			}
			ret = UserDataManager.DeckList[deck_type];
		}

		// Each deck array is sorted in place by sortie_index, so callers see and edit the same
		// ordered arrays that UserDataManager holds.
		foreach(var var in ret)
		{
			if(var.deck != null)
			{
				Array.Sort(var.deck, (SvSortieShipData a, SvSortieShipData b) => { return a.sortie_index - b.sortie_index; });
			}
		}

		return ret;
	}

	/// <summary>
	/// Puts the backup arrays back into the decks as they are, without copying; backup needs at
	/// least as many entries as there are decks.
	/// </summary>
	static void RestoreDecks(SvSortieShipData[][] backup, SortieSelectType.TYPE type)
	{
		var decks = GetDecks(type);
		for (int i = 0; i < decks.Count; i++)
		{
			decks[i].deck = backup[i];
		}
	}

	/// <summary>
	/// Rebuilds the pool from the user's ships, skipping level 0 ships and gold or food resource
	/// ships; it reads sortie_index from the current user ship state, which is why ChangeDeck loads
	/// the deck before calling it.
	/// </summary>
	static void CreateSortieList()
	{
		m_ship_pool.Clear();
		m_selected.Clear();
		foreach (SvShipAllData ship in UserDataManager.Ships.Values)
		{
			if (ship.level == 0)
			{
				continue;
			}
			
			ClShipData cl_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
			if(cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
			{
				continue;
			}

			m_ship_pool.Add(ship);
			if (ship.sortie_index != -1)
			{
				m_selected.Add(ship);
			}
		}
	}

	/// <summary>
	/// Deck情報を作成
	/// </summary>
	public static SvDeckData CreateDeck(int index, SortieSelectType.TYPE type)
	{
		// The deck at index is replaced by the ships from UserDataManager.CreateSortieShip, and
		// the stored deck object itself is returned.
		var ship_list = UserDataManager.CreateSortieShip();
		var decks = GetDecks(type);
		decks[index].deck = ship_list.ToArray();

		return decks[index];
	}

	public static void Init(SortieSelectType.TYPE type)
	{
		int max_round = SortieSelectType.GetMaxRound(type);

		// One cap per round. The GA types write three entries, so their max round must be at least
		// 3; the other types set only deck 0 to 7 and leave any later entries at 0.
		m_deck_max = new int[max_round];

		if (type.Equals(SortieSelectType.TYPE.REGULATION_GA_ATTACK) ||
			type.Equals(SortieSelectType.TYPE.REGULATION_GA_DEFENCE))
		{
			m_deck_max[0] = (int)BaseDataManager.GetDefineData(DefineDataType.GA_DECK1_MAX);
			m_deck_max[1] = (int)BaseDataManager.GetDefineData(DefineDataType.GA_DECK2_MAX);
			m_deck_max[2] = (int)BaseDataManager.GetDefineData(DefineDataType.GA_DECK3_MAX);
		}
		else
		{
			m_deck_max[0] = 7;
		}

		// バックアップ
		var decks = GetDecks(type);
		// Deep copy of hero_id, ship_id and sortie_index for each ship, so later edits to the live
		// arrays leave the backup untouched; null decks stay null, so IsDefenseChanged can tell an
		// unset deck from an empty one.
		m_backup_deck = new SvSortieShipData[decks.Count][];
		for (int i = 0; i < decks.Count; i++)
		{
			if (decks[i].deck == null)
			{
				m_backup_deck[i] = null;
			}
			else
			{
				m_backup_deck[i] = new SvSortieShipData[decks[i].deck.Length];
				for (int j = 0; j < m_backup_deck[i].Length; j++)
				{
					m_backup_deck[i][j] = new SvSortieShipData();
					m_backup_deck[i][j].hero_id = decks[i].deck[j].hero_id;
					m_backup_deck[i][j].ship_id = decks[i].deck[j].ship_id;
					m_backup_deck[i][j].sortie_index = decks[i].deck[j].sortie_index;
				}
			}
		}
	}

	// 出撃選択画面表示
	public static void OpenSortieSelectWindow(int index, SortieSelectType.TYPE type, bool is_init = true, System.Action close_all_dialog = null)
	{
		bool is_defence = SortieSelectType.isDefense(type);

		if (is_init)
		{
			Init(type);
		}

		// The user ship state is captured before ChangeDeck overwrites it with the deck, and it is
		// written back on every close path except the first-level No reply.
		SvSortieShipData[] backup_sortie = UserDataManager.BackupUserShip().ToArray();

		ChangeDeck(index, type);

		SortieSelectWindow.Open(m_ship_pool, m_selected, m_deck_max[index],
			(WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.No)
				{
					if (close_all_dialog != null)
					{
						close_all_dialog();
					}
				}
				else
				{
					if (is_defence)
					{
						// キャンセルダイアログを作る
						if (IsDefenseChanged(type))
						{
							UIDialogData data = new UIDialogData(
								Localization.Get("SORTIE_SELECT_CAPTION_SETTING_CANCEL"),
								Localization.Get("SORTIE_SELECT_CONFIRM_SETTING_CANCEL"),
								DialogBase.Type.NoYes,
								Localization.Get("DIALOG_BUTTON_YES"),
								Localization.Get("DIALOG_BUTTON_NO")
							);

							// Whichever reply is chosen, the user ship state is put back first; No
							// then also restores the decks from the backup and closes, while the
							// other reply returns to editing.
							DialogMessage.Open(data, null, (WindowResponse.Reply reprep) =>
							{
								UserDataManager.SetUserShipFromSortieShipData(backup_sortie);

								if (reprep == WindowResponse.Reply.No)
								{
									RestoreDecks(m_backup_deck, type);
									
									if (close_all_dialog != null)
									{
										close_all_dialog();
									}
								}
								else
								{
									if (type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
									{
										//　レギュレーションの終了判定	
										if (RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
										{
											// Reopens without Init, so m_backup_deck still holds
											// the state from the first opening and a later cancel
											// rolls back to that state.
											OpenSortieSelectWindow(index, type, false, close_all_dialog);
										}
										else　//イベントの終了、再DL
										{
											RegulationBattleUtil.OpenTimeOverWindow(
												(time_over_reprep) =>
												{
													SceneManager.ReDownload();
												});
										}
									}
								}
							});
						}
						else
						{
							UserDataManager.SetUserShipFromSortieShipData(backup_sortie);
							if (close_all_dialog != null)
							{
								close_all_dialog();
							}
						}
					}
					else
					{
						UserDataManager.SetUserShipFromSortieShipData(backup_sortie);
						if (close_all_dialog != null)
						{
							close_all_dialog();
						}
					}
				}
			}, is_defence, false, index, false, false, -1, -1, type);
	}

	/// <summary>
	/// Loads the chosen deck's ships into the user ship state, then rebuilds the pool and selection
	/// lists from that state.
	/// </summary>
	public static void ChangeDeck(int index, SortieSelectType.TYPE type)
	{
		var decks = GetDecks(type);
		UserDataManager.SetUserShipFromSortieShipData(decks == null ? null : decks[index].deck);
		CreateSortieList();
	}

	/// <summary>
	/// Only deck 0 is passed on. For attack, the four saved ship and hero dictionaries are reset,
	/// one PvPCost is consumed, and the battle starts only when that reports true, with callback
	/// handed to StartPvPBattle; for defence, callback runs as soon as the deck has been sent.
	/// </summary>
	public static void BattleStart(SortieSelectType.TYPE type, Action callback)
	{
		bool is_defence = SortieSelectType.isDefense(type);
		if (!is_defence)
		{
			if (GameWork.s_btl_start_data != null)
			{
				GameWork.s_btl_start_data.save_my_ship		= new Dictionary<long, SvSaveShip>();
				GameWork.s_btl_start_data.save_my_hero		= new Dictionary<long, SvSaveHero>();
				GameWork.s_btl_start_data.save_enemy_ship	= new Dictionary<long, SvSaveShip>();
				GameWork.s_btl_start_data.save_enemy_hero	= new Dictionary<long, SvSaveHero>();
			}

			// アタックの時は選択した艦隊を設定してから戦闘開始
			var decks = GetDecks(type);
			SortieDeck.SetUserDeckCommunication(decks[0],
			() =>
			{
				ResourceConsumeManager.PlayInstruction(ConsumeType.PvPCost, 1,
				(bool b) =>
				{
					if (b)
					{
						BtlStart.StartPvPBattle(
							GameWork.s_btl_start_data.pvp_oponent_param.user_id,
							callback);
					}
				});
			});
		}
		else
		{
			var decks = GetDecks(type);
			SortieDeck.SetUserDeckCommunication(decks[0],
			() =>
			{
				if (callback != null) callback();
			});
		}
	}

	// デッキが編成できているかどうか.
	public static bool CanStartBattle(SortieSelectType.TYPE type, out string reason)
	{
		// A deck fails if it is null or empty, has no mother ship, holds more than 7 ships, or has
		// a ship whose hero_id is not positive or is not among the user's heroes. reason lists the
		// failing decks counted from 1, so failures in decks 0 and 2 give "1,3" and a false
		// result.
		var decks = GetDecks(type);

		reason = string.Empty;

		bool ret = true;
		for (int i = 0; i < decks.Count; i++)
		{
			bool deck_is_ok = true;

			if (decks[i].deck == null)
			{
				deck_is_ok = false;
			}
			if (decks[i].deck != null && decks[i].deck.Length == 0)
			{
				deck_is_ok = false;
			}

			bool is_mother_ship = false;
			if (decks[i].deck != null)
			{
				foreach (SvSortieShipData sortie_ship in decks[i].deck)
				{
					// Each sortie ship_id must be a key of UserDataManager.Ships, because the
					// indexer is used directly.
					SvShipAllData user_ship = UserDataManager.Ships[sortie_ship.ship_id];
					ClShipData user_cl_data = DataTableManager.GetData<ClShipData>(user_ship.ship_id);
					if(user_cl_data.ship_type == BTL_SHIP_TYPE.MOTHER)
					{
						is_mother_ship = true;
					}

					// MEMO: 艦船が入っていなくても指揮官は入っていなければならない
					if(sortie_ship.hero_id <= 0)
					{
						deck_is_ok = false;
					}
					
					if(!UserDataManager.Heroes.ContainsKey(sortie_ship.hero_id)	)
					{
						deck_is_ok = false;
					}
				}

				if (!is_mother_ship)
				{
					deck_is_ok = false;
				}

				if (decks[i].deck.Length > 7)
				{
					deck_is_ok = false;
				}
			}

			if (!deck_is_ok)
			{
				if(!string.IsNullOrEmpty(reason))
				{
					reason += ",";
				}
				reason += "" + (i + 1);
				ret = false;
			}
		}

		return ret;
	}

	// もう乗せられるかどうか
	private static bool CanAddShip(List<SvSortieShipData> sortie_ships, SvShipAllData ship, int index)
	{
		// もう全て乗ってたら
		if (sortie_ships.Count >= m_deck_max[index])
		{
			return false;
		}

		// Besides the cap check above, the new ship is refused once the deck already holds six
		// ships of its sortie line type, so a line never gets a seventh ship.
		ClShipData cl_data = DataTableManager.GetData<ClShipData>(ship.ship_id);

		// 3列で、すでに6隻乗っていたら
		int counter = 0;
		foreach (SvSortieShipData sortie_ship in sortie_ships)
		{
			SvShipAllData user_ship = UserDataManager.Ships[sortie_ship.ship_id];
			ClShipData user_cl_data = DataTableManager.GetData<ClShipData>(user_ship.ship_id);
			if (user_cl_data.sortie_line_type == cl_data.sortie_line_type)
			{
				counter++;
				if (counter >= 6)
				{
					return false;
				}
			}
		}

		return true;
	}

	// hero を選択
	private static int SelectBestHero(List<SvSortieShipData> sortie_ships, List<SvUserHeroData> heroes, SvShipAllData ship)
	{
		// Returns an index into heroes, or -1 when the list is empty or every hero's personal_id
		// is already in the deck.
		if (heroes.Count <= 0)
		{
			return -1;
		}

		// ランダムだと，別の人との配備可能になっていないとだめなところを，いったん配備可能な人を選択.
		SvShipData sv_ship = BaseDataManager.GetSvShipData(ship.ship_id);
		// The first pass prefers a hero whose base-data color equals the ship's color and whose
		// personal_id is not yet in the deck. Otherwise the first hero without a duplicate is
		// taken, so the list order decides among the candidates.
		int ret = heroes.FindIndex((SvUserHeroData a) =>
		{
			// ちゃんと船の色と指揮官の色が違わないか
			if (BaseDataManager.GetBaseData().heroList[a.hero_id].color == sv_ship.color)
			{
				return HasntSameHero(sortie_ships, a);
			}
			return false;
		});

		// 同じ色の指揮官が見つかった
		if (ret >= 0)
		{
			return ret;
		}
		// 同じパーソナルＩＤがないヒーローを探す
		ret = heroes.FindIndex((SvUserHeroData a) =>
		{
			return HasntSameHero(sortie_ships, a);
		});

		return ret;
	}

	// sortie_ships に、 a と同じヒーローが乗ってないか
	static bool HasntSameHero(List<SvSortieShipData> sortie_ships, SvUserHeroData a)
	{
		// b.hero_id holds a user hero id, so it is resolved through UserDataManager.Heroes to the
		// base hero before the personal_id values are compared.
		int t = BaseDataManager.GetBaseData().heroList[a.hero_id].personal_id;
		foreach (SvSortieShipData b in sortie_ships)
		{
			if (BaseDataManager.GetBaseData().heroList[UserDataManager.Heroes[b.hero_id].hero_id].personal_id == t)
			{
				return false;
			}
		}
		return true;
	}

	// 自動配置
	static void AutoSelect(SortieSelectType.TYPE type)
	{
		bool is_defence = SortieSelectType.isDefense(type);

		SvSortieShipData[] backup_sortie = UserDataManager.BackupUserShip().ToArray();

		var decks = GetDecks(type);

		List<SvSortieShipData>[] sortie_ships = new List<SvSortieShipData>[decks.Count];
		for (int i = 0; i < decks.Count; i++)
		{
			sortie_ships[i] = new List<SvSortieShipData>();
		}

		// If several ships count as mother ships, the last one enumerated is kept, and that single
		// ship goes into every deck.
		SvShipAllData mother_ship = null;
		List<SvShipAllData> ships = new List<SvShipAllData>();

		// 出撃可能な艦を取り出す
		foreach (SvShipAllData user_ship in UserDataManager.Ships.Values)
		{
			ClShipData cl_data = DataTableManager.GetData<ClShipData>(user_ship.ship_id);

			// LV0の艦を除外
			if (user_ship.level == 0)
			{
				continue;
			}

			if( cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
			{
				continue;
			}

			// 母艦を取る
			if(ShipUtil.IsMotherShip(user_ship.ship_id))
			{
				mother_ship = user_ship;
				continue;
			}

			ships.Add(user_ship);
		}
		// 艦のLVの高い順に並び変え
		ships.Sort((SvShipAllData a, SvShipAllData b) => { return b.level - a.level; });

		// 選択できない指揮官を取り除く
		List<SvUserHeroData> heroes = new List<SvUserHeroData>();
		foreach (SvUserHeroData user_hero in UserDataManager.Heroes.Values)
		{
			if (SortieSelect.IsUnableSelectRentalHero(user_hero, is_defence, false, true, false, false))
			{
				continue;
			}
			heroes.Add(user_hero);
		}

		// 指揮官のLVの高い順に並び変え
		heroes.Sort((SvUserHeroData a, SvUserHeroData b) => { return b.level - a.level; });

		// 指揮官が足りない場合は終了
		if (heroes.Count < decks.Count || mother_ship == null)
		{
			return;
		}

		// 母艦をデッキに詰める
		for (int i = 0; i < decks.Count; i++)
		{
			SvSortieShipData sortie_ship = new SvSortieShipData();
			sortie_ship.ship_id = mother_ship.key;
			sortie_ship.hero_id = heroes[0].user_hero_id;
			// Sortie indexes are banded so that the final sort puts the mother ship first at 100,
			// then middle-line ships from 200, then front-line ships from 300.
			sortie_ship.sortie_index = 100;
			heroes.RemoveAt(0);
			sortie_ships[i].Add(sortie_ship);
		}

		// index walks the decks round-robin: with 3 decks, ships in level order are offered to
		// decks 0, 1, 2, 0 and so on. A ship that cannot be added or gets no hero is dropped, and
		// the next ship still moves on to the next deck.
		int index = 0;
		int back_front_index = 200;
		int index_front = 300;

		// 艦をデッキに詰めていく
		foreach (SvShipAllData ship in ships)
		{
			// 載せられるかどうか
			if (CanAddShip(sortie_ships[index], ship, index))
			{
				// ヒーローを選択する
				int hero_index = SelectBestHero(sortie_ships[index], heroes, ship);
				if (hero_index >= 0)
				{
					SvSortieShipData sortie_ship = new SvSortieShipData();

					sortie_ship.ship_id = ship.key;
					sortie_ship.hero_id = heroes[hero_index].user_hero_id;
					heroes.RemoveAt(hero_index);

					ClShipData cl_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
					switch (cl_data.sortie_line_type)
					{
						case BTL_SORTIE_LINE_TYPE.FRONT:
							sortie_ship.sortie_index = index_front;
							index_front++;
							break;
						case BTL_SORTIE_LINE_TYPE.MIDDLE:
							sortie_ship.sortie_index = back_front_index;
							back_front_index++;
							break;
					}

					sortie_ships[index].Add(sortie_ship);
				}
			}

			index++;
			index %= decks.Count;
		}

		// Each finished deck is written into the user ship state in turn, and the state from
		// before AutoSelect is put back at the end.
		for (int i = 0; i < decks.Count; i++)
		{
			sortie_ships[i].Sort((SvSortieShipData a, SvSortieShipData b) => { return a.sortie_index - b.sortie_index; });
			decks[i].deck = sortie_ships[i].ToArray();
			UserDataManager.SetUserShipFromSortieShipData(decks[i].deck);
		}
		UserDataManager.SetUserShipFromSortieShipData(backup_sortie);
	}
	public static void DumpDeck(List<SvDeckData> decks)
	{
		for (int j = 0; j < decks.Count; j++)
		{
			if (decks[j].deck == null)
			{
				return;
			}
			if (decks[j].deck != null && decks[j].deck.Length == 0)
			{
			}

			foreach (SvSortieShipData set in decks[j].deck)
			{
			}
		}
	}
}
