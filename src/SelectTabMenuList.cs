/*
 * Builds the rows of the tab menu and feeds them to a dynamic scroll view. Each list method
 * rebuilds m_items from UserDataManager heroes or ships, or from given ship ids, turning each
 * record into a TabItemData through the Get...Data helpers. ListItems then initializes
 * UIDynamicContent with only the row count. ScrollInEvent and ScrollOutEvent bind and unbind
 * SelectTabItemPart views to rows by index as they scroll in and out. The two hero lists also
 * create a SortListHero and call OnSortChange(0) to order m_items. OnDragItem reports an icon
 * dragged upward out of the UI through DragOutItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a row's data with the icon currently showing it; icon is null while the row is scrolled
/// out.
/// </summary>
public class SelectTabMenuListItem
{
	public TabItemData ItemData;

	public SelectTabItemPart icon;
}

/// <summary>
/// The constructor's -1 and empty-string values mean "not set". Rows built for missing heroes or
/// ships keep these defaults.
/// </summary>
public class TabItemData
{
	public int id;

	public long personal_id;

	public string texture_path;

	public string name;

	public int unit_type;

	public int job_level;

	public int level;

	public int crew_num;

	public int crew_capacity;

	public int rarity;

	public bool is_info_button;

	public bool is_leader;

	public bool is_awoken;

	public string none_text;

	public string text_02;

	public bool non_building_frame;

	public bool is_travel_point;

	public string rental_text;

	public TabItemData()
	{
		this.personal_id = -1L;
		this.texture_path = string.Empty;
		this.name = string.Empty;
		this.unit_type = -1;
		this.job_level = -1;
		this.level = -1;
		this.crew_num = -1;
		this.crew_capacity = -1;
		this.rarity = -1;
		this.is_info_button = false;
		this.is_leader = false;
		this.is_awoken = false;
		this.id = -1;
		this.none_text = string.Empty;
		this.text_02 = string.Empty;
		this.non_building_frame = false;
		this.is_travel_point = false;
		this.rental_text = string.Empty;
	}

	/// <summary>
	/// A row counts as rental exactly when rental_text is non-empty.
	/// </summary>
	public bool IsRental()
	{
		return !string.IsNullOrEmpty(this.rental_text);
	}
}

public class SelectTabMenuList : MonoBehaviour
{
	[SerializeField]
	private UIDynamicContent m_dynamic_scroll;

	public Action<SelectTabItemPart> SelectItem;

	public Action<SelectTabItemPart> SelectInfo;

	public Action<SelectTabItemPart, Vector2> DragOutItem;

	public List<SelectTabMenuListItem> m_items;

	private SortListHero m_sort_list_hero;

	/// <summary>
	/// Half-width in degrees of the accepted drag direction around straight up (90°), so drags
	/// between 30° and 150° count.
	/// </summary>
	private float m_dragout_angle = 60f;

	/// <summary>
	/// Last applied sort index. It starts at -1 so that the first OnSortChange(0) actually sorts.
	/// </summary>
	private int m_sort_condition = -1;

	/// <summary>
	/// Every hero is listed. The hero matching now_user_hero_id gets the "selecting" variant, and
	/// the list is then sorted by condition 0.
	/// </summary>
	public void SetupHeroList(long now_user_hero_id, bool unable_select_rental)
	{
		this.m_sort_list_hero = new SortListHero();
		this.m_items = new List<SelectTabMenuListItem>();
		foreach (SvUserHeroData user_hero in UserDataManager.Heroes.Values)
		{
			SelectTabMenuListItem list_item = new SelectTabMenuListItem();
			if (user_hero.user_hero_id != now_user_hero_id)
			{
				list_item.ItemData = this.GetHeroData(user_hero.user_hero_id, unable_select_rental);
				this.m_items.Add(list_item);
			}
			else
			{
				list_item.ItemData = this.GetSelectedHeroData(user_hero.user_hero_id);
				this.m_items.Add(list_item);
			}
		}
		this.ListItems(this.m_items);
		this.OnSortChange(0);
	}

	/// <summary>
	/// The condition reduces to heroes not on any ship (user_ship_id 0); if the argument itself is
	/// 0, no hero passes. Heroes whose personal_id is already aboard some ship stay listed but
	/// carry the CANT_SET_SAME_HERO notice.
	/// </summary>
	public void SetOnboardHeroList(long user_ship_id)
	{
		this.m_sort_list_hero = new SortListHero();
		this.m_items = new List<SelectTabMenuListItem>();
		foreach (SvUserHeroData user_hero in UserDataManager.Heroes.Values)
		{
			if (user_hero.user_ship_id != user_ship_id && user_hero.user_ship_id == 0L)
			{
				SelectTabMenuListItem list_item = new SelectTabMenuListItem();
				list_item.ItemData = this.GetHeroData(user_hero.user_hero_id, false);
				if (this.IsSameHeroOnboard(user_hero.user_hero_id))
				{
					list_item.ItemData.none_text = Localization.Get("CANT_SET_SAME_HERO");
				}
				this.m_items.Add(list_item);
			}
		}
		this.ListItems(this.m_items);
		this.OnSortChange(0);
	}

	/// <summary>
	/// Returns true if another hero record with the same personal_id is on any ship, meaning a
	/// nonzero user_ship_id.
	/// </summary>
	private bool IsSameHeroOnboard(long user_hero_id)
	{
		int personal_id = UserDataManager.Heroes[user_hero_id].personal_id;
		foreach (SvUserHeroData user_hero in UserDataManager.Heroes.Values)
		{
			if (user_hero.user_hero_id != user_hero_id && user_hero.personal_id == personal_id && user_hero.user_ship_id != 0L)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Lists ships with level 0 or placement 0. Food and gold resource ships appear only after the
	/// MAP_ResourceShip in-game tutorial is done. No sorting is applied.
	/// </summary>
	public void SetShipList()
	{
		this.m_items = new List<SelectTabMenuListItem>();
		foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
		{
			if (ship_data.level == 0 || ship_data.placement_id == 0)
			{
				ClShipData data = DataTableManager.GetData<ClShipData>(ship_data.ship_id);
				if ((data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD && data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD) || TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip))
				{
					SelectTabMenuListItem list_item = new SelectTabMenuListItem();
					list_item.ItemData = this.GetShipData(ship_data.key);
					this.m_items.Add(list_item);
				}
			}
		}
		this.ListItems(this.m_items);
	}

	/// <summary>
	/// With dock_in false, a ship needs a nonzero level and placement. With dock_out false,
	/// placement 1 is excluded. With include_resouce_ship false, resource ships are skipped. For
	/// example, SelectTabMenu passes (id, false, true, false): a level 3 ship at placement 1 is
	/// listed, and a level 0 ship is not.
	/// </summary>
	public void SetShipList(long user_ship_id, bool dock_in = true, bool dock_out = true, bool include_resouce_ship = true)
	{
		this.m_items = new List<SelectTabMenuListItem>();
		foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
		{
			if (dock_in || (ship_data.level != 0 && ship_data.placement_id != 0))
			{
				if (dock_out || ship_data.placement_id != 1)
				{
					if (!include_resouce_ship && ShipUtil.IsResouce(ship_data.ship_id))
					{
						continue;
					}
					ClShipData data = DataTableManager.GetData<ClShipData>(ship_data.ship_id);
					SelectTabMenuListItem list_item = new SelectTabMenuListItem();
					if (user_ship_id == ship_data.key)
					{
						list_item.ItemData = this.GetSelectedShipData(ship_data.key);
					}
					else
					{
						list_item.ItemData = this.GetShipData(ship_data.key);
					}
					this.m_items.Add(list_item);
				}
			}
		}
		this.ListItems(this.m_items);
	}

	/// <summary>
	/// Keeps the given order without filtering; an id missing from UserDataManager.Ships yields a
	/// default row.
	/// </summary>
	public void SetDockingShipList(List<long> docking_ship_ids)
	{
		this.m_items = new List<SelectTabMenuListItem>();
		foreach (long ship_id in docking_ship_ids)
		{
			SelectTabMenuListItem list_item = new SelectTabMenuListItem();
			list_item.ItemData = this.GetShipData(ship_id);
			this.m_items.Add(list_item);
		}
		this.ListItems(this.m_items);
	}

	/// <summary>
	/// personal_id is filled with user_hero_id, which OnSortChange relies on to look heroes up
	/// again. A rental hero gets a notice in none_text only when unable_select_rental is set.
	/// </summary>
	private TabItemData GetHeroData(long user_hero_id, bool unable_select_rental = false)
	{
		TabItemData item_data = new TabItemData();
		if (UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			HeroWork hero_work = new HeroWork(user_hero_id);
			item_data.personal_id = user_hero_id;
			item_data.texture_path = hero_work.GetTexturePath(CharacterData.CHARA_TEX_SIZE.M_SIZE);
			item_data.unit_type = hero_work.UnitType;
			item_data.level = hero_work.Level;
			item_data.crew_num = HeroUtil.GetCrewNum(user_hero_id);
			item_data.crew_capacity = HeroUtil.GetCrewCapacity(user_hero_id);
			item_data.rarity = UserDataManager.Heroes[user_hero_id].rarity;
			item_data.is_info_button = true;
			item_data.is_leader = hero_work.IsLeader;
			item_data.is_awoken = hero_work.IsAwoken;
			item_data.id = hero_work.HeroId;
			item_data.job_level = hero_work.JobLevel;
			item_data.is_travel_point = true;
			item_data.rental_text = HeroUtil.GetRentedText(UserDataManager.Heroes[user_hero_id].rental);
			if (!string.IsNullOrEmpty(item_data.rental_text) && unable_select_rental)
			{
				item_data.none_text = Localization.Get("RENTAL_UNABLE_SELECT_HERO_SUMMARY");
			}
		}
		return item_data;
	}

	/// <summary>
	/// Same fields as GetHeroData, but none_text is always the "selecting" marker, and rental_text
	/// is derived from the whole hero record.
	/// </summary>
	private TabItemData GetSelectedHeroData(long user_hero_id)
	{
		TabItemData item_data = new TabItemData();
		if (UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			HeroWork hero_work = new HeroWork(user_hero_id);
			item_data.personal_id = user_hero_id;
			item_data.texture_path = hero_work.GetTexturePath(CharacterData.CHARA_TEX_SIZE.M_SIZE);
			item_data.unit_type = hero_work.UnitType;
			item_data.level = hero_work.Level;
			item_data.crew_num = HeroUtil.GetCrewNum(user_hero_id);
			item_data.crew_capacity = HeroUtil.GetCrewCapacity(user_hero_id);
			item_data.rarity = UserDataManager.Heroes[user_hero_id].rarity;
			item_data.is_info_button = true;
			item_data.is_leader = hero_work.IsLeader;
			item_data.is_awoken = hero_work.IsAwoken;
			item_data.id = hero_work.HeroId;
			item_data.job_level = hero_work.JobLevel;
			item_data.none_text = Localization.Get("HERO_ICON_SELECTING");
			item_data.is_travel_point = true;
			item_data.rental_text = HeroUtil.GetRentedText(UserDataManager.Heroes[user_hero_id]);
		}
		return item_data;
	}

	/// <summary>
	/// A ship above level 0 shows its level through the COMMON_ICON_LEVEL format (level 5 fills the
	/// format with 5). A level 0 ship gets non_building_frame instead.
	/// </summary>
	private TabItemData GetShipData(long user_ship_id)
	{
		TabItemData item_data = new TabItemData();
		if (UserDataManager.Ships.ContainsKey(user_ship_id))
		{
			item_data.personal_id = user_ship_id;
			SvShipAllData ship_data = UserDataManager.Ships[user_ship_id];
			string shipTexturePath = ShipBase.GetShipTexturePath(ship_data.ship_id, ship_data.level);
			item_data.texture_path = shipTexturePath;
			item_data.name = ShipBase.GetName(ship_data.ship_id);
			item_data.id = ship_data.ship_id;
			if (ship_data.level > 0)
			{
				string format = Localization.Get("COMMON_ICON_LEVEL");
				item_data.text_02 = string.Format(format, ship_data.level);
			}
			else
			{
				item_data.non_building_frame = true;
			}
		}
		return item_data;
	}

	/// <summary>
	/// Same as GetShipData, plus the "selecting" marker in none_text.
	/// </summary>
	private TabItemData GetSelectedShipData(long user_ship_id)
	{
		TabItemData item_data = new TabItemData();
		if (UserDataManager.Ships.ContainsKey(user_ship_id))
		{
			item_data.personal_id = user_ship_id;
			SvShipAllData ship_data = UserDataManager.Ships[user_ship_id];
			string shipTexturePath = ShipBase.GetShipTexturePath(ship_data.ship_id, ship_data.level);
			item_data.texture_path = shipTexturePath;
			item_data.name = ShipBase.GetName(ship_data.ship_id);
			item_data.id = ship_data.ship_id;
			if (ship_data.level > 0)
			{
				string format = Localization.Get("COMMON_ICON_LEVEL");
				item_data.text_02 = string.Format(format, ship_data.level);
			}
			else
			{
				item_data.non_building_frame = true;
			}
			item_data.none_text = Localization.Get("HERO_ICON_SELECTING");
		}
		return item_data;
	}

	/// <summary>
	/// Only the count is passed, and rows are read by index in the scroll callbacks, so m_items
	/// must be assigned before this call.
	/// </summary>
	private void ListItems(List<SelectTabMenuListItem> items)
	{
		this.m_dynamic_scroll.Initialize(items.Count, new Action<int, Transform>(this.ScrollInEvent), new Action<int, Transform>(this.ScrollOutEvent), 0, null);
	}

	/// <summary>
	/// icon is cleared first, so a slot without a SelectTabItemPart leaves no stale reference. The
	/// part is read from the slot transform itself, and only when it has children.
	/// </summary>
	private void ScrollInEvent(int index, Transform parent)
	{
		this.m_items[index].icon = null;
		if (parent.childCount > 0)
		{
			SelectTabItemPart item_part = parent.GetComponent<SelectTabItemPart>();
			if (item_part != null)
			{
				item_part.Setup(this.m_items[index].ItemData, this.SelectItem, this.SelectInfo);
				item_part.m_item_button.onDrag = new UIEventListener.VectorDelegate(this.OnDragItem);
				this.m_items[index].icon = item_part;
			}
		}
	}

	private void ScrollOutEvent(int index, Transform parent)
	{
		this.m_items[index].icon = null;
	}

	/// <summary>
	/// A repeat of the current index does nothing. Sorting happens only when a SortListHero exists,
	/// which only the hero lists create, but the scroll view is reset on every change. The comparer
	/// treats personal_id as a user hero id, so it only suits hero rows.
	/// </summary>
	public void OnSortChange(int i)
	{
		if (this.m_sort_condition != i)
		{
			this.m_sort_condition = i;
			if (this.m_sort_list_hero != null)
			{
				this.m_sort_list_hero.SortContidition(i);
				this.m_items.Sort(delegate(SelectTabMenuListItem a, SelectTabMenuListItem b)
				{
					SvUserHeroData hero_a = UserDataManager.Heroes[a.ItemData.personal_id];
					SvUserHeroData hero_b = UserDataManager.Heroes[b.ItemData.personal_id];
					return this.m_sort_list_hero.CompareFunc(hero_a, hero_b);
				});
			}
			this.m_dynamic_scroll.Reset(this.m_items.Count, 0, false);
		}
	}

	/// <summary>
	/// A drag counts as leaving the UI when the previous pointer position (current minus delta)
	/// hits UI and the current one does not. For example, delta (0,10) gives 90° and is accepted,
	/// while (10,0) gives 0° and is ignored. Only rows whose icon is currently bound can match go.
	/// </summary>
	private void OnDragItem(GameObject go, Vector2 delta)
	{
		if (this.DragOutItem != null)
		{
			Vector2 mousePosition = Input.mousePosition;
			Vector2 current_position = mousePosition;
			Vector2 previous_position = mousePosition - delta;
			RaycastHit? raycastHit;
			if (UIManager.TryGetHit(ref previous_position, out raycastHit) && !UIManager.TryGetHit(ref current_position, out raycastHit))
			{
				float angle_rad = BtlFunc.BtlATan2(delta.y, delta.x);
				float angle = BtlFunc.RADtoDEG(angle_rad);
				float up_angle = 90f;
				if (angle > up_angle - this.m_dragout_angle && angle < up_angle + this.m_dragout_angle)
				{
					foreach (SelectTabMenuListItem list_item in this.m_items)
					{
						if (list_item.icon != null && list_item.icon.m_item_button.gameObject == go)
						{
							this.DragOutItem(list_item.icon, mousePosition);
							break;
						}
					}
				}
			}
		}
	}
}
