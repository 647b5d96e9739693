/*
 * Shows one of the user's defense decks at a location. SetDefenseDeck reads
 * UserDataManager.GvGDeckList[location][index], builds an icon for each ship, records the ships by
 * id, and enables the edit button only in the PROVISION phase. The edit button opens a
 * SortieSelectWindow preselected with those ships. On Ok, the cell rebuilds from the stored list
 * and asks GvGDefenseSettingWindow to recount limits, which may disable the cell again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GvGDefenseSettingCell : MonoBehaviour
{
	[SerializeField]
	protected UIEventListener m_edit_deck;

	[SerializeField]
	protected UIButton m_edit_deck_button;

	[SerializeField]
	protected UILabel m_edit_button_txt;

	[SerializeField]
	protected UILabel m_edit_comment;

	[SerializeField]
	protected UIGrid m_icon_grid;

	[SerializeField]
	protected GameObject m_deck_none;

	private GvGDefenseSettingWindow m_defense_window;

	private int m_location_id = -1;

	private int m_index = -1;

	/// <summary>
	/// Ships currently in this deck, keyed by ship id; a duplicate id keeps the last entry.
	/// IsDeckSet and the edit preselection both read this map.
	/// </summary>
	private Dictionary<long, SvSortieShipData> m_deck_ships = new Dictionary<long, SvSortieShipData>();

	public bool IsDeckSet
	{
		get
		{
			return 0 < this.m_deck_ships.Count;
		}
	}

	/// <summary>
	/// Appends icons without removing old ones, so any later call must go through
	/// RefreshDefenseDeck, which first clears the grid and this map.
	/// </summary>
	public void SetDefenseDeck(int location, int index, GvGDefenseSettingWindow defense_window)
	{
		SvSortieShipData[] deck = null;
		this.m_location_id = location;
		this.m_index = index;
		this.m_edit_deck.onClick = new UIEventListener.VoidDelegate(this.OnClickEditButton);
		this.m_defense_window = defense_window;
		if (UserDataManager.GvGDeckList.Count > 0 && UserDataManager.GvGDeckList.ContainsKey(location) && UserDataManager.GvGDeckList[location].ContainsKey(index))
		{
			deck = UserDataManager.GvGDeckList[location][index].deck;
		}
		// A missing location, index or deck shows the empty placeholder and its edit prompt.
		if (deck != null)
		{
			Transform grid_transform = this.m_icon_grid.transform;
			for (int i = 0; i < deck.Length; i++)
			{
				SvSortieShipData sortie_ship = deck[i];
				if (sortie_ship == null)
				{
					continue;
				}
				this.m_deck_ships[sortie_ship.ship_id] = sortie_ship;
				ShipIcon ship_icon = ShipIcon.Create();
				ship_icon.SetSortieShip(sortie_ship, false);
				Transform icon_transform = ship_icon.transform;
				icon_transform.parent = grid_transform;
				icon_transform.localPosition = Vector3.zero;
				icon_transform.localRotation = Quaternion.identity;
				icon_transform.localScale = Vector3.one;
			}
			this.m_deck_none.SetActive(false);
			this.m_icon_grid.repositionNow = true;
		}
		else
		{
			this.m_deck_none.SetActive(true);
			this.m_edit_comment.text = Localization.Get("GVG_DEFENSE_DECK_EDIT_TEXT");
		}
		if (GvGMain.GvgData.PhaseId != GvGDataWork.PROVISION)
		{
			this.SetDeckEditable(false, string.Empty);
		}
		else
		{
			this.SetDeckEditable(true, string.Empty);
		}
	}

	/// <summary>
	/// Does nothing until SetDefenseDeck has stored a location and index.
	/// </summary>
	public void RefreshDefenseDeck()
	{
		if (this.m_location_id == -1 || this.m_index == -1)
		{
			return;
		}
		foreach (Transform icon in this.m_icon_grid.GetChildList())
		{
			this.m_icon_grid.RemoveChild(icon);
			UnityEngine.Object.Destroy(icon.gameObject);
		}
		this.m_deck_ships.Clear();
		this.SetDefenseDeck(this.m_location_id, this.m_index, this.m_defense_window);
	}

	/// <summary>
	/// Outside PROVISION, the comment always shows the invalid-phase text, overriding msg. Inside
	/// PROVISION, a non-empty msg replaces the comment and an empty msg leaves it unchanged.
	/// </summary>
	public void SetDeckEditable(bool is_enabled, string msg = "")
	{
		this.m_edit_deck_button.isEnabled = is_enabled;
		if (is_enabled)
		{
			this.m_edit_button_txt.text = Localization.Get("GVG_DEFENSE_DECK_EDIT_BUTTON");
		}
		else
		{
			this.m_edit_button_txt.text = Localization.Get("GVG_DEFENSE_DECK_EDIT_DISABLE");
		}
		if (GvGMain.GvgData.PhaseId != GvGDataWork.PROVISION)
		{
			this.m_edit_comment.text = Localization.Get("GVG_DEFENSE_INVALID_PHASE");
		}
		else if (msg != string.Empty)
		{
			this.m_edit_comment.text = msg;
		}
	}

	private void OnClickEditButton(GameObject go)
	{
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		List<SvShipAllData> ship_list = new List<SvShipAllData>();
		List<SvShipAllData> selected_list = new List<SvShipAllData>();
		// The deck size comes from define data and falls back to 5 when that value is zero or
		// negative.
		int deck_max = (int)BaseDataManager.GetDefineData(DefineDataType.GUILD_GVG_DEFENSE_MAX);
		if (deck_max <= 0)
		{
			deck_max = 5;
		}
		ship_list.Clear();
		selected_list.Clear();
		if (UserDataManager.GvGDeckList.ContainsKey(this.m_location_id) && UserDataManager.GvGDeckList[this.m_location_id].ContainsKey(this.m_index) && UserDataManager.GvGDeckList[this.m_location_id][this.m_index] != null)
		{
			// This runs before UserDataManager.Ships is read below.
			UserDataManager.SetUserShipFromSortieShipData(UserDataManager.GvGDeckList[this.m_location_id][this.m_index].deck);
		}
		foreach (SvShipAllData ship in UserDataManager.Ships.Values)
		{
			// Level-0 ships and gold or food resource ships are not offered for selection.
			if (ship.level != 0)
			{
				ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if (data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
				{
					continue;
				}
				ship_list.Add(ship);
				// A ship starts selected when its key matches a ship id recorded for this deck.
				if (this.m_deck_ships.ContainsKey(ship.key) && this.m_deck_ships[ship.key] != null)
				{
					selected_list.Add(ship);
				}
			}
		}
		SortieSelect.m_window = SortieSelectWindow.Open(ship_list, selected_list, deck_max, new Action<WindowResponse.Reply>(this.OnCloseSortieWindow), true, false, 0, false, true, this.m_location_id, this.m_index, SortieSelectType.TYPE.LEGACY);
	}

	private void OnCloseSortieWindow(WindowResponse.Reply rep)
	{
		// The cell rebuilds before the window recounts, because SetDefenseDeck resets editability
		// and RefreshDeckCost must have the last word.
		if (rep == WindowResponse.Reply.Ok)
		{
			this.RefreshDefenseDeck();
			this.m_defense_window.RefreshDeckCost();
		}
	}
}
