/*
 * Builds the icons, filter buttons and enemy wave buttons of the sortie selection window, and sets
 * the window up for conquest battles. Hero icons are bound on demand by the recycling hero lists
 * through HeroScrollIn and HeroRefresh, which both map a visible index onto the filtered hero pool
 * and hand the hero to SetHeroIcon. SetHeroIcon chooses which effect text to show from the
 * conquest flag and the current sortie type. SetupInfoForConquest resets the mode fields, wires
 * the hub upgrade button, places the preselected ships into their rows and records each pool
 * ship's hero and sortie index. It then fills the conquest explanation label through
 * SetConquestSkillExplanation, which runs again after each successful hub upgrade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public partial class SortieSelectWindow : WindowContentBase
{
	private SortieShip CreateIcon(SvShipAllData ship, bool reverse,
			Action<SortieShip> click,
            Action<HeroIcon> click_hero,
			Action<IconBase> press,
			Action<IconBase> press_hero)
	{
		var icon = SortieShip.Create();
		// The fourth callback slot is passed as null, so only the ship click, hero click and the
		// two press callbacks reach the icon.
		icon.SetData(ship, m_is_grandareana, m_is_conquest, click, null, click_hero, press, press_hero);
		icon.SetReverse(reverse);
		icon.SetDepth(11);
		// UIDragScrollView forwards drags to the enclosing scroll view; when the flag is false,
		// disabling every such component in the icon's children means dragging a selected icon
		// does not move the list.
		if (!SortieSelectWindow.SELECTED_ICON_BG_DRAGGABLE) {
			foreach (var trigger in icon.transform.GetComponentsInChildren<UIDragScrollView>())
			{
				trigger.enabled = false;
			}
		}

		return icon;
	}

	private ShipIcon CreateShipIcon(SvShipAllData ship, bool selected,
			Transform parent,
			Action<IconBase> click,
			Action<IconBase> press)
	{
        var icon = ShipIcon.Create();
		icon.SetShip(ship);
        icon.SetHeroIcon();
        // The Unity object check skips ReflectExpeditionHero when SetHeroIcon produced no hero
        // icon for this ship.
        if (icon.m_hero_icon)
        {
            ReflectExpeditionHero( icon.m_hero_icon.UserData );
        }
        icon.Selected = selected;
		icon.eventClicked = click;
		icon.eventPress = press;
        icon.Extend_TouchInfoFrame();
		// Resetting the local position, rotation and scale after reparenting places the icon at
		// the parent's origin, so it carries no leftover offset or scale from where it was
		// created.
		if (parent != null) {
			var go = icon.gameObject;
			var t = go.transform;
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return icon;
	}

	private void HeroScrollIn(int index, Transform t)
	{
		// Until a match is found, the hero defaults to the raw pool entry at the same index.
		HeroIcon icon = t.GetComponent<HeroIcon>();
        SvUserHeroData hero = m_hero_pool[index];
        int filtered_index = 0;
        // The visible index counts only heroes that pass the filter; for example, if pool entries
        // 0 and 2 pass and entry 1 does not, index 1 resolves to pool entry 2.
        foreach (SvUserHeroData user in m_hero_pool)
        {
            if (m_hero_filter.ScreeningHero(user))
            {
                if (filtered_index == index)
                {
                    hero = user;
                    break;
                }
                ++filtered_index;
            }
        }
		// The object is turned off and on before new data is bound, following the same path
		// HeroRefresh uses when the hero changes.
		icon.gameObject.SetActive(false);
		icon.gameObject.SetActive(true);
        SetHeroIcon(icon, hero);
        // Pool icons are set to single selection and routed to the pool click and press handlers
        // before the per-icon state is updated.
        icon.SelectMode = HeroIcon.Marker.Single;
		icon.eventClicked = OnClickPoolHeroIcon;
		icon.eventPress = OnPressPoolHeroIcon;
        icon.Extend_TouchInfoFrame();
        icon.RentalVisible = true;
		UpdatePoolHeroIconOne(icon);
	}
	private void HeroScrollOut(int index, Transform t)
	{
	}
	/// <summary>
	/// Uses the same filtered-index lookup as HeroScrollIn, but only rebinds the icon when the hero
	/// id differs; otherwise it only refreshes the icon's state.
	/// </summary>
	private void HeroRefresh(int index, Transform t)
	{
		HeroIcon icon = t.GetComponent<HeroIcon>();
		SvUserHeroData hero = m_hero_pool[index];
        int filtered_index = 0;
        foreach (SvUserHeroData user in m_hero_pool)
        {
            if (m_hero_filter.ScreeningHero(user))
            {
                if (filtered_index == index)
                {
                    hero = user;
                    break;
                }
                ++filtered_index;
            }
        }       
		if (icon.UserData.user_hero_id != hero.user_hero_id) {
			// つづけると壊れる
			icon.gameObject.SetActive(false);
			icon.gameObject.SetActive(true);
            SetHeroIcon(icon, hero);
		}

		UpdatePoolHeroIconOne(icon);
	}

    /// <summary>
    /// The conquest flag is checked first, so it takes precedence over any regulation sortie type
    /// stored in SortieSelectType.current_type.
    /// </summary>
    private void SetHeroIcon(HeroIcon icon, SvUserHeroData hero)
    {
        // バトルコンクエストの場合のみ、戦闘効果上昇分の表示を行う
        if (m_is_conquest == true)
        {
            // In the conquest and regulation branches, the item, exp and stamina effect values are
            // passed as zero; only the extra text set afterwards differs.
            icon.SetHero(hero, HeroUtil.IsAwoken(hero.hero_id), 0, 0, 0, true);
            icon.SetConquestBattleSpecialEffectText();
        }
        // PVPに参加中なら、上級戦闘効果上昇分の表示を行う
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK
                || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
        {
            icon.SetHero(hero, HeroUtil.IsAwoken(hero.hero_id), 0, 0, 0, true);
			// The PVP and GA branches differ only in which regulation battle is looked up; the
			// effect strings come from that regulation's id together with the hero id.
			SvRegulationBattle regulation = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
            List<string> effect = RegulationBattleUtil.GetRegulationBattleSpacialEffect(regulation.id, hero.hero_id);
            icon.SetTravelPointText(effect);
        }
        // グランドーエリーナに参加中なら、上級戦闘効果上昇分の表示を行う
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK
                || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
        {
            icon.SetHero(hero, HeroUtil.IsAwoken(hero.hero_id), 0, 0, 0, true);
			SvRegulationBattle regulation = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
			List<string> effect = RegulationBattleUtil.GetRegulationBattleSpacialEffect(regulation.id, hero.hero_id);
            icon.SetTravelPointText(effect);
        }
        else
        {
            // Outside conquest and regulation battles, event bonuses are shown only when
            // IsTravelPoint is true; otherwise all three values stay zero.
            int item_per = IsTravelPoint() ? HeroUtil.GetEventEffectValue_ItemDrop(hero.hero_id) : 0;
            float exp_per = IsTravelPoint() ? HeroUtil.GetEventEffectValue_Exp(hero.hero_id) : 0f;
            float average, sum, floor, ceil;
            // Only the return value is used; the average, sum, floor and ceil outputs are
            // discarded.
            float stamina_cost_down = IsTravelPoint() ? HeroUtil.GetEventEffectValue_Param( out average, out sum, out floor, out ceil, hero.hero_id ) : 0f;
            icon.SetHero(hero, HeroUtil.IsAwoken(hero.hero_id), item_per, exp_per, stamina_cost_down, true);
        }
    }

	private void CreateSortList(Type type, Transform root, int group, Action<int> changed)
	{
        // The button index counts only buttons actually created, so a skipped name leaves no gap
        // and the first created button is the one marked selected.
        int i = 0;
		// Each enum name is used both as the localization key for the button caption and as the
		// source of its index.
		foreach (var name in Enum.GetNames(type)) {
            //イベントでない時はイベント絞込を外す
            if (!m_is_event && type == typeof(SortListHeroSortieSelect.HeroSortCondition) && name == "SORT_CONDITION_HERO_EVENT")
            {
                continue;
            }
			GameObject go = SceneManager.Instantiate(m_filter_type) as GameObject;
			Transform t = go.transform;
			t.parent = root;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			FilterTypeButton button = go.GetComponent<FilterTypeButton>();
			button.Set(Localization.Get(name), group, i, i == 0, changed);
			i++;
		}
	}
	//敵戦力リスト作成
	private void CreateEnemyWaveList(Transform root, int group, Action<int> changed)
	{

		// Each wave becomes one button whose value is the wave number, and only the wave keyed 0
		// starts selected.
		foreach (KeyValuePair<int, SvGuildChainRoundData> pair in m_enemy_wave_ship_list) {
			int wave_number = pair.Key;
			SvShipAllData[] party = pair.Value.party;
			GameObject go = SceneManager.Instantiate(m_enemy_wave_button) as GameObject;
			Transform t = go.transform;
			t.parent = root;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			EnemyListButton button = go.GetComponent<EnemyListButton>();
			string label_text = string.Format(Localization.Get("GULID_CHAIN_SORTIE_ENEMY_WAVE_COUNT"), wave_number);
			bool is_boss = false;
			bool is_gvg_boss = false;
			// A boss wave is flagged as a GVG boss in GVG mode and as a normal boss otherwise, so
			// at most one of the two flags is true.
			if (pair.Value.is_boss == 1 && m_is_gvg) {
				is_gvg_boss = true;
			} else if (pair.Value.is_boss == 1) {
				is_boss = true;
			}
			// In GVG mode, fighting power includes the color bonus from the map start data;
			// otherwise it is calculated from the party alone.
			if (m_is_gvg) {
				button.Set (label_text,
				            FightingPower.CalcFightingPowerShipAll (party, GameWork.s_map_start_data.m_color_bonus),
				            is_boss, is_gvg_boss,
				            group, wave_number, wave_number == 0, changed);
			} else {
				button.Set (label_text,
				            FightingPower.CalcFightingPowerShipAll (party),
				            is_boss, is_gvg_boss,
				            group, wave_number, wave_number == 0, changed);
			}
		}
	}

	// コンクエスト挑戦用
	public void SetupInfoForConquestAttack(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, bool is_defence, bool is_grandareana, int ga_deck_index, bool is_guild_chain = false,bool is_gvg = false, int gvg_location = -1, int gvg_deck_index = -1,SortieSelectType.TYPE sortie_type = SortieSelectType.TYPE.LEGACY)
	{
		// The flag is set before delegating, so it is already true when SetupInfo runs; all other
		// arguments pass through unchanged.
		m_is_conquest = true;
		this.SetupInfo(pool, selected, max_sortie, is_defence, is_grandareana, ga_deck_index, is_guild_chain,is_gvg, gvg_location, gvg_deck_index, sortie_type);
	}

	/// <summary>
	/// コンクエスト戦用の説明設定
	/// </summary>
	/// <param name="currentHubLevel"></param>
	private void SetConquestSkillExplanation(int currentHubLevel)
	{
		// The group id comes from the user's current conquest term and the base chosen for this
		// battle, and selects which site level rows apply.
		var conquest = UserDataManager.Conquest;
		var termId = conquest.term_id;
		var conquestBaseId = GameWork.s_btl_start_data.conquest_base_id;
		var useGropuId = BaseDataManager.GetConquestGroupId(termId, conquestBaseId);
		List<ConquestSiteLevelData> data = new List<ConquestSiteLevelData>();

		var datas = DataTableManager.GetDatas<ConquestSiteLevelData>();

		string baseEffectExplanation = string.Empty;
		string baseEffectTextForPlayer = string.Empty;
		// Collects every site level row of that group from the full data table.
		foreach (IdKey key in datas.Keys)
		{
			var id = key.id;
			var tempUserData = DataTableManager.GetData<ConquestSiteLevelData>(id);
			if (tempUserData.group_id != useGropuId)
			{
				continue;
			}
			data.Add(tempUserData);
		}

		// 説明文の取得
		for (var i = 0; i < data.Count; i++)
		{
			// Only the first row whose level equals the hub level is used; if none matches, both
			// strings stay empty and the label shows only an empty red span.
			if (data[i].lv == currentHubLevel)
			{
				baseEffectTextForPlayer = Localization.Get("CONQUEST_BATTLES_BASE_EFFECT_PLAYER_USE_TEXT");
				// The regex removes a color tag wrapper, turning "[ff0000]Attack up[-]" into
				// "Attack up"; because .* is greedy, several tagged spans on one line collapse
				// from the first opening tag to the last closing tag.
				baseEffectExplanation = Regex.Replace(DataTableManager.GetText(data[i].explanation_id), @"\[[0-9a-f]{6}\](.*)\[\-\]", "$1", RegexOptions.IgnoreCase);
				break;
			}
		}

		m_conquest_skill_explanation_label.gameObject.SetActive(true);
		m_conquest_skill_explanation_enemy_label.gameObject.SetActive(false);
		// The stripped explanation is wrapped in a single red color tag after the player text.
		m_conquest_skill_explanation_label.text = baseEffectTextForPlayer + string.Format("[ff0000]{0}[-]", baseEffectExplanation);
	}

	public void SetupInfoForConquest(List<SvShipAllData> pool,
									List<SvShipAllData> selected,
									int max_sortie,
									bool is_defence,
									System.Action<List<SvShipAllData>> setDeckAction,
									System.Action<int,int,int> gradeUpHubAction,
									int requiredGoldForLevelUp,
									int requiredMaterialForLevelUp,
									int currentHubLevel,
									SortieSelectType.TYPE sortie_type = SortieSelectType.TYPE.LEGACY)
	{
		// Every mode field is reset here, so values left from an earlier non-conquest setup do not
		// carry over.
		m_is_defence = is_defence;
		m_is_grandareana = false;
		m_is_guild_chain = false;
		m_is_gvg = false;
		m_gvg_location = -1;
		m_gvg_deck_index = -1;
		m_ga_deck_index = -1;
		m_friend_level.text = string.Empty;
		m_friend_name.text = string.Empty;
		m_is_event = false;
		m_is_conquest = true;
		onActionForConquestSetDeck = setDeckAction;
		onActionForConquestGradeUpHub = gradeUpHubAction;
		SortieSelectType.current_type = sortie_type;
		ConquestUpgradeHubConfirmationWindow confirmWindow = null;

		// The upgrade handler is attached only in defence mode, where the conquest button serves
		// as the hub upgrade button.
		if( m_conquest_button != null && m_is_defence == true ) {
			m_conquest_button.onClick.Add(new EventDelegate(() =>
			{
				// Gold and material are read when the button is clicked, and the sufficiency check
				// inside the confirm callback uses these captured values.
				var possessingGold = UserDataManager.Param.gold;
				var possessingMaterial = UserDataManager.Param.conquest_material_point;
				confirmWindow = ConquestUpgradeHubConfirmationWindow.CreateAndOpen(() => {
					// The upgrade request is sent only when both resources meet the required
					// amounts; otherwise a resource-shortage dialog opens and its reply is
					// ignored.
					if (possessingGold >= requiredGoldForLevelUp && possessingMaterial >= requiredMaterialForLevelUp)
					{
						m_connector.Request(GameUpgradeConquestBaseRequest.Create(GameWork.s_btl_start_data.conquest_base_id),
											(success, resp) => {
												if (success) {
													var response = resp as GameUpgradeConquestBaseResponse;
													if (onActionForConquestGradeUpHub != null)
													{
														// These assignments update the captured method
														// parameters, so the next button click shows the new
														// level and costs returned by the server.
														currentHubLevel = response.now_site_level;
														requiredGoldForLevelUp = response.next_gold;
														requiredMaterialForLevelUp = response.next_material;
														onActionForConquestGradeUpHub.Invoke(currentHubLevel,
															requiredGoldForLevelUp,
															requiredMaterialForLevelUp);
														SetConquestSkillExplanation(currentHubLevel);
													}
													// The confirm window is closed only when the request
													// succeeds.
													confirmWindow.Close();
											}
									},false,true);
					}
					else
					{
						var data = new UIDialogData(string.Empty, Localization.Get("CONQUEST_RUN_OUT_OF_RESOURCE_FOR_UPGRADE"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
						m_not_full_dialog = DialogMessage.Open(data, null, (WindowResponse.Reply rep) => {
						}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
					}
				});
				confirmWindow.SetInfomation(
					currentHubLevel,
					string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), requiredGoldForLevelUp.ToString(), possessingGold.ToString()),
					string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), requiredMaterialForLevelUp.ToString(), possessingMaterial.ToString())
				);
				confirmWindow.Open();
			}));
        }
		m_start_button_caption.gameObject.SetActive(false);
		m_start_button_stamina.gameObject.SetActive(false);
		// Both the sortie scroll view and the scroll bar are disabled in conquest mode, and this
		// state is what is recorded into m_sortie_scroll_enabled at the end.
		m_sortie_scroll_view.enabled = false;
		m_sortie_scroll.enabled = false;
		m_defense_menu.SetActive(false);
		m_diagram.SetActive(true);
		m_campaign_parts.gameObject.SetActive(false);


		m_sortie_num_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_SORTIE_NUM");
        if( m_is_defence == true ) {
			m_conquest_button.normalSprite = "common_button_24";
			m_conquest_button_label.text = Localization.Get("CONQUEST_BATTLES_UPGRADE_BASE_TEXT");
			// ボタン表示
			m_start_button_base.normalSprite = "common_button_20";
			m_single_start_button_caption.text = Localization.Get("CONQUEST_BATTLES_SETTING_BASE_TEXT");
        } else {
			m_conquest_button.normalSprite = "common_button_24";
			m_conquest_button_label.text = Localization.Get("CONQUEST_BATTLES_BASE_SKILL_TEXT");
        }

		m_conquest_button.gameObject.SetActive(true);
		// The start button is visible only in defence mode, where it is captioned as the base
		// setting action.
		m_start_button.gameObject.SetActive(m_is_defence);

		m_ship_pool = pool;
		m_max = max_sortie;
		m_current_sortie = 0;
		m_sortie_force_scroll = false;
        foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
        {
            m_hero_pool.Add(hero);
        }
		if (m_hero_sort_list == null) {
			m_hero_sort_list = new SortListHeroSortieSelect();
		}
        // 国テーブルの英雄アイコン初期化
        m_hero_content_single.Initialize(
            m_hero_filter.ScreeningHeroNum(m_hero_pool),
            HeroScrollIn,
            HeroScrollOut,
            0,
            HeroRefresh
        );
        // Both hero lists are sized to the filtered hero count and share the same binding
        // callbacks, so a given visible index resolves to the same hero in either list.
        m_hero_content_double.Initialize(
            m_hero_filter.ScreeningHeroNum(m_hero_pool),
            HeroScrollIn,
            HeroScrollOut,
            0,
            HeroRefresh
        );

		foreach (var ship in selected)
		{
			var list = GetSelectedList(ship);
			var data = DataTableManager.GetData<ClShipData>(ship.ship_id);
			int sortie_min = 0;
			// The row capacity comes from the number of player slots in the ship's line; a line
			// type matching none of the three cases leaves it at 0, which always sends the ship to
			// the reserve.
			switch (data.sortie_line_type)
			{
			case BTL_SORTIE_LINE_TYPE.BACK:
				sortie_min = m_player_back.Length;
				break;
			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				sortie_min = m_player_center.Length;
				break;
			case BTL_SORTIE_LINE_TYPE.FRONT:
				sortie_min = m_player_front.Length;
				break;
			}

			// 出撃しきれない場合は、補欠から選出して絶対に戦闘に出さない
			if (list.Count >= sortie_min)
			{
				ship.sortie_index = -1;
			}
			else
			{
				list.Add(ship);

				// Icons get click and press handlers only when the selection is editable;
				// otherwise they are created without handlers.
				if (m_is_editable)
				{
					m_selected_object_list.Add(CreateIcon(ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon, OnPressSelectedIcon, OnPressSelectedHeroIcon));
				}
				else
				{
					m_selected_object_list.Add(CreateIcon(ship, false, null, null, null, null));
				}
			}
		}

		// 前列ソート
		this.SortSelectedShips(m_selected_front, 300);
		// 中列ソート
		this.SortSelectedShips(m_selected_center, 200);
		// 後列ソート
		m_selected_back.Sort((a, b) => {
			// Subtracting the indices sorts the back row ascending, so ships with indices 5 and 2
			// end up ordered 2 then 5.
			return a.sortie_index - b.sortie_index;
		});

		UpdateSelectedIcon(true);

		var all = GetSelectedAllShips();
		// The cursor starts on the first selected ship, or on nothing when no ship was placed.
		SetSelectedCursor(all.Count > 0 ? all[0] : null, false, false);
		UpdatePoolShipIcon();
		UpdateRemainCount();

		EventDelegate.Add(m_sortie_scroll.onChange, OnChangeSortieScroll);

		foreach (var ship in pool)
		{
			// A snapshot keyed by ship key stores the first soldier's hero id, or 0 when no hero
			// is set, along with the ship's sortie index at setup time.
			m_backup_ship_heroes[ship.key] = IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0L;
			m_backup_ship_sortie[ship.key] = ship.sortie_index;
		}
		m_ship_scroll.value = 0;

		//アドオン処理
		LoadAddOn(m_addon);

		// ボタンの点灯
		m_scroll_arrow.OnChangeScroll();

		m_sortie_scroll_enabled = m_sortie_scroll.enabled;

		SetConquestSkillExplanation(currentHubLevel);
	}
}
