/*
 * Fills one expandable row of the map's quest list from a quest's per-user record and its base
 * definition, and keeps the row's start button up to date while it is shown. Setup looks up the
 * base quest by the record's quest_id, then runs a chain of Set* helpers that each drive one
 * widget, so the fields the other methods read (m_quest_data, m_quest_all_data, the chest-event
 * flag and area) are set there first. Open and Close report the quest id to the owner's callbacks.
 * Update runs whichever countdown handler is stored in onUpdate. Refresh swaps in a new record and
 * re-checks only the locked-quest timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds on OpenAjustCell, whose Open, Close, Update and m_is_stretch flag this row uses.
/// </summary>
public class MapQuestListWindowCell : OpenAjustCell {
	[SerializeField] GameObject m_button_start;
	[SerializeField] MapQuestCellBg m_cell_bg;
	[SerializeField] MapQuestCellRewardList m_reward_list;

	[SerializeField] UILabel m_title_text;
	[SerializeField] UILabel m_detail_text;
	[SerializeField] GameObject m_badge;
	[SerializeField] UILabel m_badge_text;
	[SerializeField] UICustomLabel m_stamina_text;
	[SerializeField] UISprite m_stamina_bg;
	[SerializeField] UILabel m_potential_text;
	[SerializeField] UILabel m_potential_num;
	[SerializeField] UILabel m_clear_text;
	[SerializeField] GameObject m_cultivate;
	[SerializeField] UILabel m_max_sortie;
	[SerializeField] UISprite m_medals;
	[SerializeField] UIEventListener m_item_info_button;
	[SerializeField] GameObject m_disable_obj;
	[SerializeField] UILabel m_disable_text;
	[SerializeField] GameObject m_chain_battle;

	[SerializeField] GameObject m_recommend_button;
	[SerializeField] UILabel m_recommend_label;

	[SerializeField] GameObject m_feaver_drink_root;
	[SerializeField] UIEventListener m_feaver_drink_button;
	[SerializeField] AsyncTexture m_feaver_drink_tex;

	[SerializeField] CampaignPartsPercentQuest m_campaign_parts;

	[SerializeField] UIEventListener m_guild_chain_ranking_button;
	[SerializeField] UIEventListener m_guild_chain_log_button;
	[SerializeField] GameObject[] m_guild_chain_show_obj;
	[SerializeField] GameObject[] m_guild_chain_hide_obj;

	[SerializeField] GameObject m_condition_icon_root;
	[SerializeField] UILabel m_condition_icon_label;

	[SerializeField] StartBtnCaption m_button_start_caption;

	/// <summary>
	/// Owner callbacks that receive the quest id. Setup assigns them, and they may stay null.
	/// </summary>
	Action<int> onCellOpen = null;
	Action<int> onCellClose = null;
	/// <summary>
	/// Per-frame handler holding at most one countdown, friend share or locked quest. Each
	/// countdown sets it back to null when its time runs out.
	/// </summary>
	Action onUpdate = null;

	/// <summary>
	/// Per-user record given to Setup or Refresh. Its expiration_time feeds the countdowns.
	/// </summary>
	SvQuestAllData m_quest_all_data = null;

	/// <summary>
	/// Base quest definition looked up in Setup. QuestID and most helpers read it, so using them
	/// before Setup dereferences null.
	/// </summary>
	SvQuestData m_quest_data = null;

	/// <summary>
	/// Set by SetFeaverDrinkButton when any event in the quest's area has a nonzero effect_item_id.
	/// Open reads it to decide whether to build the drink button.
	/// </summary>
	private bool m_is_chest_event = false;

	/// <summary>
	/// Area whose fever campaign is re-checked after a drink is used. It is written only when the
	/// flag is true, so otherwise a reused cell keeps its earlier value.
	/// </summary>
	private int m_chest_event_area = 0;

	public int QuestID {
		get { return m_quest_data.id; }
	}

	public UISprite BG {
		get { return m_cell_bg.BG; }
	}
	
	public UISprite StaminaBG {
		get { return m_stamina_bg; }
	}
	
	public GameObject StartButton {
		get { return m_button_start; }
	}

	/// <summary>
	/// Exposes the base cell's expanded state.
	/// </summary>
	public bool IsStretch {
		get { return m_is_stretch; }
	}

	public override void Open() {
		// Reports the id before the base open runs. The drink button is then built from the flag
		// that Setup stored.
		if (onCellOpen != null) onCellOpen(m_quest_data.id);
		base.Open();
		if(m_is_chest_event == true) {
			OpenFeverDrinkButton();
		}
	}
	public override void Close() {
		// A close is reported only while the cell is expanded, so closing a collapsed cell fires
		// no callback.
		if (onCellClose != null && m_is_stretch) onCellClose(m_quest_data.id);
		base.Close();
	}

	public void Setup(SvQuestAllData quest_one, System.Action<int> cell_opened, System.Action<int> cell_closed) {
		m_quest_all_data = quest_one;
		// Most widget data comes from the base definition. The new and cleared flags, best points,
		// general text and expiry come from quest_one instead.
		SvQuestData base_quest = QuestUtil.GetBaseQuestByID(quest_one.quest_id);
		m_quest_data = base_quest;

		onCellOpen = cell_opened;
		onCellClose = cell_closed;

		m_cell_bg.SetBG(base_quest.type, base_quest.id);

		SetTitleAndDetail(base_quest.title_text, base_quest.detail_text, quest_one.general_text);
		SetBadge(quest_one.is_new == 1, quest_one.is_cleared == 1);
		SetMedals(quest_one.best_point);
		SetExpendStamina(base_quest.stamina_cost, base_quest.area_id, base_quest.type, base_quest.id, base_quest.activate_condition, base_quest.activate_parameter);
		SvMapData map_data = BaseDataManager.GetMapData(base_quest.area_id);
		// Enemy power is the base potential scaled by the area's power ratio and truncated toward
		// zero. Potential 1000 with ratio 1.25 shows 1250; with ratio 0.333 it shows 333.
		SetPotentialNum((int)((float)base_quest.potential * map_data.power_ratio));
		// The cultivate marker shows when either cultivate field is nonzero.
		SetCultivate((base_quest.cultivate_id1 != 0) || (base_quest.cultivate_map_id != 0));
		SetMaxSortie(base_quest.max_sortie);

		// Runs before SetButtonCaption, because for a locked quest the caption step overwrites
		// isEnabled with the can-open result.
		SetButtonActive(base_quest);
		SetButtonCaption(base_quest.id);
		// The chain marker appears only for two or more rounds.
		SetChainBattle(base_quest.chain_battle_round > 1);
		SetRecommendButton(base_quest);

		SetFeaverDrinkButton(base_quest);

		// Friend share quests get a countdown on the start button until expiration_time; SetLockedQuest
		// skips them, so the two timers never compete for onUpdate.
		SetFriendShare(base_quest.type == GameDef.QUEST_FRIEND_SHARE, TimeUtil.GetDateTime(quest_one.expiration_time));
		// Runs after SetFriendShare, so for a playable locked quest its handler replaces the null
		// that SetFriendShare stored.
		SetLockedQuest();
		SetDropItemButton(base_quest);
		SetGuildChainMode(base_quest.type);
		SetConditionIcon(base_quest.id);

		m_reward_list.SetupClearBonus(base_quest, quest_one);
		m_reward_list.SetupDrop(quest_one);
	}

	public void Refresh(SvQuestAllData quest_one) {
		// Only the locked-quest countdown is re-evaluated. Every other widget keeps what Setup
		// drew, and m_quest_data is not looked up again.
		m_quest_all_data = quest_one;
		SetLockedQuest();
	}

	protected override void Update() {
		// The current countdown runs before the base update on each frame.
		if (onUpdate != null) onUpdate();
		base.Update();
	}
	
	/// <summary>
	/// Target time of the friend share countdown. It matters only while onUpdate is
	/// OnUpdate_FriendShare.
	/// </summary>
	DateTime m_friend_share_end = new DateTime();
	/// <summary>
	/// The false case clears onUpdate, so a cell reused for a different quest does not keep an
	/// earlier handler.
	/// </summary>
	private void SetFriendShare(bool is_friend_share, DateTime end) {
		if (is_friend_share == true) {
			m_friend_share_end = end;
			onUpdate = OnUpdate_FriendShare;
		} else {
			onUpdate = null;
		}
	}
	/// <summary>
	/// While time remains, appends the remaining seconds to the start caption. Once the end is
	/// reached, it disables the start button, restores the plain caption and unhooks itself so it
	/// stops running.
	/// </summary>
	void OnUpdate_FriendShare() {
		DateTime now = TimeUtil.Now;
		if (m_friend_share_end > now) {
			// The cast truncates the remainder, so 90.7 seconds left is passed on as 90.
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START") + "\n" + SimFunc.GetTimeString((int)(m_friend_share_end - now).TotalSeconds));
		} else {
			m_button_start.GetComponent<UIButton>().isEnabled = false;
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START"));
			onUpdate = null;
		}
	}

	private DateTime m_locked_quest_end = new DateTime();
	/// <summary>
	/// Starts a countdown only for a locked, non-friend-share quest that the user can already play.
	/// In every other case onUpdate is left as it was.
	/// </summary>
	private void SetLockedQuest() {
		if (QuestUtil.IsLockedQuest(m_quest_data.id) && m_quest_data.type != GameDef.QUEST_FRIEND_SHARE && QuestUtil.CanPlayLockedQuest(m_quest_data.id)) {
			m_locked_quest_end = TimeUtil.GetDateTime(m_quest_all_data.expiration_time);
			onUpdate = OnUpdate_LockedQuest;
		}
	}
	void OnUpdate_LockedQuest() {
		DateTime now = TimeUtil.Now;
		if (m_locked_quest_end > now) {
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START") + "\n" + SimFunc.GetTimeString((int)(m_locked_quest_end - now).TotalSeconds));
		} else {
			// On expiry the caption is rebuilt by SetButtonCaption, which shows the lock layout if
			// the quest is no longer playable.
			SetButtonCaption(m_quest_data.id);
			onUpdate = null;
		}
	}


	/// <summary>
	/// Turns each &lt;BR&gt; into a newline, then replaces {0}, {1} and so on with texts in order.
	/// For example, "Beat {0}&lt;BR&gt;in {1}" with ["Boss","3 turns"] becomes "Beat Boss\nin 3
	/// turns". A null array, or a placeholder index past its end, leaves the placeholder unchanged.
	/// </summary>
	string GenerateQuestText(string org_text, string[] texts) {
		string result = org_text.Replace("<BR>", "\n");
		if (texts != null) {
			for (int i = 0; i < texts.Length; i++) {
				result = result.Replace("{" + i + "}", texts[i]);
			}
		}
		return result;
	}



	void SetTitleAndDetail(string title, string detail, string[] texts) {
		m_title_text.text = GenerateQuestText(title, texts);
		m_detail_text.text = GenerateQuestText(detail, texts);
		// Also fills the fixed enemy-power and clear labels.
		m_potential_text.text = Localization.Get("QUEST_LIST_ENEMY_POWER");
		m_clear_text.text = Localization.Get("QUEST_LIST_CLEAR");
	}
	
	void SetBadge(bool is_new, bool is_clear) {
		m_badge.SetActive(is_new);
		m_badge_text.text = Localization.Get("QUEST_LIST_NEW");
		m_clear_text.gameObject.SetActive(is_clear);
	}
	
	
	void SetMedals(int medals) {
		// Zero hides the medal sprite. Otherwise its width becomes its height times the count, so
		// height 20 with 3 medals gives width 60.
		if (medals == 0) {
			m_medals.gameObject.SetActive(false);
		} else {
			m_medals.gameObject.SetActive(true);
			m_medals.width = m_medals.height * medals;
		}
	}

	void SetExpendStamina(int stamina_num, int area_id, int quest_type, int quest_id, int activate_condition, int activate_parameter) {
		// Guild chain quests show the shared guild chain stamina against its defined
		// maximum instead of the quest's own cost.
		if (quest_type == GameDef.QUEST_GUILD_CHAIN){
			string stamina = string.Format(Localization.Get("GUILD_CHAIN_QUEST_CELL_STAMINA"), UserDataManager.Param.guild_chain_stamina, BaseDataManager.GetDefineData(DefineDataType.GUILD_CHAIN_STAMINA_MAX));
			m_stamina_text.SetTagText(stamina);
		} else {
			// Other quest types pass their own cost with a stamina icon tag to the campaign parts,
			// together with area, type and id.
			m_campaign_parts.SetNumberOneLine("<icon=font_stamina_icon_32>{0}", stamina_num, area_id, quest_type, quest_id);
		}
	}
	
	void SetPotentialNum(int potential) {
		m_potential_num.text = SimFunc.GetResourcesStr(potential);
	}

	void SetCultivate(bool b) {
		m_cultivate.SetActive(b);
	}
	
	void SetMaxSortie(int max) {
		// Shows the sortie limit as "×N", for example ×3.
		m_max_sortie.text = "×" + max.ToString();
	}

	void SetButtonActive(SvQuestData quest_data) {
		// The start button is enabled only when a user quest record exists for the id.
		bool is_active = QuestUtil.GetUserQuestByID(quest_data.id) != null;
		m_button_start.GetComponent<UIButton>().isEnabled = is_active;
		
		bool is_disable = false;
		// The disable overlay shows when that record is missing and serif_text is set. In the
		// other case it shows when the quest type is not playable. The label gets serif_text
		// either way.
		if (is_active == false && string.IsNullOrEmpty(quest_data.serif_text) == false) {
			is_disable = true;
		} else {
			if (QuestUtil.IsPlayableQuest(quest_data.type) == false) {
				is_disable = true;
			}
		}
		m_disable_obj.SetActive(is_disable);
		m_disable_text.text = quest_data.serif_text;
	}

	void SetButtonCaption(int quest_id) {
		// A locked quest that cannot yet be played gets a two-line caption: the lock title, and
		// the owned count of the unlocking item with its icon. The text key and the button's
		// enabled state both follow CanOpenLockedQuest. All other quests get the plain start
		// caption.
		if (QuestUtil.IsLockedQuest(quest_id) && QuestUtil.CanPlayLockedQuest(quest_id) == false) {
			// Lock
			SvQuestLockData lock_data = BaseDataManager.GetSvQuestLockData(quest_id);
			SvItemData item = UserDataManager.GetItemData(lock_data.item_category, lock_data.item_id);
			// A missing item record counts as zero owned.
			int item_num = item != null ? item.num : 0;
			bool can_open = QuestUtil.CanOpenLockedQuest(quest_id);
			string num_text_key = can_open ? "QUEST_LIST_LOCKED_2" : "QUEST_LIST_LOCKED_3";

			string item_icon = IconTagDef.Get_24(lock_data.item_category, lock_data.item_id);
			string title = Localization.Get("QUEST_LIST_LOCKED_1");
			string num_text = string.Format(Localization.Get(num_text_key), item_icon, item_num);
			m_button_start_caption.SetMultiText(title, num_text);

			m_button_start.GetComponent<UIButton>().isEnabled = can_open;
		} else {
			m_button_start_caption.SetSingleText(Localization.Get("QUEST_LIST_START"));
		}
	}
	
	void SetChainBattle(bool chain_battle) {
		m_chain_battle.SetActive(chain_battle);
	}

	void SetRecommendButton(SvQuestData quest_data) {
		m_recommend_label.text = Localization.Get("QUEST_LIST_RECOMMEND");

		// Clears any earlier click handler first, so a reused cell does not keep another quest's
		// action.
		UIEventListener.Get(m_recommend_button).onClick = null;
		// The button appears only when suggest_deck_img is set. It is enabled only when the user
		// has a record for the quest.
		bool has_recommend = string.IsNullOrEmpty(quest_data.suggest_deck_img) == false;
		m_recommend_button.SetActive(has_recommend);
		if (has_recommend == true) {
			UIButton recommend_button = m_recommend_button.GetComponent<UIButton>();
			recommend_button.isEnabled = (QuestUtil.GetUserQuestByID(quest_data.id) != null);
			UIEventListener.Get(m_recommend_button).onClick = delegate {
				Action start_action = delegate {
					// The deck window's start action replays the start button's own onClick, which
					// must already be assigned when this runs.
					UIEventListener.Get(m_button_start).onClick(m_button_start);
				};
				RecommendDeckWindow.CreateAndOpen(quest_data, start_action);
			};
		}
	}

	private void SetFeaverDrinkButton(SvQuestData quest_data) {
		// Reset before the scan, so a reused cell drops an earlier true.
		this.m_is_chest_event = false;
		List<SvEventData> events = BaseDataManager.GetEventDataByAreaId(quest_data.area_id);
		foreach (SvEventData e in events){
			if(e.effect_item_id != 0) {
				this.m_is_chest_event = true;
			}
		}
		m_feaver_drink_root.SetActive(m_is_chest_event);

		if (m_is_chest_event == true)
		{
			this.m_chest_event_area = quest_data.area_id;
		}
	}
	/// <summary>
	/// 打开夏日饮料按钮。
	/// </summary>
	private void OpenFeverDrinkButton()
	{
		m_feaver_drink_root.SetActive(true);
		// The icon comes from the item table entry keyed by ItemDef.EFFECT. The owned count uses
		// the effect item id from MapChestEvent's current event data.
		ClItemData item = DataTableManager.GetData<ClItemData>(ItemDef.EFFECT);
		m_feaver_drink_tex.SetTexture("Assets/Download/Textures/Item/S/" + item.item_icon_name + ".png");//fever drink
		int feaver_drink_id = MapChestEvent.m_event_data.effect_item_id;//feaver drink id
		int own_num = 0;
		if(UserDataManager.Items.ContainsKey(ItemDef.EFFECT) && UserDataManager.Items[ItemDef.EFFECT].ContainsKey(feaver_drink_id)) {
			// Both the category and the id inside it are checked before reading the count.
			own_num = UserDataManager.Items[ItemDef.EFFECT][feaver_drink_id].num;
		}
		// Enabled only when at least one drink is owned.
		m_feaver_drink_button.GetComponent<UIButton>().isEnabled = (own_num>0);
		// The click asks for confirmation. On Yes it requests use of one drink, and only on
		// success does it refresh the map's fever display, update the counts and show a message.
		m_feaver_drink_button.onClick = (GameObject go) => {
			
			UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.DIALOG_CONFIRM_USE_ITEM);
			DialogBase.SetContextFormatStrings(new string[] { Localization.Get(item.explanation_id) + "\n<icon=font_item_fever_drink_24>x1" });
			DialogPossessResource.Open(dialog_data, null, delegate(WindowResponse.Reply rep) {
				if (rep == WindowResponse.Reply.Yes) {
					ConnectBase cb = new ConnectBase();
					GameUseItemRequest req = GameUseItemRequest.Create(ItemDef.EFFECT, feaver_drink_id, 1);
					cb.Request(req, (success, resp) => {
		                if (success) {
				            //防止刚降下来的开满状态
				            {
				                SvCampaignData feaverCampaignData;
				                bool isInitFeaverStatus = false;
				                // Fever is shown as active when a valid fever campaign exists for
				                // the remembered area. Otherwise false is passed, along with
				                // whatever HasCampaign wrote to its out value.
				                if (CampaignUtil.HasCampaign(out feaverCampaignData, CampaignTypeDef.CHEST_EVENT_FEVER, m_chest_event_area, 16, 0) && CampaignUtil.IsCampaignValid(feaverCampaignData, m_chest_event_area, 16, 0)) {
				                    SingletonBase<MapMain>.Instance.m_map_ui.SetChestEventFever(feaverCampaignData, true);
				                    isInitFeaverStatus = true;
				                }
				                
				                if (!isInitFeaverStatus) {
				                    SingletonBase<MapMain>.Instance.m_map_ui.SetChestEventFever(feaverCampaignData, false);
				                }
				            }
	
							// Decrements both the cached user item count and the own_num captured
							// by this closure, so the button disables after the last drink without
							// a reload.
							UserDataManager.Items[ItemDef.EFFECT][feaver_drink_id].num--;
							own_num--;
							m_feaver_drink_button.GetComponent<UIButton>().isEnabled = (own_num>0);
							SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CHEST_MAP_FEAVER_DRINK_USE"), ColorType.InstMessage_Accept);
						}
					});
				}
			}, ItemDef.EFFECT, 0, own_num);
		};
	}
	
	/// <summary>
	/// ドロップ品表示         
	/// </summary>
	/// <param name="quest_data"></param>
	private void SetDropItemButton(SvQuestData quest_data) {
		// The click collects pack and fixed rewards, skipping zero ids and any entry that matches
		// an earlier one on category, id and num. It then opens the reward list window with only
		// the quest id.
		m_item_info_button.onClick = (GameObject go) => {

			List<SvItemData> item_list = new List<SvItemData>();
			if (quest_data.reward_pack_list != null)
			{
				foreach (int reward_pack_id in quest_data.reward_pack_list)
				{
					if (reward_pack_id == 0) continue;
					foreach (SvItemData one in BaseDataManager.GetQuestRewardPackList(reward_pack_id))
					{
						// 同一受け渡しIDと被っていたら省く
						if (item_list.Find(a => (a.category == one.category && a.id == one.id && a.num == one.num)) == null)
						{
							item_list.Add(one);
						}
					}
				}
			}

			List<SvFixedItemData> drop_fixed_list = new List<SvFixedItemData>();
			if (quest_data.reward_fixed_list != null)
			{
				foreach (int fixed_reward_pack_id in quest_data.reward_fixed_list)
				{
					if (fixed_reward_pack_id == 0) continue;
					foreach (SvFixedItemData one in BaseDataManager.GetQuestFixedRewardPackList(fixed_reward_pack_id))
					{
						if (drop_fixed_list.Find(a => (a.reward.category == one.reward.category && a.reward.id == one.reward.id && a.reward.num == one.reward.num)) == null)
						{
							drop_fixed_list.Add(one);
						}
					}
				}
			}

			QuestItemListWindow.OpenQuestRewardList(quest_data.id, null);
		};
	}

	private void SetGuildChainMode(int quest_type) {
		// Only a guild chain quest switches the objects over; nothing here restores them for other types.
		if (quest_type == GameDef.QUEST_GUILD_CHAIN) {
			// These handlers open the guild chain ranking window and the battle log window.
			m_guild_chain_ranking_button.onClick = OnClickGuildChainRanking;
			m_guild_chain_log_button.onClick = OnClickGuildChainLog;

			foreach (var obj in m_guild_chain_hide_obj) {
				obj.SetActive(false);
			}
			foreach (var obj in m_guild_chain_show_obj) {
				obj.SetActive(true);
			}
		}
	}

	private void SetConditionIcon(int quest_id) {
		// The condition marker shows only when battle condition data exists for the quest.
		SvBattleConditionData condition = QuestUtil.GetQuestConditionData(quest_id);
		if (condition == null) {
			// 条件無しならば非表示
			m_condition_icon_root.SetActive(false);
			m_condition_icon_label.text = string.Empty;
		} else {
			m_condition_icon_root.SetActive(true);

			m_condition_icon_label.text = Localization.Get("QUEST_LIST_CONDITION_ICON");
		}
	}
	
	/// <summary>
	/// Switches the start button between a one-label and a two-label layout. Root index 0 is the
	/// single layout and index 1 the multi layout.
	/// </summary>
	[System.Serializable]
	private class StartBtnCaption {
		[SerializeField] UILabel m_single;
		[SerializeField] UILabel m_multi01;
		[SerializeField] UICustomLabel m_multi02;
		[SerializeField] GameObject[] m_roots;
		
		/// <summary>
		/// Starts at 0, so the first SetSingleText leaves the roots as they were serialized.
		/// </summary>
		private int m_type;
		
		public void SetSingleText(string text) {
			SwitchType(0);
			m_single.text = text;
		}
		public void SetMultiText(string text01, string text02) {
			SwitchType(1);
			m_multi01.text = text01;
			m_multi02.SetTagText(text02);
		}
		
		private void SwitchType(int type) {
			// Roots are toggled only on a change of type. The root whose index equals the type is
			// activated and all others are deactivated.
			if (m_type != type) {
				m_type = type;
				for (int i = 0; i < m_roots.Length; i++) {
					m_roots[i].SetActive(i == m_type);
				}
			}
		}
	}

	private void OnClickGuildChainRanking(GameObject go){
		RankingWindow.OpenGuildRanking(GuildRankingCountTypeDef.GUILD_CHAIN_POINT, 0);
	}

	private void OnClickGuildChainLog(GameObject go){
		GuildChainBattleLogWindow.CreateAndOpen(0);
	}
}
