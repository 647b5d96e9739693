/*
 * Builds the general item tab: LoadItemData first appends effect items of open event areas and
 * raid effect items, then owned visible items of a fixed category list, and the scroll callback
 * gives each cell a caption and handler by category. Clicks branch on the item definition:
 * recovery potions and resource tickets check caps and confirm before UseItem, while other kinds
 * change scene. UseItem sends the request and, on success, lowers the local count and either asks
 * the window to rebuild the list when it hits zero or redraws this cell and every ticket cell,
 * since their usable counts depend on current gold and food.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabItem : ItemBoxTab
{
	private List<SvQuestData> m_quests;

	/// <summary>
	/// Copies src into dst under a key built as category * 1000 + key, so category 8 with key 12
	/// lands at 8012; an existing entry at that key is overwritten.
	/// </summary>
	private void MargeDictionary(Dictionary<int, SvItemData> src, Dictionary<int, SvItemData> dst)
	{
		foreach (int key in src.Keys)
		{
			dst[src[key].category * 1000 + key] = src[key];
		}
	}

	/// <summary>
	/// Event and raid effect items are added before the category scan, so they sit at the top of
	/// the list; base.LoadItemData runs last, after m_items is complete.
	/// </summary>
	public override void LoadItemData()
	{
		int[] categories = new int[] { 8, 9, 30, 44, 10, 50, 1000, 2000, 26, 100, 300, 200, 45, 56 };
		m_items = new List<SvItemData>();
		CheckEventEffectItem(CampaignTypeDef.AREA_CHEST_EVENT_OPEN);
		CheckEventEffectItem(CampaignTypeDef.AREA_TRAVEL_OPEN);
		CheckEventEffectItem(CampaignTypeDef.AREA_ADVENT_OPEN);
		CheckRaidEffectItem();
		foreach (int category in categories)
		{
			if (UserDataManager.Items.ContainsKey(category))
			{
				foreach (SvItemData item in UserDataManager.Items[category].Values)
				{
					// Items flagged invis_item_box are left out even when owned.
					if (item.num != 0 && item.invis_item_box == 0)
					{
						m_items.Add(item);
					}
				}
			}
		}
		base.LoadItemData();
	}

	/// <summary>
	/// Adds owned effect items used by events of a campaign's area, only when the campaign of
	/// c_type exists and is valid, the first id of its map series is an area the user has, and the
	/// user holds effect items. An item matching several events of that area is added once per
	/// event.
	/// </summary>
	private void CheckEventEffectItem(CampaignTypeDef c_type)
	{
		SvCampaignData campaign;
		if (CampaignUtil.HasCampaign(out campaign, c_type, 0, 0, 0) && CampaignUtil.IsCampaignValid(c_type))
		{
			MapSeries series = DataTableManager.GetData<MapSeries>(campaign.param1);
			int areaId = series.GetIds()[0];
			if (UserDataManager.Areas.ContainsKey(areaId) && UserDataManager.Items.ContainsKey(ItemDef.EFFECT))
			{
				List<SvEventData> events = BaseDataManager.GetEventDataByAreaId(areaId);
				foreach (SvItemData item in UserDataManager.Items[ItemDef.EFFECT].Values)
				{
					foreach (SvEventData eventData in events)
					{
						if (item.num > 0 && eventData.effect_item_id == item.id)
						{
							m_items.Add(item);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Appends the raid effect items as returned; a null result adds nothing.
	/// </summary>
	private void CheckRaidEffectItem()
	{
		List<SvItemData> raidItems = Raid.Util.GetRaidEffectItemData();
		if (raidItems != null)
		{
			m_items.AddRange(raidItems);
		}
	}

	/// <summary>
	/// Returns false when data was not loaded or the base setup fails, and otherwise whether any
	/// item exists, which the window uses to decide on its empty text.
	/// </summary>
	public override bool CreateCell(Object prefab, Transform parent)
	{
		if (m_items == null)
		{
			return false;
		}
		if (!base.CreateCell(prefab, parent))
		{
			return false;
		}
		UIDynamicContent content = parent.GetComponent<UIDynamicContent>();
		content.Initialize(m_items.Count, ScrollInCallBack, null, 0, null);
		return m_items.Count > 0;
	}

	private void ScrollInCallBack(int index, Transform t)
	{
		SvItemData item = m_items[index];
		ItemBoxCell cell = t.GetComponent<ItemBoxCell>();
		cell.Init();
		CreateCellOne(cell, item);
		// Job change materials always get their caption but a click handler only when the user has
		// area 101.
		if (item.category == ItemDef.JOB_CHANGE_MATERIAL)
		{
			cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_JOB_CHANGE_ITEM"));
			if (UserDataManager.Areas.ContainsKey(101))
			{
				cell.SetButtonDelegate(OnClickButtonDelegate);
			}
		}
		else if (ItemUtil.CanUse(item))
		{
			// Resource tickets get the two-button layout.
			if (item.category == ItemDef.GOLD_RESOURCE_TICKET || item.category == ItemDef.FOOD_RESOURCE_TICKET)
			{
				SetTicketCell(cell, item);
			}
			else
			{
				// Monkey, parrot and monkey lady items pass the SIM_Training tutorial step to
				// SetLock before the usual use button is set.
				if (item.category == ItemDef.MONKEY || item.category == ItemDef.PARROT || item.category == ItemDef.MONKEY_LADY)
				{
					cell.SetLock(TutorialIngameDef.SIM_Training);
				}
				switch (item.category)
				{
				// Quest unlock items and crew limit break food show a use caption and delegate but with a disabled button.
				case ItemDef.QUEST_UNLOCK:
				case ItemDef.CREW_LIMIT_BREAK_FOOD:
					cell.DisableButton();
					break;
				}
				cell.SetButtonText(ItemUtil.GetUseButtonText(item));
				cell.SetButtonDelegate(OnClickButtonDelegate);
			}
		}
		else
		{
			// Owned items that are neither job change materials nor usable only log an error;
			// their count is still shown below.
			Debug.LogError("使えないアイテムを持っている");
		}
		cell.SetNumMultiply(item.num);
	}

	/// <summary>
	/// Configures a resource ticket cell with two buttons: the single-use one routes through
	/// OnClickButtonDelegate with the cell's own button object so its parent.parent lookup finds
	/// this cell, and the multiple-use one gets a handler only when more than one ticket fits. num
	/// is captured when the cell is built, which is why ResetCell rebuilds ticket cells after each
	/// use.
	/// </summary>
	private void SetTicketCell(ItemBoxCell cell, SvItemData item)
	{
		string singleText = ItemUtil.GetUseButtonText(item);
		UIEventListener.VoidDelegate singleDelegate = (GameObject go) =>
		{
			OnClickButtonDelegate(cell.m_button.gameObject);
		};
		int num = GetCanUseNum(item);
		string multipleText = ItemUtil.GetUseButtonTextMultiple(item, num);
		UIEventListener.VoidDelegate multipleDelegate = null;
		if (num > 1)
		{
			multipleDelegate = (GameObject go) =>
			{
				OnClickMultipleUse(go, cell, item, num);
			};
		}
		cell.SetButtonTwo(singleText, singleDelegate, multipleText, multipleDelegate);
	}

	/// <summary>
	/// Returns how many tickets fit before the cap, treating item.id as the amount one ticket adds:
	/// fit is the free space divided by it with integer division, capped at the owned count. With
	/// gold_max 1000, gold 650 and id 100, space 350 gives fit 3, so owning 5 yields 3 and owning 2
	/// yields 2; a full store yields 0. Categories other than the two tickets return 1.
	/// </summary>
	private int GetCanUseNum(SvItemData item)
	{
		int canUse = 1;
		int space = 0;
		int fit = 0;
		switch (item.category)
		{
		case ItemDef.GOLD_RESOURCE_TICKET:
			space = UserDataManager.Param.gold_max - UserDataManager.Param.gold;
			fit = space / item.id;
			if (fit > item.num)
			{
				canUse = item.num;
			}
			else
			{
				canUse = fit;
			}
			break;
		case ItemDef.FOOD_RESOURCE_TICKET:
			space = UserDataManager.Param.food_max - UserDataManager.Param.food;
			fit = space / item.id;
			if (fit > item.num)
			{
				canUse = item.num;
			}
			else
			{
				canUse = fit;
			}
			break;
		}
		return canUse;
	}

	public override void OnClickButtonDelegate(GameObject go)
	{
		// The clicked button sits two levels below its ItemBoxCell in the hierarchy, which this
		// lookup relies on.
		ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
		SvItemData item = cell.GetItem();
		ClItemData itemData = DataTableManager.GetData<ClItemData>(item.category);
		UIDialogData dialogData = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.DIALOG_CONFIRM_USE_ITEM);
		// The context string for the confirm dialog is set before any branch opens a dialog.
		DialogBase.SetContextFormatStrings(new string[] { IconTagDef.Get_24(itemData.item_def_id, 0) + "x1" });
		switch (itemData.item_def_id)
		{
		case ItemDef.STAMINA_RECOVERY_POTION:
			DialogPossessResource.Open(dialogData, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.Yes)
				{
					UseItem(go, cell, item, 1);
				}
			}, itemData.item_def_id, 0, item.num, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			break;
		case ItemDef.PVP_RECOVERY_POTION:
			// When the stored cost is already at or above its maximum, a warning message replaces
			// the confirm dialog; the other cost potions follow the same pattern.
			if (UserDataManager.Param.pvp_cost >= UserDataManager.Param.pvp_cost_max)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_PvP_POTION"));
			}
			else
			{
				DialogPossessResource.Open(dialogData, null, (WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes)
					{
						UseItem(go, cell, item, 1);
					}
				}, itemData.item_def_id, 0, item.num, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			break;
		case ItemDef.GA_COST_RECOVERY_POTION:
			if (UserDataManager.Param.ga_cost >= UserDataManager.Param.ga_cost_max)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_GP_POTION"));
			}
			else
			{
				DialogPossessResource.Open(dialogData, null, (WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes)
					{
						UseItem(go, cell, item, 1);
					}
				}, itemData.item_def_id, 0, item.num, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			break;
		case ItemDef.GUILD_CHAIN_COST_RECOVERY_POTION:
			// The guild chain potion needs a valid GUILD_CHAIN campaign and stamina below the
			// defined maximum; each failed condition shows its own message.
			if (!CampaignUtil.IsCampaignValid(CampaignTypeDef.GUILD_CHAIN))
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_GUILD_CHAIN_POTION1"));
			}
			else if (UserDataManager.Param.guild_chain_stamina >= BaseDataManager.GetDefineData(DefineDataType.GUILD_CHAIN_STAMINA_MAX))
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_GUILD_CHAIN_POTION2"));
			}
			else
			{
				DialogPossessResource.Open(dialogData, null, (WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes)
					{
						UseItem(go, cell, item, 1);
					}
				}, itemData.item_def_id, 0, item.num, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			break;
		case ItemDef.GOLD_RESOURCE_TICKET:
			// A full gold store shows a warning whose text depends on whether any gold resource
			// ship is at max level.
			if (UserDataManager.Param.gold >= UserDataManager.Param.gold_max)
			{
				if (IsResourceShipLevelMax(ItemDef.GOLD_RESOURCE_TICKET))
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL_SHIP_MAX"));
				}
				else
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
				}
			}
			else if (UserDataManager.Param.gold + item.id > UserDataManager.Param.gold_max)
			{
				// When one ticket would pass the cap, item.id being its amount, the user confirms
				// the rounded use in a yes/no dialog; otherwise the ticket is used at once with
				// its sound. With gold 950, max 1000 and id 100, the dialog appears.
				UIDialogData goldDialog = new UIDialogData(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"), Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"), DialogBase.Type.YesNo, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
				DialogMessage.Open(goldDialog, null, (WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes)
					{
						SeManager.PlaySE("SIM_01");
						UseItem(go, cell, item, 1);
					}
				}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			else
			{
				SeManager.PlaySE("SIM_01");
				UseItem(go, cell, item, 1);
			}
			break;
		case ItemDef.FOOD_RESOURCE_TICKET:
			if (UserDataManager.Param.food >= UserDataManager.Param.food_max)
			{
				if (IsResourceShipLevelMax(ItemDef.FOOD_RESOURCE_TICKET))
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL_SHIP_MAX"));
				}
				else
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
				}
			}
			else if (UserDataManager.Param.food + item.id > UserDataManager.Param.food_max)
			{
				UIDialogData foodDialog = new UIDialogData(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"), Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"), DialogBase.Type.YesNo, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
				DialogMessage.Open(foodDialog, null, (WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes)
					{
						SeManager.PlaySE("SIM_02");
						UseItem(go, cell, item, 1);
					}
				}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			else
			{
				SeManager.PlaySE("SIM_02");
				UseItem(go, cell, item, 1);
			}
			break;
		case ItemDef.GACHA_TICKET:
		case ItemDef.FREE_GACHA_POINT:
			// The window close is requested and SimGround released before switching to the gacha
			// scene.
			m_close_callback();
			SimGround.UnmanageObject();
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.gacha));
			break;
		case ItemDef.MONKEY:
		case ItemDef.PARROT:
		case ItemDef.MONKEY_LADY:
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.compose));
			break;
		case ItemDef.EFFECT:
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.chest_map));
			break;
		case ItemDef.QUEST_UNLOCK:
			// Jumps to the map of the first quest lock, in dictionary order, that this item
			// unlocks and whose quest can be played; with no match it falls back to the event map.
			Dictionary<int, SvQuestLockData> questLocks = BaseDataManager.GetBaseData().questLockList;
			foreach (int questId in questLocks.Keys)
			{
				SvQuestLockData questLock = questLocks[questId];
				if (questLock.item_category == item.category && questLock.item_id == item.id && QuestUtil.CanPlayQuest(questId))
				{
					QuestUtil.JumpQuestMap(questId, false, DIALOG_KIND.NONE);
					return;
				}
			}
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.event_map));
			break;
		case ItemDef.HERO_SELL_MEDAL:
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.exchange_store));
			break;
		}
	}

	/// <summary>
	/// Returns true when any owned ship of the matching resource type has a level at or above the
	/// length of its server level table; other item definitions return false.
	/// </summary>
	private bool IsResourceShipLevelMax(int item_def)
	{
		switch (item_def)
		{
		case ItemDef.GOLD_RESOURCE_TICKET:
			foreach (SvShipAllData ship in UserDataManager.Ships.Values)
			{
				ClShipData shipData = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if (shipData != null && shipData.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
				{
					SvShipData svShipData = BaseDataManager.GetSvShipData(ship.ship_id);
					if (ship.level >= svShipData.level.Length)
					{
						return true;
					}
				}
			}
			break;
		case ItemDef.FOOD_RESOURCE_TICKET:
			foreach (SvShipAllData ship in UserDataManager.Ships.Values)
			{
				ClShipData shipData = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if (shipData != null && shipData.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
				{
					SvShipData svShipData = BaseDataManager.GetSvShipData(ship.ship_id);
					if (ship.level >= svShipData.level.Length)
					{
						return true;
					}
				}
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Confirms using num tickets at once, then plays the resource sound right after sending the
	/// request rather than after the server replies.
	/// </summary>
	private void OnClickMultipleUse(GameObject go, ItemBoxCell cell, SvItemData item, int num)
	{
		UIDialogData dialogData = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.DIALOG_CONFIRM_USE_ITEM);
		DialogBase.SetContextFormatStrings(new string[] { IconTagDef.Get_24(item.category, item.id) + "x" + num });
		DialogPossessResource.Open(dialogData, null, (WindowResponse.Reply rep) =>
		{
			if (rep == WindowResponse.Reply.Yes)
			{
				UseItem(go, cell, item, num);
				ClItemData itemData = DataTableManager.GetData<ClItemData>(item.category);
				switch (itemData.item_def_id)
				{
				case ItemDef.GOLD_RESOURCE_TICKET:
					SeManager.PlaySE("SIM_01");
					break;
				case ItemDef.FOOD_RESOURCE_TICKET:
					SeManager.PlaySE("SIM_02");
					break;
				}
			}
		}, item.category, 0, item.num, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	/// <summary>
	/// Disables the button collider so the item can't be used again while the request is pending;
	/// the reply re-enables it whether or not the request succeeded.
	/// </summary>
	private void UseItem(GameObject go, ItemBoxCell cell, SvItemData item, int num = 1)
	{
		ConnectBase connector = new ConnectBase();
		go.GetComponent<Collider>().enabled = false;
		connector.Request(GameUseItemRequest.Create(item.category, item.id, num), (bool success, ServerWebResponse response) =>
		{
			if (this == null)
			{
				return;
			}
			if (success)
			{
				// Only the local count changes here; at zero the window reloads the tab, whose
				// LoadItemData drops items with num 0, otherwise the cell and the ticket cells are
				// redrawn in place.
				item.num -= num;
				if (item.num == 0)
				{
					m_refesh_callback();
				}
				else
				{
					ResetCell(cell, item);
				}
			}
			go.GetComponent<Collider>().enabled = true;
		}, false, true, null, null);
	}

	/// <summary>
	/// After a use changes gold or food, every ticket cell under the same parent is rebuilt so its
	/// multiple-use count and handler match the new free space.
	/// </summary>
	private void ResetCell(ItemBoxCell cell, SvItemData item)
	{
		cell.SetNumMultiply(item.num);
		Transform parent = cell.gameObject.transform.parent;
		ItemBoxCell[] cells = parent.GetComponentsInChildren<ItemBoxCell>();
		foreach (ItemBoxCell other in cells)
		{
			SvItemData otherItem = other.GetItem();
			if (otherItem != null)
			{
				if (otherItem.category == ItemDef.GOLD_RESOURCE_TICKET || otherItem.category == ItemDef.FOOD_RESOURCE_TICKET)
				{
					SetTicketCell(other, otherItem);
				}
			}
		}
	}
}
