/*
 * Builds and shows the reward list window. OpenQuestRewardList loads the full prefab and fills it
 * from one quest's data: base gold, food and gem, special ship and landmark slots, then rows for
 * clear bonuses, fixed drops, normal drops and wanted posters. OpenGloryRewardList loads the
 * simple prefab, lists the given items, warns about crew overflow and stores an onClosed callback.
 * Rows are QuestItemListCell instances made from m_cell_prefab under m_drop_item_grid. Closing
 * runs the callback, then the base close, then destroys the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

public class QuestItemListWindow : WindowContentBase
{
	[Serializable]
	public	class	SpItemSet
	{
		public	GameObject	m_root;
		public	Transform	m_icon_node;
		public	UILabel		m_item_name;
		public	UISprite	m_bg;

		public	void	SetIcon(IconBase icon, string name)
		{
			// Shows the slot and places the icon under m_icon_node with reset position and scale,
			// drawing it at m_bg's depth with button style off.
			m_root.SetActive(true);
			icon.transform.parent = m_icon_node;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;
			icon.SetDepth(m_bg);
			icon.SetButtonStyle(false);
			m_item_name.text = name;
		}
	}

	[SerializeField] private	UILabel		m_reward_title;	// Reward column.
	[SerializeField] private 	UICustomLabel	m_get_gold;
	[SerializeField] private 	UICustomLabel	m_get_food;
	[SerializeField] private 	UICustomLabel	m_get_gem;
	[SerializeField] private	GameObject	m_cell_prefab;
	[SerializeField] private 	SpItemSet[]	m_item_set;
	[SerializeField] private	UIGrid		m_drop_item_grid;

	/// <summary>
	/// Called from OnClosed; set by OpenGloryRewardList or SetClosedDelegate, and null means there
	/// is nothing to call.
	/// </summary>
	private	Action	onClosed = null;

	/// <summary>
	/// Items that Listing skips, matched on category and id only; null when none were given, which
	/// filters nothing.
	/// </summary>
	private List<SvItemData> m_exclude_items = null;

	public UIGrid DropItemGrid { get { return m_drop_item_grid; } }

	/**
	 * open item list window.
	 */
	public static QuestItemListWindow OpenQuestRewardList(
		int quest_id,
		List<SvItemData> exclude_items = null)
	{
		var window = WindowBase.Create<QuestItemListWindow>(
			"Assets/Resources/Prefabs/Interfaces/Map/quest_item_window02.prefab",
			PANEL_TYPE.UI_DIALOG, 
			UIAnchor.Side.Center);

		window.SetupQuestItemList(quest_id, exclude_items);

		// Open the window.
		window.Open();

		return	window;
	}

	public	static	QuestItemListWindow	OpenGloryRewardList(
		IEnumerable<SvItemData>	items,
		Action	onClosed = null)
	{
		var window = WindowBase.Create<QuestItemListWindow>(
			"Assets/Resources/Prefabs/Interfaces/Map/quest_item_window02_simple.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center);

		window.SetTitle( Localization.Get("GLORY_REWARD_WINDOW_TITLE") );

		window.ListingGloryReward(items);

		window.Open();

		window.onClosed = onClosed;

		return	window;
	}

	public	void	SetClosedDelegate(Action	onClosed)
	{
		this.onClosed = onClosed;
	}

	/** @override */
	protected	override	void	OnClosed()
	{
		// The callback runs before the base close and DestroyWindow.
		if (onClosed != null)
			onClosed();

		base.OnClosed();

		DestroyWindow();
	}

	public void SetupQuestItemList(int quest_id, List<SvItemData> exclude_items)
	{
		// Stored first because the Listing call inside SetItemList reads it.
		m_exclude_items = exclude_items;

		SvQuestData quest_data = QuestUtil.GetBaseQuestByID(quest_id);

		// set reward
		SetReward(quest_data);
		// special reward
		SetSpecialReward(quest_data);
		// set item list
		SetItemList(quest_data);
	}

	private void SetReward(SvQuestData quest_data)
	{
		SvMapData map_info = BaseDataManager.GetMapData(quest_data.area_id);

		m_reward_title.text = Localization.Get("QUEST_LIST_REWARD");

		// Gold and food are scaled by the area map's reward_ratio but gem is not: win_gold 100
		// with ratio 2 shows 200.
		m_get_gold.SetTagText(
			string.Format("<icon=font_gold_icon_32>{0}", 
				quest_data.win_gold * map_info.reward_ratio));
		m_get_food.SetTagText(
			string.Format("<icon=font_food_icon_32>{0}", 
				quest_data.win_food * map_info.reward_ratio));
		m_get_gem.SetTagText(
			string.Format("<icon=font_gem_icon_32>{0}", 
				quest_data.win_gem));

		// A gem amount of zero or less hides the gem label, while gold and food always show.
		if( quest_data.win_gem <= 0 )
		{
			m_get_gem.gameObject.SetActive(false);
		}
	}

	private void SetSpecialReward(SvQuestData quest_data)
	{
		int index = 0;

		// スペシャルアイテム表示
		// 初期表示の設定
		foreach (var item_set in m_item_set)
		{
			item_set.m_root.SetActive(false);
		}
		// Shipの報酬
		if(quest_data.win_ship_list != null &&
			quest_data.win_ship_list.Length > 0)
		{
			for(int i = 0 ; i < quest_data.win_ship_list.Length ; ++i)
			{
				ShipIcon icon = ShipIcon.Create();
				int ship_id = quest_data.win_ship_list[i];
				icon.SetShip(ship_id, 1, false);
				if(index < m_item_set.Length)
				{
					m_item_set[index].SetIcon(icon, ShipUtil.GetShipName(ship_id));
					++index;
				}
				if(i >= m_item_set.Length)
				{
					break;
				}
			}
		}
		// Landmarkの報酬
		if(quest_data.win_landmark != 0)
		{
			var icon = IconBase.Create<ItemIcon>(IconType.Item);
			icon.SetItem(20, quest_data.win_landmark, 0);
			if(index < m_item_set.Length)
			{
				m_item_set[index].SetIcon(icon, ItemUtil.GetItemName(
					20, 
					quest_data.win_landmark));
				icon.SetNoneNumFlag( false );
			}
		}
	}

	private void SetItemList(SvQuestData quest_data)
	{
		// List up normal items.
		var normal_items = new List<SvItemData>();
		var hero_wanted_poster_items = new List<SvItemData>();
		if (quest_data.reward_pack_list != null)
		{
			foreach (int reward_pack in quest_data.reward_pack_list)
			{
				if (reward_pack == 0)
				{
					continue;
				}

				var items = BaseDataManager.GetQuestRewardPackList(reward_pack);
				foreach (var item in items)
				{
					// Check for duplicate items
					if (normal_items.Find(a => {
							// A duplicate here means category, id and num all match an item
							// already in normal_items; only normal_items is searched.
							return a.category == item.category &&
								a.id == item.id && a.num == item.num;
						}) != null)
					{
						continue;
					}

					// Wanted posters that IsGotHeroWantedPoster accepts go to their own list,
					// which is shown grayed at the end.
					if ( ItemUtil.IsGotHeroWantedPoster(item) == true)
					{
						hero_wanted_poster_items.Add(item);
					}
					else
					{
						normal_items.Add(item);
					}
				}
			}
		}

		// Fixed drop reward.
		var fixed_items = new List<SvFixedItemData>();
		if (quest_data.reward_fixed_list != null)
		{
			foreach (int fixed_item in quest_data.reward_fixed_list)
			{
				if (fixed_item == 0)
				{
					continue;
				}

				var items = BaseDataManager.GetQuestFixedRewardPackList(fixed_item);
				foreach (var item in items)
				{
					// Check for duplicate items
					if (fixed_items.Find(a => {
							// The same three-field match as for normal items, applied to each
							// fixed item's reward.
							return a.reward.category == item.reward.category &&
								a.reward.id == item.reward.id &&
								a.reward.num == item.reward.num;
						}) != null)
					{
						continue;
					}

					fixed_items.Add(item);
				}
			}
		}

		// Clear bonus reward.
		var clearBonusArray = BaseDataManager.GetQuestClearBonus(quest_data.id);
		var completedBonusItems = new List<SvQuestRewardClearBonus>();
		// A null array means the quest has no clear bonus; a null progressDataDict means no
		// progress, so the full bonus_max_num remains.
		if (clearBonusArray != null)	// There's a clear bonus.
		{
			var progressDataDict = UserDataManager.GetQuestClearBonus(quest_data.id);

			foreach (var clearBonus in clearBonusArray)
			{
				// Calculate the remaining count for clear bonus items.
				int remain = clearBonus.bonus_max_num;
				if( progressDataDict != null )
				{
					// Get bonus count already acquired.
					int get_num = progressDataDict[clearBonus.bonus_id].get_num;

					// Calculate the remaining count.
					remain = clearBonus.bonus_max_num - get_num;
					if (remain <= 0)
					{
						// Done! Save for later display.
						completedBonusItems.Add(clearBonus);
						continue;
					}
				}

				// Set information to cell.
				var cell = AddCell();
				// bonus_status is passed as the reward type, choosing the banner and tint.
				cell.Setup(clearBonus.item, clearBonus.bonus_status);
				cell.SetRemainText_Count(remain, clearBonus.bonus_max_num);
			}
		}

		// Fixed reward display.
		foreach (var item in fixed_items)
		{
			var cell = AddCell();
			// An is_fixed of 1 is passed as type 1 and anything else as 0.
			cell.Setup(item.reward, item.is_fixed == 1 ? 1 : 0);
		}

		// Regular item reward display.
		Listing(normal_items);

		// Clear bonus display.
		foreach (var item in completedBonusItems)
		{
			// Rows are added in this order: unfinished clear bonuses, fixed drops, normal drops
			// after exclusion, finished clear bonuses, then wanted posters; finished bonuses pass
			// the same type 2 to Setup and SetRewardCategory_Done so their tint agrees.
			var cell = AddCell();
			cell.Setup(item.item, 2);
			cell.SetRewardCategory_Done(2);
			cell.SetRemainText_Count(0, item.bonus_max_num);
		}
		// hero_wanted_poster
		foreach (var item in hero_wanted_poster_items )
		{
			var cell = AddCell();
			cell.Setup(item, GameDef.QUEST_REWARD_TYPE_NONE);
			cell.SetRewardCategory_Done(GameDef.QUEST_REWARD_TYPE_NONE);
		}
	}

	private QuestItemListCell AddCell()
	{
		// Each row is a fresh prefab instance parented to the grid with reset position and scale;
		// Listing sets repositionNow so the grid rearranges them.
		GameObject obj = Instantiate(m_cell_prefab);
		obj.transform.parent = m_drop_item_grid.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		return obj.GetComponent<QuestItemListCell>();
	}

	public void Listing(IEnumerable<SvItemData> items, bool ebable_exclude = true)
	{
		foreach (var item in items)
		{
			// With ebable_exclude false every item is listed; otherwise items matching
			// m_exclude_items are skipped.
			if (ebable_exclude && IsExcludeItems(item))
				continue;

			var cell = AddCell();
			cell.Setup(item, GameDef.QUEST_REWARD_TYPE_NONE);
		}

		m_drop_item_grid.repositionNow = true;
	}

	/** @brief Listing for Glory Map Challenge's reward.
	 **		   Not use RTS_RESULT template, only REWARD
	 **/
	public	void	ListingGloryReward(IEnumerable<SvItemData> items)
	{
		// A window made by OpenGloryRewardList never sets m_exclude_items, so every item is listed
		// unless SetupQuestItemList ran on the same instance.
		Listing(items);

		OverflowCrewDialog(items);
	}

	/** @brief crew overflow check-process
	 **		   if overflows happen, then open dialog which informs those facts
	 **/
	private	void	OverflowCrewDialog(IEnumerable<SvItemData> items)
	{
		int	overflow_count = GetOverflowCount(items);

		// Only a positive count opens the OK dialog; zero or negative shows nothing.
		if (overflow_count > 0)
		{
			UIDialogData	data = new UIDialogData(Localization.Get("GLORY_GET_ITEM_OVERFLOW_DIALOG_TITLE"),
													string.Format(Localization.Get("GLORY_GET_ITEM_OVERFLOW_DIALOG_TEXT"), overflow_count),
													DialogBase.Type.Confirm,
													Localization.Get("DIALOG_BUTTON_OK"),
													Localization.Get("DIALOG_BUTTON_OK")
													);

			DialogMessage.Open(data, null, null, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
		}
	}

	private	int	GetOverflowCount(IEnumerable<SvItemData> items)
	{
		List<SvQuestRewardClearBonus>	stockItems = GetStockItems();

		// Counts crew, legendary crew and unique crew entries among the stock clear bonuses, then
		// subtracts the same categories in items. Example: 5 stock crew entries and 3 received
		// give 2, which the dialog text reports.
		int	crew_count_src = 0;
		foreach (var item in stockItems)
		{
			if (item.item.category == ItemDef.CREW
				|| item.item.category == ItemDef.CREW_LEGEND
				|| item.item.category == ItemDef.UNIQ_CREW)
			{
				++crew_count_src;
			}
		}

		int	result_crews = 0;
		foreach (var item in items)
		{
			if (item.category == ItemDef.CREW
				|| item.category == ItemDef.CREW_LEGEND
				|| item.category == ItemDef.UNIQ_CREW)
			{
				++result_crews;
			}
		}

		return	(crew_count_src - result_crews);
	}

	private	List<SvQuestRewardClearBonus>	GetStockItems()
	{
		List<SvQuestRewardClearBonus>	item_list = new List<SvQuestRewardClearBonus>();

		List<SvQuestData>	base_quests = QuestUtil.GetBaseQuestBySeries( DataTableManager.GetData<MapSeries>( GameDef.MAP_SERIES_NORMAL ).GetIds() );
		foreach (var quest in base_quests)
		{
			if (IsClearedQuest(quest.boss_quest_id) == true)
			{
				SvQuestRewardClearBonus[]	bonus_list = BaseDataManager.GetQuestClearBonus(quest.id);
				// A quest with no clear-bonus data adds nothing.
				if (bonus_list != null)
					item_list.AddRange(bonus_list);
			}
		}
		return	item_list;
	}

	private	bool	IsClearedQuest(int quets_id)
	{
		SvQuestAllData	questData = QuestUtil.GetUserQuestByID(quets_id);
		if (questData != null)
			return ( questData.is_cleared == 1 );
		return false;
	}

	private bool IsExcludeItems(SvItemData item)
	{
		// A null item never counts as excluded, so it is listed.
		if (item == null)
		{
			return false;
		}

		return IsExcludeItems(item.category, item.id);
	}

	private bool IsExcludeItems(int category, int id)
	{
		if (m_exclude_items == null)
		{
			return false;
		}

		// Matches on category and id only; num is ignored.
		return LinqWrapper.Linq.Any(m_exclude_items, ex_item => ex_item.category == category && ex_item.id == id);
	}
};
