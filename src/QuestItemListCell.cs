/*
 * Fills one row of the quest reward list. Setup stores the item, sets the category banner and
 * background by reward type, builds a crew icon or an item icon depending on the category, then
 * writes the name, held count and caption. The owning window then calls SetRemainText_Amount or
 * SetRemainText_Count to show a remaining count, and SetRewardCategory_Done to gray out rewards
 * already received. Item returns the item last passed to Setup.
 */
using UnityEngine;

public class QuestItemListCell : MonoBehaviour
{
	private	const string	REWARD_CATEGORY_BG_FIRST_CLEAR = "common_frame_64";
	private	const string	REWARD_CATEGORY_BG_SP = "common_frame_65";

	/*--------------------------------------------------*/

	[SerializeField] private	GameObject	m_reward_category_root;		//	each Reward_Category main objects
	[SerializeField] private	UISprite	m_reward_category_bg;		//	each Reward_Category's background
	[SerializeField] private	UILabel		m_reward_category_title;	//	each Reward_Category's title text.

	[SerializeField] private	Transform	m_icon_node;
	[SerializeField] private	UILabel		m_item_name;				// item name
	[SerializeField] private	UILabel		m_has_count;				// hold items count
	[SerializeField] private	UILabel		m_remain_count;				// remain item counts to get
	[SerializeField] private	UILabel		m_caption_text;				// item description
	[SerializeField] private	UILabel		m_clear_bonus_done;
	[SerializeField] private	UISprite	m_cell_bg;					//	cell's background

	/// <summary>
	/// Background tints picked per reward type by both SetRewardCategory and
	/// SetRewardCategory_Done.
	/// </summary>
	[SerializeField] private	Color		BG_COLOR_FIRST_CLEAR;
	[SerializeField] private	Color		BG_COLOR_SPECIAL;
	[SerializeField] private	Color		BG_COLOR_DROP;

	private SvItemData m_item = null;



	public 	SvItemData Item { get { return m_item; } }

	public	void	Setup(SvItemData item, int quest_reward_type)
	{
		m_item = item;

		SetRewardCategory(item, quest_reward_type);

		// All three crew categories take the crew icon path, which still falls back to an item
		// icon when param is not a crew id.
		if (item.category == ItemDef.CREW
			|| item.category == ItemDef.CREW_LEGEND
			|| item.category == ItemDef.UNIQ_CREW)
		{
			CreateCrewIcon(item, quest_reward_type);
		}
		else
		{
			CreateIcon(item, quest_reward_type);
		}

		SetText(item);
	}

