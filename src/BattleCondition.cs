/*
 * Decides whether the player may start a quest or regulation battle, and builds the text that
 * explains the restrictions. Each check loads up to three Condition entries per master-data row.
 * CheckCondition dispatches each entry by its type to a judge method. JudgePhase decides what a
 * judge looks at: the player's owned roster in UserDataManager, or the ships array the caller
 * passes in. CanPlayBattle requires every condition to pass; on failure it can open a dialog that
 * lists only the failed conditions. The IsClearSortieCondition methods test one hero or one ship
 * against only the conditions that concern a single unit. Nothing is cached: conditions are
 * rebuilt from BaseDataManager or QuestUtil on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クエスト指定の出撃の制約を扱うBattleCondition.cs
/// </summary>
public static class BattleCondition
{
    /// <summary>
    /// Chooses the data each judge inspects. QuestSelect walks everything the player owns
    /// (UserDataManager.Heroes or Ships), so "disabled" checks ask whether anything usable exists.
    /// SortieSelect walks the passed ships array and treats soldiers[0].hero as that ship's hero. A
    /// judge that gets any other value returns false.
    /// </summary>
    public enum JudgePhase
    {
        QuestSelect,        // クエスト選択中
        SortieSelect,       // 出撃編成中
    }

    // for DEBUG
    public static int s_debug_condition_id = 0;
    public static int s_debug_value_1;
    public static int s_debug_value_2;

    // ---------------------------------------------

    /// <summary>
    /// conditions in quest
    /// </summary>
    private static Condition[] GetQuestConditions(int quest_id)
    {
        // Quest restrictions are one record of three slots; GetConditions turns that record into
        // three Condition objects, or returns null when QuestUtil has no record for the quest.
        SvBattleConditionData quest_cond_data = QuestUtil.GetQuestConditionData(quest_id);
        return GetConditions(quest_cond_data);
    }

    /// <summary>
    /// conditions in regulation battle
    /// </summary>
    public static Condition[] GetBattleConditions(int battle_id)
    {
        // A missing battle record, a null id list or an empty id list all mean the battle is
        // unrestricted, and null is returned in place of an empty array.
        SvRegulationBattle regulation_battle_data = BaseDataManager.GetRegulationBattleData(battle_id);
        
        // Callers test for both null and a zero-length array, so returning null here is read as
        // "no conditions".
        if (regulation_battle_data == null || regulation_battle_data.condition_ids == null || regulation_battle_data.condition_ids.Length <= 0) {
            return null;
        }

        // RegulationBattleのConditionは、1行のみ対応しているが、一応1つずつ見る
        var battle_condition_data = BaseDataManager.GetBattleConditionData(regulation_battle_data.condition_ids[0]);
        // Only the first entry of condition_ids is read, but it may map to several rows, and every
        // row is expanded below.
        if (battle_condition_data == null || battle_condition_data.Count <= 0) {
            return null;
        }
        // Each row contributes exactly three Condition objects, one per slot, so the capacity is
        // rows times three. For example, 2 rows give 6 entries.
        var conditions = new List<Condition>(battle_condition_data.Count * 3);
        // Rows are appended in list order, and each row adds slots 1, 2, 3 in turn. Unused slots
        // still become Condition objects; CheckCondition returns true for any type its switch does
        // not list, so such slots do not block play.
        for (int n = 0; n < battle_condition_data.Count; ++n) {
            conditions.Add(new Condition(battle_condition_data[n].position_1, battle_condition_data[n].type_1, battle_condition_data[n].value1_1, battle_condition_data[n].value2_1));
            conditions.Add(new Condition(battle_condition_data[n].position_2, battle_condition_data[n].type_2, battle_condition_data[n].value1_2, battle_condition_data[n].value2_2));
            conditions.Add(new Condition(battle_condition_data[n].position_3, battle_condition_data[n].type_3, battle_condition_data[n].value1_3, battle_condition_data[n].value2_3));
        }
        return conditions.ToArray();
    }


    /// <summary>
    /// conditions in pvp
    /// </summary>
    private static Condition[] GetPvPConditions()
    {
        SvBattleConditionData pvp_cond_data = GetPvPLegendConditionData();
        return GetConditions(pvp_cond_data);
    }

    /// <summary>
    /// get pvp condition master data
    /// </summary>
    private static SvBattleConditionData GetPvPLegendConditionData()
    {
        // A fixed condition id in master data supplies the legend-related PvP restriction. Only
        // this method and GetLegendLimitCount rely on it.
        int pvp_condition_id = 99999;

        // get master data condition
        List<SvBattleConditionData> cond_list = BaseDataManager.GetBattleConditionData(pvp_condition_id);
        // When master data has no rows for the id, a record is built in memory with only slot 1
        // set (type 32, value 3). The other slots keep default field values. This record is
        // rebuilt on every call and is not stored.
        if (cond_list == null || cond_list.Count <= 0) {
            return new SvBattleConditionData() {
                    id = pvp_condition_id,
                    position_1 = 1,
                    type_1 = 32,
                    value1_1 = 3
            };
        }

        // Only the first row is used, even when master data holds several rows for this id.
        return cond_list[0];
    }

    /// <summary>
    /// common analysis for database
    /// </summary>
    private static Condition[] GetConditions(SvBattleConditionData condition_data)
    {
        // Null input gives null. Any record gives exactly three conditions, in slot order 1, 2, 3,
        // with no filtering of empty slots.
        if (null != condition_data) {
            return new List<Condition>() {
                new Condition(condition_data.position_1, condition_data.type_1, condition_data.value1_1, condition_data.value2_1),
                new Condition(condition_data.position_2, condition_data.type_2, condition_data.value1_2, condition_data.value2_2),
                new Condition(condition_data.position_3, condition_data.type_3, condition_data.value1_3, condition_data.value2_3)
            }.ToArray();
        } else {
            return null;
        }
    }

    // レジェンド艦隊制限数を返す
    public static int GetLegendLimitCount()
    {
        // The limit comes from slot 1 only when that slot's type is 32. For example, a master row
        // with type_1 32 and value1_1 2 gives 2. The in-memory fallback gives its own 3. A row
        // whose type_1 is anything else also ends at the default 3 below.
        SvBattleConditionData cond_data = GetPvPLegendConditionData();
        if (null != cond_data && 32 == cond_data.type_1) {
            return cond_data.value1_1;
        }
        return 3;
    }

    /// <summary>
    /// クエストをプレイしていいか判別する
    /// ここで調べているのはクエスト選択時にクエストIDで
    /// そのクエストに条件がある場合のみ。
    /// </summary>
    /// <param name="id">Quest or battle identifier.</param>
    public static bool CanPlayBattle(int id, JudgePhase phase, SvShipAllData[] ships = null, bool open_dialg = true, bool is_regulated_battle = false, bool is_legend_limit = false)
    {
        // The same id is read as a regulation battle id or as a quest id, depending on
        // is_regulated_battle. The two kinds of id are never mixed within one call.
        Condition[] cond = null;
        if (is_regulated_battle) {
            cond = GetBattleConditions(id);
        } else {
            cond = GetQuestConditions(id);
        }
        

        // With no conditions to test, the battle is playable and no dialog is ever opened.
        if (cond == null || cond.Length <= 0) {
            // 調べる条件が無いのでOK
            return true;
        }
        // Delegates to the array overload, which needs every condition to pass.
        if (true == CanPlayBattle(cond, phase, ships)) {
            // OK
            return true;
        }

        // ダイアログを開く
        if (open_dialg) {
            // The dialog runs the checks again to collect the text of only the failed conditions,
            // so those judges run twice. Passing open_dialg false lets a caller test playability
            // silently.
            OpenErrorDialog(cond, phase, ships);
        }

        return false;
    }

    /// <summary>
    /// プレイ可能か
    /// </summary>
    private static bool CanPlayBattle(Condition[] condition_list, JudgePhase phase, SvShipAllData[] ships)
    {
        // Stops at the first failing condition, in slot order, so later judges are skipped once
        // one fails.
        foreach (Condition con in condition_list)
        {
            if (false == CheckCondition(con, phase, ships))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 戦闘条件を満たしているかの確認
    /// </summary>
    private static bool CheckCondition(Condition con, JudgePhase phase, SvShipAllData[] ships)
    {
        // con.type is cast straight to the enum. value_1 is the main parameter (level, color, id,
        // rarity, league or count). value_2 is used only by the count conditions and by the two
        // legend type-count conditions.
        switch ((BattleConditionTypeDef)con.type)
        {
            case BattleConditionTypeDef.PLAYER_LEVEL_OVER:
                return IsPlayerLevelOver(con.value_1);

            case BattleConditionTypeDef.PLAYER_LEVEL_UNDER:
                return IsPlayerLevelUnder(con.value_1);

            case BattleConditionTypeDef.HERO_COLOR_DISABLED:
                return IsHeroColorDisabled(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_COLOR_LIMIT:
                return IsHeroColorLimit(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_COLOR_COUNT:
                return IsContainHeroColorAndCount(phase, con.value_1, con.value_2, ships);
 
            case BattleConditionTypeDef.HERO_UNIT_TYPE_DISABLED:
                return IsUnitTypeDisabled(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_UNIT_TYPE_LIMIT:
                return IsUnitTypeLimit(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_ID_CONTAIN:
                return IsHeroIdContain(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_ID_DISABLED:
                return IsHeroIdDisabled(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_ID_HAVE:
                return IsHeroIdHave(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_PERSONAL_ID_CONTAIN:
                return IsHeroPersonalContain(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_PERSONAL_ID_DISABLED:
                return IsHeroPersonalDisabled(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_PERSONAL_ID_HAVE:
                return IsHeroPersonalHave(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_RARITY_OVER:
                return IsRarityOver(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_RARITY_UNDER:
                return IsRarityUnder(phase, con.value_1, ships);

            case BattleConditionTypeDef.SHIP_COLOR_DISABLED:
                return IsShipColorDisabled(phase, con.value_1, ships);
 
            case BattleConditionTypeDef.SHIP_COLOR_COUNT:
                return IsContainShipColorAndCount(phase, con.value_1, con.value_2, ships);

            case BattleConditionTypeDef.SHIP_CONTAIN:
                return IsShipIdContain(phase, con.value_1, ships);

            case BattleConditionTypeDef.SHIP_DISABLED:
                return IsShipIdDisabled(phase, con.value_1, ships);

            case BattleConditionTypeDef.LEAGUE_OVER:
                return IsLeagueOver(phase, con.value_1);

            case BattleConditionTypeDef.LEAGUE_UNDER:
                return IsLeagueUnder(phase, con.value_1);

            case BattleConditionTypeDef.GA_LEAGUE_OVER:
                return IsGALeagueOver(phase, con.value_1);

            case BattleConditionTypeDef.GA_LEAGUE_UNDER:
                return IsGALeagueUnder(phase, con.value_1);

            case BattleConditionTypeDef.HERO_BASE_RARITY_OVER:
                return IsBaseRarityOver(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_BASE_RARITY_UNDER:
                return IsBaseRarityUnder(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_COUNT:
                return IsHeroCountOver(phase, con.value_1, ships);

            case BattleConditionTypeDef.HERO_UNIT_TYPE_COUNT:
                return IsContainHeroUnitTypeAndCount(phase, con.value_1, con.value_2, ships);

            case BattleConditionTypeDef.LEGEND_HERO_DISABLED:
                return IsLegendHeroDisabled(phase, ships);

            case BattleConditionTypeDef.LEGEND_HERO_LIMIT:
                return IsLegendHeroLimit(phase, ships);

            case BattleConditionTypeDef.LEGEND_HERO_CONTAIN:
                return IsLegendHeroContain(phase, ships);

            // Whether any legend hero is owned; the ships argument plays no part in this check.
            case BattleConditionTypeDef.LEGEND_HERO_HAVE:
                return IsLegendHeroHave(phase);

            case BattleConditionTypeDef.LEGEND_HERO_COUNT_UNDER:
                return IsLegendHeroCountUnder(phase, con.value_1, ships);

            // For both legend type conditions, value_1 is passed as the count and value_2 as an
            // excluded hero id.
            case BattleConditionTypeDef.LEGEND_HERO_TYPE_COUNT_OVER:
                return IsLegendHeroTypeCountOver(phase, con.value_1, con.value_2);

            case BattleConditionTypeDef.LEGEND_HERO_TYPE_CREW_SLOT_COUNT_OVER:
                return IsLegendHeroTypeCrewSlotCountOver(phase, con.value_1, con.value_2);
        }
        // Any type the switch does not list, including a value with no enum member, counts as
        // satisfied.
        return true;
    }


    /// <summary>
    /// オープンダイヤログ
    /// </summary>
    private static void OpenErrorDialog(Condition[] condition_list, JudgePhase phase, SvShipAllData[] ships, bool is_battle = false)
    {
        // 文章取得
        string open_txt = Localization.Get("BATTLE_CONDITION_VIOLATION_DIALOG_TEXT");
        // Adds a newline after the header only when the localized header text is non-empty, so the
        // list of violations starts on its own line.
        Indention(ref open_txt);
        
        // Only conditions that fail again here appear in the list; those that pass are left out.
        string illegal_cond_text = GetIllegalConditionTexts(condition_list, phase, ships);

        // The whole violation list is colored as one block and then appended, so the header keeps
        // its normal color.
        WarningColor(ref illegal_cond_text);
        open_txt += illegal_cond_text;

        // ダイヤログ作成
        UIDialogData dialog_data = new UIDialogData(
            "BATTLE_CONDITION_VIOLATION_DIALOG_TITLE",
            open_txt,
            DialogBase.Type.Confirm,
            "DIALOG_BUTTON_OK","DIALOG_BUTTON_OK");
        // Both button labels are the same OK key, so the dialog only offers acknowledgement.
        DialogMessage.Open(dialog_data);
    }


    /// <summary>
    /// 違反内容のテキスト取得
    /// </summary>
    private static string GetIllegalConditionTexts(Condition[] condition_list, JudgePhase phase, SvShipAllData[] ships)
    {
        // Separators go in before each item except the first. For example, two failures with texts
        // A and B give "A\nB", with no leading or trailing newline.
        string s = string.Empty;
        foreach (Condition con in condition_list)
        {
            if (false == CheckCondition(con, phase, ships))
            {
                Indention(ref s);
                s += GetConditionText(con.type, con.value_1, con.value_2);
            }
        }

        return s;
    }

    /// <summary>
    /// 条件文章取得
    /// </summary>
    public static string GetConditionTexts(int quest_id, JudgePhase phase, SvShipAllData[] ships = null)
    {
        // Reads quest conditions only; regulation battle conditions are not shown through this
        // method.
        Condition[] condition_list = GetQuestConditions(quest_id);

        string s = string.Empty;
        // Every condition is listed, and each one that fails is colored on its own. A slot with
        // type 0 or less gives empty text, yet the newline is still added. Slots A, empty, B trace
        // to "A\n\nB".
        if (condition_list != null && true == (condition_list.Length > 0)) {
            foreach (Condition con in condition_list)
            {
                Indention(ref s);
                string text = GetConditionText(con.type, con.value_1, con.value_2);
                if (false == CheckCondition(con, phase, ships))
                {
                    WarningColor(ref text);
                }
                s += text;
            }
        }
        return s;
    }

    /// <summary>
    /// 条件のテキスト取得
    /// </summary>
    public static string GetConditionText(int condition_type, int value1, int value2)
    {
        string ret = string.Empty;
        // A type of zero or less means an empty slot and gives an empty string before the switch
        // is reached.
        if (0 >= condition_type) {
            // 入力が無い場合は空
            return string.Empty;
        }

        // Each case fills a localized template by key. Its arguments are turned into display text
        // first: a color name, a unit type name, a hero, ship or league name, or the bare number.
        switch ((BattleConditionTypeDef)condition_type)
        {
            case BattleConditionTypeDef.PLAYER_LEVEL_OVER:
                // 司令部レベル○以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_PLAYER_LEVEL_OVER"), value1);
                break;

            case BattleConditionTypeDef.PLAYER_LEVEL_UNDER:
                // 司令部レベル○以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_PLAYER_LEVEL_UNDER"), value1);
                break;

            case BattleConditionTypeDef.HERO_COLOR_DISABLED:
                // 赤以外禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_COLOR_DISABLED"), HeroUtil.GetHeroColorTypeText(value1));
                break;

            case BattleConditionTypeDef.HERO_COLOR_LIMIT:
                // 赤のみ
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_COLOR_LIMIT"), HeroUtil.GetHeroColorTypeText(value1));
                break;
                
            case BattleConditionTypeDef.HERO_COLOR_COUNT:
                // 赤〇隻以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_COLOR_COUNT"), HeroUtil.GetHeroColorTypeText(value1), value2);
                break;

            case BattleConditionTypeDef.HERO_UNIT_TYPE_DISABLED:
                // 戦艦以外禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_UNIT_TYPE_DISABLED"), HeroUtil.GetUnitTypeName((UNIT_TYPE)value1));
                break;


            case BattleConditionTypeDef.HERO_UNIT_TYPE_LIMIT:
                // 戦艦のみ
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_UNIT_TYPE_LIMIT"), HeroUtil.GetUnitTypeName((UNIT_TYPE)value1));
                break;

            // The color text and the name are both derived from the same hero id in value1, so the
            // template receives two arguments from one value.
            case BattleConditionTypeDef.HERO_ID_CONTAIN:
                // 金剛LV80以上 を編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_ID_CONTAIN"), HeroUtil.GetHeroColorTypeText(HeroUtil.GetHeroColorType(value1)), HeroUtil.GetName(value1));
                break;

            case BattleConditionTypeDef.HERO_ID_DISABLED:
                // 金剛LV80以上 を編成禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_ID_DISABLED"), HeroUtil.GetHeroColorTypeText(HeroUtil.GetHeroColorType(value1)), HeroUtil.GetName(value1));
                break;

            case BattleConditionTypeDef.HERO_ID_HAVE:
                // 金剛を編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_ID_HAVE"), HeroUtil.GetHeroColorTypeText(HeroUtil.GetHeroColorType(value1)), HeroUtil.GetName(value1));
                break;

            case BattleConditionTypeDef.HERO_PERSONAL_ID_CONTAIN:
                // XXX を編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_PERSONAL_ID_CONTAIN"), HeroUtil.GetNamePersonalID(value1));
                break;

            case BattleConditionTypeDef.HERO_PERSONAL_ID_DISABLED:
                // XXX を編成禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_PERSONAL_ID_DISABLED"), HeroUtil.GetNamePersonalID(value1));
                break;

            case BattleConditionTypeDef.HERO_PERSONAL_ID_HAVE:
                // XXX を編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_PERSONAL_ID_HAVE"), HeroUtil.GetNamePersonalID(value1));
                break;

            case BattleConditionTypeDef.HERO_RARITY_OVER:
                // レア度5以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_RARITY_OVER"), value1);
                break;
            
            case BattleConditionTypeDef.HERO_RARITY_UNDER:
                // レア度3以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_RARITY_UNDER"), value1);
                break;

            case BattleConditionTypeDef.SHIP_COLOR_DISABLED:
                // 艦の色、青以外禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_SHIP_COLOR_DISABLED"), ShipUtil.GetShipColorTypeText(value1));
                break;
            
            case BattleConditionTypeDef.SHIP_COLOR_COUNT:
                // 艦の色、青が四隻以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_SHIP_COLOR_COUNT"), ShipUtil.GetShipColorTypeText(value1), value2);
                break;

            case BattleConditionTypeDef.SHIP_CONTAIN:
                // XXX型艦の計7隻を編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_SHIP_CONTAIN"), ShipUtil.GetShipName(value1));
                break;

            case BattleConditionTypeDef.SHIP_DISABLED:
                // XXX型艦の計7隻を編成禁止
                ret = string.Format(Localization.Get("BATTLE_CONDITION_SHIP_DISABLED"), ShipUtil.GetShipName(value1));
                break;

            case BattleConditionTypeDef.LEAGUE_OVER:
                // XXX以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_LEAGUE_OVER"), LeagueUtil.GetLeagueName(value1));
                break;

            case BattleConditionTypeDef.LEAGUE_UNDER:
                // XXX以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_LEAGUE_UNDER"), LeagueUtil.GetLeagueName(value1));
                break;

            case BattleConditionTypeDef.GA_LEAGUE_OVER:
                // GAシーズンXXX以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_GA_LEAGUE_OVER"), LeagueUtil.GetLeagueName(value1));
                break;

            case BattleConditionTypeDef.GA_LEAGUE_UNDER:
                // GAシーズンXXX以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_GA_LEAGUE_UNDER"), LeagueUtil.GetLeagueName(value1));
                break;

            case BattleConditionTypeDef.HERO_BASE_RARITY_OVER:
                // 初期レア度5以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_BASE_RARITY_OVER"), value1);
                break;

            case BattleConditionTypeDef.HERO_BASE_RARITY_UNDER:
                // 初期レア度3以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_BASE_RARITY_UNDER"), value1);
                break;

            // value1 is the minimum count. IsHeroCountOver compares it with owned heroes or with
            // sortie ships, depending on phase.
            case BattleConditionTypeDef.HERO_COUNT:
                // 6隻以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_COUNT"), value1);
                break;

            case BattleConditionTypeDef.HERO_UNIT_TYPE_COUNT:
                // 戦艦XX隻編成必須
                ret = string.Format(Localization.Get("BATTLE_CONDITION_HERO_UNIT_TYPE_COUNT"), HeroUtil.GetUnitTypeName((UNIT_TYPE)value1), value2);
                break;

            case BattleConditionTypeDef.LEGEND_HERO_DISABLED:
                // レジェンド候補生禁止
                ret = Localization.Get("BATTLE_CONDITION_LEGEND_HERO_DISABLED");
                break;

            case BattleConditionTypeDef.LEGEND_HERO_LIMIT:
                // レジェンド候補生のみ
                ret = Localization.Get("BATTLE_CONDITION_LEGEND_HERO_LIMIT");
                break;

            case BattleConditionTypeDef.LEGEND_HERO_CONTAIN:
                // レジェンド候補生編成必須
                ret = Localization.Get("BATTLE_CONDITION_LEGEND_HERO_CONTAIN");
                break;

            case BattleConditionTypeDef.LEGEND_HERO_HAVE:
                // レジェンド候補生所持必須
                ret = Localization.Get("BATTLE_CONDITION_LEGEND_HERO_HAVE");
                break;

            case BattleConditionTypeDef.LEGEND_HERO_COUNT_UNDER:
                // レジェンド候補生○名以下
                ret = string.Format(Localization.Get("BATTLE_CONDITION_LEGEND_HERO_COUNT_UNDER"), value1);
                break;

            // value1 is shown as the count and value2 as a hero name; the judge uses value2 as the
            // hero id it excludes.
            case BattleConditionTypeDef.LEGEND_HERO_TYPE_COUNT_OVER:
                // レジェンド候補生【種別】○名以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_LEGEND_HERO_TYPE_COUNT_OVER"), value1, HeroUtil.GetName(value2));
                break;

            // Same arguments as the type-count case. The judge uses value1 as the minimum crew
            // slot count, not as the required number of heroes.
            case BattleConditionTypeDef.LEGEND_HERO_TYPE_CREW_SLOT_COUNT_OVER:
                // レジェンド候補生【種別×乗員数】○名以上
                ret = string.Format(Localization.Get("BATTLE_CONDITION_LEGEND_HERO_TYPE_CREW_SLOT_COUNT_OVER"), value1, HeroUtil.GetName(value2));
                break;

            default:
                // For a type the switch does not handle, a fixed prefix is joined to the enum's
                // ToString. For an int with no named member, ToString gives its digits.
                ret = "未実装" + ((BattleConditionTypeDef)condition_type).ToString();
                break;
        }

        return ret;
    }

    /// <summary>
    /// \nを末尾に加える
    /// </summary>
    private static void Indention(ref string text)
    {
        // The separator is only appended after existing content, which keeps the first item from
        // starting with a newline.
        if (text != string.Empty)
        {
            text += "\n";
        }
    }

    /// <summary>
    /// テキストに色を付ける
    /// </summary>
    private static void WarningColor(ref string text)
    {
        // 赤色にする為にLessResource
        ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
    }

    /// <summary>
    /// プレイヤーレベル以上か判定
    /// </summary>
    private static bool IsPlayerLevelOver(int limit_value)
    {
        // Inclusive: with level 30 and limit 30 the check passes.
        return (UserDataManager.Param.level >= limit_value);
    }

    /// <summary>
    /// プレイヤーレベル以下か判定
    /// </summary>
    private static bool IsPlayerLevelUnder(int limit_value)
    {
        // Inclusive upper bound: level 30 passes a limit of 30, and 31 fails it.
        return (UserDataManager.Param.level <= limit_value);
    }

    /// <summary>
    /// 戦闘条件が艦娘の種類かチェック
    /// </summary>
    private static bool CheckHeroColor(int hero_id, int color)
    {
        // The int color from master data is cast to ColorTypeDef and compared with the hero's
        // master color type.
        return (HeroUtil.GetHeroColorType(hero_id) == (ColorTypeDef)color);
    }

    /// <summary>
    /// クエスト出撃時に艦娘の種類制限があるか
    /// </summary>
    private static bool IsHeroColorDisabled(JudgePhase phase, int color, SvShipAllData[] ships)
    {
        // QuestSelect passes if the player owns at least one hero whose color differs from the
        // banned color, so an empty roster fails. SortieSelect fails as soon as any seated hero
        // has the banned color.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (false == CheckHeroColor(hero.hero_id, color))
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    // Ships with a null or empty soldiers array are skipped. For example, heroes
                    // red and blue with red banned return false on red, and an empty ships array
                    // returns true.
                    foreach (SvShipAllData ship in ships)
                    {
                        // どの艦娘も制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (CheckHeroColor(data.hero_id, color)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// クエスト出撃時に艦娘の種類を指定してるか
    /// </summary>
    private static bool IsHeroColorLimit(JudgePhase phase, int color, SvShipAllData[] ships)
    {
        // QuestSelect passes if the player owns any hero of the required color. SortieSelect needs
        // every seated hero to match; ships without soldiers are skipped, and an empty array
        // passes.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (CheckHeroColor(hero.hero_id, color))
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていない艦娘がいたらNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (false == CheckHeroColor(data.hero_id, color)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// クエスト出撃時に艦娘の種類を指定数所持しているか
    /// </summary>
    private static bool IsContainHeroColorAndCount(JudgePhase phase, int color, int count, SvShipAllData[] ships)
    {
        // One counter serves both branches and starts at zero on every call, because only one
        // branch runs.
        int color_count = 0;

        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (CheckHeroColor(hero.hero_id, color))
                        {
                            ++color_count;
                        }
                    }

                    // Inclusive minimum. For example, count 3 with 2 matching heroes fails, and a
                    // count of 0 or less passes even with none.
                    if (color_count >= count)
                    {
                        return true;
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    // Only ships with at least one soldier add to the count, and each counts once,
                    // through its first soldier's hero.
                    foreach (SvShipAllData ship in ships)
                    {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (CheckHeroColor(data.hero_id, color)) {
                                ++color_count;
                            }
                        }
                    }

                    if (color_count >= count)
                    {
                        return true;
                    }

                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 戦闘条件が艦艇の兵科かチェック
    /// </summary>
    private static bool CheckUnitType(int hero_id, int unit_type)
    {
        // Follows hero master data to its server unit type record, then to the client table row by
        // that record's id, and compares the client unit_type enum with the requested value.
        SvHeroData data = BaseDataManager.GetBaseData().heroList[hero_id];
        SvUnitTypeData svUnitData = BaseDataManager.GetBaseData().unitTypeList[data.unit_type];
        ClUnitTypeData clUnitData = DataTableManager.GetData<ClUnitTypeData>(svUnitData.id);
            
        return (clUnitData.unit_type == (UNIT_TYPE)unit_type);
    }

    /// <summary>
    /// クエスト出撃時に艦艇の兵科指定があるか
    /// </summary>
    private static bool IsUnitTypeDisabled(JudgePhase phase, int unit_type, SvShipAllData[] ships)
    {
        // Same shape as IsHeroColorDisabled but by unit type. QuestSelect passes if any owned hero
        // has another unit type. SortieSelect fails when any seated hero has the banned type.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (false == CheckUnitType(hero.hero_id, unit_type))
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {
                        // どの艦娘も制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (CheckUnitType(data.hero_id, unit_type)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// クエスト出撃時に艦艇の兵科を指定しているか
    /// </summary>
    private static bool IsUnitTypeLimit(JudgePhase phase, int unit_type, SvShipAllData[] ships)
    {
        // Same shape as IsHeroColorLimit by unit type. QuestSelect passes if any owned hero has
        // the type. SortieSelect needs every seated hero to have it.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (CheckUnitType(hero.hero_id, unit_type))
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていない艦隊がいたらNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (false == CheckUnitType(data.hero_id, unit_type)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }
    
    /// <summary>
    /// 特定のIDの艦娘が編成されているか
    /// </summary>
    private static bool IsHeroIdContain(JudgePhase phase, int hero_id, SvShipAllData[] ships)
    {
        // QuestSelect only asks whether the hero id is owned. SortieSelect needs it seated on at
        // least one ship; a null or empty ships array fails.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.hero_id == hero_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも編成されていればOK
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (data.hero_id == hero_id) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 特定のIDの艦娘のみ編成できるか
    /// </summary>
    private static bool IsHeroIdDisabled(JudgePhase phase, int hero_id, SvShipAllData[] ships)
    {
        // QuestSelect passes if the player owns any hero whose id differs from the banned one.
        // SortieSelect fails if the banned id is seated on any ship, and an empty array passes.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.hero_id != hero_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (data.hero_id == hero_id) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// 特定のIDの艦娘を所持しているか
    /// </summary>
    private static bool IsHeroIdHave(JudgePhase phase, int hero_id, SvShipAllData[] ships)
    {
        // Both phases look only at ownership in the roster; the ships array is ignored even while
        // picking a sortie.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.hero_id == hero_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 特定のパーソナルIDの艦娘が編成されているか
    /// </summary>
    private static bool IsHeroPersonalContain(JudgePhase phase, int personal_id, SvShipAllData[] ships)
    {
        // Same as IsHeroIdContain, but it matches personal_id in place of hero_id in both phases.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.personal_id == personal_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも編成されていればOK
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (data.personal_id == personal_id) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 特定のパーソナルIDの艦娘のみ編成できるか
    /// </summary>
    private static bool IsHeroPersonalDisabled(JudgePhase phase, int personal_id, SvShipAllData[] ships)
    {
        // Same as IsHeroIdDisabled using personal_id. QuestSelect passes on any owned hero with a
        // different personal id.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.personal_id != personal_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (data.personal_id == personal_id) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }


    /// <summary>
    /// 特定のパーソナルIDの艦娘を所持しているか
    /// </summary>
    private static bool IsHeroPersonalHave(JudgePhase phase, int personal_id, SvShipAllData[] ships)
    {
        // Ownership of a personal id, checked on the roster alone in both phases.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.personal_id == personal_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 指定レア度以上の艦娘のみ編成できるか
    /// </summary>
    private static bool IsRarityOver(JudgePhase phase, int rarity, SvShipAllData[] ships)
    {
        // Uses current rarity. QuestSelect passes if any owned hero reaches the minimum.
        // SortieSelect fails on the first seated hero below it. For example, minimum 5 with heroes
        // 6 and 4 fails at 4.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.rarity >= rarity)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
   
                            if (data.rarity < rarity) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// 指定レア度以下の艦娘のみ編成できるか
    /// </summary>
    private static bool IsRarityUnder(JudgePhase phase, int rarity, SvShipAllData[] ships)
    {
        // Mirror of IsRarityOver with an inclusive maximum. With maximum 3, a seated hero of
        // rarity 4 fails the check.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (hero.rarity <= rarity)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    
                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;

                            if (data.rarity > rarity) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// 艦の色と一致しているか
    /// </summary>
    private static bool CheckShipColor(int ship_id, int color)
    {
        // Compares the ship master color as a plain int, with no enum cast as in CheckHeroColor.
        SvShipData data = BaseDataManager.GetSvShipData(ship_id);
        return (data.color == color);
    }

    /// <summary>
    /// クエスト出撃時に艦の色制限があるか
    /// </summary>
    private static bool IsShipColorDisabled(JudgePhase phase, int color, SvShipAllData[] ships)
    {
        // QuestSelect always passes. SortieSelect fails if any listed ship has the banned color,
        // judged by ship_id, with no soldier check.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    // 艦の所持状況が確認できないため、クエスト選択時は常にOK
                    return true;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {
                        // どの艦も制限を満たしていないならNG
                        if (CheckShipColor(ship.ship_id, color))
                        {
                            return false;
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// クエスト出撃時に艦の色を指定していて、指定数所持しているか
    /// </summary>
    private static bool IsContainShipColorAndCount(JudgePhase phase, int color, int count, SvShipAllData[] ships)
    {
        int color_count = 0;

        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    // Owned ships are counted with the same level > 0 test that IsShipIdContain
                    // uses, so listed ships at level 0 add nothing.
                    foreach (SvShipAllData ship in UserDataManager.Ships.Values)
                    {
                        if (ship.level > 0 && CheckShipColor(ship.ship_id, color))
                        {
                            ++color_count;
                        }
                    }

                    if (color_count >= count)
                    {
                        return true;
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    // During sortie every entry in the array counts, with no level test. For
                    // example, three ships of the color against a count of 3 pass.
                    foreach (SvShipAllData ship in ships)
                    {
                        if (CheckShipColor(ship.ship_id, color))
                        {
                            ++color_count;
                        }
                    }

                    if (color_count >= count)
                    {
                        return true;
                    }

                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 特定のIDの艦をすべて編旗している必要があるか
    /// </summary>
    private static bool IsShipIdContain(JudgePhase phase, int ship_id, SvShipAllData[] ships)
    {
        // A single match is enough in either phase: an owned ship (level > 0) during QuestSelect,
        // or any listed ship during SortieSelect.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvShipAllData ship in UserDataManager.Ships.Values)
                    {
                        // 艦の所持状況は level > 0 で識別
                        if (ship.level > 0 && ship.ship_id == ship_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }
                    foreach (SvShipAllData ship in ships)
                    {
                        if (ship.ship_id == ship_id)
                        {
                            return true;
                        }
                    }
                    return false;
                }
        }
        return false;
    }
    
    /// <summary>
    /// 特定のIDの艦を編旗してはいけないか
    /// </summary>
    private static bool IsShipIdDisabled(JudgePhase phase, int ship_id, SvShipAllData[] ships)
    {
        // QuestSelect always passes. SortieSelect fails when the banned ship id appears anywhere
        // in the array, and an empty array passes.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    // 艦の所持状況が確認できないため、クエスト選択時は常にOK
                    return true;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしているならNG
                        if (ship.ship_id == ship_id)
                        {
                            return false;
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// リーグ指定レートより上か
    /// </summary>
    private static bool IsLeagueOver(JudgePhase phase, int league_id)
    {
        // An invalid current league id fails in both phases. Otherwise the check passes when the
        // player's league id is numerically at or below the given id. For example, player 2
        // against 3 passes, and player 4 fails.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    if (false == LeagueUtil.IsValidLeagueID(UserDataManager.LeaguePvP.league_id))
                    {
                        return false;
                    }
                    
                    if (UserDataManager.LeaguePvP.league_id <= league_id)
                    {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// リーグ指定レートより下か
    /// </summary>
    private static bool IsLeagueUnder(JudgePhase phase, int league_id)
    {
        // Reverse comparison: passes when the player's league id is numerically at or above the
        // given id. An invalid current id still fails.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    if (false == LeagueUtil.IsValidLeagueID(UserDataManager.LeaguePvP.league_id))
                    {
                        return false;
                    }
                    
                    if (UserDataManager.LeaguePvP.league_id >= league_id)
                    {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// グランドアドミラルリーグ指定レートより上か
    /// </summary>
    private static bool IsGALeagueOver(JudgePhase phase, int league_id)
    {
        // Same test as IsLeagueOver, but it reads the GA league state (UserDataManager.LeagueGA).
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    if (false == LeagueUtil.IsValidLeagueID(UserDataManager.LeagueGA.league_id))
                    {
                        return false;
                    }
                    
                    if (UserDataManager.LeagueGA.league_id <= league_id)
                    {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// グランドアドミラルリーグ指定レートより下か
    /// </summary>
    private static bool IsGALeagueUnder(JudgePhase phase, int league_id)
    {
        // Same test as IsLeagueUnder, read against the GA league state.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    if (false == LeagueUtil.IsValidLeagueID(UserDataManager.LeagueGA.league_id))
                    {
                        return false;
                    }
                    
                    if (UserDataManager.LeagueGA.league_id >= league_id)
                    {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 初期レアリティ指定のレートより上か
    /// </summary>
    private static bool IsBaseRarityOver(JudgePhase phase, int rarity, SvShipAllData[] ships)
    {
        // Same shape as IsRarityOver, but it uses the initial rarity from HeroUtil.GetInitRarity
        // in place of current rarity.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (HeroUtil.GetInitRarity(hero.hero_id) >= rarity)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (HeroUtil.GetInitRarity(data.hero_id) < rarity) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }
    
    /// <summary>
    /// 初期レアリティ指定のレートより下か
    /// </summary>
    private static bool IsBaseRarityUnder(JudgePhase phase, int rarity, SvShipAllData[] ships)
    {
        // Same shape as IsRarityUnder, using initial rarity; one seated hero above the maximum
        // fails.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (HeroUtil.GetInitRarity(hero.hero_id) <= rarity)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {
                        // 1隻でも制限を満たしていないならNG
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (HeroUtil.GetInitRarity(data.hero_id) > rarity) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// 艦娘の所持数指定数以上か
    /// </summary>
    private static bool IsHeroCountOver(JudgePhase phase, int count, SvShipAllData[] ships)
    {
        // QuestSelect compares the number of owned heroes. SortieSelect compares the array length,
        // so ships without soldiers still count. For example, 6 ships pass a count of 6.
        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    if (UserDataManager.Heroes.Count >= count)
                    {
                        return true;
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    if (ships.Length >= count)
                    {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// 艦の兵科が指定されていて、指定数所持しているか
    /// </summary>
    private static bool IsContainHeroUnitTypeAndCount(JudgePhase phase, int unit_type, int count, SvShipAllData[] ships)
    {
        // Counts heroes of the unit type, owned ones or seated ones by phase, and passes when that
        // count reaches the minimum. Ships without soldiers do not count.
        int num = 0;

        switch (phase)
        {
            case JudgePhase.QuestSelect:
                {
                    foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
                    {
                        if (CheckUnitType(hero.hero_id, unit_type))
                        {
                            ++num;
                        }
                    }

                    if (num >= count)
                    {
                        return true;
                    }
                    return false;
                }

            case JudgePhase.SortieSelect:
                {
                    if (ships == null)
                    {
                        return false;
                    }

                    foreach (SvShipAllData ship in ships)
                    {

                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var data = ship.soldiers[0].hero;
                            if (CheckUnitType(data.hero_id, unit_type)) {
                                ++num;
                            }
                        }
                    }

                    if (num >= count)
                    {
                        return true;
                    }

                    return false;
                }
        }
        return false;
    }

    // レジェンド艦のみ禁止チェック
    static bool IsLegendHeroDisabled(JudgePhase phase, SvShipAllData[] ships)
    {
        // Legend status is judged from current rarity here. QuestSelect passes if any owned hero
        // is not a legend. SortieSelect fails once any seated hero is a legend.
        switch (phase) {
            // PvP限定なのでここに来ることはない
            case JudgePhase.QuestSelect: {
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        if (false == HeroUtil.IsLegend(hero.rarity)) {
                            return true;
                        }
                    }
                    return false;
                }
            case JudgePhase.SortieSelect: {
                    if (null == ships) {
                        return false;
                    }
                    foreach (var ship in ships) {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var hero = ship.soldiers[0].hero;
                            if (HeroUtil.IsLegend(hero.rarity)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }

    // レジェンド艦のみチェック
    static bool IsLegendHeroLimit(JudgePhase phase, SvShipAllData[] ships)
    {
        // QuestSelect passes if any legend hero is owned. SortieSelect needs every seated hero to
        // be a legend; ships without soldiers are skipped.
        switch (phase) {
            // PvP限定なのでここに来ることはない
            case JudgePhase.QuestSelect: {
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        if (HeroUtil.IsLegend(hero.rarity)) {
                            return true;
                        }
                    }
                    return false;
                }
            case JudgePhase.SortieSelect: {
                    if (null == ships) {
                        return false;
                    }
                    foreach (var ship in ships) {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var hero = ship.soldiers[0].hero;
                            if (false == HeroUtil.IsLegend(hero.rarity)) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
        }
        return false;
    }
    
    // レジェンド艦含むチェック
    static bool IsLegendHeroContain(JudgePhase phase, SvShipAllData[] ships)
    {
        // QuestSelect passes on owning a legend hero. SortieSelect needs at least one seated
        // legend; a null or empty array fails.
        switch (phase) {
            // PvP限定なのでここに来ることはない
            case JudgePhase.QuestSelect: {
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        if (HeroUtil.IsLegend(hero.rarity)) {
                            return true;
                        }
                    }
                    return false;
                }
            case JudgePhase.SortieSelect: {
                    if (null == ships) {
                        return false;
                    }
                    foreach (var ship in ships) {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var hero = ship.soldiers[0].hero;
                            if (HeroUtil.IsLegend(hero.rarity)) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
        }
        return false;
    }
    
    // レジェンド艦所持チェック
    static bool IsLegendHeroHave(JudgePhase phase)
    {
        // Roster ownership only; both phases give the same result.
        switch (phase) {
            case JudgePhase.QuestSelect:
            case JudgePhase.SortieSelect:
                {
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        if (HeroUtil.IsLegend(hero.rarity)) {
                            return true;
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    // レジェンド艦指定無し以下チェック
    static bool IsLegendHeroCountUnder(JudgePhase phase, int count, SvShipAllData[] ships)
    {
        // QuestSelect always passes. SortieSelect counts seated heroes whose initial rarity is a
        // legend, unlike the other legend checks, which read current rarity. For example, a
        // maximum of 3 with 4 such heroes fails.
        switch (phase) {
            // PvP限定なのでここに来ることはない
            case JudgePhase.QuestSelect: {
                    return true;
                }
            case JudgePhase.SortieSelect: {
                    if (null == ships) {
                        return false;
                    }
                    int legend_num = 0;
                    foreach (var ship in ships) {
                        if (ship.soldiers != null && 0 < ship.soldiers.Length) {
                            var hero = ship.soldiers[0].hero;
                            int init_rarity = HeroUtil.GetInitRarity(hero.hero_id);
                            if (HeroUtil.IsLegend(init_rarity)) {
                                ++legend_num;
                            }
                        }
                    }
                    if (legend_num <= count) {
                        return true;
                    }
                    return false;
                }
        }
        return false;
    }
    
    // レジェンド艦指定数以上チェック
    static bool IsLegendHeroTypeCountOver(JudgePhase phase, int count, int except_id)
    {
        // Collects distinct hero ids of owned legend heroes, skipping except_id, and needs at
        // least count of them. For example, owned legend ids 10, 10, 12 with 12 excluded give
        // [10], which is 1. SortieSelect always passes.
        List<int> hero_ids = new List<int>();

        switch (phase) {
            case JudgePhase.QuestSelect: {
                    // The flag is reset for each candidate, and the inner scan of collected ids
                    // makes the list act as a set, so duplicate copies of a hero count once.
                    bool was_same_id = false;
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        if (HeroUtil.IsLegend(hero.rarity) && hero.hero_id != except_id) {
                            was_same_id = false;
                            foreach (var id in hero_ids) {
                                if (hero.hero_id == id) {
                                    was_same_id = true;
                                }
                            }
                            if (false == was_same_id) {
                                // 同じID無いなら追加
                                hero_ids.Add(hero.hero_id);
                            }
                        }
                    }
                    if (hero_ids.Count >= count) {
                        return true;
                    }
                    return false;
                }
            case JudgePhase.SortieSelect: {
                    return true;
                }
        }
        return false;
    }

    // クルー指定以上、レジェンド艦指定数以上チェック
    static bool IsLegendHeroTypeCrewSlotCountOver(JudgePhase phase, int count, int except_id)
    {
        List<int> hero_ids = new List<int>();
        // The number of distinct heroes required is fixed at 7 when except_id is 0 and 6
        // otherwise. Here the count parameter is used as the minimum slot_num for each hero.
        int num = (0 == except_id) ? 7 : 6;

        switch (phase) {
            case JudgePhase.QuestSelect: {
                    bool was_same_id = false;
                    foreach (var hero in UserDataManager.Heroes.Values) {
                        // A hero qualifies when it is a legend by current rarity, has slot_num at
                        // least count, and is not the excluded id. For example, count 3 with
                        // except_id 0 needs 7 such distinct ids.
                        if (HeroUtil.IsLegend(hero.rarity) && hero.slot_num >= count && hero.hero_id != except_id) {
                            was_same_id = false;
                            foreach (var id in hero_ids) {
                                if (hero.hero_id == id) {
                                    was_same_id = true;
                                }
                            }
                            if (false == was_same_id) {
                                // 同じID無いなら追加
                                hero_ids.Add(hero.hero_id);
                            }
                        }
                    }
                    if (hero_ids.Count >= num) {
                        return true;
                    }
                    return false;
                }
            case JudgePhase.SortieSelect: {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// クエストの制約条件を満たしているか
    /// </summary>
    public static bool IsClearSortieConditionHero(int quest_id, SvUserHeroData hero_data)
    {
        // 戦闘条件
        Condition[] cond = GetQuestConditions(quest_id);
        // Tests one owned hero against the quest's conditions, for filtering candidates.
        // Conditions that do not concern a single hero fall through to true inside
        // CheckSortieConditionHero.
        if (cond != null && 0 < cond.Length) {
            foreach (Condition con in cond)
            {
                // 艦娘が条件を満たしているか
                if (false == CheckSortieConditionHero(con, hero_data))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 制約条件を満たしているか
    /// </summary>
    public static bool IsClearSortieConditionHeroRegulationBattle(int battle_id, SvUserHeroData hero_data)
    {
        // 戦闘条件
        Condition[] cond = GetBattleConditions(battle_id);
        // Same as IsClearSortieConditionHero, but it reads the regulation battle's conditions; no
        // conditions lets every hero pass.
        if (cond != null && 0 < cond.Length) {
            foreach (Condition con in cond)
            {
                // 艦娘が条件を満たしているか
                if (false == CheckSortieConditionHero(con, hero_data))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 戦闘条件を満たしているかの確認
    /// 艦娘関係のみ条件に組み込む
    /// </summary>
    private static bool CheckSortieConditionHero(Condition con, SvUserHeroData hero_data)
    {
        // Only disabled, limit and rarity conditions are judged per hero; count, contain, have and
        // league types are not judged here and return true.
        switch ((BattleConditionTypeDef)con.type)
        {
            case BattleConditionTypeDef.HERO_COLOR_DISABLED:
                if (CheckHeroColor(hero_data.hero_id, con.value_1)) {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_COLOR_LIMIT:
                if (false == CheckHeroColor(hero_data.hero_id, con.value_1)) {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_UNIT_TYPE_DISABLED:
                if (CheckUnitType(hero_data.hero_id, con.value_1))
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_UNIT_TYPE_LIMIT:
                if (false == CheckUnitType(hero_data.hero_id, con.value_1))
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_ID_DISABLED:
                if (hero_data.hero_id == con.value_1)
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_PERSONAL_ID_DISABLED:
                if (hero_data.personal_id == con.value_1)
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_RARITY_OVER:
                if (hero_data.rarity < con.value_1)
                {
                    return false;
                }
                break;
            
            case BattleConditionTypeDef.HERO_RARITY_UNDER:
                if (hero_data.rarity > con.value_1)
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_BASE_RARITY_OVER:
                if (HeroUtil.GetInitRarity(hero_data.hero_id) < con.value_1)
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.HERO_BASE_RARITY_UNDER:
                if (HeroUtil.GetInitRarity(hero_data.hero_id) > con.value_1)
                {
                    return false;
                }
                break;

            // 戦闘確認時にチェックする
            case BattleConditionTypeDef.LEGEND_HERO_DISABLED:
                // Uses current rarity, the same as IsLegendHeroDisabled, so the per-hero filter
                // agrees with the sortie check.
                if (HeroUtil.IsLegend(hero_data.rarity)) {
                    return false;
                }
                break;

            // 戦闘確認時にチェックする
            case BattleConditionTypeDef.LEGEND_HERO_LIMIT:
                if (false == HeroUtil.IsLegend(hero_data.rarity)) {
                    return false;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// クエストの制約条件を満たしているか
    /// </summary>
    public static bool IsClearSortieConditionShip(int quest_id, SvShipAllData ship_data)
    {
        // 戦闘条件
        Condition[] cond = GetQuestConditions(quest_id);
        // Tests one ship against the quest's conditions. Only the banned-color and banned-id types
        // can reject it.
        if (cond != null && 0 < cond.Length) {
            foreach (Condition con in cond) {
                // 艦が条件を満たしているか
                if (false == CheckSortieConditionShip(con, ship_data)) {
                    return false;
                }
            }
        }
        return true;
    }


    /// <summary>
    /// 制約条件を満たしているか
    /// </summary>
    public static bool IsClearSortieConditionShipRegulationBattle(int battle_id, SvShipAllData ship_data)
    {
        // 戦闘条件
        Condition[] cond = GetBattleConditions(battle_id);
        // Regulation battle version of IsClearSortieConditionShip, with the same two ship-level
        // rules.
        if (cond != null && 0 < cond.Length) {
            foreach (Condition con in cond) {
                // 艦が条件を満たしているか
                if (false == CheckSortieConditionShip(con, ship_data)) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 戦闘条件を満たしているかの確認
    /// 艦関係のみ条件に組み込む
    /// </summary>
    private static bool CheckSortieConditionShip(Condition con, SvShipAllData ship_data)
    {
        // Contain and count ship conditions are left to CanPlayBattle and give true here.
        switch ((BattleConditionTypeDef)con.type)
        {
            case BattleConditionTypeDef.SHIP_COLOR_DISABLED:
                if (CheckShipColor(ship_data.ship_id, con.value_1))
                {
                    return false;
                }
                break;

            case BattleConditionTypeDef.SHIP_DISABLED:
                if (ship_data.ship_id == con.value_1)
                {
                    return false;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// 条件構造体
    /// </summary>
    public class Condition
    {
        public int position;
        /// <summary>
        /// Cast to BattleConditionTypeDef by the judges and the text builder; zero or less marks an
        /// empty slot in GetConditionText.
        /// </summary>
        public int type;
        /// <summary>
        /// The main parameter: a level, color, id, rarity, league id or count, depending on type.
        /// </summary>
        public int value_1;
        /// <summary>
        /// Used as the required count by the count types, and as the excluded hero id by the two
        /// legend type-count types.
        /// </summary>
        public int value_2;

        /// <summary>
        /// Arguments are stored in the order slot position, type, value 1, value 2, matching the
        /// master data field order used by the loaders.
        /// </summary>
        public Condition(int p, int t, int v1, int v2){
            position = p;
            type = t;
            value_1 = v1;
            value_2 = v2;
        }
    }
}
