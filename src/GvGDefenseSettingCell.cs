using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One defence deck slot of a base. m_deck_ships keys the ships by ship_id, and IsDeckSet depends
/// on it.
/// </summary>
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

	private Dictionary<long, SvSortieShipData> m_deck_ships = new Dictionary<long, SvSortieShipData>();

	public bool IsDeckSet
	{
		get
		{
			return 0 < this.m_deck_ships.Count;
		}
	}

	public void SetDefenseDeck(int location, int index, GvGDefenseSettingWindow defense_window)
	{
		SvSortieShipData[] array = null;
		this.m_location_id = location;
		this.m_index = index;
		this.m_edit_deck.onClick = new UIEventListener.VoidDelegate(this.OnClickEditButton);
		this.m_defense_window = defense_window;
		// The deck is looked up by location and then by slot index; a missing entry shows the
		// empty state.
		if (UserDataManager.GvGDeckList.Count > 0 && UserDataManager.GvGDeckList.ContainsKey(location) && UserDataManager.GvGDeckList[location].ContainsKey(index))
		{
			array = UserDataManager.GvGDeckList[location][index].deck;
		}
		if (array != null)
		{
			Transform transform = this.m_icon_grid.transform;
			SvSortieShipData[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				SvSortieShipData svSortieShipData = array2[i];
				if (svSortieShipData == null)
				{
					continue;
				}
				// Indexing by ship_id means a ship listed twice is stored once.
				this.m_deck_ships[svSortieShipData.ship_id] = svSortieShipData;
				ShipIcon shipIcon = ShipIcon.Create();
				shipIcon.SetSortieShip(svSortieShipData, false);
				Transform transform2 = shipIcon.transform;
				transform2.parent = transform;
				transform2.localPosition = Vector3.zero;
				transform2.localRotation = Quaternion.identity;
				transform2.localScale = Vector3.one;
			}
			this.m_deck_none.SetActive(false);
			this.m_icon_grid.repositionNow = true;
		}
		else
		{
			this.m_deck_none.SetActive(true);
			this.m_edit_comment.text = Localization.Get("GVG_DEFENSE_DECK_EDIT_TEXT");
		}
		// Editing is allowed only in phase 1; any other phase disables the button.
		if (GvGMain.GvgData.PhaseId != 1)
		{
			this.SetDeckEditable(false, string.Empty);
		}
		else
		{
			this.SetDeckEditable(true, string.Empty);
		}
	}

	public void RefreshDefenseDeck()
	{
		// Does nothing until SetDefenseDeck has set a location and slot.
		if (this.m_location_id == -1 || this.m_index == -1)
		{
			return;
		}
		// Old icons are removed from the grid before they are destroyed, so the grid does not lay
		// out dead children.
		foreach (Transform current in this.m_icon_grid.GetChildList())
		{
			this.m_icon_grid.RemoveChild(current);
			UnityEngine.Object.Destroy(current.gameObject);
		}
		this.m_deck_ships.Clear();
		this.SetDefenseDeck(this.m_location_id, this.m_index, this.m_defense_window);
	}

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
		// Outside phase 1 the phase message always replaces any msg passed in.
		if (GvGMain.GvgData.PhaseId != 1)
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
		List<SvShipAllData> list = new List<SvShipAllData>();
		List<SvShipAllData> list2 = new List<SvShipAllData>();
		// Defence deck size comes from define data; a value of zero or less falls back to 5.
		int num = (int)BaseDataManager.GetDefineData(DefineDataType.GUILD_GVG_DEFENSE_MAX);
		if (num <= 0)
		{
			num = 5;
		}
		list.Clear();
		list2.Clear();
		if (UserDataManager.GvGDeckList.ContainsKey(this.m_location_id) && UserDataManager.GvGDeckList[this.m_location_id].ContainsKey(this.m_index) && UserDataManager.GvGDeckList[this.m_location_id][this.m_index] != null)
		{
			// The stored deck is copied into the user ship data before the list is built, so the
			// sortie window starts from the saved state.
			UserDataManager.SetUserShipFromSortieShipData(UserDataManager.GvGDeckList[this.m_location_id][this.m_index].deck);
		}
		foreach (SvShipAllData current in UserDataManager.Ships.Values)
		{
			// Ships at level 0 and gold or food resource ships are left out. Ships in this slot's
			// deck are also added as preselected.
			if (current.level != 0)
			{
				ClShipData data = DataTableManager.GetData<ClShipData>(current.ship_id);
				if (data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
				{
					continue;
				}
				list.Add(current);
				if (this.m_deck_ships.ContainsKey(current.key) && this.m_deck_ships[current.key] != null)
				{
					list2.Add(current);
				}
			}
		}
		SortieSelect.m_window = SortieSelectWindow.Open(list, list2, num, new Action<WindowResponse.Reply>(this.OnCloseSortieWindow), true, false, 0, false, true, this.m_location_id, this.m_index, SortieSelectType.TYPE.LEGACY);
	}

	private void OnCloseSortieWindow(WindowResponse.Reply rep)
	{
		if (rep == WindowResponse.Reply.Ok)
		{
			this.RefreshDefenseDeck();
			this.m_defense_window.RefreshDeckCost();
		}
	}
}
