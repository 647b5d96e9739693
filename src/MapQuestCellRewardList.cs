/*
 * Fills a quest cell's reward panel with NGUI icons. SetupDrop loads the base quest and adds the
 * special reward, the fixed-pack rewards and then the drop-pack rewards to one grid, in that
 * order. use_icon_count is shared across those steps, so the fixed and drop loops stop once it
 * reaches DropIconMax. SetupClearBonus separately fills the clear-reward grid with at most
 * CLEAR_REWARD_MAX icons picked by GetCBIcon. GetDropItemAll returns the same reward data without
 * building icons. use_icon_count only grows during setup, so Clear must run before SetupDrop is
 * called again on the same panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapQuestCellRewardList : MonoBehaviour
{
	/// <summary>
	/// Caps the clear-bonus icons at two; GetCBIcon and GetRewardIcon both stop at this count.
	/// </summary>
	const int CLEAR_REWARD_MAX = 2;

	/// <summary>
	/// Selects which overlay CreateFrame switches on for an icon.
	/// </summary>
	enum FrameType
	{
		Fixed,
		WantedPoster
	}

	[SerializeField] UILabel m_title;

	[SerializeField] UILabel m_clear_reward_title;

	[SerializeField] UILabel m_clear_reward_got_text;

	[SerializeField] GameObject m_clear_reward_root;

	[SerializeField] UIGrid m_clear_reward_item_grid;

	[SerializeField] UISprite m_clear_reward_bg;

	[SerializeField] UIGrid m_reward_grid;

	[SerializeField] GameObject m_icon_prefab;

	/// <summary>
	/// Serialized, so the inspector value replaces this default. The special icon counts toward it
	/// but is never stopped by it. For example, 1 special plus 3 fixed icons gives a count of 4,
	/// which leaves room for a single drop icon.
	/// </summary>
	[SerializeField] int m_drop_icon_max = 5;

	/// <summary>
	/// Running count of icons placed in m_reward_grid. It is reset only by Clear.
	/// </summary>
	int use_icon_count;

	public int UseIconCount
	{
		get
		{
			return use_icon_count;
		}
	}

	public int DropIconMax
	{
		get
		{
			return m_drop_icon_max;
		}
	}

	public void SetupDrop(SvQuestAllData quest_one)
	{
		this.SetupDrop(quest_one.quest_id);
	}

	/// <summary>
	/// The order matters. Each step adds to use_icon_count, so the fixed rewards take the free
	/// slots before the drop rewards.
	/// </summary>
	public void SetupDrop(int quest_id)
	{
		var quest_data = QuestUtil.GetBaseQuestByID(quest_id);

		m_title.text = Localization.Get("QUEST_LIST_REWARD_PICK_UP");
		SetSpecialReward(quest_data);
		SetFixedDropReward(quest_data);
		SetDropReward(quest_data);

		// Makes the grid lay out the newly parented icons again.
		m_reward_grid.repositionNow = true;
	}

	/// <summary>
	/// Unlike SetupDrop, this list is not limited by DropIconMax. Fixed items are included whatever
	/// their is_fixed flag, and they come in the same special, fixed, drop order.
	/// </summary>
	public List<SvItemData> GetDropItemAll(int quest_id)
	{
		var quest_data = QuestUtil.GetBaseQuestByID(quest_id);

		List<SvItemData> ret = new List<SvItemData>();
		ret.AddRange(GetSpecialRewardItem(quest_data));

		var fixed_items = GetFixedDropRewardItems(quest_data);

		foreach(var fix_item in fixed_items)
		{
			ret.Add(fix_item.reward);
		}

		ret.AddRange(GetDropRewardItem(quest_data));

		return ret;
	}

	public void Clear()
	{
		Clear(m_clear_reward_item_grid);
		Clear(m_reward_grid);
		use_icon_count = 0;
	}

	/// <summary>
	/// Skips the grid's own transform so that only the icons under it are destroyed. Unity's
	/// Destroy is deferred to the end of the frame, so the children are still present until then.
	/// </summary>
	void Clear(UIGrid grid)
	{
		foreach(var child in grid.GetChildList())
		{
			if(child == grid.transform)
			{
				continue;
			}

			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Placed without checking DropIconMax, so the special reward always shows when
	/// GetSpecialRewardIcon yields it.
	/// </summary>
	void SetSpecialReward(SvQuestData quest_data)
	{
		var icons = GetSpecialRewardIcon(quest_data);

		if(icons != null)
		{
			foreach(var icon in icons)
			{
				icon.transform.parent = m_reward_grid.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
			}

			use_icon_count += icons.Length;
		}
	}

	IconBase[] GetSpecialRewardIcon(SvQuestData quest_data)
	{
		List<IconBase> ret = new List<IconBase>();

		if (!ItemUtil.IsGotHeroWantedPoster(quest_data.win_sp_item_kind, quest_data.win_sp_item_id))
		{
			// 指名手配書を持って無ければアイコンを表示
			IconBase icon = CreateIcon(quest_data.win_sp_item_kind, quest_data.win_sp_item_id, 1);

			if (icon != null)
			{
				ret.Add(icon);
			}
		}

		return ret.ToArray();
	}

	/// <summary>
	/// Uses the same condition as GetSpecialRewardIcon, with the count fixed at 1.
	/// </summary>
	List<SvItemData> GetSpecialRewardItem(SvQuestData quest_data)
	{
		List<SvItemData> ret = new List<SvItemData>();

		if (!ItemUtil.IsGotHeroWantedPoster(quest_data.win_sp_item_kind, quest_data.win_sp_item_id))
		{
			// 指名手配書を持って無ければアイコンを表示
			SvItemData icon_data = new SvItemData()
			{
				category = quest_data.win_sp_item_kind,
				id = quest_data.win_sp_item_id,
				num = 1
			};

			ret.Add(icon_data);
		}

		return ret;
	}

	/// <summary>
	/// The slot is counted even when CreateIcon returns null, so a skipped icon still uses up part
	/// of DropIconMax.
	/// </summary>
	void SetFixedDropReward(SvQuestData quest_data)
	{
		var datas = GetFixedDropRewardItems(quest_data);

		foreach(var data in datas)
		{
			if (use_icon_count >= this.DropIconMax)
			{
				break;
			}

			var icon = CreateIcon(data.reward.category, data.reward.id, data.reward.num);

			if(icon != null)
			{
				icon.transform.parent = m_reward_grid.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;

				// Kinds 18 and 47 already carry a wanted-poster frame from CreateIcon. CreateFrame
				// reuses that frame and switches it to the fixed style.
				if(data.is_fixed == 1)
				{
					CreateFrame(icon, FrameType.Fixed);
				}
			}

			use_icon_count++;
		}
	}

	/// <summary>
	/// Pack id 0 is skipped. Entries are deduplicated across packs when category, id and num all
	/// match. For example, item 5 ×3 in two packs is kept once, while ×3 and ×2 are both kept. A
	/// missing pack is logged and then skipped.
	/// </summary>
	List<SvFixedItemData> GetFixedDropRewardItems(SvQuestData quest_data)
	{
		List<SvFixedItemData> ret = new List<SvFixedItemData>();

		if (quest_data.reward_fixed_list != null)
		{
			var fix_pack_ids = quest_data.reward_fixed_list;

			foreach (var pack_id in fix_pack_ids)
			{
				if (pack_id == 0)
				{
					continue;
				}

				var reward_data = BaseDataManager.GetQuestFixedRewardPackList(pack_id);

				if (reward_data != null)
				{
					foreach (var reward in reward_data)
					{
						var item = reward;

						// is_fixed is not part of the match, so the first matching entry's flag is
						// the one kept.
						if (ret.Find(a => a.reward.category == item.reward.category && a.reward.id == item.reward.id && a.reward.num == item.reward.num) == null)
						{
							ret.Add(item);
						}
					}
				}
				else
				{
					Debug.LogError(string.Format("QuestDataに設定されている固定報酬テーブルIDのレコードが定義されていません. quest_id:{0}, fixed_reward_pack_id:{1}", quest_data.id, pack_id));
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Follows the same pattern as SetFixedDropReward, but without frames, and shares the same
	/// counter and cap.
	/// </summary>
	void SetDropReward(SvQuestData quest_data)
	{
		var datas = GetDropRewardItem(quest_data);

		foreach (var data in datas)
		{
			if (use_icon_count >= this.DropIconMax)
			{
				break;
			}

			var icon = CreateIcon(data.category, data.id, data.num);

            if (icon != null)
			{
				icon.transform.parent = m_reward_grid.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
			}

			use_icon_count++;
        }
	}

	/// <summary>
	/// Pack id 0 is skipped, and entries matching on category, id and num are kept once, in the
	/// order of the pack list.
	/// </summary>
	List<SvItemData> GetDropRewardItem(SvQuestData quest_data)
	{
		List<SvItemData> ret = new List<SvItemData>();

		if (quest_data.reward_pack_list != null)
		{
			var drop_pack_ids = quest_data.reward_pack_list;

			foreach (var pack_id in drop_pack_ids)
			{
				if (pack_id == 0)
				{
					continue;
				}

				var reward_data = BaseDataManager.GetQuestRewardPackList(pack_id);

				foreach (var reward in reward_data)
				{
					var item = reward;

					if (ret.Find(a => a.category == item.category && a.id == item.id && a.num == item.num) == null)
					{
						ret.Add(item);
					}
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// An existing frame component under the icon is reused, so one icon never gets two frames.
	/// Only when none exists is m_icon_prefab instantiated as a child of the icon.
	/// </summary>
	void CreateFrame(IconBase icon, FrameType type) 
	{
		if(icon == null)
		{
			return;
		}

		MapQuestListRewardListFrame frame = null;
		frame = icon.GetComponentInChildren<MapQuestListRewardListFrame>();

		if(frame == null)
		{
			var go = Instantiate(m_icon_prefab);
			go.transform.parent = icon.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			frame = go.GetComponent<MapQuestListRewardListFrame>();
		}

		if(frame != null)
		{
			switch (type)
			{
				case FrameType.Fixed:
					frame.SetFixedFrame();
					break;
				case FrameType.WantedPoster:
					frame.SetWantedFrame();
					break;
			}
		}
	}

	void SetActiveClearRewardRoot(bool active)
	{
		// Unity's bool conversion also treats a destroyed object as absent here.
		if(m_clear_reward_root)
		{
			m_clear_reward_root.SetActive(active);
		}
	}

	/// <summary>
	/// A kind of zero or below gives null. Kind 4 builds a ship icon at level 1 with the level
	/// hidden, and num is ignored. Kinds 18 and 47 build item icons with a wanted-poster frame.
	/// Every other kind builds a plain item icon.
	/// </summary>
	public IconBase CreateIcon(int kind, int id, int num = 0)
	{
		if (kind <= 0)
		{
			return null;
		}

		switch (kind)
		{
			case 4:
				{
					var ret = ShipIcon.Create();
					ret.SetShip(id, 1, false);
					ret.DisableLevel();
					ret.SetDepth(m_clear_reward_bg);

                    return ret;
				}
			case 18:
			case 47:
				{
					var ret = IconBase.Create<ItemIcon>(IconType.Item);
					ret.SetItem(kind, id, num);
					ret.SetDepth(m_clear_reward_bg);
					ret.SetButtonStyle(false);
					ret.SetNoneNumFlag(false);
					CreateFrame(ret, FrameType.WantedPoster);

					return ret;
				}
			default:
				{
					var ret = IconBase.Create<ItemIcon>(IconType.Item);
					ret.SetItem(kind, id, num);
					ret.SetDepth(m_clear_reward_bg);
					ret.SetButtonStyle(false);
					ret.SetNoneNumFlag(false);

					return ret;
				}
		}
	}

	/// <summary>
	/// The got text is cleared first so that an earlier message does not carry over. When no icons
	/// are returned, the whole clear-reward root is hidden. When already_got is true, the message
	/// is shown and every icon is greyed out.
	/// </summary>
	public void SetupClearBonus(SvQuestData quest_data, SvQuestAllData quest_one)
	{
		m_clear_reward_title.text = Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD");
		m_clear_reward_got_text.text = string.Empty;
		bool already_got = false;

		var icons = GetCBIcon(quest_one, quest_data, out already_got);

		if (icons != null && icons.Length > 0)
		{
			SetActiveClearRewardRoot(true);

			if(already_got)
			{
				m_clear_reward_got_text.text = Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD_ALREADY_GOT");
			}

			foreach (var icon in icons)
			{
				icon.transform.parent = m_clear_reward_item_grid.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				icon.SetButtonStyle(false);

				if(already_got)
				{
					icon.SetDisabledColor();
				}
			}

			m_clear_reward_item_grid.repositionNow = true;
		}
		else
		{
			SetActiveClearRewardRoot(false);
		}
	}

	/// <summary>
	/// can_get is stored as an int so that CompareCBItem can subtract it.
	/// </summary>
	class CBItem
	{
		public CBType type;
		public int id;
		public SvItemData item_data;
		public int can_get;
		public int index;

		public CBItem(CBType _type, int _id, SvItemData _item_data, bool _can_get, int _index)
		{
			type = _type;
			id = _id;
			item_data = _item_data;
			can_get = _can_get ? 1 : 0;
			index = _index;
		}
	}

	/// <summary>
	/// The declaration order is the sort order used between types in CompareCBItem.
	/// </summary>
	enum CBType
	{
		ClearBonus,
		Ship,
		Landmark
	}

	/// <summary>
	/// Collects candidates from clear bonuses, win ships and the landmark, sorts them, and builds
	/// icons for the first CLEAR_REWARD_MAX. already_got is false when any bonus can still be
	/// collected or the quest is not yet cleared. Items that cannot be collected are greyed out.
	/// They are captioned only while already_got is false, since otherwise the shared label already
	/// says so.
	/// </summary>
	IconBase[] GetCBIcon(SvQuestAllData quest_one, SvQuestData quest_data, out bool already_got)
	{
		int quest_id = quest_data.id;
		// A null quest_one counts as not first.
		bool is_first = quest_one != null && quest_one.is_cleared == 0;

		List<IconBase> ret = new List<IconBase>();

		already_got = true;

		if(CanClearBonus(quest_id) || is_first)
		{
			already_got = false;
		}
		
		List<CBItem> items = new List<CBItem>();

		var clearbonuses = BaseDataManager.GetQuestClearBonus(quest_id);

		if (clearbonuses != null)
		{
			var uclearbonuses = UserDataManager.GetQuestClearBonus(quest_id);
			int index = 0;

			foreach (var data in clearbonuses)
			{
				int got_num = 0;

				if (uclearbonuses != null && uclearbonuses.ContainsKey(data.bonus_id))
				{
					got_num = uclearbonuses[data.bonus_id].get_num;
				}

				// A bonus is collectible while the user's get_num is below bonus_max_num. The
				// running index keeps table order as the final tie-break.
				var item = new CBItem(CBType.ClearBonus, data.item.id, data.item, got_num < data.bonus_max_num, index++);
				items.Add(item);
			}
		}

		if (quest_data.win_ship_list != null && quest_data.win_ship_list.Length > 0)
		{
			for(int i = 0; i < quest_data.win_ship_list.Length; i++)
			{
				// Ships and the landmark are collectible only on a first clear.
				var item = new CBItem(CBType.Ship, quest_data.win_ship_list[i], null, is_first, i);
				items.Add(item);
			}
		}

		if (quest_data.win_landmark != 0)
		{
			var item = new CBItem(CBType.Landmark, quest_data.win_landmark, null, is_first, 0);
			items.Add(item);
		}

		if (items.Count > 0)
		{
			items.Sort(CompareCBItem);

			for (int i = 0; i < CLEAR_REWARD_MAX; ++i)
			{
				if(i >= items.Count)
				{
					break;
				}

				switch (items[i].type)
				{
					case CBType.ClearBonus:
						{
							var icon = IconBase.Create<ItemIcon>(IconType.Item);

							icon.SetItem(items[i].item_data);
							icon.SetDepth(m_clear_reward_bg);

							if(items[i].can_get == 0)
							{
								icon.SetDisabledColor();

								if(!already_got)
								{
									icon.SetGeneralCaption(Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD_ALREADY_GOT"));
								}
							}

							ret.Add(icon);
							break;
						}
					case CBType.Ship:
						{
							var icon = ShipIcon.Create();

							int ship_id = items[i].id;

							icon.SetShip(ship_id, 1, false);
							icon.SetDepth(m_clear_reward_bg);
							icon.DisableLevel();

							if (items[i].can_get == 0)
							{
								icon.SetDisabledColor();

								if (!already_got)
								{
									icon.SetGeneralCaption(Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD_ALREADY_GOT"));
								}
							}

							ret.Add(icon);
							break;
						}
					case CBType.Landmark:
						{
							var icon = IconBase.Create<ItemIcon>(IconType.Item);
							
							// Landmarks are shown as item icons with the fixed kind 20 and a count
							// of 1.
							icon.SetItem(20, items[i].id, 1);
							icon.SetDepth(m_clear_reward_bg);

							ret.Add(icon);

							if (items[i].can_get == 0)
							{
								icon.SetDisabledColor();

								if (!already_got)
								{
									icon.SetGeneralCaption(Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD_ALREADY_GOT"));
								}
							}

							break;
						}
				}
				
			}
		}

		return ret.ToArray();
	}

	/// <summary>
	/// Collectible items come first (can_get descending), then items are ordered by CBType
	/// declaration order, then by index. For example, a collectible Ship against a non-collectible
	/// ClearBonus gives 0 − 1 = −1, so the Ship comes first.
	/// </summary>
	int CompareCBItem(CBItem a, CBItem b)
	{
		if (b.can_get != a.can_get)
		{
			return b.can_get - a.can_get;
		}

		if(a.type != b.type)
		{
			return (int)a.type - (int)b.type;
		}

		return a.index - b.index;
	}

	/// <summary>
	/// Builds 20 items: 5 ClearBonus, 10 Ship and 5 Landmark. Even i values are collectible, and
	/// the index restarts for each type. The items are sorted and the order is printed through
	/// LogError.
	/// </summary>
	void TestSort()
	{
		List<CBItem> a = new List<CBItem>();
		CBItem[] b = new CBItem[20];

		for (int i = 0; i < b.Length; i++)
		{
			CBType t = CBType.ClearBonus;
			int id = i;

			if (i < 5)
			{
				t = CBType.ClearBonus;
			}
			else if (i < 15)
			{
				id = i - 5;
				t = CBType.Ship;
			}
			else
			{
				id = i - 15;
				t = CBType.Landmark;
			}

			b[i] = new CBItem(t, i, null, ((i + 1) % 2 == 1), id);
			a.Add(b[i]);
		}

		a.Sort(CompareCBItem);

		for(int i = 0; i < a.Count; i++)
		{
			Debug.LogError(a[i].can_get.ToString() + ":" + a[i].id.ToString() + a[i].type.ToString());
		}
	}

	/// <summary>
	/// Picks up to CLEAR_REWARD_MAX icons in source order without sorting. While already_got is
	/// false, fully collected bonuses are skipped. Otherwise every bonus is shown. Ships and then
	/// the landmark only fill the slots that remain.
	/// </summary>
	IconBase[] GetRewardIcon(SvQuestAllData quest_one, SvQuestData quest_data, out bool already_got)
	{
		int quest_id = quest_data.id;
		bool is_first = quest_one != null && quest_one.is_cleared == 0;

		List<IconBase> ret = new List<IconBase>();

		already_got = true;

		if(CanClearBonus(quest_id) || is_first)
		{
			already_got = false;
		}

		// 全クリア報酬
		{
			var clearbonuses = BaseDataManager.GetQuestClearBonus(quest_id);

			if(clearbonuses != null)
			{
				var uclearbonuses = UserDataManager.GetQuestClearBonus(quest_id);

				foreach (var data in clearbonuses)
				{
					if(ret.Count >= CLEAR_REWARD_MAX)
					{
						break;
					}

					int got_num = 0;

					if (uclearbonuses != null && uclearbonuses.ContainsKey(data.bonus_id))
					{
						got_num = uclearbonuses[data.bonus_id].get_num;
					}

					if(!already_got)
					{
						if(got_num >= data.bonus_max_num)
						{
							continue;
						}
						else
						{
							var icon = IconBase.Create<ItemIcon>(IconType.Item);

							icon.SetItem(data.item);
							icon.SetDepth(m_clear_reward_bg);
							ret.Add(icon);
						}
					}
					else
					{
						var icon = IconBase.Create<ItemIcon>(IconType.Item);
						
						icon.SetItem(data.item);
						icon.SetDepth(m_clear_reward_bg);
						ret.Add(icon);
					}
				}
			}
		}

		if(quest_data.win_ship_list != null && quest_data.win_ship_list.Length > 0)
		{
			for (int i = 0; i < quest_data.win_ship_list.Length; ++i)
			{
				if (ret.Count >= CLEAR_REWARD_MAX)
				{
					break;
				}

				var ret_icon = ShipIcon.Create();

				int ship_id = quest_data.win_ship_list[i];

				ret_icon.SetShip(ship_id, 1, false);
				ret_icon.SetDepth(m_clear_reward_bg);
				ret_icon.DisableLevel();

				ret.Add(ret_icon);
			}
		}

		// ランドマーク
		if (ret.Count < CLEAR_REWARD_MAX && quest_data.win_landmark != 0)
		{
			var ret_icon = IconBase.Create<ItemIcon>(IconType.Item);
			ret_icon.SetItem(20, quest_data.win_landmark, 1);
			ret_icon.SetDepth(m_clear_reward_bg);

			ret.Add(ret_icon);
		}

		return ret.ToArray();
	}

	/// <summary>
	/// Returns false when the quest has no bonus table or an empty one. It returns true when the
	/// user has no record for the quest. Otherwise it returns true if any bonus is below its
	/// maximum; for example, max 3 and got 2 gives true.
	/// </summary>
	bool CanClearBonus(int quest_id)
	{
		var clearbonuses = BaseDataManager.GetQuestClearBonus(quest_id);

		if(clearbonuses == null)
		{
			return false;
		}

		if(clearbonuses.Length == 0)
		{
			return false;
		}

		var uclearbonuses = UserDataManager.GetQuestClearBonus(quest_id);

		if(uclearbonuses != null)
		{
			foreach (var data in clearbonuses)
			{
				var got_num = 0;

				if (uclearbonuses.ContainsKey(data.bonus_id))
				{
					got_num = uclearbonuses[data.bonus_id].get_num;
				}

				if(got_num < data.bonus_max_num)
				{
					return true;
				}
			}

			return false;
		}
		else
		{
			return true;
		}
	}
}
