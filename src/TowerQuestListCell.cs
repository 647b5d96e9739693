/*
 * One expandable row in the tower quest list, filled in by Setup from a user quest entry and its
 * base quest definition. Setup sets the title, badge, stamina, scaled enemy power, sortie limit,
 * start-button state and caption, and the reward lists. For friend-share or time-locked quests,
 * the single onUpdate delegate shows a per-frame countdown on the start caption until expiry.
 * Tapping start records the quest as last played, resets the special-battle flags and opens sortie
 * selection, and StartBattle then enters the battle only while the tower event is still held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerQuestListCell : OpenAjustCell {

	#region --- member variables
	[SerializeField]
	private GameObject m_button_start;
	[SerializeField]
	private MapQuestCellRewardList m_reward_list;
	[SerializeField]
	private UILabel m_title_text; // title
	[SerializeField]
	private UILabel m_stamina_text; // スタミナ使用量
	[SerializeField]
	private UISprite m_stamina_bg;
	[SerializeField]
	private UILabel m_potential_text;
	[SerializeField]
	private UILabel m_potential_num;
	[SerializeField]
	private UILabel m_clear_text; // クリア済み
	[SerializeField]
	private UILabel m_max_sortie;
	[SerializeField]
	private UIEventListener m_item_info_button;
	[SerializeField]
	private GameObject m_disable_obj;
	[SerializeField]
	private UILabel m_disable_text;
	[SerializeField]
	private CampaignPartsPercentQuest m_campaign_parts;
	[SerializeField]
	private GameObject[] m_guild_chain_hide_obj;
	[SerializeField]
	private GameObject m_condition_icon_root;
	[SerializeField]
	private UILabel m_condition_icon_label;
	[SerializeField]
	private UISprite m_clear_bg;
	[SerializeField]
	private StartBtnCaption m_button_start_caption;

	/// <summary>
	/// These callbacks let the owning list track which cell is open; they are reported with the
	/// base quest id.
	/// </summary>
	System.Action<int> onCellOpen;
	System.Action<int> onCellClose;
	/// <summary>
	/// Holds at most one countdown handler, either friend-share or locked-quest, and is cleared
	/// when the countdown ends.
	/// </summary>
	System.Action onUpdate;
	SvQuestAllData m_quest_all_data;
	SvQuestData m_quest_data;
	bool m_is_chest_event;
	int m_chest_event_area;
	/// <summary>
	/// The id of the quest_data passed to Setup, which OnClickStart uses; m_quest_data may be a
	/// different record, looked up through the user entry's quest_id.
	/// </summary>
	int m_quest_id;
	DateTime m_friend_share_end;
	DateTime m_locked_quest_end;

	#endregion
	#region method

	#region accessor
	public GameObject StartButton {
		get {return m_button_start;}
	}
	#endregion

	public override void Open () {
		if(onCellOpen != null) {
			onCellOpen(m_quest_data.id);
		}
		base.Open();
	}
	public override void Close () {
		// The close callback fires only when the cell was actually expanded, so a close on a
		// collapsed cell does not clear the list's selection.
		if(onCellClose != null && m_is_stretch) {
			onCellClose(m_quest_data.id);
		}
		base.Close();
	}

	public void Setup(SvQuestAllData quest_all_data, SvQuestData quest_data, System.Action<int> cell_opened, System.Action<int> cell_closed)
	{
		m_quest_all_data = quest_all_data;
		m_quest_id = quest_data.id;
		// The base quest is found through the user entry's quest_id; the title comes from
		// quest_data, but every other field comes from base_quest.
		SvQuestData base_quest = QuestUtil.GetBaseQuestByID(m_quest_all_data.quest_id);
		m_quest_data = base_quest;
		onCellOpen = cell_opened;
		onCellClose = cell_closed;
		SetTitleAndDetail(quest_data.title_text, base_quest.detail_text, m_quest_all_data.general_text);
		SetBadge(m_quest_all_data.is_new == 1, m_quest_all_data.is_cleared == 1);
		SetExpendStamina(base_quest.stamina_cost, base_quest.area_id, base_quest.type, base_quest.id, base_quest.activate_condition, base_quest.activate_parameter);
		SvMapData map_data = BaseDataManager.GetMapData(base_quest.area_id);
		// Enemy power is the base potential scaled by the area's power ratio and truncated, e.g.
		// 1000 × 1.25 gives 1250.
		SetPotentialNum((int)(base_quest.potential * map_data.power_ratio));
		SetMaxSortie(base_quest.max_sortie);
		// Order matters: SetButtonCaption runs after SetButtonActive and can override the button's
		// enabled state for locked quests.
		SetButtonActive(base_quest);
		SetButtonCaption(base_quest.id);
		SetFeaverDrinkButton(base_quest);
		SetFriendShare(base_quest.type == GameDef.QUEST_FRIEND_SHARE, TimeUtil.GetDateTime(m_quest_all_data.expiration_time, true));
		// Runs after SetFriendShare. Because it skips friend-share quests, the two never compete
		// for onUpdate.
		SetLockedQuest();
		SetDropItemButton(base_quest);
		SetConditionIcon(base_quest.id);
		m_reward_list.SetupClearBonus(base_quest, m_quest_all_data);
		m_reward_list.SetupDrop(m_quest_all_data);
	}

	void Refresh(SvQuestAllData quest_all_data)
	{
		m_quest_all_data = quest_all_data;
		SetLockedQuest();
	}

	protected override void Update ()
	{
		// The countdown handler runs before the base update on every frame.
		if(onUpdate != null)
		{
			onUpdate();
		}
		base.Update();
	}

	void SetFriendShare(bool is_friend_share, DateTime end)
	{
		if(is_friend_share == true)
		{
			m_friend_share_end = end;
			onUpdate = OnUpdate_FriendShare;
		}
	}

	void OnUpdate_FriendShare()
	{
		DateTime current = TimeUtil.Now;
		if(m_friend_share_end > current)
		{
			// Remaining time is truncated to whole seconds before formatting, e.g. 90.7 s is shown
			// as 90.
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START") + "\n" + SimFunc.GetTimeString((int)(m_friend_share_end - current).TotalSeconds));
		}else{
			// Once the share window ends, the start button is disabled and the handler removes
			// itself, so the countdown stops.
			m_button_start.GetComponent<UIButton>().isEnabled = false;
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START"));
			onUpdate = null;
		}
	}

	// 期間限定クエスト
	void SetLockedQuest() {
		if(QuestUtil.IsLockedQuest(m_quest_data.id) && m_quest_data.type != GameDef.QUEST_FRIEND_SHARE && QuestUtil.CanPlayLockedQuest(m_quest_data.id)) {
			m_locked_quest_end = TimeUtil.GetDateTime(m_quest_all_data.expiration_time, true);
			onUpdate = OnUpdate_LockedQuest;
		}
	}

	void OnUpdate_LockedQuest() {
		DateTime current = TimeUtil.Now;
		if(m_locked_quest_end > current)
		{
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START") + "\n" + SimFunc.GetTimeString((int)(m_locked_quest_end - current).TotalSeconds));
		}
		else {
			// At expiry the caption is rebuilt from the current lock state rather than left as
			// plain start text.
			SetButtonCaption(m_quest_data.id);
			onUpdate = null;
		}
	}

	/// <summary>
	/// サーバ定義用テキストを生成
	/// </summary>
	string GenerateQuestText(string org_text, string[] texts)
	{
		// Server text marks line breaks with <BR>. Placeholders {0}, {1} and so on are then filled
		// by position, e.g. "Floor {0}<BR>Boss" with ["5"] becomes "Floor 5\nBoss".
		string text = org_text.Replace("<BR>", "\n");
		
		if(texts != null)
		{	// 定義置き換え
			for(int i=0; i<texts.Length; ++i)
			{
				text = text.Replace("{" + i + "}", texts[i]);
			}
		}

		return text;
	}

	void SetTitleAndDetail(string title, string detail, string[] texts) {
		m_title_text.text = GenerateQuestText(title, texts);
		m_potential_text.text = Localization.Get("QUEST_LIST_ENEMY_POWER");
	}

	void SetBadge(bool is_new, bool is_clear) {
		// If both flags are set, the clear label overwrites the new label, and only a cleared
		// quest gets the clear background.
		if (is_new) {
			m_clear_text.text = Localization.Get ("QUEST_LIST_NEW");
		}
		if (is_clear) {
			m_clear_text.text = Localization.Get ("QUEST_LIST_CLEAR");
		}
		m_clear_text.gameObject.SetActive (is_new || is_clear);
		m_clear_bg.enabled = is_clear;
	}

	void SetExpendStamina(int stamina_num, int area_id, int quest_type, int quest_id, int activate_condition, int activate_parameter) {
		m_stamina_text.text = stamina_num.ToString();
	}

	void SetPotentialNum(int potential) {
		m_potential_num.text = SimFunc.GetResourcesStr (potential);
	}

	void SetMaxSortie(int max) {
		// Shows the limit as, e.g., "×3".
		m_max_sortie.text = "×" + max;
	}

	// スタートボタン
	void SetButtonActive(SvQuestData quest_data) {
		// The button is enabled only when the player has a user entry for this quest.
		bool is_playable = QuestUtil.GetUserQuestByID(quest_data.id) != null;
		m_button_start.GetComponent<UIButton>().isEnabled = is_playable;
		bool is_disable = false;
		// The overlay shows when the quest is not yet available and has a message, or when its
		// type cannot be played at all. The message text is always assigned, even when hidden.
		if (!is_playable && !string.IsNullOrEmpty(quest_data.serif_text)){
			is_disable = true;
		}else if( QuestUtil.IsPlayableQuest(quest_data.type) == false ) {
			is_disable = true;
		}
		m_disable_obj.SetActive(is_disable);
		m_disable_text.text = quest_data.serif_text;
	}

	void SetButtonCaption(int quest_id) {
		// A locked quest that cannot be played yet shows the required item and the held count (0
		// when the player has no entry for it), and the button is enabled only when the lock can
		// be opened.
		if(QuestUtil.IsLockedQuest(quest_id) && !QuestUtil.CanPlayLockedQuest(quest_id))
		{
			SvQuestLockData qld = BaseDataManager.GetSvQuestLockData(quest_id);
			SvItemData qd = UserDataManager.GetItemData(qld.item_category, qld.item_id);
			int held_num = qd != null ? qd.num : 0;
			bool can_open = QuestUtil.CanOpenLockedQuest(quest_id);
			// One of two localized texts is chosen by whether the player can open the lock now.
			string description_text_key = can_open ? "QUEST_LIST_LOCKED_2" : "QUEST_LIST_LOCKED_3";
			string item_text = IconTagDef.Get_24(qld.item_category, qld.item_id);
			string description_text = Localization.Get("QUEST_LIST_LOCKED_1");
			string caption_text_2 = string.Format(Localization.Get(description_text_key), item_text, held_num);
			m_button_start_caption.SetMultiText(description_text, caption_text_2);
			m_button_start.GetComponent<UIButton>().isEnabled = can_open;
		}
		else
		{
			 m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START"));
		}
	}

	void SetFeaverDrinkButton(SvQuestData quest_data) {
		m_is_chest_event = false;
		List<SvEventData> event_data = BaseDataManager.GetEventDataByAreaId(quest_data.area_id);
		// The area counts as a chest event when any of its events has a nonzero effect item.
		foreach(SvEventData event_elem in event_data) {
			if (event_elem.effect_item_id != 0) {
				m_is_chest_event = true;
			}
		}
		if (m_is_chest_event) {
			m_chest_event_area = quest_data.area_id;
		}	
	}

	void OnClickStart() {
		SeManager.PlaySelect();
		// The quest is looked up by m_quest_id, and that id is stored as the last quest for
		// StartBattle to read back.
		var quest_data = QuestUtil.GetBaseQuestByID(m_quest_id);
		QuestUtil.SetLastQuest(m_quest_id);
		// These flags are reset so that the battle starts as a normal quest, not as a PvP, GA or
		// guild chain battle.
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		BtlStart.SortieSelect(quest_data.max_sortie, StartBattle);
	}

	void StartBattle() {
		// The event is checked again here because it may have ended while sortie selection was
		// open.
		if(TowerUtil.IsHoldEvent()) {
			BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());
		}else{
			// When the event has ended, the time-over window closes the quest list window after
			// its reply.
			TowerUtil.OpenTimeOverWindow((rep)=>{
				// クエストリストウィンドウを閉じる
				TowerUtil.CloseWindow();
			}, null);
			return;
		}
	}

	// 発見アイテムボタン
	void SetDropItemButton(SvQuestData quest_data) {
		// The handler captures quest_data, so each cell opens the reward list of the quest it was
		// set up with.
		m_item_info_button.onClick = delegate(GameObject go) {
			// アイテムリストを作る
			List<SvItemData> item_list = new List<SvItemData>();
			if(quest_data.reward_pack_list != null)
			{
				foreach(var reward_pack_id in quest_data.reward_pack_list)
				{
					if(reward_pack_id == 0)
					{
						continue;
					}
					var reward_item_list = BaseDataManager.GetQuestRewardPackList(reward_pack_id);
					if(reward_item_list == null) {
						continue;
					}
					foreach(var item in reward_item_list) {
						if(item_list.Find((SvItemData a)=>{ return (a.category == item.category && a.id == item.id && a.num == item.num);} ) == null)
						{
							item_list.Add(item);
						}
					}
				}
			}

			List<SvFixedItemData> fixed_item_data_list = new List<SvFixedItemData>();
			if(quest_data.reward_fixed_list != null)
			{
				foreach(var fixed_id in quest_data.reward_fixed_list)
				{
					var fixed_item_list = BaseDataManager.GetQuestFixedRewardPackList(fixed_id );
					if(fixed_id == 0 || fixed_item_list == null)
					{
						continue;
					}

					foreach(var item in fixed_item_list) {
						if(fixed_item_data_list.Find((SvFixedItemData a)=>{ return (a.reward.category == item.reward.category && a.reward.id == item.reward.id && a.reward.num == item.reward.num);} ) == null)
						{
							fixed_item_data_list.Add(item);
						}
					}
				}
			}

			// クエスト詳細に入る
			QuestItemListWindow.OpenQuestRewardList(quest_data.id, null);
		};
	}

	void SetConditionIcon(int quest_id) {
		SvBattleConditionData data = QuestUtil.GetQuestConditionData(quest_id);
		// The icon shows only when the quest has battle condition data.
		if(data == null) {
			m_condition_icon_root.SetActive(false);
			m_condition_icon_label.text = string.Empty;
		}else{
			m_condition_icon_root.SetActive(true);
			m_condition_icon_label.text = Localization.Get("QUEST_LIST_CONDITION_ICON");
		}
	}

	void OnClickGuildChainRanking(GameObject go) {
		RankingWindow.OpenGuildRanking(GuildRankingCountTypeDef.GUILD_CHAIN_POINT, 0);
	}

	void OnClickGuildChainLog(GameObject go) {
		GuildChainBattleLogWindow.CreateAndOpen(0);
	}


	#endregion

	#region class
	[System.Serializable]
	private class StartBtnCaption
	{
		[SerializeField]
		private UILabel m_single;
		[SerializeField]
		private GameObject[] m_roots;
		int m_type;

		public void SetSingleText(string text) {
			SwitchType(0);
			m_single.text = text;
		}

		public void SetMultiText(string text01, string text02) {
			SwitchType(1);
		}

		/// <summary>
		/// Roots are toggled only on a change, with just the root at index type left active. Since
		/// m_type starts at 0, the first switch to 0 leaves the roots as laid out in the prefab.
		/// </summary>
		void SwitchType(int type)
		{
			if(m_type != type)
			{
				m_type = type;
				for(int i=0; i<m_roots.Length; ++i)
				{
					m_roots[i].SetActive(i == m_type);
				}
			}
		}
	}
	#endregion
}
