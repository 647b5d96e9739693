/*
 * Runs the sortie selection window, from setup to battle start. Awake builds ship and hero filters
 * with every colour and type category enabled, fills the hero and ship views, and wires the
 * buttons. The start button checks the selection in a fixed order and then branches by mode:
 * regulation, grand arena, conquest or normal play. Each branch saves or checks a deck before
 * StartBattle, a battle-skip action or a confirm dialog. SortSelectedShips gives each selected
 * ship a line-based sortie_index and sorts by it. The formation and deck senders post through
 * m_connector and call their callback only on success while the window still exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SortieSelectWindow : WindowContentBase
{
    /// <summary>
    /// The filters are built and enabled before UpdateHeroContent and UpdatePoolShipIcon are called
    /// at the end of setup.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();
		
		//--------------------
		// FILTER
		//--------------------
		m_ship_filter = new SortieFilterShip();
		m_ship_filter.Init ();
		// Turns on every colour filter from RED to MSHIP. This assumes the enum values are
		// contiguous and within the bounds of m_filter_color.
		for(int i = (int)FilterCategoryColor.RED; i <= (int)FilterCategoryColor.MSHIP; ++i)
		{
			m_ship_filter.m_filter_color[i].set_enable(true);
		}

		m_hero_filter = new SortieFilterHero();
		m_hero_filter.Init ();

		
		// Hero colour filters get the same inclusive RED to MSHIP range as the ship filter, on the
		// same contiguity assumption.
		for(int i = (int)FilterCategoryColor.RED; i <= (int)FilterCategoryColor.MSHIP; ++i)
		{
			m_hero_filter.m_filter_color[i].set_enable(true);
		}
		
		// Hero type filters are enabled from SWORD through FIST inclusive, which relies on those
		// enum values being contiguous and within m_filter_type.
		for(int i = (int)SortieFilterHero.FilterCategoryHeroType.SWORD; i <= (int)SortieFilterHero.FilterCategoryHeroType.FIST; ++i)
		{
			m_hero_filter.m_filter_type[i].set_enable(true);
		}
		
		//--------------------
		// ポインターインターフェイス登録
		//--------------------
		if(!TutorialManager.IsTutorial)
		{
			// Saved filter conditions under the "BTL" key are loaded only outside the tutorial, so
			// in the tutorial every category stays enabled as set above.
			m_ship_filter.LoadConditionList("BTL");
			m_hero_filter.LoadConditionList("BTL");
		}

		UpdateHeroContent();
		UpdatePoolShipIcon();
		
		//--------------------
		// ボタンのイベントセット
		//--------------------
		if( m_start_button != null )				{	m_start_button.onClick 		 += OnClickStartBtn; }
		// The start, log, ranking and GvG buttons use += and keep any handlers already attached,
		// while auto-select, all-drop and both scroll buttons use = and replace them.
		if( m_auto_select_button != null )			{	m_auto_select_button.onClick = OnClickAutoSelect; }
		if( m_all_drop_button != null )				{	m_all_drop_button.onClick = OnClickAllDrop; }

		if( m_log_button != null ) 				{	m_log_button.onClick += OnClickLogButton; }
		if( m_guild_chain_ranking_button != null ){	m_guild_chain_ranking_button.onClick += OnClickRankingButton; }
		if( m_gvg_log_button != null )			{	m_gvg_log_button.onClick += OnClickGvgLogButton; }

		if( m_sortie_scroll_button_l != null )		
		{	
			m_sortie_scroll_button_l.onClick = 
				delegate(GameObject go) 
				{
					// While m_sortie_force_scroll is true, presses of either scroll button are
					// ignored.
					if(m_sortie_force_scroll)
					{
						return;
					}

					if( m_current_sortie == (int)BTL_SORTIE_LINE_TYPE.BACK )
					{
						// Only when the BACK line is current does the left button act, moving the
						// scroll to 0.69 and setting the force-scroll flag.
						m_sortie_scroll.value = 0.69f;
						m_sortie_force_scroll = true;
					}
				};	
		}
		
		if( m_sortie_scroll_button_r != null )		
		{	
			m_sortie_scroll_button_r.onClick = 
				delegate(GameObject go) 
				{
					if(m_sortie_force_scroll)
					{
						return;
					}
					
					if( m_current_sortie == (int)BTL_SORTIE_LINE_TYPE.FRONT )
					{
						// Mirror of the left button: from the FRONT line it moves to 0.31, so the
						// two targets add up to 1.
						m_sortie_scroll.value = 0.31f;
						m_sortie_force_scroll = true;
					}
				};	
		}



	}

	protected override void OnOpend()
	{
		// The scroll view is enabled before the base open handling runs.
		m_sortie_scroll.enabled = true;
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Closing always destroys the window, so a closed window cannot be reopened through this
		// instance.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		
		// Teardown order is add-on unload, window base destruction, abort of any in-flight
		// request, then clearing eventWindowResponse and the static Instance.
		UnloadAddOn(m_addon);
		
		SortieSelectWindowBase.Destroy(m_window_base.gameObject);
		
		//--------------------
		// 終了
		//--------------------
		if(m_connector.IsConnecting)
		{
			// Aborting keeps a pending formation or deck request from completing after the window
			// is gone; the response lambdas also check this == null.
			m_connector.Abort();
		}

		eventWindowResponse = null;
		Instance = null;
	}

	public void SetWindow(SortieSelectWindowBase window)
	{
		m_window_base = window;

		// The open and close delegates are assigned before Open or Close is called, so those calls
		// can reach OnOpend and OnClosed.
		m_window_base.OpenedDelegate	= OnOpend;
		m_window_base.ClosedDelegate	= OnClosed;

		m_window_base.EnableCloseButton = m_enable_x_button;

		if(m_open_default)
		{
			m_window_base.Open();
		}
		else
		{
			m_window_base.Close();
		}
		
		// The close (X) button replies Cancel through OnReplied rather than closing directly.
		m_window_base.CloseButtonDelegate = delegate(GameObject go) { OnReplied(WindowResponse.Reply.Cancel); };
	}

    // 編成条件になるので、コンクエストの編成条件チェック
    private void CheckingConquestConditionType(CONQUEST_RAIDER_SKILL_NECESSARY conditionIdType, int conditionNum, List<SvShipAllData> ships, ref Dictionary<CONQUEST_RAIDER_SKILL_NECESSARY, string> warningCountList)
    {
        // Adds at most one localized warning per condition type, and the ContainsKey guards keep
        // Dictionary.Add from throwing when several skills share a type. Condition types not
        // listed add nothing.
        switch (conditionIdType)
        {
            // 艦数の条件が条件以上
            case CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_HIGH:
                // Example: conditionNum 5 with 3 selected ships gives a "greater than" warning,
                // and 5 or more ships pass.
                if (ships.Count < conditionNum && !warningCountList.ContainsKey(CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_HIGH))
                {
                    warningCountList.Add(CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_HIGH, string.Format(Localization.Get("CONQUEST_START_CONDITION_GRATER_THAN_NUMBERS"), conditionNum));
                }
                break;

            // 艦数の条件が条件以下
            case CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_LOW:
                // Example: conditionNum 2 with 3 ships warns, while 2 or fewer ships pass.
                if (ships.Count > conditionNum && !warningCountList.ContainsKey(CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_LOW))
                {
                    warningCountList.Add(CONQUEST_RAIDER_SKILL_NECESSARY.UNIT_COUNT_LOW, string.Format(Localization.Get("CONQUEST_START_CONDITION_LESS_THAN_NUMBERS"), conditionNum));
                }
                break;

            // 戦闘回数の条件が条件以上
            case CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_HIGH:
                // The remaining count for each ship's first hero is max minus used. Heroes with no
                // usage record are not checked here. Example: max 10, used 8 gives rest 2, which
                // is below conditionNum 3, so a warning is added.
                for (int i = 0; i < ships.Count; i++)
                {
                    // soldiers[0] is safe to read here because OnClickStartBtn has already
                    // rejected ships without a hero.
                    if (GameWork.s_btl_start_data.conquest_used_hero_info.ContainsKey(ships[i].soldiers[0].hero.hero_id))
                    {
                        int restCount = GameWork.s_btl_start_data.conquest_usable_hero_max_num - GameWork.s_btl_start_data.conquest_used_hero_info[ships[i].soldiers[0].hero.hero_id].used_num;
                        if (restCount < conditionNum)
                        {
                            if (!warningCountList.ContainsKey(CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_HIGH))
                            {
                                warningCountList.Add(CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_HIGH, string.Format(Localization.Get("CONQUEST_START_CONDITION_GRATER_THAN_BATTLE_COUNT"), conditionNum));
                            }
                            // The loop stops at the first hero that fails, since one warning per
                            // type is enough.
                            break;
                        }
                    }
                }
                break;

            // 戦闘回数の条件が条件以下
            case CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_LOW:
                for (int i = 0; i < ships.Count; i++)
                {
                    // Heroes with no usage record count as having the full max left. Example: max
                    // 10 with no record gives rest 10, which is above conditionNum 3, so a "less
                    // than" warning is added.
                    int restCount = GameWork.s_btl_start_data.conquest_used_hero_info.ContainsKey(ships[i].soldiers[0].hero.hero_id) ? GameWork.s_btl_start_data.conquest_usable_hero_max_num - GameWork.s_btl_start_data.conquest_used_hero_info[ships[i].soldiers[0].hero.hero_id].used_num : GameWork.s_btl_start_data.conquest_usable_hero_max_num;
                    if (restCount > conditionNum)
                    {
                        if (!warningCountList.ContainsKey(CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_LOW))
                        {
                            warningCountList.Add(CONQUEST_RAIDER_SKILL_NECESSARY.HERO_BATTLE_COUNT_LOW, string.Format(Localization.Get("CONQUEST_START_CONDITION_LESS_THAN_BATTLE_COUNT"), conditionNum));
                        }
                        break;
                    }
                }
                break;
            }
    }

    // スキップ系スキル？
    private bool CheckingBattleSkipSkill(SvReadyConquestSkill skill)
    {
        // A skill counts as a battle skip if any of its four effect slots holds
        // BATTLE_SKIP.
        return skill.skill_effect_id1 == (int)CONQUEST_RAIDER_SKILL_TYPE.BATTLE_SKIP || skill.skill_effect_id2 == (int)CONQUEST_RAIDER_SKILL_TYPE.BATTLE_SKIP ||
                skill.skill_effect_id3 == (int)CONQUEST_RAIDER_SKILL_TYPE.BATTLE_SKIP || skill.skill_effect_id4 == (int)CONQUEST_RAIDER_SKILL_TYPE.BATTLE_SKIP;
    }

    // コンクエストのスキル使用効果追加
    private void AddConqusetSkillForBattleUse(SvReadyConquestSkill skill, ref List<BtlConquestSkillData> use_skill_list)
    {
        // Each of the four effect slots is forwarded in order, so one skill can add up to four
        // entries to use_skill_list.
        AddConqusetSkillForBattleUse(skill.skill_effect_id1, skill.skill_effect_num1, ref use_skill_list);
        AddConqusetSkillForBattleUse(skill.skill_effect_id2, skill.skill_effect_num2, ref use_skill_list);
        AddConqusetSkillForBattleUse(skill.skill_effect_id3, skill.skill_effect_num3, ref use_skill_list);
        AddConqusetSkillForBattleUse(skill.skill_effect_id4, skill.skill_effect_num4, ref use_skill_list);
    }

    private void AddConqusetSkillForBattleUse(int skill_effect_id, float skill_effect_num, ref List<BtlConquestSkillData> use_skill_list)
    {
        // Only stage effects and ally or enemy status-rate effects become BtlConquestSkillData.
        // Every other effect id, BATTLE_SKIP included, is ignored here.
        CONQUEST_RAIDER_SKILL_TYPE skillType = (CONQUEST_RAIDER_SKILL_TYPE)skill_effect_id;

        switch (skillType)
        {
            case CONQUEST_RAIDER_SKILL_TYPE.STAGE_EFFECT:
            case CONQUEST_RAIDER_SKILL_TYPE.MIKATA_BATTLE_STATUS_RATE:
            case CONQUEST_RAIDER_SKILL_TYPE.TEKI_BATTLE_STATUS_RATE:
                var data = new BtlConquestSkillData(skillType, skill_effect_num);
                use_skill_list.Add(data);
                break;
            default:
                break;
        }
    }

    //------------------------------------------------
    // ボタンイベント
    //------------------------------------------------
    protected void OnClickStartBtn(GameObject go)
    {
        // Outside LEGACY mode, the PvP regulation must be open or notified. Otherwise a time-over
        // window is shown, and any reply to it triggers a re-download.
        if (!SortieSelectType.current_type.Equals(SortieSelectType.TYPE.LEGACY) && !RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
        {
            RegulationBattleUtil.OpenTimeOverWindow(new Action<WindowResponse.Reply>(delegate(WindowResponse.Reply reprep) { SceneManager.ReDownload(); }), null);
        }
        else
        {
            var selected_ships = GetSelectedAllShips();

            // Every selected ship needs a first soldier with a non-zero hero_id. The first ship
            // that fails shows a message and ends the handler.
            foreach (var ship in selected_ships)
            {
                if (ship.soldiers == null || ship.soldiers.Length < 1 || ship.soldiers[0].hero.hero_id == 0)
                {
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_HERO"));
                    return;
                }
            }

            // 旗艦数チェック
            var motherShipNum = 0;
            // Mother ships are counted before the checks below because two of them depend on the
            // count.
            for (var i = 0; i < selected_ships.Count; i++)
            {
                var shipData = DataTableManager.GetData<ClShipData>(selected_ships[i].ship_id);
                // MOTHER ships count as flagships; exactly one is required, and the checks below
                // reject zero or two or more.
                if (shipData.ship_type == BTL_SHIP_TYPE.MOTHER)
                {
                    motherShipNum++;
                }
            }

            // The checks run in this order and only the first failure's message is shown. An empty
            // selection therefore reports "no ship" rather than "no mother ship".
            if (selected_ships.Count == 0)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_SHIP"));
            }
            else if (selected_ships.Count > m_max)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_OVER_REMAIN"));
            }
            else if (SortieSelect.HasSameHeroAll(selected_ships))
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO_START"));
            }
            else if (motherShipNum == 0)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_MOTHER_SHIP"));
            }
            else if (motherShipNum >= 2)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_PLURAL_MOTHER_SHIP"));
            }
            else if (SortieSelect.HasExpireRenalHero(selected_ships))
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_EXPIRE_RENTAL_START"));
            }
            else if (CheckBattleCondition())
            {
                // Regulation modes save the deck first, then let RegulationBattleSelect decide,
                // putting its error text into the message.
                if (!SortieSelectType.current_type.Equals(SortieSelectType.TYPE.LEGACY))
                {
                    SaveRegulationDeck();
                    string error;
                    if (!RegulationBattleSelect.CanStartBattle(SortieSelectType.current_type, out error))
                    {
                        SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("SORTIE_SELECT_ERROR_GA_NOT_FULL_DECK"), error));
                    }
                    else
                    {
                        StartBattle();
                    }
                }
                else
                {
                    //デッキを保存して、正しい編成が存在するかチェックして、あればバトルに行く

                    bool isConquestRotation = m_is_conquest && !m_is_defence;

                    // The four grand arena situations save the GA deck and then ask
                    // GrandArenaSelect whether the defence or attack decks are complete.
                    if (GetSituation() == SortieSelectAddOnBase.SITUATION.GA || GetSituation() == SortieSelectAddOnBase.SITUATION.GA_SIMULATION
                        || GetSituation() == SortieSelectAddOnBase.SITUATION.GA_REVENGE || GetSituation() == SortieSelectAddOnBase.SITUATION.GA_DEFENCE)
                    {
                        SaveGADeck();
                        string error;
                        if (!GrandArenaSelect.CanStartBattle(m_is_defence, out error))
                        {
                            SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("SORTIE_SELECT_ERROR_GA_NOT_FULL_DECK"), error));
                        }
                        else
                        {
                            StartBattle();
                        }
                    }
                    else if (isConquestRotation)
                    {
                        //コンクエストの戦闘編成で、かつ異常な納品がある場合は、その警告を出す
                        var passive = GameWork.s_btl_start_data.selected_skill_passive;
                        var activeList = GameWork.s_btl_start_data.selected_skill_active;

                        // The shared conquest skill-use list is cleared on every press, so
                        // repeated presses rebuild it instead of adding to it.
                        var rts_use_skill_list = GameWork.s_btl_start_data.conquest_rts_use_skill_list;
                        rts_use_skill_list.Clear();

                        // Warnings are keyed by condition type, so each type appears once in the
                        // dialog however many skills require it.
                        var warningCountList = new Dictionary<CONQUEST_RAIDER_SKILL_NECESSARY, string>();

                        //パッシブスキルのチェック
                        for (var i = 0; i < passive.Length; i++)
                        {
                            // Every passive skill is checked against the selection, and its stage
                            // and status effects are added for battle.
                            CONQUEST_RAIDER_SKILL_NECESSARY conditionId = (CONQUEST_RAIDER_SKILL_NECESSARY)passive[i].require_condition_id;
                            int conditionNum = passive[i].require_condition_num;
                            CheckingConquestConditionType(conditionId, conditionNum, selected_ships, ref warningCountList);
                            AddConqusetSkillForBattleUse(passive[i], ref rts_use_skill_list);
                        }

                        //アクティブスキルのチェック
                        var battleSkipSkill = 0;
                        // Only active skills whose id is in selectedSkillIdList count. The inner
                        // break uses the first matching entry in activeList for each selected id.
                        for (var i = 0; i < GameWork.s_btl_start_data.selectedSkillIdList.Count; i++)
                        {
                            for (var j = 0; j < activeList.Length; j++)
                            {
                                if (GameWork.s_btl_start_data.selectedSkillIdList[i] != activeList[j].skill_id) continue;

                                //選択されているアクティブスキルと一致
                                if (battleSkipSkill == 0 && CheckingBattleSkipSkill(activeList[j]))
                                {
                                    // The first battle-skip skill found wins and later ones are
                                    // ignored. A value of 0 means none was found.
                                    battleSkipSkill = activeList[j].skill_id;
                                }

                                CONQUEST_RAIDER_SKILL_NECESSARY conditionId = (CONQUEST_RAIDER_SKILL_NECESSARY)activeList[j].require_condition_id;
                                int conditionNum = activeList[j].require_condition_num;
                                CheckingConquestConditionType(conditionId, conditionNum, selected_ships, ref warningCountList);
                                AddConqusetSkillForBattleUse(activeList[j], ref rts_use_skill_list);
                                break;
                            }
                        }

                        //条件不一致ならダイアログ出して呼ぶ
                        if (warningCountList.Count != 0)
                        {
                            // Each warning message is followed by a newline before being inserted
                            // into the summary text.
                            var msgForCount = string.Empty;
                            foreach (var key in warningCountList.Keys)
                            {
                                msgForCount += warningCountList[key] + "\n";
                            }
                            
                            var msg = string.Format(Localization.Get("CONQUEST_START_BATTLE_UNDER_CONDITION_WARNING"), msgForCount);
                            var data = new UIDialogData(Localization.Get("CONQUEST_UNDER_CONDITION_TEXT"), msg, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
                            // When any warning exists this dialog is shown, and this branch calls
                            // neither the skip action nor StartBattle.
                            DialogMessage.Open(data, null, delegate(WindowResponse.Reply rep) { if (rep == WindowResponse.Reply.Positive) { } });
                        }
                        else if(battleSkipSkill != 0)
                        {
                            //戦闘スキップスキルが選択されているならば、こちらで処理する
                            if (onActionForBattleSkip != null)
                            {
                                // With a skip skill and a handler set, the deck is sent to the
                                // server first. After a successful reply the handler gets the
                                // skill id and the window closes. If no handler is set, nothing
                                // happens.
                                CreateShipsDataAndSetConquestDeck(() =>
                                {
                                    onActionForBattleSkip(battleSkipSkill);
                                    m_window_base.Close();
                                });
                            }
                        }
                        else
                        {
                            //問題なしならバトルに進む
                            StartBattle();
                        }
                    }
                    else
                    {
                        // In normal play after the intro, a selection below m_max with at least
                        // one unselected pool ship opens a confirm dialog, and ConfirmStart
                        // continues from there. If every pool ship is already selected, the start
                        // goes ahead.
                        if (TutorialManager.IsIntroDone && selected_ships.Count < m_max)
                        {
                            // 開始チェック
                            if (m_ship_pool_object_list.Find(o => (o.Selected == false)) != null)
                            {
                                UIDialogData data = new UIDialogData(Localization.Get("SORTIE_SELECT_ERROR_NOT_FULL_CAPTION"), m_is_defence ? Localization.Get("SORTIE_SELECT_ERROR_DEFENCE_NOT_FULL") : Localization.Get("SORTIE_SELECT_ERROR_NOT_FULL"), DialogBase.Type.NoYes, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
                                m_not_full_dialog = DialogMessage.Open(data, null, ConfirmStart);
                                return;
                            }
                        }

                        // StartBattle is only reached when a response handler has been registered.
                        if (eventWindowResponse != null)
                        {
                            StartBattle();
                        }
                    }
                }
            }
        }
    }

	private void SaveGADeck()
	{
		// Sorting first sets each ship's sortie_index before the deck is built.
		SortSelectedShips();
		GrandArenaSelect.CreateDeck(m_ga_deck_index, m_is_defence);
	}

	private void SaveRegulationDeck()
	{
		SortSelectedShips();
		RegulationBattleSelect.CreateDeck(m_ga_deck_index, SortieSelectType.current_type);
	}
	
	public void SortSelectedShips()
	{
		// Every pool ship is reset to -1 first, so ships no longer selected do not keep an old
		// position.
		foreach(var ship in m_ship_pool)
		{
			ship.sortie_index = -1;
		}
		var selected_ships = GetSelectedAllShips();
		SortSelectedShips(selected_ships);
	}
	
	private bool CheckBattleCondition()
	{
		// Returns whether the selection may start. A false result stops OnClickStartBtn without
		// any message from this method.
		switch(SortieSelectType.current_type)
		{
			case SortieSelectType.TYPE.REGULATION_GA_ATTACK:
			case SortieSelectType.TYPE.REGULATION_GA_DEFENCE:
			{
				//タイムスケジュールの規制チェック
				var reg = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
				// With no GA regulation schedule the method returns false, which blocks the start.
				if(reg == null )
				{
					//タイムスケジュールの規制が存在しなければ、無限チェックは行わない
					return false;
				}

				// Every GA deck must pass. The deck being edited (m_ga_deck_index) uses the live
				// selection, and the others are rebuilt from saved deck data as cloned ships with
				// their stored hero.
				var decks = GrandArenaSelect.GetDecks(m_is_defence);
				for(int i = 0; i < decks.Count; ++i)
				{
					var ships = new List<SvShipAllData>();
					if(i == m_ga_deck_index)
					{
						ships = GetSelectedAllShips();
					}
					else
					{
						foreach(var ship in decks[i].deck)
						{
							var s = new SvShipAllData();
							SimFunc.CloneShipAllData(UserDataManager.Ships[ship.ship_id], s);
							// Like the grand arena branch below, each hero_id is checked first, and
							// ships whose hero is not found are skipped.
							if(UserDataManager.Soldiers.ContainsKey(ship.hero_id))
							{
								s.soldiers = new SvSoldierTeamObj[1] { UserDataManager.Soldiers[ship.hero_id] };
								ships.Add(s);
							}
						}
					}
					// One failing deck is enough to reject the start.
					if(!BattleCondition.CanPlayBattle(reg.id, BattleCondition.JudgePhase.SortieSelect, ships.ToArray(), true, true, false))
					{
						return false;
					}
				}
				return true;
			}
			case SortieSelectType.TYPE.REGULATION_PVP_ATTACK:
			case SortieSelectType.TYPE.REGULATION_PVP_DEFENCE:
			{
				//レギュレーションバトルの規制チェック
				var reg = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
				// With no PvP regulation the result is false, as in the GA case.
				if(reg == null)
				{
					//レギュレーションバトルの規制が存在しなければ、無限チェックは行わない
					return false;
				}

				return BattleCondition.CanPlayBattle(reg.id, BattleCondition.JudgePhase.SortieSelect, GetSelectedAllShips().ToArray(), true, true, false);
			}
			default:
			{
				// GvG battles skip every condition check.
				if(m_is_gvg)
				{
					return true;
				}
				else if(m_is_grandareana)
				{
					//争奪戦の規制チェック
					var decks = GrandArenaSelect.GetDecks(m_is_defence);
					for(int i = 0; i < decks.Count; ++i)
					{
						var ships = new List<SvShipAllData>();
						if(i == m_ga_deck_index)
						{
							ships = GetSelectedAllShips();
						}
						else if (decks[i].deck != null)
						{
							foreach(var ship in decks[i].deck)
							{
								var s = new SvShipAllData();
                                SimFunc.CloneShipAllData(UserDataManager.Ships[ship.ship_id], s);
                                // The soldier array is attached only when the stored hero exists,
                                // and ships without one are left out.
                                var soldiers = new SvSoldierTeamObj[1];
                                if (UserDataManager.Soldiers.ContainsKey(ship.hero_id))
                                {
                                    soldiers[0] = UserDataManager.Soldiers[ship.hero_id];
                                    s.soldiers = soldiers;
                                    ships.Add(s);
                                }
							}
						}

						if(!BattleCondition.CanPlayBattle(0, BattleCondition.JudgePhase.SortieSelect, ships.ToArray(), true, false, true))
						{
							return false;
						}
					}
					return true;
				}
				
				// PvP and guild defence both use condition id 0 with the same flags. Normal
				// battles instead use the last base quest id with the final flag false.
				if (GameWork.s_map_start_data.m_is_pvp_battle)
				{
					return BattleCondition.CanPlayBattle(0, BattleCondition.JudgePhase.SortieSelect, GetSelectedAllShips().ToArray(), true, false, true);
				}
				else if(m_is_defence)
				{
					//ギルド防衛無限ターンチェック
					return BattleCondition.CanPlayBattle(0, BattleCondition.JudgePhase.SortieSelect, GetSelectedAllShips().ToArray(), true, false, true);
				}
				
				//通常戦
				return BattleCondition.CanPlayBattle(QuestUtil.GetLastBaseQuest().id, BattleCondition.JudgePhase.SortieSelect, GetSelectedAllShips().ToArray(), true, false, false);
			}
		}
	}
	
	private void ConfirmStart(WindowResponse.Reply rep)
	{
		// Only a Positive reply continues. Expired rental heroes are checked again because time
		// may pass while the dialog is open.
		if(rep == WindowResponse.Reply.Positive)
		{
			if(SortieSelect.HasExpireRenalHero(GetSelectedAllShips()))
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_EXPIRE_RENTAL_START"));
				return;
			}
			
			if(eventWindowResponse != null)
			{
				StartBattle();
			}
		}
	}

	/// <summary>
	/// Counts the middle and front ships, capped at 6, to choose a slot-order row, then gives back
	/// ships 100+n, middle 200+slot and front 300+slot before sorting ascending.
	/// </summary>
	private static void SortSelectedShips(List<SvShipAllData> selected_ships)
	{
		// ソート処理
		int middle_sortie_count = 0;
		int front_sortie_count  = 0;
		
		for(int i = 0; i < selected_ships.Count; ++i)
		{
			var shipData = DataTableManager.GetData<ClShipData>(selected_ships[i].ship_id);
			
			switch(shipData.sortie_line_type)
			{
				case BTL_SORTIE_LINE_TYPE.MIDDLE:
				middle_sortie_count++;
				break;
				
				case BTL_SORTIE_LINE_TYPE.FRONT:
				front_sortie_count++;
				break;
			}
		}
		
		if(middle_sortie_count > 6)
		{
			middle_sortie_count = 6;
		}
		
		if(front_sortie_count > 6)
		{
			front_sortie_count = 6;
		}
		
		// Row n gives the slot order for n ships in one line. Example: 3 middle ships use {1,0,2},
		// so the first listed ship gets 201, the second 200 and the third 202, placing the first
		// in the centre.
		int[][] sortie_matrix = new int[][]{
			new int[]{},
			new int[]{0},
			new int[]{0, 1},
			new int[]{1,0,2},
			new int[]{2,0,1,3},
			new int[]{1,0,2,3,4},
			new int[]{1,0,2,4,3,5},
		};
		
		// Back ships are numbered in list order with no cap. Middle or front ships beyond the
		// sixth, and ships of any other line type, keep their previous sortie_index.
		int back_sortie_count = 0;
		int middle_sortie_count_2 = 0;
		int front_sortie_count_2  = 0;
		for(int i = 0; i < selected_ships.Count; ++i)
		{
			var shipData = DataTableManager.GetData<ClShipData>(selected_ships[i].ship_id);

			switch(shipData.sortie_line_type)
			{
			case BTL_SORTIE_LINE_TYPE.BACK:
				selected_ships[i].sortie_index = 100 + back_sortie_count;
				back_sortie_count++;
				break;
				
			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				if(middle_sortie_count_2 >= 6)
				{
					break;
				}
				selected_ships[i].sortie_index = 200 + sortie_matrix[middle_sortie_count][middle_sortie_count_2];
				middle_sortie_count_2++;
				break;
				
			case BTL_SORTIE_LINE_TYPE.FRONT:
				if(front_sortie_count_2 >= 6)
				{
					break;
				}
				selected_ships[i].sortie_index = 300 + sortie_matrix[front_sortie_count][front_sortie_count_2];
				front_sortie_count_2++;
				break;
			}
		}
			
		// Ascending order puts back ships first, then middle, then front.
		selected_ships.Sort((a,b) => a.sortie_index - b.sortie_index);
	}
	
	/// <summary>
	/// For event and chest-event quests the free deck is saved first. Otherwise a given deck_type
	/// is saved first, and with neither the formation is sent directly. An existing deck's first
	/// entry is reused with its ships overwritten, while a new deck gets index 0 for free and 1
	/// otherwise.
	/// </summary>
	private void PutUserHeroes(Action callback, bool force_sortie = false, int deck_type = -1)
	{
		var last_base = QuestUtil.GetLastBaseQuest();
		if(last_base != null && 
		   (last_base.type == GameDef.QUEST_EVENT || last_base.type == GameDef.QUEST_CHEST_EVENT) )
		{
			SvDeckData deck = null;
			if(UserDataManager.DeckList.ContainsKey(GameDef.DECK_TYPE_FREE))
			{
				deck = UserDataManager.DeckList[GameDef.DECK_TYPE_FREE][0];
			}
			
			if(deck == null)
			{
				deck 		= new SvDeckData();
				deck.index 	= 0;
				deck.type 	= GameDef.DECK_TYPE_FREE;
			}

			deck.deck 	= UserDataManager.CreateSortieShip().ToArray();

			SortieDeck.SetUserDeckCommunication(deck, delegate{ 
				
				// 変更で、UserFormationにバックする
				PutUserHeroesSub(callback, force_sortie);
				
			});
		}
		else if ( deck_type != -1 )
		{
			SvDeckData deck = null;
			if(UserDataManager.DeckList.ContainsKey(deck_type))
			{
				deck = UserDataManager.DeckList[deck_type][0];
			}
			
			if(deck == null)
			{
				deck 		= new SvDeckData();
				deck.index 	= 1;
				deck.type 	= deck_type;
			}
			
			deck.deck 	= UserDataManager.CreateSortieShip().ToArray();
			
			SortieDeck.SetUserDeckCommunication(deck, delegate{ 
				
				// 変更で、UserFormationにバックする
				PutUserHeroesSub(callback, force_sortie);
				
			});
		}
		else
		{
			PutUserHeroesSub(callback, force_sortie);
		}
		
	}
	
	private void PutUserHeroesSub(Action callback, bool force_sortie)
	{
		// The three lists are parallel, so entry k of each describes the same ship in the request.
		List<long> keys = new List<long>();
		List<long> hero_user_ids = new List<long>();
		List<int> sortie_indexes = new List<int>();
		
		foreach(SvShipAllData ship in m_ship_pool)
		{
			// heroがセットされているかどうか
			if(m_backup_ship_heroes.ContainsKey(ship.key))
			{
				if(IsHeroSet(ship))
				{
					// A changed hero is queued, and continue keeps the sortie check below from
					// queuing the same ship again.
					if(m_backup_ship_heroes[ship.key] != ship.soldiers[0].hero.user_hero_id)
					{
						keys.Add(ship.key);
						hero_user_ids.Add(ship.soldiers[0].hero.user_hero_id);
						sortie_indexes.Add(ship.sortie_index);
						continue;
					}
				}
				else // 未セットの場合、0
				{
					// A ship whose hero was removed is sent with hero id 0 when its backup
					// recorded a hero.
					if(m_backup_ship_heroes[ship.key] != 0)
					{
						keys.Add(ship.key);
						hero_user_ids.Add(0);
						sortie_indexes.Add(ship.sortie_index);
						continue;
					}
				}
			}
			
			// sortieのindexがセットされているかどうか
			if(m_backup_ship_sortie.ContainsKey(ship.key))
			{
				// A changed sortie_index is queued. So is any non-zero index when force_sortie is
				// set, even if unchanged.
				if(m_backup_ship_sortie[ship.key] != ship.sortie_index || (force_sortie && ship.sortie_index != 0))
				{
					keys.Add(ship.key);
					hero_user_ids.Add(IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0);
					sortie_indexes.Add(ship.sortie_index);
				}
			}
		}
		
		if(keys.Count > 0)
		{
			// The lists are joined with underscores, and defence mode is sent as 1 or 0. The
			// callback runs only on success; on failure it is never called.
			m_connector.Request(
				GameSetUserFormationRequest.Create(
				m_connector.GetUnderScoreString(keys.ToArray()),
				m_connector.GetUnderScoreString(hero_user_ids.ToArray()),
				m_connector.GetUnderScoreString(sortie_indexes.ToArray()),
				m_is_defence ? 1: 0
				), 
				(success, resp) => {
				
					// A destroyed Unity object compares equal to null, so responses arriving after
					// destruction are dropped.
					if(this == null) return;	// ウィンドウが消えていたらおしまい
					
					if(success)
					{
						callback();
					}
				});
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Finds or creates the deck for deck_type, fills it from the current sortie ships and sends it
	/// as the conquest deck for base_id.
	/// </summary>
	private void SetConquestDeck(Action callback, int base_id, bool force_sortie = false, int deck_type = -1)
	{
		SvDeckData deck = null;
		if (UserDataManager.DeckList.ContainsKey(deck_type))
		{
			deck = UserDataManager.DeckList[deck_type][0];
		}

		if (deck == null)
		{
			deck = new SvDeckData();
			deck.index = 1;
			deck.type = deck_type;
		}

		deck.deck = UserDataManager.CreateSortieShip().ToArray();

		SetConquestDeckSub(callback,base_id, force_sortie, deck);
	}

	private void SetConquestDeckSub(Action callback, int base_id, bool force_sortie, SvDeckData deck)
	{
		string ship_ids = string.Empty;
		string hero_ids = string.Empty;
		string sortie_indexes = string.Empty;
		foreach(SvSortieShipData ship in deck.deck)
		{
			// Each value gets a trailing "_" and the final one is trimmed, so ids 3, 7 become
			// "3_7".
			ship_ids +=  ship.ship_id.ToString() + "_";
			hero_ids += ship.hero_id.ToString() + "_";
			sortie_indexes += ship.sortie_index.ToString() + "_";
		}

		ship_ids = ship_ids.TrimEnd('_');
		hero_ids = hero_ids.TrimEnd('_');
		sortie_indexes = sortie_indexes.TrimEnd('_');

		// An empty deck skips the request and calls the callback at once.
		if (deck.deck.Length > 0)
		{
			m_connector.Request(
				GameSetConquestDeckRequest.Create(
				   ship_ids,
				   hero_ids,
				   sortie_indexes,
				   base_id, FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray()),
				m_is_defence ? 1 : 0
				   ),
				(success, resp) =>
				{
					if (this == null) return;   // ウィンドウが消えていたらおしまい

					if (success)
					{
						callback();
					}
				});
		}
		else
		{
			callback();
		}
	}

    /// <summary>
    /// ShipAllDataデータを作成して、それをサーバーに送り、セットスキップなどの処理を行う
    /// </summary>
	private void CreateShipsDataAndSetConquestDeck(Action onActionBattleSkip = null)
    {
        List<long> keys = new List<long>();
        List<long> hero_user_ids = new List<long>();
        List<int> sortie_indexes = new List<int>();

        // Sortie indexes are assigned first, then the selection is fetched again for sending.
        SortSelectedShips(GetSelectedAllShips());

        var selected_ships = GetSelectedAllShips();
        foreach (SvShipAllData ship in selected_ships)
        {
            // Only ships with a hero set are sent.
            if (IsHeroSet(ship))
            {
                keys.Add(ship.key);
                hero_user_ids.Add(ship.soldiers[0].hero.user_hero_id);
                sortie_indexes.Add(ship.sortie_index);
            }
        }

        // When no ship has a hero, no request is made and neither callback nor close runs.
        if (keys.Count > 0)
        {
            m_connector.Request(GameSetConquestDeckRequest.Create(
                   m_connector.GetUnderScoreString(keys.ToArray()),
                   m_connector.GetUnderScoreString(hero_user_ids.ToArray()),
                   m_connector.GetUnderScoreString(sortie_indexes.ToArray()),
                   GameWork.s_btl_start_data.conquest_base_id,
                   FightingPower.CalcFightingPowerShipAll(selected_ships.ToArray()),
                   m_is_defence ? 1 : 0),
                   (success, resp) =>
                   {
                       if (this == null) return;   // ウィンドウが消えていたらおしまい

                       if (success)
                       {
                           if (onActionForConquestSetDeck != null)
                           {
                               // On success the conquest-deck handler gets the sent ships first.
                               // Then the skip action runs if one was given, and otherwise the
                               // window closes.
                               onActionForConquestSetDeck(selected_ships);
                           }
                           if (onActionBattleSkip != null)
                           {
                               onActionBattleSkip();
                           }
                           else
                           {
                               CloseWindow();
                           }
                       }
                   }, false);
        }
    }
}
