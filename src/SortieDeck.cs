/*
 * Lets the player store and recall sortie formations. Activate builds one cell per saved slot plus
 * slot 0, which holds the formation captured at Activate or UpdateOrgDeck. Clicking a cell
 * previews its deck through SetDeck, which rewrites the shared UserDataManager ship and hero
 * assignments and passes the result to m_sortie_select. The first preview snapshots the earlier
 * formation in m_deck_backup. Load and the save handlers commit the choice, while Close restores
 * the snapshot if it is still set. Saves capture the current formation, recompute the cell's power
 * and send the deck to the server through SetUserDeckCommunication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SortieDeck : SortieSelectAddOnBase
{
	public Transform m_deck_root;
	public GameObject m_deck_cell_one;
	public UIEventListener m_save_button;
	public UILabel m_deck_name;
	public UIButton m_sort_button;
	public UIEventListener m_close_button;
	public UIEventListener m_wall;

	/// <summary>
	/// Enabled for every situation except the four GA ones, which SortieDeckGA handles instead; the
	/// base result is not used.
	/// </summary>
	public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
	{
		base.Init(sortie_select, situation);

		if (situation == SITUATION.GA
			|| situation == SITUATION.GA_SIMULATION
			|| situation == SITUATION.GA_DEFENCE
			|| situation == SITUATION.GA_REVENGE)
		{
			return false;
		}

		return true;
	}

	public override void Activate(SortieSelectWindow sortie_select)
	{
		base.Activate(sortie_select);

		// Slot list 0 is created on first use, so the lookups and Add calls below always find the
		// key.
		if (!UserDataManager.DeckList.ContainsKey(0))
		{
			UserDataManager.DeckList[0] = new List<SvDeckData>();
		}

		List<SvDeckData> decks = UserDataManager.DeckList[0];

		// There is one cell per slot plus one for slot 0. A deck_max of 10, or of 0, which falls
		// back to 10, gives 11 cells with indices 0 to 10.
		int num	= UserDataManager.Param.deck_max;
		if (num <= 0)
		{
			num = 10;
		}
		
		num++;

		// Slot 0 is a local snapshot of the formation currently chosen and is never added to
		// DeckList.
		m_deck_org = new SvDeckData();
		m_deck_org.index	= 0;
		m_deck_org.type		= 0;
		m_deck_org.deck		= UserDataManager.CreateSortieShip().ToArray();
		m_selected			= 0;
		m_deck_name.text	= Localization.Get("SORTIE_SELECT_DECK_NOT_SELECT");

		m_close_button.onClick = (go) =>
		{
			Close(go);
		};
		m_wall.onClick = (go) =>
		{
			Close(go);
		};

		for (int i = 0; i < num; i++)
		{
			GameObject one;
			// Cell 0 reuses the template itself and later cells clone it, so cell i is also
			// m_cells[i]. Close, UpdateOrgDeck and the save handlers rely on this when they index
			// by slot number.
			if (i > 0)
			{
				one = GameObject.Instantiate(m_deck_cell_one);
			}
			else
			{
				one = m_deck_cell_one;
			}

			Transform tran			= one.transform;
			tran.parent				= m_deck_root;
			tran.localPosition		= Vector3.zero;
			tran.localScale			= Vector3.one;

			UIToggle toggle			= one.GetComponent<UIToggle>();
			bool select				= (m_selected == i) ? true : false;
			toggle.value			= select;
			// Every cell shares the same toggle group, so turning one on turns the others off.
			toggle.group			= 1374;
			toggle.optionCanBeNone	= true;
			
			// Copied on each iteration so each click handler keeps its own slot number instead of
			// the loop's final value.
			int index				= i;
			UIEventListener.Get(one).onClick = (toggle_go) =>
			{
				// Only the first preview since the last commit or close records the earlier
				// formation. Browsing through several cells therefore still reverts to the
				// original one.
				if (m_deck_backup == null)
				{
					m_deck_backup				= new SvDeckData();
					m_deck_backup.index			= m_selected;
					m_deck_backup.name			= m_deck_name.text;

					// Ships are sorted before the snapshot, the same way the save handlers sort
					// before capturing.
					m_sortie_select.SortSelectedShips();
					m_deck_backup.deck			= UserDataManager.CreateSortieShip().ToArray();
				}

				toggle_go.GetComponent<UIToggle>().value = true;
				this.OnClickDeckToggle(index);
			};

			SortieDeckCell cell		= one.GetComponent<SortieDeckCell>();

			SvDeckData one_deck;
			if (i == 0)
			{
				one_deck = m_deck_org;
			}
			else
			{
				// Saved slots are matched by their index field, not by list position. A slot with
				// no saved deck gets an empty record added to the list, so later Find calls for
				// indices 1 to num-1 succeed.
				one_deck = decks.Find((a) => a.index == i);
				if (one_deck == null)
				{
					one_deck		= new SvDeckData();
					one_deck.index	= i;
					one_deck.type	= 0;
					one_deck.deck	= new SvSortieShipData[0];
					decks.Add(one_deck);
				}
			}

			// Slot 0 cannot be renamed or saved over; it only offers Load.
			if (i == 0)
			{
				cell.m_deck_name.text						= Localization.Get("SORTIE_SELECT_DECK_NOT_SELECT");
				cell.m_name_change_listener.gameObject.SetActive(false);
				cell.m_load_button_listener.gameObject.SetActive(true);
				cell.m_save_button_listener.gameObject.SetActive(false);
				cell.m_load_button_listener.onClick			= Load;
			}
			else
			{
				cell.m_deck_name.text						= string.IsNullOrEmpty(one_deck.name) ? string.Format(Localization.Get("SORTIE_SELECT_DECK_NAME"), one_deck.index ) : one_deck.name;
				cell.m_name_change_listener.gameObject.SetActive(true);
				cell.m_load_button_listener.gameObject.SetActive(true);
				cell.m_save_button_listener.gameObject.SetActive(true);

				cell.m_index								= i;
				// The cell is found from the button's parent. The new name is stored, sent to the
				// server, shown on the cell and also shown in the header if that slot is selected.
				cell.m_name_change_listener.onClick			= (name_change_go) =>
				{
					SortieDeckCell name_change_cell = name_change_go.transform.parent.GetComponent<SortieDeckCell>();

					UserNameInputWindow.CreateAndOpen( "Assets/Resources/Prefabs/Interfaces/Common/deck_name_input_window.prefab",Localization.Get("SORTIE_SELECT_DECK_NAME_CHANGE_TITLE"), name_change_cell.m_deck_name.text, 
						(string changed_name) =>
						{
							List<SvDeckData> changed_decks = UserDataManager.DeckList[0];
							SvDeckData change_v = changed_decks.Find((a) => (a.index == name_change_cell.m_index));
							if (change_v != null)
							{
								change_v.name = changed_name;
								SetUserDeckCommunication(change_v);
							}
							
							name_change_cell.m_deck_name.text = changed_name;
							if (m_selected == name_change_cell.m_index)
							{
								m_deck_name.text				= changed_name;
							}
						});
				};
				cell.m_load_button_listener.onClick			= Load;
				cell.m_save_button_listener.onClick			= OnClickSaveButton;
			}

			// Each cell shows its deck's power, which GetSortieDeckPower computes by applying that
			// deck for a moment.
			cell.m_power.text								= string.Format(Localization.Get("SORTIE_SELECT_DECK_POWER"), GetSortieDeckPower(one_deck));
			

			m_cells.Add(cell);
		}

		m_save_button.onClick					= OnClickOutSideSaveButton;

		// Starts disabled because slot 0 is selected.
		EnableSaveButton(false);
	}

	/// <summary>
	/// Commits the clicked cell. Clearing the backup first means Close keeps this deck instead of
	/// reverting it.
	/// </summary>
	private void Load(GameObject load_go)
	{
		m_deck_backup = null;

		SortieDeckCell cell			= load_go.transform.parent.GetComponent<SortieDeckCell>();
		load_go.transform.parent.GetComponent<UIToggle>().value		= true;

		m_selected					= cell.m_index;
		this.OnClickDeckToggle(cell.m_index);
		Close(load_go);
	}

	protected SvDeckData m_deck_org;
	protected SvDeckData m_deck_backup;
	private int m_selected;
	protected List<SortieDeckCell> m_cells = new List<SortieDeckCell>();
	/// <summary>
	/// If a backup is still pending, meaning the preview was not committed by Load or a save, Close
	/// reapplies the snapshot through SetDeck(-1). It also restores the snapshot's selection,
	/// header name and save button state.
	/// </summary>
	private void Close(GameObject go)
	{
		if (m_deck_backup != null)
		{
			m_selected						= m_deck_backup.index;
			UIToggle toggle					= m_cells[m_deck_backup.index].gameObject.GetComponent<UIToggle>();
			toggle.value					= true;
			m_deck_name.text				= string.IsNullOrEmpty(m_deck_backup.name) ?  string.Format(Localization.Get("SORTIE_SELECT_DECK_NAME"), m_deck_backup.index ) : m_deck_backup.name;
			SetDeck(-1);
			EnableSaveButton(m_deck_backup.index == 0 ? false : true);

			m_deck_backup					= null;
		}

		// Sent in both cases; it calls the OnClick handlers on the sort button's object.
		m_sort_button.gameObject.SendMessage("OnClick");
	}

	/// <summary>
	/// Re-snapshots the current formation into slot 0, refreshes that cell's power, and resets the
	/// selection and every toggle to slot 0.
	/// </summary>
	protected void UpdateOrgDeck()
	{
		m_deck_org.deck						= UserDataManager.CreateSortieShip().ToArray();
		m_cells[0].m_power.text				= string.Format(Localization.Get("SORTIE_SELECT_DECK_POWER"), GetSortieDeckPower(m_deck_org));
		m_deck_name.text					= Localization.Get("SORTIE_SELECT_DECK_NOT_SELECT");

		m_selected							= 0;
		for (int i = 0; i < m_cells.Count; i++)
		{
			UIToggle toggle					= m_cells[i].gameObject.GetComponent<UIToggle>();
			toggle.value					= (i == 0) ? true: false;
		}

		EnableSaveButton(false);
	}

	/// <summary>
	/// Applies the deck, records the selection and enables saving for every slot but 0. The header
	/// shows the custom name; an unnamed slot 3, for example, gets the SORTIE_SELECT_DECK_NAME
	/// format filled with 3.
	/// </summary>
	private void OnClickDeckToggle(int index)
	{
		SetDeck(index);
		m_selected							= index;
		EnableSaveButton(index == 0 ? false : true);

		if (index == 0)
		{
			m_deck_name.text				= Localization.Get("SORTIE_SELECT_DECK_NOT_SELECT");
		}
		else
		{
			SvDeckData change_v;
			if (index == 0)
			{
				change_v					= m_deck_org;
			}
			else
			{
				change_v					= UserDataManager.DeckList[0].Find((a) => (index == a.index));
			}
			m_deck_name.text				= string.IsNullOrEmpty(change_v.name) ?  string.Format(Localization.Get("SORTIE_SELECT_DECK_NAME"), change_v.index ) : change_v.name;
		}
	}

	/// <summary>
	/// Sets every UIButton component on the outer save button object.
	/// </summary>
	private void EnableSaveButton(bool b)
	{
		foreach(UIButton button in m_save_button.GetComponents<UIButton>())
		{
			button.isEnabled = b;
		}
	}

	/// <summary>
	/// Power is computed by FightingPower from the deck's ships, in deck order, after this deck's
	/// assignment has been applied. The call leaves the assignments as they were before it.
	/// </summary>
	private int GetSortieDeckPower(SvDeckData deck)
	{
		//戻す用
		SvSortieShipData[] backup			= UserDataManager.BackupUserShip().ToArray();

		//計算用にデータ上書き
		UserDataManager.SetUserShipFromSortieShipData(deck.deck);
		List<SvShipAllData> list			= new List<SvShipAllData>();
		foreach(SvSortieShipData one_deck in deck.deck)
		{
			list.Add(UserDataManager.Ships[one_deck.ship_id]);
		}

		int power							= FightingPower.CalcFightingPowerShipAll(list.ToArray());

		//リストア
		UserDataManager.SetUserShipFromSortieShipData(backup);

		return power;
	}

	/// <summary>
	/// Index 0 picks slot 0, -1 picks the preview backup and any other value picks a saved slot.
	/// Assignments are cleared and rebuilt, skipping any ship the situation forbids. A ship whose
	/// hero is forbidden or not in Heroes is still placed, just without that hero.
	/// </summary>
	private void SetDeck(int index)
	{
		SvDeckData select_deck				= null;
		if (index == 0)
		{
			select_deck						= m_deck_org;
		}
		else if (index == -1)
		{
			select_deck						= m_deck_backup;
		}
		else
		{
			select_deck						= UserDataManager.DeckList[0].Find((a) => (index == a.index));
		}

		UserDataManager.ClearUserShip();
		foreach(SvSortieShipData one in select_deck.deck)
		{
			if (IsUnableSelectShip(UserDataManager.Ships[one.ship_id]))
			{
				continue;
			}

			UserDataManager.Ships[one.ship_id].sortie_index	= one.sortie_index;
			if (UserDataManager.Heroes.ContainsKey(one.hero_id)
				&& !IsUnableSelectHero(UserDataManager.Heroes[one.hero_id]) )
			{
				UserDataManager.InsertHeroToShip(one.ship_id, UserDataManager.Heroes[one.hero_id]);
			}
		}

		// The new selection is every ship with a nonzero level and a sortie_index other than -1.
		List<SvShipAllData> list		= new List<SvShipAllData>();
		list.Clear();
		foreach(SvShipAllData one in UserDataManager.Ships.Values)
		{
			if (one.level != 0
				&& one.sortie_index != -1)
			{
				list.Add(one);
			}
		}
		m_sortie_select.UpdateAllSelected( list );
	}

	/// <summary>
	/// In GVG_DEFENCE and GVG, mother ships are always allowed. Other ships are refused when
	/// another GVG deck holds them (GVG_DEFENCE) or when they appear in gvg_used_ship (GVG). In
	/// EXPEDITION, a ship whose saved state gives 0 HP is refused.
	/// </summary>
	protected virtual bool IsUnableSelectShip(SvShipAllData ship)
	{
		if (m_situation == SITUATION.GVG_DEFENCE)
		{
			SvShipAllData target_ship = UserDataManager.Ships[ship.key];
			if (ShipUtil.IsMotherShip(target_ship.ship_id))
			{
				//マザーシップで、別のデッキにあったら問題なし
				return false;
			}
			if (m_sortie_select.GetOtherGvgDeckShipIdList().Contains(ship.key))
			{
				return true;
			}
		}
		if (m_situation == SITUATION.GVG)
		{
			SvShipAllData target_ship = UserDataManager.Ships[ship.key];
			if (ShipUtil.IsMotherShip(target_ship.ship_id))
			{
				//マザーシップで、別のデッキにあったら問題なし
				return false;
			}
			if (GameWork.s_btl_start_data.gvg_used_ship.Contains(ship.key))
			{
				return true;
			}
		}
		if (m_situation == SITUATION.EXPEDITION)
		{
			if (GameWork.s_btl_start_data.save_my_ship.ContainsKey(ship.key))
			{
				var one = GameWork.s_btl_start_data.save_my_ship[ship.key];
				int hp = ShipUtil.CalcHP(ship,one);
				if (hp == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Applies the per-situation checks for chain-used, other-GVG-deck and GVG-used heroes, then
	/// the rental check, which runs in every situation.
	/// </summary>
	protected virtual bool IsUnableSelectHero(SvUserHeroData hero)
	{
		
		if (m_situation == SITUATION.GUILD_CHAIN)
		{
			if (GameWork.s_btl_start_data.guild_chain_used_hero != null && GameWork.s_btl_start_data.guild_chain_used_hero.Contains(hero.user_hero_id))
			{
				return true;
			}
		}
		if (m_situation == SITUATION.GVG_DEFENCE)
		{
			if (m_sortie_select.GetOtherGvgDeckHeroIdList().Contains(hero.user_hero_id))
			{
				return true;
			}
		}
		if (m_situation == SITUATION.GVG)
		{
			if (GameWork.s_btl_start_data.gvg_used_hero.Contains(hero.user_hero_id))
			{
				return true;
			}
		}

		if (m_sortie_select.IsUnableSelectRentalHero(hero))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Saves from a cell. A pending preview is reverted first, so the slot receives the formation
	/// that was active before browsing, not the previewed deck.
	/// </summary>
	private void OnClickSaveButton(GameObject go)
	{
		if (m_deck_backup != null)
		{
			SetDeck(-1);
		}

		SortieDeckCell cell							= go.transform.parent.GetComponent<SortieDeckCell>();
		go.transform.parent.GetComponent<UIToggle>().value		= true;

		m_selected									= cell.m_index;
		// A slot without a record gets a fresh one with that index and type 0.
		SvDeckData change_v							= UserDataManager.DeckList[0].Find((a) => (a.index == m_selected));
		if (change_v == null)
		{
			change_v								= new SvDeckData();
			change_v.index							= m_selected;
			change_v.type							= 0;
		}

		m_sortie_select.SortSelectedShips();
		change_v.deck								= UserDataManager.CreateSortieShip().ToArray();
		if (change_v.deck.Length < 0)
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("SORTIE_SELECT_DECK_ERROR_NO_DECK") );
			return;
		}

		m_cells[m_selected].m_power.text			= string.Format(Localization.Get("SORTIE_SELECT_DECK_POWER"), GetSortieDeckPower(change_v));

		SetUserDeckCommunication(change_v);

		SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("SORTIE_SELECT_DECK_SAVED"), string.IsNullOrEmpty(change_v.name) ? string.Format(Localization.Get("SORTIE_SELECT_DECK_NAME"), change_v.index ) : change_v.name), ColorType.InstMessage_Accept);

		// The selection is refreshed and the backup cleared, so Close does not revert the save,
		// and then the list closes.
		OnClickDeckToggle(m_selected);
		m_deck_backup	= null;
		Close(go);
	}

	/// <summary>
	/// Saves the current formation into the selected slot without closing the list; the button is
	/// disabled while slot 0 is selected.
	/// </summary>
	private void OnClickOutSideSaveButton(GameObject go)
	{
		SvDeckData change_v					= UserDataManager.DeckList[0].Find((a) => (a.index == m_selected));
		if (change_v == null)
		{
			change_v						= new SvDeckData();
			change_v.index					= m_selected;
			change_v.type					= 0;
		}

		m_sortie_select.SortSelectedShips();
		change_v.deck						= UserDataManager.CreateSortieShip().ToArray();
		if (change_v.deck.Length < 0)
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("SORTIE_SELECT_DECK_ERROR_NO_DECK") );
			return;
		}

		m_cells[m_selected].m_power.text	= string.Format(Localization.Get("SORTIE_SELECT_DECK_POWER"), GetSortieDeckPower(change_v));

		SetUserDeckCommunication(change_v);

		SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("SORTIE_SELECT_DECK_SAVED"), string.IsNullOrEmpty(change_v.name) ? string.Format(Localization.Get("SORTIE_SELECT_DECK_NAME"), change_v.index ) : change_v.name), ColorType.InstMessage_Accept);
	}

	/// <summary>
	/// Ship, hero and sortie index values are joined with underscores in deck order. For example,
	/// ships 12 and 34 with heroes 5 and 0 at sortie indexes 0 and 1 give "12_34", "5_0" and "0_1";
	/// an empty deck sends empty strings.
	/// </summary>
	public static void SetUserDeckCommunication(SvDeckData deck, System.Action callback = null)
	{
		string deck_id = string.Empty;
		string hero_id = string.Empty;
		string sortie_index = string.Empty;
		foreach (SvSortieShipData s in deck.deck)
		{
			deck_id += s.ship_id.ToString() + "_";
			hero_id += s.hero_id.ToString() + "_";
			sortie_index += s.sortie_index.ToString() + "_";
		}

		deck_id = deck_id.TrimEnd('_');
		hero_id = hero_id.TrimEnd('_');
		sortie_index = sortie_index.TrimEnd('_');

		// A null name is sent as an empty string, and the callback runs whether or not the request
		// succeeded.
		ConnectBase connectBase = new ConnectBase();
		connectBase.Request(
			GameSetDeckRequest.Create(deck.index, deck.type, deck.name == null ? string.Empty : deck.name, deck_id, hero_id, sortie_index, 0),
			( bool success, ServerWebResponse response) =>
			{
				if (callback != null)
				{
					callback();
				}
			},
			false,
			true
		);
	}
}
