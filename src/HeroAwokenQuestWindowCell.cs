/*
 * One row in the awakening quest window, showing a title, an area and position line, and one of
 * three states: locked, cleared or go. Awake hides all three state objects. SetupDrama or
 * SetupQuest then turns on the one that fits. For a quest, the state comes from the player's quest
 * record. A quest with a record that is not cleared gets the go button, with a click handler that
 * jumps to the quest map, when QuestUtil.CanPlayQuest allows it; otherwise it gets the locked
 * state.
 */
using UnityEngine;


public class HeroAwokenQuestWindowCell : MonoBehaviour
{
	/// <summary>
	/// Exposes the go-state object; it has a click handler only when SetButton chose the go state.
	/// </summary>
	public GameObject QuestButton { get { return m_opened_obj; } }
	
	[SerializeField]
	private UILabel m_title = null;
	[SerializeField]
	private UILabel m_info = null;
	
	[SerializeField]
	private GameObject m_none_obj = null;
	[SerializeField]
	private UILabel m_none_label = null;
	[SerializeField]
	private GameObject m_opened_obj = null;
	[SerializeField]
	private UILabel m_opened_label = null;
	[SerializeField]
	private GameObject m_cleared_obj = null;
	[SerializeField]
	private UILabel m_cleared_label = null;

	private void Awake()
	{
		m_none_obj.SetActive(false);
		m_opened_obj.SetActive(false);
		m_cleared_obj.SetActive(false);
	}

	public void SetupDrama(bool is_drama_played)
	{
		m_title.text = Localization.Get ("AWOKEN_QUEST_DIALOG_INTRO_DRAMA");
		m_info.text = Localization.Get ("AWOKEN_QUEST_DIALOG_AGITO");
		if(is_drama_played)
		{
			SetClearedButton();
		}
		else
		{
			SetNoneButton();
		}
	}
	
	public void SetupQuest(SvQuestData quest_data)
	{
		SetText(quest_data);
		SetButton(quest_data);
	}

	// 文字設定
	private void SetText(SvQuestData quest_data)
	{
		m_title.text = quest_data.title_text;

		string area_position_str = Localization.Get("AWOKEN_QUEST_DIALOG_AREA_POSITION");
        // The area_str and position_str arguments fill the localized format string in that order.
        MapArea mapAreaData = DataTableManager.GetData<MapArea>(quest_data.area_id);
		string area_str = mapAreaData.GetTitle();
		SvMapHubData mhdata = BaseDataManager.GetMapHubData(quest_data.area_id, quest_data.position_id);
		string position_str = mhdata.title_text;
		m_info.text = string.Format(area_position_str, area_str, position_str);
	}

	// ボタン設定
	private void SetButton(SvQuestData quest_data)
	{
		// No player record for the quest means it has not been opened, so it shows as locked.
		if (UserDataManager.Quests.ContainsKey(quest_data.id) == false)
		{
			SetNoneButton();
		}
		else
		{
			SvQuestAllData qadata = UserDataManager.Quests[quest_data.id];
			// Only the value 1 counts as cleared.
			if(qadata.is_cleared == 1)
			{
				SetClearedButton();
			}
			else
			{
				if (QuestUtil.CanPlayQuest(quest_data.id))
				{
					SetOpenedButton();
					UIEventListener.Get(this.m_opened_obj).onClick = delegate(GameObject go)
					{
                	    MapArea mapAreaData = DataTableManager.GetData<MapArea>(quest_data.area_id);
						string area_str = mapAreaData.GetTitle();
						// Sets the area title as a format argument before JumpQuestMap, so the
						// confirmation dialog can include it.
						DialogBase.SetContextFormatStrings(new string[]{area_str});
						QuestUtil.JumpQuestMap(quest_data.id, true, DIALOG_KIND.QUEST_JUMP_SKILL_CONFIRM);
					};
				}
				else
				{
					SetNoneButton();
				}
			}
		}
	}

	/// <summary>
	/// Each Set…Button shows its own state object but does not hide the others, so it relies on
	/// Awake having hidden all three.
	/// </summary>
	private void SetClearedButton()
	{
		this.m_cleared_obj.SetActive(true);
		this.m_cleared_label.text = Localization.Get ("AWOKEN_QUEST_DIALOG_CLEARED");
	}
	
	private void SetNoneButton()
	{
		this.m_none_obj.SetActive(true);
		this.m_none_label.text = Localization.Get ("AWOKEN_QUEST_DIALOG_NOT_CLEARED");
	}
	
	private void SetOpenedButton()
	{
		this.m_opened_obj.SetActive(true);
		this.m_opened_label.text = Localization.Get ("AWOKEN_QUEST_DIALOG_GO");
	}
}