	/**
	 * Set up the category of reward.
	 */
	private void SetRewardCategory(SvItemData item, int quest_reward_type)
	{
		// A type value that matches no branch leaves the banner and background as they were.
		if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_FIXED)
		{
			m_cell_bg.color = BG_COLOR_SPECIAL;

			m_reward_category_root.SetActive(true);
			m_reward_category_bg.spriteName = REWARD_CATEGORY_BG_SP;
			m_reward_category_title.text = Localization.Get("ITEM_FIXED_DROP");
		}
		else if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_NONE)
		{
			m_reward_category_root.SetActive(false);
			m_cell_bg.color = BG_COLOR_DROP;
		}
		else if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_NUM
				|| quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_FIRST)
		{
			m_cell_bg.color = BG_COLOR_FIRST_CLEAR;

			m_reward_category_root.SetActive(true);
			m_reward_category_bg.spriteName = REWARD_CATEGORY_BG_FIRST_CLEAR;
			m_reward_category_title.text = Localization.Get("ITEM_CLEAR_BONUS_DROP");
		}
	}

	public void SetRewardCategory_Done(int quest_reward_type)
	{
		// Grays every widget, inactive ones included, before the background tint is restored
		// below; in the other order the tint would be lost.
		UIWidget[]	widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
		foreach (var widget in widgets)
		{
			widget.color = Color.gray;
		}

		if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_FIXED)
		{
			m_cell_bg.color = BG_COLOR_SPECIAL;
		}
		else if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_NONE)
		{
			m_cell_bg.color = BG_COLOR_DROP;
		}
		else if (quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_NUM
				|| quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_FIRST)
		{
			m_cell_bg.color = BG_COLOR_FIRST_CLEAR;
		}

		// The done label is set back to white after the graying pass so it isn't left gray.
		m_clear_bonus_done.color = Color.white;
		m_clear_bonus_done.gameObject.SetActive(true);
		m_clear_bonus_done.text = Localization.Get("QUEST_LIST_FIRST_CLEAR_REWARD_ALREADY_GOT");
	}

	/// create item icon
	private void CreateIcon(SvItemData item, int quest_reward_type)
	{
		ItemIconResult icon = IconBase.Create<ItemIconResult>( IconType.ItemRtsResult );
		if (icon != null)
		{
			icon.SetItem(item);
			icon.Extend_TouchInfoFrame();

			icon.gameObject.transform.parent = m_icon_node;
			icon.gameObject.transform.localPosition = Vector3.zero;
			icon.gameObject.transform.localScale = Vector3.one;
		}
	}

	/// create crew icon
	private void CreateCrewIcon(SvItemData item, int quest_reward_type)
	{
		// if the item's category is crew, then param is svcrew id.
		long svcrew_id;
		GameObject icon_obj = null;

		// A param that parses as a long is taken as the user's crew id and shown with a crew icon;
		// anything else gets a plain result item icon without the touch info frame.
		if (long.TryParse(item.param, out svcrew_id))
		{
			var icon = IconBase.Create<CrewIcon>(IconType.Crew);
			icon.SetCrew(svcrew_id, true);

			// #277:[バグ]完了報酬アイテムを使って作られた仲間は動的アイコンだが
			//		未完了報酬アイテムの場合は静的アイコンの為、
			//		タップ時に表示される情報枠のタッチイベント動作が異なる。
			//		どちらでも動的アイコン化されているようにしてください。

			icon.SetButtonStyle(false);
			icon.Extend_TouchInfoFrame();
			icon_obj = icon.gameObject;
		}
		else
		{
			var icon = IconBase.Create<ItemIconResult>( IconType.ItemRtsResult );
			icon.SetItem(item);
			icon_obj = icon.gameObject;
		}

		// Both branches assign icon_obj, so whichever icon was made is placed under m_icon_node
		// with reset position and scale.
		if (icon_obj != null)
		{
			icon_obj.transform.parent = m_icon_node;
			icon_obj.transform.localPosition = Vector3.zero;
			icon_obj.transform.localScale = Vector3.one;
		}
	}

	private void SetText(SvItemData item)
	{
		m_item_name.text = ItemUtil.GetItemName(item.category, item.id);

		switch (item.category)
		{
		case ItemDef.HERO_WANTED_POSTER:
		case ItemDef.HERO_WANTED_POSTER_LEGEND:
			SetTextHeroWantedPoster(item);
			break;
		// CREW_LEGEND is not listed here, so it falls through to SetTextNormalItem even though it
		// uses the crew icon.
		case ItemDef.CREW:
		case ItemDef.UNIQ_CREW:
			SetTextCrew(item);
			break;
		default:
			SetTextNormalItem(item);
			break;
		}
	}

	private void SetTextCrew(SvItemData item)
	{
		string skill_message = string.Empty;
		long svcrew_id;
		// A parseable param means a user crew: the held and remaining counts are hidden and the
		// caption lists its skill names; otherwise the row is treated as a normal item.
		if (long.TryParse(item.param, out svcrew_id))
		{
			// has not hold count
			m_has_count.gameObject.SetActive(false);
			m_remain_count.gameObject.SetActive(false);

			SvUserCrewData userCrewData = UserDataManager.Crews[svcrew_id];

			// set skill name
			string skill_name = CrewUtil.GetCrewSkillName(userCrewData.skill1_id);
			// Empty skill names are skipped and names are joined with ", ". Example: skill1 "A",
			// skill2 empty, skill3 "B" and skillex empty give "A, B".
			if (skill_name != string.Empty)
			{
				skill_message += skill_name;
			}
			skill_name = CrewUtil.GetCrewSkillName(userCrewData.skill2_id);
			if (skill_name != string.Empty)
			{
				skill_message += ", " + skill_name;
			}
			skill_name = CrewUtil.GetCrewSkillName(userCrewData.skill3_id);
			if (skill_name != string.Empty)
			{
				skill_message += ", " + skill_name;
			}
			skill_name = CrewUtil.GetCrewSkillName(userCrewData.skillex_id);
			if (skill_name != string.Empty)
			{
				skill_message += ", " + skill_name;
			}

			// set skill
			m_caption_text.text = skill_message;
		}
		else
		{
			SetTextNormalItem(item);
		}
	}

	private void SetTextNormalItem(SvItemData item)
	{
		// CP and the crew categories have no held count to show, so that label is hidden.
		if (item.category == ItemDef.CP
			|| item.category == ItemDef.CREW
			|| item.category == ItemDef.CREW_LEGEND
			|| item.category == ItemDef.UNIQ_CREW)
		{
			// has not hold count
			m_has_count.gameObject.SetActive(false);
		}
		else
		{
			SvItemData has_data = UserDataManager.GetItemData(item.category, item.id);
			// The held count is 0 when the user has no record, and parameter categories replace it
			// with the user's parameter value.
			int has_count = has_data != null ? has_data.num : 0;

			if (CommonUtil.IsParameter(item.category))
			{
				has_count = CommonUtil.GetUserParam(item.category);
			}

			// set have item count
			m_has_count.text = string.Format(
					Localization.Get("QUEST_ITEM_DETAIL_HAS_COUNT"),
					has_count);
		}

		// The remaining label starts hidden; the window's SetRemainText_* calls turn it back on.
		m_remain_count.gameObject.SetActive(false);
		// set item explanation
		m_caption_text.text = ItemUtil.GetItemExplanation(item.category, item.id);
	}

	private void SetTextHeroWantedPoster(SvItemData item)
	{
		// Wanted posters get their explanation and held count; the remaining label is hidden, as
		// for normal items.
		SvHeroData	svHero = CharaHero.GetSvHeroData(item.id);

		SvItemData has_data = UserDataManager.GetItemData(item.category, item.id);
		int has_count = has_data != null ? has_data.num : 0;

		int	left_wp = (svHero.wanted_poster - has_count);
		if (left_wp < 0)
		{
			left_wp = 0;
		}

		// set item explanation
		m_caption_text.text = ItemUtil.GetItemExplanation(item.category, item.id);

		// set have item count
		m_has_count.text = string.Format(
								Localization.Get("QUEST_ITEM_DETAIL_HAS_COUNT"),
								has_count);

		m_remain_count.gameObject.SetActive(false);
	}

	public void SetRemainText_Amount(int remain)
	{
		m_remain_count.gameObject.SetActive(true);
		m_remain_count.text = string.Format(Localization.Get("QUEST_ITEM_DETAIL_REMAIN_AMOUNT"), remain);
	}

	public void SetRemainText_Count(int left, int max)
	{
		m_remain_count.gameObject.SetActive(true);
		// Formats left and max into the localized count text, e.g. 2 and 5 for a bonus with two of
		// five still to get; finished clear bonuses pass 0 as left.
		m_remain_count.text = string.Format(Localization.Get("QUEST_ITEM_DETAIL_REMAIN_COUNT"), left, max);
	}
};
