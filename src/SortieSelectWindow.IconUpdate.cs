/*
 * Refreshes the selectable state and captions of the hero and ship pool icons in a sortie
 * selection window, lays out the player's selected ships and the enemy ships in back, middle and
 * front slots, and moves heroes between ships. Hero and ship refreshes first re-read each icon's
 * data from UserDataManager, then apply blocking rules in a fixed priority order, so a later rule
 * can override an earlier one. The selected ship (m_selected_ship), the ship pool and the list of
 * selected SortieShip objects are shared by the refresh, removal and hero-assignment paths.
 * Animated moves disable the sortie scroll and restore it to m_sortie_scroll_enabled when a tween
 * finishes. The other-deck confirmation handlers drop the entry and then call UpdatePoolHeroIcon
 * and UpdatePoolShipIcon, so both pools redraw after any deck change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SortieSelectWindow : WindowContentBase
{
    /// <summary>
    /// Decides one hero icon's state in two passes: first rental, already-selected, no-target,
    /// duplicate-hero and grand-arena other-deck checks, then a mode-specific pass (conquest,
    /// expedition, guild chain, GvG or quest conditions). The second pass runs after the first and
    /// can replace the Extend_UnableSelect state the first one set. The only exit that skips the
    /// second pass is the blocked-rental return.
    /// </summary>
    private void UpdatePoolHeroIconOne(HeroIcon hero_icon)
    {
        // Replaces the icon's cached hero with the current entry keyed by user_hero_id, so the
        // ship assignment and rental data checked below reflect the latest user data.
        hero_icon.UserData = UserDataManager.Heroes[hero_icon.UserData.user_hero_id];
        if (HeroUtil.IsRental(hero_icon.UserData))
        {
            // A negative use_cnt hides the rental use counter; zero or more shows it.
            bool show_use_num = hero_icon.UserData.rental.use_cnt >= 0;
            hero_icon.SetActiveRentalUseNum(show_use_num);

            bool isGrolyQuest = QuestUtil.IsGrolyQuest(QuestUtil.GetLastQuestId());
            // An empty or null reason means the rental hero may be used. A non-empty reason is
            // captured by the click handler below and shown as an instant message instead of
            // selecting the hero.
            string unableSelectReason = SortieSelect.GetUnableSelectRentalHeroReson(hero_icon.UserData, m_is_defence, GameWork.s_map_start_data.m_is_pvp_battle, m_is_grandareana, m_is_gvg, isGrolyQuest);
            if (!string.IsNullOrEmpty(unableSelectReason))
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.Rental);
                hero_icon.eventClicked = delegate(IconBase icon)
                {
                    SingletonBase<UIInstantMessage>.Instance.Add(unableSelectReason);
                };
                hero_icon.SelectedNum = 0;
                hero_icon.SetGeneralCaption(string.Empty);
                // Returning here means a blocked rental hero never gets conquest, expedition,
                // guild chain or GvG handling.
                return;
            }
        }

        // A hero counts as selected when its user_ship_id matches the key of a ship in any
        // selected line. Such icons get SelectedNum 1 and no block.
        List<SvShipAllData> selectedAllShips = GetSelectedAllShips();
        if (selectedAllShips.Find((SvShipAllData a) => a.key == hero_icon.UserData.user_ship_id) != null)
        {
            hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.None);
            hero_icon.SelectedNum = 1;
            hero_icon.SetGeneralCaption(string.Empty);
        }
        else if (m_selected_ship == null)
        {
            // With no target ship chosen, heroes not already on a selected ship cannot be picked.
            hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.SortieSelect);
            hero_icon.SelectedNum = 0;
            hero_icon.SetGeneralCaption(string.Empty);
        }
        else if (SortieSelect.HasSameHero(selectedAllShips, hero_icon.UserData))
        {
            // Blocks a hero when HasSameHero reports it among the ships already in the selected
            // lines.
            hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.SortieSelectSameHero);
            hero_icon.SelectedNum = 0;
            hero_icon.SetGeneralCaption(string.Empty);
        }
        else
        {
            bool is_in_another_deck = false;
            // Passes 3 when attacking and 4 when defending. DropDeck in the click handler uses the
            // same pair, so the check and the drop refer to the same deck set.
            if (m_is_grandareana && HeroUtil.IsSetAnotherDeck((!m_is_defence) ? 3 : 4, m_ga_deck_index, hero_icon.UserData.user_hero_id))
            {
                is_in_another_deck = true;
                hero_icon.Extend_UnableSelect((!m_is_defence) ? HeroIconExtend_UnableSelect.Situation.AnotherDeck : HeroIconExtend_UnableSelect.Situation.AnotherDeckDefence);
                hero_icon.SelectedNum = 0;
                hero_icon.SetGeneralCaption(string.Empty);
                // Replaces the click handler with a yes/no confirmation. On YES the hero is
                // dropped from the other deck and both pools are redrawn, which recomputes this
                // icon's state.
                hero_icon.eventClicked = delegate(IconBase another_icon)
                {
                    UIDialogData ui_dialog_data = new UIDialogData(Localization.Get("SORTIE_SELECT_CAPTION_ANOTHER_DECK_DROP"), Localization.Get("SORTIE_SELECT_CONFIRM_ANOTHER_DECK_DROP"), DialogBase.Type.NoYes, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
                    DialogMessage.Open(ui_dialog_data, null, delegate(WindowResponse.Reply rep)
                    {
                        if (rep == WindowResponse.Reply.YES)
                        {
                            // Casts the icon passed to the handler rather than using hero_icon.
                            HeroIcon heroIcon = (HeroIcon)another_icon;
                            HeroUtil.DropDeck((!m_is_defence) ? 3 : 4, heroIcon.UserData.user_hero_id);
                            UpdatePoolHeroIcon();
                            UpdatePoolShipIcon();
                        }
                    });
                };
            }

            if (is_in_another_deck == false)
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.None);
                hero_icon.SelectedNum = 0;
                // A hero whose ship is in m_ship_pool gets the on-ship caption. Otherwise
                // user_ship_id is set to 0 on the hero data, so later checks treat the hero as
                // shipless.
                if (hero_icon.UserData.user_ship_id != 0)
                {
                    SvShipAllData svShipAllData = m_ship_pool.Find((SvShipAllData a) => a.key == hero_icon.UserData.user_ship_id);
                    if (svShipAllData != null)
                    {
                        hero_icon.SetGeneralCaption(Localization.Get("HERO_ICON_ON_SHIP"));
                    }
                    else
                    {
                        hero_icon.UserData.user_ship_id = 0;
                        hero_icon.SetGeneralCaption(string.Empty);
                    }
                }
                else
                {
                    hero_icon.SetGeneralCaption(string.Empty);
                }
            }
        }

        // Only one branch applies, tested in this order: conquest, expedition, guild chain, GvG
        // defence, GvG attack, then quest and regulation conditions.
        if (m_is_conquest)
        {
            if (m_is_defence)
            {
                hero_icon.SetActiveConquestUseNum(false);
                // In conquest defence, a hero already set on a conquest deck is blocked and its
                // caption and selection count are cleared.
                if (HeroUtil.IsSetDeckForConquest(hero_icon.UserData.user_hero_id))
                {
                    hero_icon.SetGeneralCaption(string.Empty);
                    hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.ConquestDefense);
                    hero_icon.SelectedNum = 0;
                }
            }
            else
            {
                hero_icon.SetActiveConquestUseNum(true);
                // Remaining uses are the maximum minus used_num for the hero's hero_id, not its
                // user_hero_id. For example, max 3 and used 2 shows 1; used 4 gives -1, which
                // blocks the icon and is clamped to 0 for display.
                int remaining_uses = GameWork.s_btl_start_data.conquest_usable_hero_max_num;
                if (GameWork.s_btl_start_data.conquest_used_hero_info.ContainsKey(hero_icon.UserData.hero_id))
                {
                    remaining_uses -= GameWork.s_btl_start_data.conquest_used_hero_info[hero_icon.UserData.hero_id].used_num;
                    if (remaining_uses <= 0)
                    {
                        hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.GvgSortie);
                        remaining_uses = 0;
                    }
                }
                hero_icon.SetConquestUseNum(remaining_uses);
            }
        }
        else if (m_is_expedition)
        {
            // Expedition state is keyed by user_hero_id. A saved hp of 0 shows the hero as
            // defeated. Other values are divided by 1000 for display, so 750 becomes 0.75. Heroes
            // with no saved entry show full HP and a skill rate of 0.
            if (GameWork.s_btl_start_data.save_my_hero.ContainsKey(hero_icon.UserData.user_hero_id))
            {
                SvSaveHero svSaveHero = GameWork.s_btl_start_data.save_my_hero[hero_icon.UserData.user_hero_id];
                if (svSaveHero.hp == 0)
                {
                    hero_icon.SetDefeat();
                }
                else
                {
                    // The skill rate uses only the first entry of the hero's skill_data.
                    SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[hero_icon.SvData.skill_data[0].skill_id];
                    float skillRate = SetSkillRate(svHeroSkillData, svSaveHero);
                    float hp = (float)svSaveHero.hp / 1000f;
                    hero_icon.SetHPSkill(hp, skillRate);
                }
            }
            else
            {
                hero_icon.SetHPSkill(1f, 0f);
            }
        }
        else if (m_is_guild_chain)
        {
            // A hero whose user_hero_id is in guild_chain_used_hero cannot be sent again.
            if (GameWork.s_btl_start_data.guild_chain_used_hero.Contains(hero_icon.UserData.user_hero_id))
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.GuildChainSortie);
            }
        }
        else if (m_is_gvg && m_is_defence)
        {
            // In GvG defence, a hero set on another GvG deck at this location is blocked. The
            // check is given the current location and deck index.
            if (GvGUtil.IsSetOtherGvgDeckHero(hero_icon.UserData.user_hero_id, m_gvg_location, m_gvg_deck_index))
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.GvgDeck);
            }
        }
        else if (m_is_gvg && !m_is_defence)
        {
            // In GvG attack, heroes already listed in gvg_used_hero are blocked.
            if (GameWork.s_btl_start_data.gvg_used_hero.Contains(hero_icon.UserData.user_hero_id))
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.GvgSortie);
            }
        }
        else
        {
            // All other modes block heroes that fail the quest or regulation-battle sortie
            // conditions.
            if (IsClearConditionHero(hero_icon) == false)
            {
                hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.BattleCondition);
            }
        }
    }

    /// <summary>
    /// クエスト側に指定された出撃条件を満たしているか
    /// </summary>
    private bool IsClearConditionHero(HeroIcon hero_icon)
    {
        // GvGの場合は特殊なのでスルー
        if (m_is_gvg)
        {
            return true;
        }

        // クエストの出撃条件チェック
        SvQuestData questData = QuestUtil.GetLastBaseQuest();
        // Without a base quest, the quest check is skipped and only the regulation check below can
        // fail the hero.
        if (questData != null
            && BattleCondition.IsClearSortieConditionHero(questData.id, hero_icon.UserData) == false)
        {
            return false;
        }

        // 玉座戦出撃条件
        // ※複数戦場のため、クエストの出撃条件と同じ扱いでチェック
        SvRegulationBattle battle = null;
        // The regulation battle is picked from the current sortie type: both PvP regulation types
        // use the PVP battle, both GA types use the GA battle. Any other type leaves battle null,
        // so the regulation check is skipped.
        if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK
            || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
        {
            battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
        }
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK
            || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
        {
            battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
        }

        if (battle != null
            && BattleCondition.IsClearSortieConditionHeroRegulationBattle(battle.id, hero_icon.UserData) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Redraws every ship pool icon. Icons that pass the filter are moved under the pool grid and
    /// get a blocking state. The rest are moved under the exclusion object and hidden. The visible
    /// grid is then repositioned. The HERO_DOUBLE layout has no ship grid, so it returns at once.
    /// </summary>
    public void UpdatePoolShipIcon()
    {
        if (m_pool_grid_type == POOL_LIST_TYPE.HERO_DOUBLE)
        {
            return;
        }

        bool aldSend = false;
        // Once the selected count reaches m_max, every unselected ship is marked as unable to add
        // more, ahead of all other checks.
        if (GetSelectedShipCount() >= m_max)
        {
            aldSend = true;
        }
        // The other-deck ship set is fetched once before the loop and only for GvG defence; in
        // every other mode it stays empty.
        HashSet<long> other_deck_ship_ids = new HashSet<long>();
        if (m_is_gvg && m_is_defence)
        {
            other_deck_ship_ids = GvGUtil.OtherGvgDeckShipIdList(m_gvg_location, m_gvg_deck_index);
        }
        foreach (ShipIcon icon in m_ship_pool_object_list)
        {
            SvShipAllData sv_ship_all_data = icon.m_sv_ship_all_data;
            if (m_ship_filter.ScreeningShip(sv_ship_all_data))
            {
                icon.transform.parent = m_ship_pool_grid.transform;
                icon.transform.localScale = new Vector3(1f, 1f, 1f);
                // Turning the object off and on again makes Unity run the disable and enable
                // handlers of its components after the reparent.
                icon.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
                // Re-reads the ship by key so the checks below and SetHeroIcon use current data.
                icon.m_sv_ship_all_data = UserDataManager.Ships[icon.m_sv_ship_all_data.key];

                ShipIconExtend_UnableSelect.Situation situation = ShipIconExtend_UnableSelect.Situation.None;

                // Priority order: all slots full, the ship's line full (CheckSelectAdd), grand
                // arena other deck, GvG rules, then quest conditions. Selected icons skip the
                // first two checks.
                if (aldSend && icon.Selected == false)
                {
                    situation = ShipIconExtend_UnableSelect.Situation.SortieSelectNoMore;
                }
                else if (!icon.Selected && !CheckSelectAdd(icon.m_sv_ship_all_data))
                {
                    situation = ShipIconExtend_UnableSelect.Situation.SortieSelectNoMoreType;
                }
                else if (m_is_grandareana)
                {
                    if (ShipUtil.IsSetAnotherDeck((!m_is_defence) ? 3 : 4, m_ga_deck_index, icon.m_sv_ship_all_data.key))
                    {
                        situation = ((!m_is_defence) ? ShipIconExtend_UnableSelect.Situation.AnotherDeck : ShipIconExtend_UnableSelect.Situation.AnotherDeckDefence);
                    }
                }
                else if (m_is_gvg)
                {
                    if (m_is_defence && other_deck_ship_ids.Contains(icon.m_sv_ship_all_data.key))
                    {
                        situation = ShipIconExtend_UnableSelect.Situation.GvgDeck;
                    }
                    else if (!m_is_defence && !ShipUtil.IsMotherShip(icon.m_sv_ship_all_data.ship_id))
                    {
                        if (GameWork.s_btl_start_data.gvg_used_ship.Contains(icon.m_sv_ship_all_data.key))
                        {
                            situation = ShipIconExtend_UnableSelect.Situation.GvgSortie;
                        }
                    }
                }
                else
                {
                    if (IsClearConditionShip(icon) == false)
                    {
                        situation = ShipIconExtend_UnableSelect.Situation.BattleCondition;
                    }
                }
                icon.Extend_UnableSelect(situation);
                icon.SetHeroIcon();
                // Only other-deck icons get the confirmation handler here. Other icons keep
                // whatever click handler they already had.
                if (situation == ShipIconExtend_UnableSelect.Situation.AnotherDeck || situation == ShipIconExtend_UnableSelect.Situation.AnotherDeckDefence)
                {
                    icon.eventClicked = delegate(IconBase another_icon)
                    {
                        UIDialogData ui_dialog_data = new UIDialogData(Localization.Get("SORTIE_SELECT_CAPTION_ANOTHER_DECK_DROP"), Localization.Get("SORTIE_SELECT_CONFIRM_ANOTHER_DECK_DROP"), DialogBase.Type.NoYes, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
                        DialogMessage.Open(ui_dialog_data, null, delegate(WindowResponse.Reply rep)
                        {
                            if (rep == WindowResponse.Reply.YES)
                            {
                                ShipIcon shipIcon = (ShipIcon)another_icon;
                                ShipUtil.DropDeck((!m_is_defence) ? 3 : 4, shipIcon.m_sv_ship_all_data.key);
                                UpdatePoolHeroIcon();
                                UpdatePoolShipIcon();
                            }
                        });
                    };
                }

                // Passes the ship's assigned hero to the expedition, GvG and conquest reflect
                // steps, so its displayed state matches the current mode.
                if (icon.m_hero_icon != null && icon.m_hero_icon.UserData != null)
                {
                    ReflectExpeditionHero(icon.m_hero_icon.UserData);
                    ReflectGvGHero(icon.m_hero_icon.UserData);
                    ReflectConquestHero(icon.m_hero_icon.UserData);
                }
                // Skips the exclusion step below, which is only for icons the filter rejected.
                continue;
            }

            icon.transform.parent = m_exclusion_icon_obj.transform;
            icon.gameObject.SetActive(false);
        }

        // When the grid has more than 7 children (14 for the double grid), the scroll view keeps
        // its place via UpdatePosition. Otherwise it resets to the start. Layouts not listed here
        // are left as they are.
        switch (m_pool_grid_type)
        {
            case POOL_LIST_TYPE.SHIP_HERO:
                m_ship_pool_grid.Reposition();
                if (m_ship_pool_grid.transform.childCount > 7)
                {
                    m_ship_scroll_view.UpdatePosition();
                }
                else
                {
                    m_ship_scroll_view.ResetPosition();
                }
                break;
            case POOL_LIST_TYPE.SHIP_DOUBLE:
                m_ship_pool_grid_double.Reposition();
                if (m_ship_pool_grid_double.transform.childCount > 14)
                {
                    m_ship_scroll_double_view.UpdatePosition();
                }
                else
                {
                    m_ship_scroll_double_view.ResetPosition();
                }
                break;
        }
    }

    /// <summary>
    /// クエスト側に指定された出撃条件を満たしているか
    /// </summary>
    private bool IsClearConditionShip(ShipIcon ship_icon)
    {
        // Same quest-then-regulation check as the hero version, applied to ship data, and without
        // the GvG shortcut.
        SvQuestData questData = QuestUtil.GetLastBaseQuest();
        if (questData != null
            && BattleCondition.IsClearSortieConditionShip(questData.id, ship_icon.m_sv_ship_all_data) == false)
        {
            return false;
        }

        // 玉座戦出撃条件
        // ※複数戦場のため、クエストの出撃条件と同じ扱いでチェック
        SvRegulationBattle battle = null;
        if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK
            || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
        {
            battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
        }
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK
            || SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
        {
            battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
        }

        if (battle != null
            && BattleCondition.IsClearSortieConditionShipRegulationBattle(battle.id, ship_icon.m_sv_ship_all_data) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Moves a world-space transform either instantly or with a 0.25 s ease-in-out tween. Setting
    /// value to the current position before SetStartToCurrentValue makes the tween start where the
    /// transform is now.
    /// </summary>
    private void MovePositionSmooth(Transform t, Vector3 target, bool immediate)
    {
        if (immediate)
        {
            t.position = target;
        }
        else
        {
            TweenPosition tp = TweenPosition.Begin(t.gameObject, 0.25f, target);
            tp.worldSpace = true;
            tp.value = t.position;
            tp.SetStartToCurrentValue();
            tp.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// Resizes the hero content to the number of heroes in m_hero_pool that pass the hero filter.
    /// </summary>
    public void UpdateHeroContent()
    {
        m_hero_content.Reset(m_hero_filter.ScreeningHeroNum(m_hero_pool));
    }

    private void UpdateSelectedIcon(bool immediate = false)
    {
        // Lays out the back, center and front selected lines in that order, each with its own slot
        // transforms and layout table.
        UpdateSelectedIcon(m_selected_back, m_player_back, m_player_back_null_pos, immediate);
        UpdateSelectedIcon(m_selected_center, m_player_center, m_player_center_null_pos, immediate);
        UpdateSelectedIcon(m_selected_front, m_player_front, m_player_front_null_pos, immediate);
    }

    /// <summary>
    /// For ship i in the line, finds its SortieShip by key and moves it into slot i (unless it is
    /// no_touch_ship), then snaps or tweens it to the slot origin. Slot i itself moves to
    /// positions[ships.Count - 1].pos[i]: with 2 ships, slots 0 and 1 go to positions[1].pos[0] and
    /// pos[1]. Each ship must have a SortieShip in m_selected_object_list, and positions needs an
    /// entry for every count used.
    /// </summary>
    private void UpdateSelectedIcon(List<SvShipAllData> ships, Transform[] parents, ShipPosition[] positions, bool immediate, SvShipAllData no_touch_ship = null)
    {
        if (!immediate)
        {
            // Scrolling is disabled while icons tween. It is restored when the first ship's tween
            // finishes.
            m_sortie_scroll.enabled = false;
            m_sortie_scroll_view.enabled = false;
        }

        for (int i = 0; i < ships.Count; i++)
        {
            SortieShip ss = m_selected_object_list.Find((SortieShip a) => ships[i].key == a.m_sv_ship_all_data.key);
            Transform t = ss.transform;
            if (no_touch_ship == null || no_touch_ship.key != ships[i].key)
            {
                t.parent = parents[i];
                t.localScale = Vector3.one;
            }
            if (immediate)
            {
                t.localPosition = Vector3.zero;
            }
            else
            {
                TweenPosition tp = TweenPosition.Begin(t.gameObject, 0.25f, Vector3.zero);
                tp.worldSpace = false;
                tp.value = t.localPosition;
                tp.SetStartToCurrentValue();
                tp.method = UITweener.Method.EaseInOut;
                if (i == 0)
                {
                    tp.SetOnFinished(new EventDelegate(delegate
                    {
                        m_sortie_scroll.enabled = m_sortie_scroll_enabled;
                        m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;
                    }));
                }
            }

            MovePositionSmooth(parents[i], positions[ships.Count - 1].pos[i].position, immediate);
        }
    }

    /// <summary>
    /// Returns true as soon as any enemy is a MONSTER or FORT, or when the only enemy is of DEFAULT
    /// type. For example, one DEFAULT ship gives true, while two DEFAULT ships give false.
    /// </summary>
    private bool IsHugeEnemy(SvShipAllData[] enemies)
    {
        foreach (SvShipAllData enemy in enemies)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(enemy.ship_id);
            if (data.ship_type == BTL_SHIP_TYPE.MONSTER || data.ship_type == BTL_SHIP_TYPE.FORT)
            {
                return true;
            }
            if (data.ship_type == BTL_SHIP_TYPE.DEFAULT && enemies.Length == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false if any enemy is a MONSTER or FORT, otherwise true. An empty array gives true,
    /// and a lone DEFAULT enemy makes both this and IsHugeEnemy true.
    /// </summary>
    private bool IsFleet(SvShipAllData[] enemies)
    {
        foreach (SvShipAllData enemy in enemies)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(enemy.ship_id);
            if (data.ship_type == BTL_SHIP_TYPE.MONSTER || data.ship_type == BTL_SHIP_TYPE.FORT)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Hides the normal enemy slots and shows the name and texture of the first MONSTER, FORT or
    /// DEFAULT enemy. If none match, the label and texture are left unchanged.
    /// </summary>
    private void SetHugeEnemyIcon(SvShipAllData[] enemies)
    {
        foreach (GameObject root in m_enemy_normal_root)
        {
            root.SetActive(false);
        }
        foreach (SvShipAllData enemy in enemies)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(enemy.ship_id);
            if (data.ship_type == BTL_SHIP_TYPE.MONSTER || data.ship_type == BTL_SHIP_TYPE.FORT || data.ship_type == BTL_SHIP_TYPE.DEFAULT)
            {
                m_enemy_label.text = BaseDataManager.GetBaseData().shipList[enemy.ship_id].ship_name;
                m_enemy_huge_texture.SetTexture(ShipBase.GetShipTexturePath(enemy.ship_id, enemy.level));
                break;
            }
        }
    }

    public void SetEnemyIcon(SvShipAllData[] enemies)
    {
        // Resets the caption and hides the huge-enemy view, since this path shows enemies as
        // individual icons.
        m_enemy_label.text = Localization.Get("SORTIE_SELECT_CAPTION_ENEMY_SHIPS");
        m_enemy_huge_root.SetActive(false);
        int back_max = 0;
        int center_max = 0;
        int front_max = 0;

        // 敵の非表示
        bool is_hidden_enemy = false;
        bool is_simulation = GameWork.s_map_start_data.IsSimulationBattle;
        // Enemies are hidden only outside regulation battles, when the hidden-enemy define value
        // is positive, outside conquest, and when the player is in the top GA or PvP league in a
        // non-simulation battle.
        if (!GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle
            && BaseDataManager.GetDefineData(DefineDataType.MASTER_LEAGUE_ENEMY_HIDDEN) > 0f)
        {
            // 玉座陥落戦は除外
            if (!m_is_conquest)
            {
                // GA
                if (m_is_grandareana)
                {
                    if (LeagueUtil.IsTopLeague(League.Type.GA, UserDataManager.LeagueGA.league_id) && is_simulation == false)
                    {
                        is_hidden_enemy = true;
                    }
                }
                // PVP
                else if (GameWork.s_map_start_data.m_is_pvp_battle)
                {
                    if (LeagueUtil.IsTopLeague(League.Type.PvP, UserDataManager.LeaguePvP.league_id) && is_simulation == false)
                    {
                        is_hidden_enemy = true;
                    }
                }
            }
        }

        // Each enemy becomes either a placeholder or a normal icon, then goes into the next free
        // slot of its sortie line. If a line overflows, the extra icon goes into slot 0 and an
        // error is logged; BACK also calls Debug.Break. Overflowed icons are not counted, and
        // icons whose line type is not listed are not reparented.
        for (int i = 0; i < enemies.Length; i++)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(enemies[i].ship_id);
            
            Transform child;
            if (is_hidden_enemy)//  敵の非表示フラグ
            {
                // 非表示
                GameObject ship_invisible_obj = (GameObject)SceneManager.Instantiate(m_invisible_icon);
                child = ship_invisible_obj.transform;
                m_enemy_invisible_object_list.Add(ship_invisible_obj);
            }
            else
            {
                // 通常通り表示する
                SortieShip shipicon = CreateIcon(enemies[i], true, null, null, null, null);
                m_enemy_object_list.Add(shipicon);
                child = shipicon.transform;
            }

            switch (data.sortie_line_type)
            {
                case BTL_SORTIE_LINE_TYPE.BACK:
                    if (back_max < m_enemy_back.Length)
                    {
                        child.parent = m_enemy_back[back_max];
                        back_max++;
                    }
                    else
                    {
                        child.parent = m_enemy_back[0];
                        Debug.LogError("規定数以上の船が設定されています");
                        Debug.Break();
                    }
                    break;
                case BTL_SORTIE_LINE_TYPE.MIDDLE:
                    if (center_max < m_enemy_center.Length)
                    {
                        child.parent = m_enemy_center[center_max];
                        center_max++;
                    }
                    else
                    {
                        child.parent = m_enemy_center[0];
                        Debug.LogError("規定数以上の船が設定されています");
                    }
                    break;
                case BTL_SORTIE_LINE_TYPE.FRONT:
                    if (front_max < m_enemy_front.Length)
                    {
                        child.parent = m_enemy_front[front_max];
                        front_max++;
                    }
                    else
                    {
                        child.parent = m_enemy_front[0];
                        Debug.LogError("規定数以上の船が設定されています");
                    }
                    break;
            }
            child.localScale = Vector3.one;
            child.localPosition = Vector3.zero;
        }

        // Lays out each line using the table for its count. For example, 3 back enemies place back
        // slots 0 to 2 at m_enemy_back_null_pos[2].pos[0] to pos[2]. Lines with no enemies are not
        // moved.
        for (int j = 0; j < back_max; j++)
        {
            m_enemy_back[j].position = m_enemy_back_null_pos[back_max - 1].pos[j].position;
        }
        for (int k = 0; k < center_max; k++)
        {
            m_enemy_center[k].position = m_enemy_center_null_pos[center_max - 1].pos[k].position;
        }
        for (int l = 0; l < front_max; l++)
        {
            m_enemy_front[l].position = m_enemy_front_null_pos[front_max - 1].pos[l].position;
        }
    }

    /// <summary>
    /// Counts occupied slots (slots with any child) in the ship's line and allows the add only
    /// while some slot is empty. For example, three front slots that all hold a ship give false. A
    /// line type not listed here also gives false.
    /// </summary>
    private bool CheckSelectAdd(SvShipAllData ship)
    {
        ClShipData shipparam = DataTableManager.GetData<ClShipData>(ship.ship_id);
        Transform[] players = null;
        int sortie_max = 0;
        switch (shipparam.sortie_line_type)
        {
            case BTL_SORTIE_LINE_TYPE.BACK:
                players = m_player_back;
                sortie_max = m_player_back.Length;
                break;
            case BTL_SORTIE_LINE_TYPE.MIDDLE:
                players = m_player_center;
                sortie_max = m_player_center.Length;
                break;
            case BTL_SORTIE_LINE_TYPE.FRONT:
                players = m_player_front;
                sortie_max = m_player_front.Length;
                break;
        }
        if (players != null)
        {
            int filled_count = 0;
            for (int i = 0; i < players.Length; i++)
            {
                Transform slot = players[i];
                if (slot.childCount != 0)
                {
                    filled_count++;
                }
            }
            if (filled_count >= sortie_max)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    private bool IsHeroSet(SvShipAllData ship)
    {
        // A ship counts as having a hero only if its first soldier's hero has a nonzero hero_id.
        // Null ships and empty soldier arrays give false.
        return ship != null && ship.soldiers != null && ship.soldiers.Length > 0 && ship.soldiers[0].hero.hero_id != 0;
    }

    /// <summary>
    /// Animates an icon away and destroys it. Its colliders are disabled so it takes no input while
    /// leaving, and it is detached so layout changes do not move it. It tweens to pos over 0.25 s
    /// while fading out over 0.2 s. Destruction and restoring the scroll state happen when the
    /// position tween finishes.
    /// </summary>
    private void DestroyAfterTween(GameObject go, Vector3 pos)
    {
        Collider[] colliders = go.GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        m_sortie_scroll.enabled = false;
        m_sortie_scroll_view.enabled = false;
        go.transform.parent = null;
        TweenPosition tp = TweenPosition.Begin(go, 0.25f, pos);
        tp.worldSpace = true;
        tp.value = go.transform.position;
        tp.SetStartToCurrentValue();
        tp.SetOnFinished(new EventDelegate(delegate
        {
            m_sortie_scroll.enabled = m_sortie_scroll_enabled;
            m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;
            UnityEngine.Object.Destroy(go);
        }));
        TweenAlpha tweenAlpha = TweenAlpha.Begin(go, 0.2f, 0f);
        tweenAlpha.value = 1f;
        tweenAlpha.SetStartToCurrentValue();
    }

    private void RemoveSelectedShip(int index, ShipIcon icon)
    {
        // index refers to the line list that GetSelectedList returns for this ship, and it must be
        // valid in that list.
        List<SvShipAllData> select_ships = GetSelectedList(icon.m_sv_ship_all_data);
        ClShipData param = DataTableManager.GetData<ClShipData>(select_ships[index].ship_id);
        SeManager.PlayCancel();
        SetSelectedCursor(select_ships[index], true, false);
        // The SortieShip is found by key before either list is changed. It flies back to the pool
        // icon's position before being destroyed.
        int dst_idx = m_selected_object_list.FindIndex((SortieShip a) => a.m_sv_ship_all_data.key == select_ships[index].key);
        DestroyAfterTween(m_selected_object_list[dst_idx].gameObject, icon.transform.position);
        m_selected_object_list.RemoveAt(dst_idx);
        select_ships.RemoveAt(index);
        icon.Selected = false;
        // The remaining ships in the line are re-laid out with tweens, so the gap closes with
        // animation.
        UpdateSelectedIcon(false);
    }

    /// <summary>
    /// Assigns a hero to the target ship m_selected_ship. If the hero is already on a ship, it is
    /// first taken off. When that ship is the target, or no target is set, this acts as a toggle:
    /// it clears the icons and returns. Otherwise, if the target can take the hero, its current
    /// hero is evicted, the hero is inserted and the icons, pool and cursor are refreshed. If not,
    /// the target falls back to the hero's former selected ship and a cancel sound plays.
    /// </summary>
    private void SetHeroToShip(SvUserHeroData hero)
    {
        int index = -1;
        SvShipAllData selected_ship = null;
        if (hero.user_ship_id != 0)
        {
            // The result is used directly as an index into m_ship_pool and
            // m_ship_pool_object_list, so the hero's ship is expected to be in the pool.
            index = m_ship_pool.FindIndex((SvShipAllData o) => o.key == hero.user_ship_id);
            // selected_ship is null when the hero's ship is not in any selected line.
            selected_ship = GetSelectedList(m_ship_pool[index]).Find((SvShipAllData o) => o.key == hero.user_ship_id);
            UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
            if ((m_selected_ship == null) || (selected_ship == m_selected_ship))
            {
                m_selected_object_list.Find((SortieShip o) => o.m_sv_ship_all_data.key == selected_ship.key).SetHero(null, m_is_grandareana, m_is_conquest);
                int j = m_ship_pool.FindIndex(o => o.key == selected_ship.key);
                m_ship_pool_object_list[j].SetHeroIcon();
                if (SELECTED_CURSOR_MOVE)
                {
                    if (m_selected_ship != null)
                    {
                        // After the removal, the cursor stays on the target if it now has no hero;
                        // otherwise it moves to the ship the hero left.
                        if (IsHeroSet(m_selected_ship) == false) SetSelectedCursor(m_selected_ship, false, false);
                        else SetSelectedCursor(selected_ship, false, false);
                    }
                    else
                    {
                        SetSelectedCursor(selected_ship, false, false);
                    }
                }
                SeManager.PlayCancel();
                return;
            }
            else
            {
                // Not a toggle: the hero's old ship only has its icons cleared, and the code goes
                // on to place the hero on the target.
                if (selected_ship != null)
                {
                    m_selected_object_list.Find((SortieShip o) => o.m_sv_ship_all_data.key == selected_ship.key).SetHero(null, m_is_grandareana, m_is_conquest);
                    int j = m_ship_pool.FindIndex(o => o.key == selected_ship.key);
                    m_ship_pool_object_list[j].SetHeroIcon();
                }
                else if (index != -1)
                {
                    m_ship_pool_object_list[index].SetHeroIcon();
                    if (m_ship_pool_object_list[index].m_hero_icon)
                    {
                        ReflectExpeditionHero(m_ship_pool_object_list[index].m_hero_icon.UserData);
                    }
                }
            }
        }
        // Both branches below use m_selected_ship; without a target, or if SimFunc rejects the
        // pairing, the else branch runs.
        if (m_selected_ship != null && SimFunc.IsPossibleHeroSetShip(hero.user_hero_id, m_selected_ship.key))
        {
            if (IsHeroSet(m_selected_ship))
            {
                // Evicts the target's current hero: finds it in m_hero_pool by user_hero_id, takes
                // it off its ship and empties the target's soldier array before the new hero is
                // inserted.
                int j = m_hero_pool.FindIndex(o => m_selected_ship.soldiers[0].hero.user_hero_id == o.user_hero_id);
                if (j != -1)
                {
                    int hero_ship_index = m_ship_pool.FindIndex(o => o.key == m_hero_pool[j].user_ship_id);
                    UserDataManager.RemoveHeroFromShip(m_hero_pool[j].user_ship_id, m_hero_pool[j]);
                    m_selected_ship.soldiers = new SvSoldierTeamObj[0];
                    if (hero_ship_index != -1)
                    {
                        m_ship_pool_object_list[hero_ship_index].SetHeroIcon();
                        m_selected_object_list.Find(o => o.m_sv_ship_all_data.key == m_selected_ship.key).SetHero(null, m_is_grandareana, m_is_conquest);
                    }
                }
            }

            SortieSelect.DropSameHero(m_ship_pool, hero);

            // Re-reads the target from UserDataManager.Ships after the removals above, then
            // inserts the hero into that record.
            m_selected_ship = UserDataManager.Ships[m_selected_ship.key];
            UserDataManager.InsertHeroToShip(m_selected_ship.key, hero, null);
            SortieShip ss = m_selected_object_list.Find((SortieShip o) => o.m_sv_ship_all_data.key == m_selected_ship.key);
            if (ss != null)
            {
                ss.SetHero(m_selected_ship.soldiers, m_is_grandareana, m_is_conquest);
                // When selected icon backgrounds are not draggable, drag-scrolling is turned off
                // on the new hero icon so touches on it do not scroll the view.
                if (!SELECTED_ICON_BG_DRAGGABLE)
                {
                    UIDragScrollView[] ds = ss.m_hero_icon.transform.GetComponentsInChildren<UIDragScrollView>();
                    foreach (UIDragScrollView d in ds)
                    {
                        d.enabled = false;
                    }
                }

                if (GameWork.s_btl_start_data != null)
                {
                    // Saved HP and skill are shown on the boarded hero except in grand arena
                    // defence, and only when any saved hero data exists. They use the same hp /
                    // 1000 scale as the pool icons.
                    if (!m_is_grandareana || !m_is_defence)
                    {
                        if (GameWork.s_btl_start_data.save_my_hero.Count != 0)
                        {
                            if (GameWork.s_btl_start_data.save_my_hero.ContainsKey(hero.user_hero_id))
                            {
                                SvSaveHero svsave = GameWork.s_btl_start_data.save_my_hero[hero.user_hero_id];
                                SvHeroSkillData svskill = BaseDataManager.GetBaseData().heroSkillList[ss.m_hero_icon.SvData.skill_data[0].skill_id];
                                float f_syubai = SetSkillRate(svskill, svsave);
                                float f_hp = (float)svsave.hp / 1000f;
                                ss.m_hero_icon.SetHPSkill(f_hp, f_syubai);
                            }
                            else
                            {
                                ss.m_hero_icon.SetHPSkill(1f, 0f);
                            }
                        }
                    }
                }
            }
            // Redraws the ship pool so the line-full, slot-full and other-deck states reflect the
            // new assignment.
            UpdatePoolShipIcon();
            HeroUtil.PlayHeroVoice(hero.hero_id, HERO_VOICE_ID.BOARDING);
            if (SELECTED_CURSOR_MOVE) SetSelectedCursor(m_selected_ship, false, false);
        }
        else
        {
            // The hero could not board: the target falls back to the ship the hero was on, if that
            // ship was selected.
            if (selected_ship != null)
            {
                m_selected_ship = selected_ship;
            }
            if (SELECTED_CURSOR_MOVE) SetSelectedCursor(m_selected_ship, false, false);
            SeManager.PlayCancel();
        }
    }
}
