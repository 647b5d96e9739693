/// <summary>
/// Lists owned items with a non-zero count from three categories and sets each scrolled-in cell's
/// button: use for items ItemUtil.CanUse accepts, otherwise a get-method caption whose quest, if
/// any, is kept in m_quests by item id for the click handler. The count is shown against the
/// smallest req_drawings among owned ships of that id, above level 0 and below max level, whose
/// next level asks for this category, so ships needing 3 and 5 show num/3, and 0 when none match. A
/// usable click takes the first such ship the count covers, closes the window and opens the upgrade
/// window; otherwise it jumps by quest type.
/// </summary>
public class ItemBoxTabDrawing : ItemBoxTab
{
	private System.Collections.Generic.Dictionary<int, SvQuestData> m_quests = new System.Collections.Generic.Dictionary<int, SvQuestData>();

	public override void LoadItemData()
	{
		m_items = new System.Collections.Generic.List<SvItemData>();
		int[] categories = new int[] { 17, 46, 54 };
		foreach (int category in categories)
		{
			if (UserDataManager.Items.ContainsKey(category))
			{
				foreach (SvItemData item in UserDataManager.Items[category].Values)
				{
					if (item.num != 0)
					{
						m_items.Add(item);
					}
				}
			}
		}
		base.LoadItemData();
	}

	public override bool CreateCell(UnityEngine.Object prefab, UnityEngine.Transform parent)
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

	private void ScrollInCallBack(int index, UnityEngine.Transform t)
	{
		SvItemData item = m_items[index];
		ItemBoxCell cell = t.GetComponent<ItemBoxCell>();
		CreateCellOne(cell, item);
		if (ItemUtil.CanUse(item))
		{
			cell.SetCompleteBG();
			cell.EnableButton();
			cell.SetButtonText(ItemUtil.GetUseButtonText(item));
			cell.SetButtonDelegate(OnClickButtonDelegate);
		}
		else
		{
			cell.SetDefaultBG();
			string method;
			SvQuestData quest = ItemUtil.GetMethodString(item, out method);
			cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_GET_METHOD") + "\n" + method);
			if (quest != null)
			{
				m_quests[item.id] = quest;
				cell.EnableButton();
				cell.SetButtonDelegate(OnClickButtonDelegate);
			}
			else
			{
				cell.DisableButton();
			}
		}
		int requiredDrawings = int.MaxValue;
		foreach (SvShipAllData ship in UserDataManager.Ships.Values)
		{
			if (ship.level > 0 && ship.level < ShipUtil.GetShipLevelMax(ship.ship_id) && ship.ship_id == item.id)
			{
				SvShipLevelData nextLevel = BaseDataManager.GetSvShipLevelData(item.id, ship.level + 1);
				if (item.category == nextLevel.req_item_category && nextLevel.req_drawings != 0 && nextLevel.req_drawings < requiredDrawings)
				{
					requiredDrawings = nextLevel.req_drawings;
				}
			}
		}
		if (requiredDrawings == int.MaxValue)
		{
			requiredDrawings = 0;
		}
		cell.SetNumFractional(item.num, requiredDrawings);
	}

	public override void OnClickButtonDelegate(UnityEngine.GameObject go)
	{
		base.OnClickButtonDelegate(go);
		ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
		SvItemData item = cell.GetItem();
		if (ItemUtil.CanUse(item))
		{
			long user_ship_id = 0L;
			foreach (SvShipAllData ship in UserDataManager.Ships.Values)
			{
				if (ship.level > 0 && ship.level < ShipUtil.GetShipLevelMax(ship.ship_id) && ship.ship_id == item.id)
				{
					SvShipLevelData nextLevel = BaseDataManager.GetSvShipLevelData(item.id, ship.level + 1);
					if (item.category == nextLevel.req_item_category && nextLevel.req_drawings != 0 && item.num >= nextLevel.req_drawings)
					{
						user_ship_id = ship.key;
						break;
					}
				}
			}
			if (user_ship_id == 0L)
			{
				return;
			}
			m_close_callback();
			System.Action onUpgrade = () =>
			{
				SimShip simShip = SimMain.GetSimMain().GetFleetSetManager.GetSimShip(user_ship_id);
				if (simShip != null)
				{
					SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShip(simShip, null);
				}
				else
				{
					SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShipInDock(user_ship_id);
				}
			};
			ShipUpgradeInfoWindow.Open(user_ship_id, onUpgrade, null);
		}
		else if (m_quests.ContainsKey(item.id))
		{
			SvQuestData quest = m_quests[item.id];
			// Weekly and friend share quests go to the event map, expedition quests to the expedition map, others to the area
			// map.
			if (quest.type == GameDef.QUEST_FRIEND_SHARE || quest.type == GameDef.QUEST_WEEKLY)
			{
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.event_map));
			}
			else if (quest.type == GameDef.QUEST_EXPEDITION)
			{
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.expedition_map));
			}
			else
			{
				QuestUtil.JumpAreaMap(quest.id, false, DIALOG_KIND.NONE);
			}
		}
	}
}
