/*
 * Builds static lookup tables from one BaseData object and answers typed queries against them.
 * SetBaseData first empties every table through Clear, then runs one Set or Build step per table
 * in a fixed order, and stores the BaseData reference only at the end, so IsValidBaseData stays
 * false while the tables are being filled. Most getters read the built tables and return null, -1,
 * false or an empty list when a key is absent. A few getters read lists on the stored BaseData
 * directly and so need a non-null BaseData first. Building also edits the BaseData in place:
 * "<BR>" markers become newlines and hard-mode copies of quests are added to its quest list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// Every table and the BaseData reference are static, so all callers share one set of data, and
/// each SetBaseData call replaces it for everyone.
/// </summary>
public class BaseDataManager : SingletonBase<BaseDataManager>
{

    // データ
    static Dictionary<string, float> m_define_data = new Dictionary<string, float>();
    /// <summary>
    /// Outer key is growth_type and inner key is level_id. A repeated pair overwrites the earlier
    /// row, so the last one in source order wins.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvHeroLevelData>> m_hero_level = new Dictionary<int, Dictionary<int, SvHeroLevelData>>();
    /// <summary>
    /// Keyed by hero_id; each list keeps that hero's job-change rows in source order, and
    /// GetSvHeroJobChangeData searches it linearly.
    /// </summary>
    static Dictionary<int, List<SvHeroJobChangeData>> m_hero_job_change_list = new Dictionary<int, List<SvHeroJobChangeData>>();
    /// <summary>
    /// Same shape as m_hero_level, filled from the crew growth types.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvCrewLevelData>> m_crew_level = new Dictionary<int, Dictionary<int, SvCrewLevelData>>();
    /// <summary>
    /// Outer key is area_id and inner key is hub_id.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvMapHubData>> m_map_hub = new Dictionary<int, Dictionary<int, SvMapHubData>>();
    /// <summary>
    /// Outer key is a ship id from shipList and inner key is level_id. Unlike the hero and crew
    /// tables, the first row for a level wins.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvShipLevelData>> m_ship_lv = new Dictionary<int, Dictionary<int, SvShipLevelData>>();
    /// <summary>
    /// Same shape and first-wins rule as m_ship_lv, keyed by ship object id.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvShipObjectLevelData>> m_shipobj_lv = new Dictionary<int, Dictionary<int, SvShipObjectLevelData>>();
    /// <summary>
    /// Same shape and first-wins rule as m_ship_lv, keyed by cannon id.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvShipCannonLevelData>> m_cannon_lv = new Dictionary<int, Dictionary<int, SvShipCannonLevelData>>();
    /// <summary>
    /// Keyed by level_id; the first row per level is kept.
    /// </summary>
    static Dictionary<int, SvUserLevelData> m_user_level_data = new Dictionary<int, SvUserLevelData>();
    /// <summary>
    /// One entry per hero personal id. Each entry holds the personal row, its awakening quest chain
    /// and every hero row that shares that personal id. Only BuildHeroPersonalData fills it.
    /// </summary>
    static Dictionary<int, HeroPersonalData> m_hero_personal_data = new Dictionary<int, HeroPersonalData>();
    /// <summary>
    /// Keyed by the pair (serif_set_id, commu_type); each value gathers every communication row
    /// with that pair, in source order.
    /// </summary>
    static Dictionary<PairIdKey, UnitCommuDataList> m_unit_commu_data = new Dictionary<PairIdKey, UnitCommuDataList>();
    /// <summary>
    /// Keyed by the skill field of each row; the first row per skill is kept.
    /// </summary>
    static Dictionary<int, SvCrewSkillData> m_crew_skill_data = new Dictionary<int, SvCrewSkillData>();
    /// <summary>
    /// Outer key is rarity_type and inner key is rarity_id; the last row per pair wins.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvCrewRarityData>> m_crew_rarity_data = new Dictionary<int, Dictionary<int, SvCrewRarityData>>();
    /// <summary>
    /// Outer key is item_category and inner key is item_id; the resource and gacha ticket tables
    /// below use the same shape.
    /// </summary>
    static Dictionary<int, Dictionary<int, SvItemTrainingData>> m_item_training = new Dictionary<int, Dictionary<int, SvItemTrainingData>>();
    static Dictionary<int, Dictionary<int, SvItemResourceTicketData>> m_item_resource_ticket = new Dictionary<int, Dictionary<int, SvItemResourceTicketData>>();
    static Dictionary<int, Dictionary<int, SvItemGachaTicketData>> m_item_gacha_ticket = new Dictionary<int, Dictionary<int, SvItemGachaTicketData>>();
    /// <summary>
    /// Keyed by item_id; the last row for an id wins.
    /// </summary>
    static Dictionary<int, SvItemKeyData> m_item_key = new Dictionary<int, SvItemKeyData>();
    static Dictionary<int, SvItemQuestUnlockData> m_item_quest_unlock = new Dictionary<int, SvItemQuestUnlockData>();
    static Dictionary<int, SvItemJobChangeData> m_item_job_change = new Dictionary<int, SvItemJobChangeData>();
    /// <summary>
    /// Keyed by group_id; GetRotationBanner filters each group's list per call.
    /// </summary>
    static Dictionary<int, List<SvRotationBanner>> m_rot_banner = new Dictionary<int, List<SvRotationBanner>>();
    /// <summary>
    /// Keyed by area_id and used both for the enable flag and for the series lookup in
    /// GetEventDataByAreaId.
    /// </summary>
    static Dictionary<int, SvMapData> m_map_data = new Dictionary<int, SvMapData>();
    /// <summary>
    /// Keyed by area_id. Hard-mode quests sit under their shifted area ids, so the normal and hard
    /// lists of an area stay apart.
    /// </summary>
    static Dictionary<int, QuestListPerArea> m_quests_per_map = new Dictionary<int, QuestListPerArea>();
    /// <summary>
    /// Keyed by reward pack id; the value is the pack's reward array itself, not a copy.
    /// </summary>
    static Dictionary<int, SvItemData[]> m_quest_reward_list = new Dictionary<int, SvItemData[]>();
    static Dictionary<int, SvFixedItemData[]> m_quest_fixed_reward_list = new Dictionary<int, SvFixedItemData[]>();
    /// <summary>
    /// Keyed by quest_id; each value holds every clear-bonus row for that quest.
    /// </summary>
    static Dictionary<int, SvQuestRewardClearBonus[]> m_quest_clear_bonus_list = new Dictionary<int, SvQuestRewardClearBonus[]>();
    /// <summary>
    /// An event is listed once under each of its area_ids. The series table below does the same for
    /// series_ids, and GetEventDataByAreaId joins the two.
    /// </summary>
    static Dictionary<int, List<SvEventData>> m_event_data_by_map_id = new Dictionary<int, List<SvEventData>>();
    static Dictionary<int, List<SvEventData>> m_event_data_by_series_id = new Dictionary<int, List<SvEventData>>();
    static Dictionary<int, SvGuildChainData> m_guild_chain_data_list = new Dictionary<int, SvGuildChainData>();
    static Dictionary<int, SvLeagueData> m_league_data_list = new Dictionary<int, SvLeagueData>();
    /// <summary>
    /// Keyed by condition id. Several rows can share an id, so each value is a list.
    /// </summary>
    static Dictionary<int, List<SvBattleConditionData>> m_condition_data_list = new Dictionary<int, List<SvBattleConditionData>>();
    static Dictionary<int, SvBattleMissionData> m_mission_data_list = new Dictionary<int, SvBattleMissionData>();
    static Dictionary<int, SvHintData> m_hint_data_list = new Dictionary<int, SvHintData>();
    /// <summary>
    /// Keyed by event_id and grouped in source order.
    /// </summary>
    static Dictionary<int, List<SvEventHeroEffectData>> m_event_hero_effect = new Dictionary<int, List<SvEventHeroEffectData>>();
    /// <summary>
    /// Keyed by reg_btl_id and grouped in source order.
    /// </summary>
    static Dictionary<int, List<SvRegulationBattleHeroEffect>> m_reg_btl_hero_effect = new Dictionary<int, List<SvRegulationBattleHeroEffect>>();
    // レイド
    static Dictionary<int, SvRaidEventData> m_raid_event_list = new Dictionary<int, SvRaidEventData>();
    /// <summary>
    /// Keyed by enemy_id and filled from both the raid enemy list and the hero raid enemy list, so
    /// GetSvRaidEnemy serves both kinds of raid.
    /// </summary>
    static Dictionary<int, SvRaidEnemyData> m_raid_enemy_list = new Dictionary<int, SvRaidEnemyData>();
    // item_id から SvItemExchangePointData
    static Dictionary<int, SvItemExchangePointData> m_item_exchange_point = new Dictionary<int, SvItemExchangePointData>();
    // レイド（ヒーロー）
    static Dictionary<int, SvRaidEventData> m_raid_hero_list = new Dictionary<int, SvRaidEventData>();
    /// <summary>
    /// Keyed by the raid_id of each hero raid enemy, unlike m_raid_enemy_list, which is keyed by
    /// enemy_id.
    /// </summary>
    static Dictionary<int, List<SvRaidEnemyData>> m_raid_hero_enemy_list = new Dictionary<int, List<SvRaidEnemyData>>();

	//◆NGUI_GRANDMASTER_ADDITION BGN
    // 制覇情報
    static Dictionary<int, SvConquestSiteBase> m_conquest_site_list = new Dictionary<int, SvConquestSiteBase>();
	/// <summary>
	/// Keyed by term_id; each list holds the per-base rows that GetConquestGroupId scans by
	/// base_id.
	/// </summary>
	static Dictionary<int, List<SvConquestTermUseEffectBase>> m_conquest_term_use_effect_list = new Dictionary<int, List<SvConquestTermUseEffectBase>>();
	/// <summary>
	/// Keyed by term_id; the first row per term is kept.
	/// </summary>
	static Dictionary<int, SvConquestTermBase> m_conquest_term_list = new Dictionary<int, SvConquestTermBase>();
	/// <summary>
	/// Keyed by term_id and grouped in source order.
	/// </summary>
	static Dictionary<int, List<SvConquestBattleHeroEffect>> m_conquest_btl_hero_effect = new Dictionary<int, List<SvConquestBattleHeroEffect>>();
	//◆NGUI_GRANDMASTER_ADDITION END


    static BaseData m_basedata = null;

    /// <summary>
    /// True only after SetBaseData has finished with a non-null argument. Clear resets it to false.
    /// </summary>
    public static bool IsValidBaseData()
    {
        return (m_basedata != null);
    }

    /// <summary>
    /// Only the outer dictionaries are emptied. Inner lists and dictionaries already returned to
    /// callers keep their contents, but the getters can no longer reach them.
    /// </summary>
    private static void Clear()
    {
        m_hero_job_change_list.Clear();
        m_define_data.Clear();
        m_hero_level.Clear();
        m_crew_level.Clear();
        m_map_hub.Clear();
        m_ship_lv.Clear();
        m_shipobj_lv.Clear();
        m_cannon_lv.Clear();
        m_user_level_data.Clear();
        m_hero_personal_data.Clear();
        m_unit_commu_data.Clear();
        m_crew_skill_data.Clear();
        m_crew_rarity_data.Clear();
        m_item_training.Clear();
        m_item_resource_ticket.Clear();
        m_item_gacha_ticket.Clear();
        m_item_key.Clear();
        m_item_quest_unlock.Clear();
        m_rot_banner.Clear();
        m_map_data.Clear();
        m_quests_per_map.Clear();
        m_quest_reward_list.Clear();
        m_quest_fixed_reward_list.Clear();
        m_quest_clear_bonus_list.Clear();
        m_item_job_change.Clear();
        m_event_data_by_map_id.Clear();
        m_event_data_by_series_id.Clear();
        m_guild_chain_data_list.Clear();
        m_league_data_list.Clear();
        m_condition_data_list.Clear();
        m_mission_data_list.Clear();
        m_hint_data_list.Clear();
        m_event_hero_effect.Clear();
        m_raid_event_list.Clear();
        m_raid_enemy_list.Clear();
        m_reg_btl_hero_effect.Clear();
        m_item_exchange_point.Clear();
        m_raid_hero_list.Clear();
        m_raid_hero_enemy_list.Clear();

		//◆NGUI_GRANDMASTER_ADDITION BGN
		m_conquest_site_list.Clear();
		m_conquest_term_use_effect_list.Clear();
		m_conquest_term_list.Clear();
		m_conquest_btl_hero_effect.Clear();
		//◆NGUI_GRANDMASTER_ADDITION END
        m_basedata = null;
    }

    /// <summary>
    /// Each rebuild starts from empty tables, so rows from an earlier call never mix with the new
    /// data. Passing null only clears everything and leaves IsValidBaseData false.
    /// </summary>
    static public void SetBaseData(BaseData basedata)
    {
        Clear();

        if (basedata != null)
        {
            // The order matters. BuildHeroPersonalData reads questList before SetQuestList adds
            // the hard-mode copies, so awakening chains hold only the quests given in BaseData.
            // SetRaidEnemyData runs before SetRaidHeroEnemyData, so a normal raid enemy keeps its
            // entry over a hero raid enemy with the same enemy_id.
            SetHeroGrowthType(basedata);
            SetHeroJobChange(basedata);
            SetHeroSkil(basedata);
            SetCrewGrowthType(basedata);
            SetMapHub(basedata);
            SetDefineData(basedata);
            SetShipLevelData(basedata);
            SetShipObjectLevelData(basedata);
            SetShipCannonLevelData(basedata);
            BuildHeroPersonalData(basedata);
            SetUserLevelData(basedata);
            SetUnitCommuData(basedata);
            SetCrewSkillData(basedata);
            SetCrewRarityData(basedata);
            SetItemTrainingData(basedata);
            SetItemResourceTicketData(basedata);
            SetItemGachaTicketData(basedata);
            SetItemKeyData(basedata);
            SetItemQuestUnlockData(basedata);
            SetRoationBannerData(basedata);
            SetMapEnable(basedata);
            SetQuestRewardList(basedata);
            SetQuestList(basedata);
            SetItemJobChangeData(basedata);
            SetEventData(basedata);
            SetEventHeroEffectData(basedata);
            SetGuildChainData(basedata);
            SetLeagueData(basedata);
            SetBattleConditionData(basedata);
            SetBattleMissionData(basedata);
            SetHintData(basedata);
            SetRaidEventData(basedata);
            SetRaidEnemyData(basedata);
            SetRegulationBattleHeroEffect(basedata);
            SetItemExchangePointData(basedata);
            SetRaidHeroData(basedata);
            SetRaidHeroEnemyData(basedata);
			//◆NGUI_GRANDMASTER_ADDITION BGN

			//* Conquest系
			SetConquestSiteData( basedata );			// 制覇・拠点情報
			SetConquestTermUseEffectData( basedata );	// 制覇・制覇期間ごとの拠点倍率情報
			SetConquestTermData( basedata );			// 制覇・制覇期間情報

			//* ConquestBattle系
			SetConquestBattleHeroEffect(basedata);		// 制覇・制覇バトルヒーロー効果

			//◆NGUI_GRANDMASTER_ADDITION END
        }

        // The reference is stored last so that IsValidBaseData turns true only once every table is
        // built. Getters that read m_basedata see this same object, already edited in place.
        m_basedata = basedata;
    }

    /// <summary>
    /// A null list leaves the table empty; otherwise rows are appended per reg_btl_id in source
    /// order.
    /// </summary>
    static private void SetRegulationBattleHeroEffect(BaseData basedata)
    {
        if (basedata.regulationBattleHeroEffect != null)
        {
            foreach(SvRegulationBattleHeroEffect regBtlHeroEffect in basedata.regulationBattleHeroEffect)
            {
                if (!m_reg_btl_hero_effect.ContainsKey(regBtlHeroEffect.reg_btl_id))
                {
                    m_reg_btl_hero_effect.Add(regBtlHeroEffect.reg_btl_id, new List<SvRegulationBattleHeroEffect>());
                }

                m_reg_btl_hero_effect[regBtlHeroEffect.reg_btl_id].Add(regBtlHeroEffect);
            }
        }
    }

    //  HeroPersonalDataをビルドする
    private static void BuildHeroPersonalData(BaseData basedata)
    {
        // SvHeroPersonalDataとHeroIDの関連付けテーブルを生成
        foreach (KeyValuePair<int, SvHeroPersonalData> it in basedata.heroPersonalList)
        {
            // This is the same row as it.Value. The rewrite happens on the shared object, so
            // heroPersonalList in BaseData also holds the newline form, e.g. "A<BR>B" becomes "A"
            // and "B" on two lines.
            SvHeroPersonalData p = basedata.heroPersonalList[it.Key];
            p.description = p.description.Replace("<BR>", "\n");
            m_hero_personal_data[it.Key] = new HeroPersonalData();
            m_hero_personal_data[it.Key].m_personal_data = it.Value;
        }
        
        // 二つ名のQuestリストを生成
        SetAwakeningQuestListTo(m_hero_personal_data, basedata.questList);
        
        // SvHeroをヒーロー個別情報に配置
        SetHeroListTo(m_hero_personal_data, basedata.heroList);
    }
    
    //  二つ名のQuestを生成
    private static void SetAwakeningQuestListTo(Dictionary<int, HeroPersonalData> heroes, Dictionary<int, SvQuestData> questList)
    {
        // With a null quest list every awakening list stays as it was created.
        if(questList == null)
        {
            return;
        }

        // Only character quests that name a nonzero hero personal id start a chain. Each one is
        // added first, and its prerequisites follow.
        SvQuestData[] awakes = questList.Values.Where(i => i.type == GameDef.QUEST_CHARACTER && i.awaken_hero_personal_id != 0).ToArray();
        foreach(SvQuestData awake in awakes)
        {
            // A quest that names a personal id with no personal row is skipped.
            if(false == heroes.ContainsKey(awake.awaken_hero_personal_id))
            {
                continue;
            }
            var list = heroes[awake.awaken_hero_personal_id].m_awakening_quests;
            var start = awake;
            list.Add(start);
            // Walks back along QUEST-type prerequisites: while the current quest needs another
            // quest, that quest is fetched by activate_parameter and appended. Example: 50 needs
            // 40, 40 needs 30, and 30 has another condition type, giving [50, 40, 30]. The indexer
            // throws KeyNotFoundException when a prerequisite id is not in the quest list.
            while (start.activate_condition == (int)QUEST_CONDITION.QUEST)	//	2
            {
                int old_id = start.activate_parameter;

                start = questList[start.activate_parameter];

                // Stops when the fetched quest names its own id as its prerequisite (for example
                // 40 needing 40); that quest is not appended.
                if(old_id == start.activate_parameter)
                {
                    break;
                }
                else
                {
                    list.Add(start);
                }
            }
        }
    }

    //  ヒーロー情報をヒーローIDを用いてアクセスできるようにする
    private static void SetHeroListTo(Dictionary<int, HeroPersonalData>heroes, Dictionary<int, SvHeroData>heroList)
    {
        // With a null hero list every m_heroes list stays as it was created.
        if(heroList == null)
        {
            return;
        }
        foreach (var hero in heroList)
		{
            HeroPersonalData target;
            // A hero whose personal_id has no personal row is dropped. Several heroes may share
            // one personal row and all land in its m_heroes list.
            if(false == heroes.TryGetValue(hero.Value.personal_id, out target))
            {
                continue;
            }
            target.m_heroes.Add(hero.Value);
		}
    }

    //  ヒーローグロースタイプ
    static void SetHeroGrowthType(BaseData basedata)
    {
        if (basedata.heroGrowthTypeList != null)
        {
            foreach (SvHeroGrowthTypeData growth_type in basedata.heroGrowthTypeList)
			{
                // Rows with the same growth_type merge into one inner dictionary, and a repeated
                // level_id overwrites the earlier level.
                if(m_hero_level.ContainsKey(growth_type.growth_type) == false)
                {
                    m_hero_level[growth_type.growth_type] = new Dictionary<int, SvHeroLevelData>();
                }
				foreach (SvHeroLevelData level in growth_type.level)
				{
                    m_hero_level[growth_type.growth_type][level.level_id] = level;
				}
			}
        }
    }
    static void SetHeroJobChange(BaseData basedata)
    {
        if (basedata.heroJobChangeList != null)
        {
            foreach (SvHeroJobChangeData job_change_data in basedata.heroJobChangeList)
			{
                // The list is created on the first row for a hero; later rows append in source
                // order.
                if(m_hero_job_change_list.ContainsKey(job_change_data.hero_id) == false)
                {
                    m_hero_job_change_list[job_change_data.hero_id] = new List<SvHeroJobChangeData>();
                }
                m_hero_job_change_list[job_change_data.hero_id].Add(job_change_data);
			}
        }
    }

    //  ヒーロースキル
    static void SetHeroSkil(BaseData basedata)
    {
		// Only the skill rows in BaseData are rewritten here, replacing "<BR>" with a newline; no
		// table is built.
		if (basedata.heroSkillList == null)
		{
			return;
		}

        foreach(int key in basedata.heroSkillList.Keys)
        {
            basedata.heroSkillList[key].explanation = basedata.heroSkillList[key].explanation.Replace ("<BR>", "\n");
        }
    }
    static void SetCrewGrowthType(BaseData basedata)
    {
        if (basedata.crewGrowthTypeList != null)
        {
            foreach (SvCrewGrowthTypeData growth_type in basedata.crewGrowthTypeList)
			{
				// Same merge and last-wins rule as SetHeroGrowthType.
				if(m_crew_level.ContainsKey(growth_type.growth_type) == false)
				{
					m_crew_level[growth_type.growth_type] = new Dictionary<int, SvCrewLevelData>();
				}
				foreach (SvCrewLevelData  level in growth_type.level)
				{
					m_crew_level[growth_type.growth_type][level.level_id] = level;
				}
			}
        }
    }
    static void SetMapHub(BaseData basedata)
    {
        if (basedata.mapHubList != null)
        {
            foreach (SvMapHubData hub in basedata.mapHubList)
			{
				// Hubs of one area share an inner dictionary; a repeated hub_id overwrites.
				if(m_map_hub.ContainsKey(hub.area_id) == false)
                {
                    m_map_hub[hub.area_id] = new Dictionary<int, SvMapHubData>();
				}
                m_map_hub[hub.area_id][hub.hub_id] = hub;
			}
        }
    }
    static void SetDefineData(BaseData basedata)
    {
        if (basedata.defineList != null)
        {
            foreach (SvDefine define in basedata.defineList)
            {
                // The first value per key is kept, and later duplicates are ignored rather than
                // thrown.
                if (false == m_define_data.ContainsKey(define.key))
                {
                    m_define_data.Add(define.key, define.value);
                }
            }
		}
    }
    static void SetShipLevelData(BaseData basedata)
    {
        if (basedata.shipList != null)
        {
            foreach (int ship_id in basedata.shipList.Keys)
			{
                // Each ship's inner dictionary is created fresh. Within one ship the first row per
                // level_id wins, unlike the hero and crew tables, where the last row wins.
                m_ship_lv[ship_id] = new Dictionary<int, SvShipLevelData>();
                foreach (SvShipLevelData level in basedata.shipList[ship_id].level)
				{
					if(m_ship_lv[ship_id].ContainsKey(level.level_id) == false)
					{
                        m_ship_lv[ship_id][level.level_id] = level;
					}
				}
			}
        }
    }
    static void SetShipObjectLevelData(BaseData basedata)
    {
        if (basedata.shipObjectList != null)
        {
            foreach (int ship_obj_id in basedata.shipObjectList.Keys)
            {
                // Same first-wins rule per level as SetShipLevelData.
                m_shipobj_lv[ship_obj_id] = new Dictionary<int, SvShipObjectLevelData>();
                foreach (SvShipObjectLevelData level in basedata.shipObjectList[ship_obj_id].level)
                {
                    if (m_shipobj_lv[ship_obj_id].ContainsKey(level.level_id) == false)
                    {
                        m_shipobj_lv[ship_obj_id][level.level_id] = level;
                    }
                }
            }
        }
    }
    static void SetShipCannonLevelData(BaseData basedata)
    {
        if (basedata.shipCannonList != null)
        {
            foreach (int ship_cannon_id in basedata.shipCannonList.Keys)
            {
                // Same first-wins rule per level as SetShipLevelData.
                m_cannon_lv[ship_cannon_id] = new Dictionary<int, SvShipCannonLevelData>();
                foreach (SvShipCannonLevelData level in basedata.shipCannonList[ship_cannon_id].level)
                {
                    if (m_cannon_lv[ship_cannon_id].ContainsKey(level.level_id) == false)
                    {
                        m_cannon_lv[ship_cannon_id][level.level_id] = level;
                    }
                }
            }
        }
    }
    static void SetUserLevelData(BaseData basedata)
    {
        if (basedata.userLevelList != null)
        {
            foreach(SvUserLevelData data in basedata.userLevelList)
            {
                // The first row per level_id is kept.
                if (false == m_user_level_data.ContainsKey(data.level_id))
                {
                    m_user_level_data.Add(data.level_id, data);
                }
            }
        }
    }
    static void SetRoationBannerData(BaseData basedata)
    {
        if (basedata.bannerList != null)
        {
            foreach (SvRotationBanner banner in basedata.bannerList)
            {
                // Each group list keeps source order; GetRotationBanner filters it per call.
                if (false == m_rot_banner.ContainsKey(banner.group_id))
                {
                    m_rot_banner.Add(banner.group_id, new List<SvRotationBanner>());
                }
                m_rot_banner[banner.group_id].Add(banner);
            }
        }
    }
    static void SetEventData(BaseData basedata)
    {
        if (basedata.eventList != null)
        {
            foreach (SvEventData eventData in basedata.eventList.Values)
            {
                // An event with a null area_ids or series_ids is simply not indexed by that key.
                // An event naming several areas or series is added to each of their lists.
                if (eventData.area_ids != null)
                {
                    // エリアIDごと
                    foreach (int area_id in eventData.area_ids)
                    {
                        if (false == m_event_data_by_map_id.ContainsKey(area_id))
                        {
                            // ― リストを追加
                            m_event_data_by_map_id.Add(area_id, new List<SvEventData>());
                        }

                        // ― 登録
                        m_event_data_by_map_id[area_id].Add(eventData);
                    }
                }

                if (eventData.series_ids != null)
                {
                    foreach (int series_id in eventData.series_ids)
                    {
                        if (false == m_event_data_by_series_id.ContainsKey(series_id))
                        {
                            m_event_data_by_series_id.Add(series_id, new List<SvEventData>());
                        }

                        m_event_data_by_series_id[series_id].Add(eventData);
                    }
                }
            }
        }
    }

    static void SetEventHeroEffectData(BaseData basedata)
    {
        if(basedata.eventHeroEffectList != null)
        {
            foreach(SvEventHeroEffectData eventHeroEffect in basedata.eventHeroEffectList)
            {
                // Effects are grouped per event_id in source order.
                if(false == m_event_hero_effect.ContainsKey(eventHeroEffect.event_id))
                {
                     m_event_hero_effect.Add(eventHeroEffect.event_id, new List<SvEventHeroEffectData>());
                }

                m_event_hero_effect[eventHeroEffect.event_id].Add(eventHeroEffect);
            }
        }
    }

    static void SetGuildChainData(BaseData basedata)
    {
        if (basedata.guildChainList != null)
        {
            foreach (SvGuildChainData chainData in basedata.guildChainList.Values)
            {
                // Dictionary.Add throws ArgumentException when two chains share an id, which ends
                // the build at this step. The league, mission and hint tables below follow the
                // same rule.
                m_guild_chain_data_list.Add(chainData.id, chainData);
            }
        }
    }

    static void SetLeagueData(BaseData basedata)
    {
        if (basedata.leagueList != null)
        {
            foreach (SvLeagueData leagueData in basedata.leagueList)
            {
                m_league_data_list.Add(leagueData.id, leagueData);
            }
        }
    }

    static void SetBattleConditionData(BaseData basedata)
    {
        if (basedata.battleConditionList != null)
        {
            foreach (SvBattleConditionData conditionData in basedata.battleConditionList)
            {
                // Several condition rows may share one id, so they are gathered into a list rather
                // than replacing each other.
                if (!m_condition_data_list.ContainsKey(conditionData.id))
                {
                    m_condition_data_list.Add(conditionData.id, new List<SvBattleConditionData>());
                }

                m_condition_data_list[conditionData.id].Add(conditionData);
            }
        }
    }

    static void SetBattleMissionData(BaseData basedata)
    {
        if (basedata.battleMissionList != null)
        {
            foreach (SvBattleMissionData missionData in basedata.battleMissionList)
            {
                m_mission_data_list.Add(missionData.id, missionData);
            }
        }
    }

    static void SetHintData(BaseData baseData)
    {
        if (baseData.hintList != null)
        {
            foreach (SvHintData data in baseData.hintList)
            {
                // Keyed by place_id, not by an id field, so GetHintData takes a place id.
                m_hint_data_list.Add(data.place_id, data);
            }
        }
    }

    //  レイドイベント
    static void SetRaidEventData(BaseData basedata)
    {
        if (basedata.raidEventList != null)
        {
			foreach (SvRaidEventData raid in basedata.raidEventList)
			{
                // The first raid row per id is kept and later duplicates are skipped.
                if (m_raid_event_list.ContainsKey(raid.id))
                {
					continue;
                }
                m_raid_event_list.Add(raid.id, raid);
			}
        }
    }
    //  レイド対象敵
    static void SetRaidEnemyData(BaseData basedata)
    {
        if (basedata.raidEnemyList != null)
        {
			foreach (SvRaidEnemyData enemy in basedata.raidEnemyList)
			{
                // The first enemy row per enemy_id is kept.
                if (m_raid_enemy_list.ContainsKey(enemy.enemy_id))
                {
					continue;
                }
                m_raid_enemy_list.Add(enemy.enemy_id, enemy);
			}
        }
    }

    
    //  アイテム交換対象
    public static void SetItemExchangePointData(BaseData basedata)
    {
        if (basedata.itemExchangePointList != null)
        {
            foreach (SvItemExchangePointData item_exchange in basedata.itemExchangePointList)
            {
                // The last row per item_id wins.
                m_item_exchange_point[item_exchange.item_id] = item_exchange;
            }
        }
    }

    static void SetMapEnable(BaseData basedata)
    {
        // mapList has no null check, so BaseData must supply it. A repeated area_id overwrites the
        // earlier map row.
        foreach (SvMapData map in basedata.mapList)
        {
            m_map_data[map.area_id] = map;
        }
    }

    //  ヒーローレイドイベント
    static void SetRaidHeroData(BaseData basedata)
    {
        if (basedata.raidHeroList != null)
        {
			foreach (SvRaidEventData raid in basedata.raidHeroList)
			{
                // The first hero raid row per id is kept.
                if (m_raid_hero_list.ContainsKey(raid.id))
                {
					continue;
                }
                m_raid_hero_list.Add(raid.id, raid);
			}
        }
    }
    //  ヒーローレイド対象敵
    static void SetRaidHeroEnemyData(BaseData basedata)
    {
        if (basedata.raidHeroEnemyList != null)
        {
			foreach (SvRaidEnemyData enemy in basedata.raidHeroEnemyList)
			{
                //  ヒーローレイドIDが既に登録されている場合はリストを追加。されてなければ登録
                if (m_raid_hero_enemy_list.ContainsKey(enemy.raid_id))
                {
                    List<SvRaidEnemyData> enemy_list = m_raid_hero_enemy_list[enemy.raid_id];
                    enemy_list.Add(enemy);
                }
                else
                {
                    List<SvRaidEnemyData> enemy_list = new List<SvRaidEnemyData>();
                    enemy_list.Add(enemy);
                    m_raid_hero_enemy_list.Add(enemy.raid_id, enemy_list);
                }

                // レイドid・レイドenemy_idが既に登録されている場合は飛ばす
                if (!m_raid_enemy_list.ContainsKey(enemy.enemy_id))
                {
                    m_raid_enemy_list.Add(enemy.enemy_id, enemy);
                }
			}
        }
    }


    //  指定されたサポートタイプのサポートデータを返す
    public static UnitCommuDataList GetUnitCommunicationData(int serif_set_id, UNIT_COMMU_TYPE commu_type)
    {
        // Reuses the one shared PairIdKey as a lookup key instead of creating a new one,
        // overwriting both of its ids on every call.
        PairIdKey.instance.id_1 = serif_set_id;
        PairIdKey.instance.id_2 = (int)commu_type;
        
        if (m_unit_commu_data.ContainsKey(PairIdKey.instance) == false)
        {
            return null;
        }
        return m_unit_commu_data[PairIdKey.instance];
    }

    
    //  HeroPersonalDataを返す
    public static HeroPersonalData GetHeroPersonalData(int hero_personal_id)
    {
        // Null for an unknown personal id.
        if(m_hero_personal_data.ContainsKey(hero_personal_id) == false)
        {
            return null;
        }

        return m_hero_personal_data[hero_personal_id];
    }

    public static HeroPersonalData GetHeroPersonalDataFromQuestID(int quest_id)
    {
        // Linear scan over every hero and every quest in its chain. It returns the first hero
        // whose chain holds quest_id, and that match can be a prerequisite quest, not only the
        // awakening quest itself.
        foreach (HeroPersonalData hero in m_hero_personal_data.Values)
        {
            foreach (SvQuestData quest in hero.m_awakening_quests)
            {
                if (quest.id == quest_id)
                {
                    return hero;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the live inner dictionary, so a caller's changes show in later lookups until the
    /// next SetBaseData.
    /// </summary>
    public static Dictionary<int,SvHeroLevelData> GetHeroLevelDataList(int growth_type)
    {
        if (m_hero_level.ContainsKey(growth_type) == false)
        {
            return null;
        }

        return m_hero_level[growth_type];
    }

    public static SvHeroLevelData GetHeroLevelData(int growth_type, int level)
    {
        // Null when either the growth type or the level is missing.
        Dictionary<int,SvHeroLevelData> data = GetHeroLevelDataList(growth_type);
        if (data == null)
        {
            return null;
        }
        if (data.ContainsKey(level) == false)
        {
            return null;
        }
        return data[level];
    }
    
    public static Dictionary<int, SvCrewLevelData> GetCrewLevelDataList(int growth_type)
    {
        if (m_crew_level.ContainsKey(growth_type) == false)
        {
            return null;
        }
        return m_crew_level[growth_type];
    }

    /// <summary>
    /// Same two-step lookup as GetHeroLevelData, done directly on the crew table.
    /// </summary>
    public static SvCrewLevelData GetCrewLevelData(int growth_type, int level)
    {
        if (m_crew_level.ContainsKey(growth_type) == false)
        {
            return null;
        }
        if (m_crew_level[growth_type].ContainsKey(level) == false)
        {
            return null;
        }
        return m_crew_level[growth_type][level];
    }

    public static SvMapHubData GetMapHubData(int area_id, int hub_id)
    {
        SvMapData map_data = GetMapData(area_id);

        // Only the hub table decides the result; null when either the area or the hub id is
        // missing.
        if (m_map_hub.ContainsKey(area_id) == false)
        {
            return null;
        }
        if (m_map_hub[area_id].ContainsKey(hub_id) == false)
        {
            return null;
        }
        return m_map_hub[area_id][hub_id];
    }

    /// <summary>
    /// Returns the stored pack array itself, or null for an unknown pack.
    /// </summary>
    public static SvItemData[] GetQuestRewardPackList(int reward_pack_id)
    {
        if (m_quest_reward_list.ContainsKey(reward_pack_id))
        {
            return m_quest_reward_list[reward_pack_id];
        }
        return null;
    }

    /// <summary>
    /// Returns every clear-bonus row for the quest, or null when it has none.
    /// </summary>
    public static SvQuestRewardClearBonus[] GetQuestClearBonus(int quest_id)
    {
        if (m_quest_clear_bonus_list.ContainsKey(quest_id))
        {
            return m_quest_clear_bonus_list[quest_id];
        }
        return null;
    }

    public static SvFixedItemData[] GetQuestFixedRewardPackList(int reward_pack_id)
    {
        if (m_quest_fixed_reward_list.ContainsKey(reward_pack_id))
        {
            return m_quest_fixed_reward_list[reward_pack_id];
        }
        return null;
    }

    /// <summary>
    /// Reads the stored BaseData directly, so SetBaseData must have been called with a non-null
    /// argument first. The other getters that use m_basedata carry the same requirement.
    /// </summary>
    public static SvResourceCpRateData[] GetResourceCpRateData()
    {
        if (m_basedata.cpRateList == null)
        {
            return null;
        }
        return m_basedata.cpRateList;
    }
    //	資源交換レート
    public static SvResourceExchangeData GetResourceExchangeData(int id)
    {
        if(m_basedata.cpExchangeList == null)
        {
            return null;
        }
        // id is used as an array index, and ids equal to or above Length return null; with Length
        // 3, ids 0 to 2 are accepted.
        if(m_basedata.cpExchangeList.Length <= id)
        {
            return null;
        }
        return m_basedata.cpExchangeList[id];
    }
    //  船
    public static SvShipData GetSvShipData(int ship_id)
    {
        // shipList is used without a null check and must be present.
        if (m_basedata.shipList.ContainsKey(ship_id) == false)
        {
            return null;
        }
        return m_basedata.shipList[ship_id];
    }
    public static SvShipLevelData GetSvShipLevelData(int ship_id, int level)
    {
        if (m_ship_lv.ContainsKey(ship_id) == false)
        {
            return null;
        }
        if (m_ship_lv[ship_id].ContainsKey(level) == false)
        {
            return null;
        }
        return m_ship_lv[ship_id][level];
    }

    public static SvShipObjectData GetSvShipObjectData(int obj_id)
    {
        if (m_basedata.shipObjectList.ContainsKey(obj_id) == false)
        {
            return null;
        }
        return m_basedata.shipObjectList[obj_id];
    }
    public static SvShipObjectLevelData GetSvShipObjectLevelData(int obj_id, int level)
    {
        if (m_shipobj_lv.ContainsKey(obj_id) == false)
        {
            return null;
        }
        if (m_shipobj_lv[obj_id].ContainsKey(level) == false)
        {
            return null;
        }
        return m_shipobj_lv[obj_id][level];
    }

    public static SvShipCannonData GetSvShipCannonData(int cannon_id)
    {
        if (m_basedata.shipCannonList.ContainsKey(cannon_id) == false)
        {
            return null;
        }
        return m_basedata.shipCannonList[cannon_id];
    }
    public static SvShipCannonLevelData GetSvShipCannonLevelData(int cannon_id, int level)
    {
        if (m_cannon_lv.ContainsKey(cannon_id) == false)
        {
            return null;
        }
        if (m_cannon_lv[cannon_id].ContainsKey(level) == false)
        {
            return null;
        }
        return m_cannon_lv[cannon_id][level];
    }

    public static List<SvHeroJobChangeData> GetSvHeroJobChangeDatas(int hero_id)
    {
        // Returns null when BaseData has no job-change list at all, before the per-hero table is
        // consulted.
        if (m_basedata.heroJobChangeList == null)
        {
            return null;
        }
        if(m_hero_job_change_list.ContainsKey(hero_id) == false)
        {
            return null;
        }
        return m_hero_job_change_list[hero_id];
    }

    public static SvHeroJobChangeData GetSvHeroJobChangeData(int hero_id, int job_level)
    {
        List<SvHeroJobChangeData> datas = GetSvHeroJobChangeDatas(hero_id);
        if(datas == null)
        {
            return null;
        }
        // Returns the first row whose job_level matches, or null.
        foreach(SvHeroJobChangeData data in datas)
        {
            if(data.job_level == job_level)
            {
                return data;
            }
        }
        return null;
    }

    public static SvItemJobChangeData GetSvItemJobChangeData(int item_id)
    {
        // Reads the BaseData dictionary by its own key. GetItemJobChangeData reads the built
        // table, keyed by each row's id field instead.
        if (m_basedata.itemJobChangeList == null || m_basedata.itemJobChangeList.ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_basedata.itemJobChangeList[item_id];
    }

    //  注目のイベントリスト
    public static List<SvRotationBanner> GetRotationBanner(int group_id)
    {
        // An unknown group gives a new empty list, never null.
        if(m_rot_banner.ContainsKey(group_id) == false)
        {
            return new List<SvRotationBanner>();
        }
        List<SvRotationBanner> result = m_rot_banner[group_id];
        int platform = 0;
        platform = 2;   //  Android認定

        // Where and ToList build a new list, so the filter leaves the cached group list unchanged.
        // A banner is kept when its platform equals PLATFORM_NATIVE or the local platform value.
        result = result.Where(x => {
            if(x.mode == (int)SimBannerList.BANNER_MODE.CROPRO && platform == 0)
            { 
                return false;
            }
            return x.platform == (int)BANNER_LINK_PLATFORM.PLATFORM_NATIVE || x.platform == platform;
        }).ToList();

        return result;
    }

    public static float GetDefineData(DefineDataType type)
    {
        // The key is the enum member's name as given by ToString. The -1 fallback means a define
        // stored as -1 cannot be told apart from a missing one.
        if (m_define_data.ContainsKey(type.ToString()))
        {
            return m_define_data[type.ToString()];
        }
        return -1;
    }

    public static List<SvEventHeroEffectData> GetEventHeroEffectData_ByEventId(int event_id)
    {
        if(m_event_hero_effect.ContainsKey(event_id))
        {
            // Returns the live list, or null for an event with no effects.
            return m_event_hero_effect[event_id];
        }

        return null;
    }

    //  データ参照
    public static BaseData GetBaseData()
    {
        return m_basedata;
    }

    public static SvUserLevelData GetSvUserLevelData(int level)
    {
        if(m_user_level_data.ContainsKey(level))
        {
            return m_user_level_data[level];
        }
        return null;
    }

    public static SvCrewSkillData GetCrewSkillData(int crew_skill_id)
    {
        if(m_crew_skill_data.ContainsKey(crew_skill_id) == false)
        {
            return null;
        }
        return m_crew_skill_data[crew_skill_id];
    }

    public static SvCrewRarityData GetSvCrewRarityData(int rarity_type, int rarity)
    {
        if(m_crew_rarity_data.ContainsKey(rarity_type) == false)
        {
            return null;
        }
        if(m_crew_rarity_data[rarity_type].ContainsKey(rarity) == false)
        {
            return null;
        }
        return m_crew_rarity_data[rarity_type][rarity];
    }

    public static SvUnitSellingData GetSvUnitSellingData(int rarity)
    {
        if(m_basedata.unitSellingList.ContainsKey(rarity) == false)
        {
            return null;
        }
        return m_basedata.unitSellingList[rarity];
    }

    public static SvChatData GetSvChatData()
    {
        // Only the first chat row is used; a null or empty array gives null.
        if(m_basedata.chatList != null && m_basedata.chatList.Length > 0)
        {
            return m_basedata.chatList[0];
        }
        return null;
    }

    public static SvItemTrainingData GetItemTraningData(int item_category, int item_id)
    {
        // Outer lookup by category, then by item id; null when either is missing. The resource and
        // gacha ticket getters below follow the same pattern.
        if(m_item_training.ContainsKey(item_category) == false)
        {
            return null;
        }
        if(m_item_training[item_category].ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_item_training[item_category][item_id];
    }

    public static SvItemResourceTicketData GetItemResourceTicketData(int item_category, int item_id)
    {
        if(m_item_resource_ticket.ContainsKey(item_category) == false)
        {
            return null;
        }
        if(m_item_resource_ticket[item_category].ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_item_resource_ticket[item_category][item_id];
    }

    public static SvItemGachaTicketData GetGachaTicketData(int item_category, int item_id)
    {
        if(m_item_gacha_ticket.ContainsKey(item_category) == false)
        {
            return null;
        }
        if(m_item_gacha_ticket[item_category].ContainsKey(item_id) == false)
        {
            return null;
        }

        return m_item_gacha_ticket[item_category][item_id];
    }

    public static SvItemJobChangeData GetItemJobChangeData(int item_id)
    {
        if(m_item_job_change.ContainsKey(item_id) == false)
        {
            return null;
        }

        return m_item_job_change[item_id];
    }

    public static SvItemKeyData GetItemKeyData(int item_id)
    {
        if(m_item_key.ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_item_key[item_id];
    }

    public static SvItemQuestUnlockData GetItemQuestUnlockData(int item_id)
    {
        if(m_item_quest_unlock.ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_item_quest_unlock[item_id];
    }

    public static SvItemExchangePointData GetItemExchangePointData(int item_id)
    {
        if (m_item_exchange_point.ContainsKey(item_id) == false)
        {
            return null;
        }
        return m_item_exchange_point[item_id];
    }

    public static bool GetMapEnable(int area_id)
    {
        if (m_map_data.ContainsKey(area_id))
        {
            // Only is_enable equal to 1 counts as enabled, and an unknown area counts as disabled.
            return m_map_data[area_id].is_enable == 1;
        }

        return false;
    }

    public static SvMapData GetMapData(int area_id)
    {
        if (m_map_data.ContainsKey(area_id))
        {
            return m_map_data[area_id];
        }

        return null;
    }

    public static QuestListPerArea GetQuestListPerMap(int area_id)
    {
        if (m_quests_per_map.ContainsKey(area_id))
        {
            return m_quests_per_map[area_id];
        }

        return null;
    }

    public static List<SvEventData> GetEventDataByAreaId(int area_id)
    {
        // Builds a new list with area-matched events first, then events of the map's series. An
        // event indexed under both appears twice, and an area with no map row gets only the area
        // matches.
        List<SvEventData> ret = new List<SvEventData>();

        if (m_event_data_by_map_id.ContainsKey(area_id))
        {
            ret.AddRange(m_event_data_by_map_id[area_id]);
        }

        SvMapData mapData = GetMapData(area_id);
        if (mapData != null)
        {
            if (m_event_data_by_series_id.ContainsKey(mapData.series_id))
            {
                ret.AddRange(m_event_data_by_series_id[mapData.series_id]);
            }
        }

        return ret;
    }

    public static SvGuildChainData GetGuildChainData(int chain_id)
    {
        if (m_guild_chain_data_list != null && m_guild_chain_data_list.ContainsKey(chain_id))
        {
            return m_guild_chain_data_list[chain_id];
        }

        return null;
    }

    public static SvLeagueData GetLeagueData(int league_id)
    {
        if (m_league_data_list != null && m_league_data_list.ContainsKey(league_id))
        {
            return m_league_data_list[league_id];
        }

        return null;
    }

    public static List<SvBattleConditionData> GetBattleConditionData(int condition_id)
    {
        if (m_condition_data_list != null && m_condition_data_list.ContainsKey(condition_id))
        {
            return m_condition_data_list[condition_id];
        }

        return null;
    }

    public static SvBattleMissionData GetBattleMissionData(int mission_id)
    {
        if (m_mission_data_list != null && m_mission_data_list.ContainsKey(mission_id))
        {
            return m_mission_data_list[mission_id];
        }

        return null;
    }

    public static SvHintData GetHintData(int place_id)
    {
        if (m_hint_data_list != null && m_hint_data_list.ContainsKey(place_id))
        {
            return m_hint_data_list[place_id];
        }

        return null;
    }

    public static SvQuestLockData GetSvQuestLockData(int quest_id)
    {
        // Null when the lock list is missing or has no entry for the quest.
        if (m_basedata.questLockList != null && m_basedata.questLockList.ContainsKey(quest_id))
        {
            return m_basedata.questLockList[quest_id];
        }
        return null;
    }

    public static SvRaidEventData GetSvRaidEvent( int raid_id )
    {
        // Covers only normal raids; hero raids are looked up with GetSvRaidHero.
        if (m_raid_event_list.ContainsKey(raid_id) == false)
        {
            return null;
        }
        return m_raid_event_list[raid_id];
    }

    public static SvRaidEnemyData GetSvRaidEnemy( int enemy_id )
    {
        if (m_raid_enemy_list.ContainsKey(enemy_id) == false)
        {
            return null;
        }
        return m_raid_enemy_list[enemy_id];
    }

    public static SvRegulationBattle GetRegulationBattleData( int id )
    {
        // regulationBattleList is used without a null check and must be present.
        if (m_basedata.regulationBattleList.ContainsKey(id) == false)
        {
            return null;
        }
        return m_basedata.regulationBattleList[id];
    }

    public static SvRegulationBattle GetOpenRegulationBattleData(int type)
    {
        // Returns the first battle of the given type whose battle window includes now, in
        // dictionary enumeration order. GetNotifyRegulationBattleData below does the same with the
        // info window.
        foreach (SvRegulationBattle data in m_basedata.regulationBattleList.Values)
        {
            if ( data.battle_type==type &&  TimeUtil.IsBetweenNow(data.start_tm_battle, data.end_tm_battle) )
            {
                return data;
            }
        }

        return null;
    }

    public static SvRegulationBattle GetNotifyRegulationBattleData(int type)
    {
        foreach (SvRegulationBattle data in m_basedata.regulationBattleList.Values)
        {
            if ( data.battle_type==type && TimeUtil.IsBetweenNow(data.start_tm_info, data.end_tm_info))
            {
                return data;
            }
        }

        return null;
    }

    public static SvRegulationBattle GetRegulationBattle( int type )
    {
        foreach( SvRegulationBattle data in m_basedata.regulationBattleList.Values )
        {
            //  種別が適合すること
            if ( data.battle_type != type )
            {
                continue;
            }

            //  In its notice term or its battle term, as IsOpenedOrNotifed asks
            if ( TimeUtil.IsBetweenNow(data.start_tm_info,data.end_tm_info) || TimeUtil.IsBetweenNow(data.start_tm_battle,data.end_tm_battle) )
            {
                return data;
            }


        }
        return null;
    }

    public static List<SvRegulationBattleHeroEffect> GetRegulationBattleHeroEffectList( int regulation_battle_id )
    {
        // Returns the live list for the battle id, or null when no effect rows exist.
        if (m_reg_btl_hero_effect.ContainsKey(regulation_battle_id))
        {
            return m_reg_btl_hero_effect[regulation_battle_id];
        }

        return null;
    }

    //  ヒーローレイドデータを返す
    public static SvRaidEventData GetSvRaidHero( int raid_id )
    {
        if (m_raid_hero_list.ContainsKey(raid_id) == false)
        {
            return null;
        }
        return m_raid_hero_list[raid_id];
    }
    /// <summary>
    /// Returns the live table, not a copy. Changes made by a caller alter what GetSvRaidHero
    /// returns until the next SetBaseData.
    /// </summary>
    public static Dictionary<int, SvRaidEventData> GetSvRaidHeroList()
    {
        return m_raid_hero_list;
    }

    //  渡されたヒーローレイドIDに対する敵リストを返す
    public static List<SvRaidEnemyData> GetRaidHeroEnemyListByRaidId( int raid_id )
    {
        // Returns the live list of hero raid enemies for the raid, or null.
        if (m_raid_hero_enemy_list.ContainsKey(raid_id))
        {
            return m_raid_hero_enemy_list[raid_id];
        }
        return null;
    }

	//◆NGUI_GRANDMASTER_ADDITION BGN
	//* Conquest系
	public static SvConquestTermBase GetConquestTerm( int term_id )
	{
		// Null for an unknown term id.
		if( m_conquest_term_list.ContainsKey(term_id) )
		{
			return m_conquest_term_list[term_id];
		}
		return null;
	}

	public static int GetConquestGroupId( int term_id, int base_no )
	{
		// term_id must have use-effect rows, since the indexer throws KeyNotFoundException
		// otherwise. The method returns the group id of the first row whose base_id equals
		// base_no, or -1 when none matches.
		List<SvConquestTermUseEffectBase> effect_list = m_conquest_term_use_effect_list[term_id];
		for( int i = 0; i < effect_list.Count; i++ )
		{
			if( effect_list[i].base_id == base_no )
			{
				return effect_list[i].effect_group_id;
			}
		}
		return -1;
	}

	//* ConquestBattle系
	static private void SetConquestBattleHeroEffect(BaseData basedata)
	{
		if( basedata.conquestHeroEffectList != null )
		{
			foreach( SvConquestBattleHeroEffect heroEffect in basedata.conquestHeroEffectList )
			{
				// Effects are grouped per term_id in source order.
				if( !m_conquest_btl_hero_effect.ContainsKey(heroEffect.term_id) )
				{
					m_conquest_btl_hero_effect.Add( heroEffect.term_id, new List<SvConquestBattleHeroEffect>() );
				}
				m_conquest_btl_hero_effect[heroEffect.term_id].Add(heroEffect);
			}
		}
	}

	public static List<SvConquestBattleHeroEffect> GetConquestBattleHeroEffect( int term_id )
	{
		// Returns the live list for the term, or null.
		if( m_conquest_btl_hero_effect.ContainsKey(term_id) )
		{
			return m_conquest_btl_hero_effect[term_id];
		}
		return null;
	}
	//◆NGUI_GRANDMASTER_ADDITION END

	//◆NGUI_GRANDMASTER_ADDITION BGN
    static private void SetConquestSiteData(BaseData basedata)
	{
		if( basedata.conquestSiteList != null )
		{
			foreach( SvConquestSiteBase siteData in basedata.conquestSiteList )
			{
				// The first site row per base_id is kept.
				if( !m_conquest_site_list.ContainsKey(siteData.base_id) )
				{
					m_conquest_site_list.Add( siteData.base_id, siteData );
				}
			}
		}
	}

	static private void SetConquestTermUseEffectData(BaseData basedata)
	{
		if( basedata.conquestTermUseEffectList != null )
		{
			foreach( SvConquestTermUseEffectBase siteTermUse in basedata.conquestTermUseEffectList )
			{
				// Rows are grouped per term_id in source order, which decides which row
				// GetConquestGroupId finds first.
				if( m_conquest_term_use_effect_list.ContainsKey(siteTermUse.term_id) )
				{
					m_conquest_term_use_effect_list[siteTermUse.term_id].Add(siteTermUse);
				}
				else
				{
					m_conquest_term_use_effect_list[siteTermUse.term_id] = new List<SvConquestTermUseEffectBase>();
					m_conquest_term_use_effect_list[siteTermUse.term_id].Add(siteTermUse);
				}
			}
		}
	}

	static private void SetConquestTermData(BaseData basedata)
	{
		if( basedata.conquestTermList != null )
		{
			foreach( SvConquestTermBase termData in basedata.conquestTermList )
			{
                // The first term row per term_id is kept.
                if(!m_conquest_term_list.ContainsKey(termData.term_id))
                {
					m_conquest_term_list.Add( termData.term_id, termData );
                }
			}
		}
	}
	//◆NGUI_GRANDMASTER_ADDITION END

    private static SvQuestData CreateHardQuest(SvQuestData normal_quest)
    {
        SvQuestData hard_quest = new SvQuestData();
        
        // Hard copies sit 1000000 above the normal quest id and area id. For example, quest 120 in
        // area 3 becomes quest 1000120 in area 1000003, so AddQuest2QuestPerMap files it under a
        // separate area.
        hard_quest.id = normal_quest.id + 1000000;
        hard_quest.area_id = normal_quest.area_id + 1000000;
        hard_quest.position_id = normal_quest.position_id;
        hard_quest.type = normal_quest.type;
        hard_quest.title_text = normal_quest.title_text;
        hard_quest.detail_text = normal_quest.detail_text;
        hard_quest.serif_text = normal_quest.serif_text;
        hard_quest.rts_id = normal_quest.rts_id;
        hard_quest.name_text = normal_quest.name_text;
        hard_quest.max_sortie = normal_quest.max_sortie;
        hard_quest.achive_condition = normal_quest.achive_condition;
        hard_quest.time_limit = normal_quest.time_limit;

        hard_quest.potential = normal_quest.potential;
        // Appends "h_" to the background model name.
        hard_quest.bg_model = normal_quest.bg_model + "h_";
        hard_quest.bgm_name = normal_quest.bgm_name;
        hard_quest.enemy_atk = normal_quest.enemy_atk;
        hard_quest.reward_pack_id = normal_quest.reward_pack_id;
        hard_quest.win_gold = normal_quest.win_gold;
        hard_quest.win_food = normal_quest.win_food;
        hard_quest.win_gem = normal_quest.win_gem;
        // Ship, special item, ship list and landmark rewards and both drama names are not carried
        // over, while gold, food, gem and the reward pack are copied unchanged.
        hard_quest.win_ship = 0;
        hard_quest.win_sp_item_kind = 0;
        hard_quest.win_sp_item_id = 0;
        hard_quest.win_ship_list = null;
        hard_quest.win_landmark = 0;
        hard_quest.start_drama_name = string.Empty;
        hard_quest.end_drama_name = string.Empty;
        hard_quest.activate_condition = normal_quest.activate_condition;
        hard_quest.activate_parameter = normal_quest.activate_parameter;
        if (hard_quest.activate_condition == (int)QUEST_CONDITION.PORT
        || hard_quest.activate_condition == (int)QUEST_CONDITION.AREA)
        {
            // Only PORT and AREA prerequisites move into the hard id range, so a hard
            // quest unlocks from its hard counterpart. Every other condition, QUEST included,
            // still points at the normal-range parameter.
            hard_quest.activate_parameter += 1000000;
        }
        hard_quest.cultivate_id1 = normal_quest.cultivate_id1;
        hard_quest.cultivate_id2 = normal_quest.cultivate_id2;
        hard_quest.cultivate_id3 = normal_quest.cultivate_id3;
        // A zero cultivate map id stays zero; any other id is shifted by the same offset as the
        // area.
        if (normal_quest.cultivate_map_id != 0)
        {
            hard_quest.cultivate_map_id = normal_quest.cultivate_map_id + 1000000;
        }
        hard_quest.awaken_hero_personal_id = normal_quest.awaken_hero_personal_id;
        hard_quest.enable_map_object = normal_quest.enable_map_object;
        hard_quest.is_repeatable = normal_quest.is_repeatable;
        hard_quest.start_time = normal_quest.start_time;
        hard_quest.end_time = normal_quest.end_time;
        hard_quest.stamina_cost = normal_quest.stamina_cost;
        hard_quest.gold_ship_num = normal_quest.gold_ship_num;
        hard_quest.food_ship_num = normal_quest.food_ship_num;
        hard_quest.req_cp_continue = normal_quest.req_cp_continue;
        hard_quest.req_cp_recovery = normal_quest.req_cp_recovery;
        hard_quest.enemy_giveup = normal_quest.enemy_giveup;
        return hard_quest;
    }

    private static void AddQuest2QuestPerMap(SvQuestData quest)
    {
        int area_id = quest.area_id;

        // A QuestListPerArea is created when an area gets its first quest.
        if (false == m_quests_per_map.ContainsKey(area_id))
        {
            m_quests_per_map.Add(area_id, new QuestListPerArea(area_id));
        }
        QuestListPerArea qlist = m_quests_per_map[area_id];
        qlist.AddQuest(quest);
    }

    private static void SetQuestList(BaseData basedata)
    {
        // Hard copies are collected first because adding to basedata.questList while its Values
        // are being enumerated would throw InvalidOperationException.
        List<SvQuestData> new_hard_quests = new List<SvQuestData>();


        foreach (SvQuestData quest in basedata.questList.Values)
        {
            AddQuest2QuestPerMap(quest);
            // Only these six quest types get hard copies. Quests of any other type are only filed
            // under their own area.
            if (   quest.type == GameDef.QUEST_MAIN
                || quest.type == GameDef.QUEST_SUB
                || quest.type == GameDef.QUEST_EVENT
                || quest.type == GameDef.QUEST_RAID
                || quest.type == GameDef.QUEST_SPECIAL
                || quest.type == GameDef.QUEST_CHARACTER
                )
            {
                SvQuestData hard = CreateHardQuest(quest);
                new_hard_quests.Add(hard);
            }
        }

        foreach (SvQuestData quest in new_hard_quests)
        {
            // A hard copy is dropped when its id already exists in the quest list, so a quest
            // given in BaseData with that id wins.
            if (basedata.questList.ContainsKey(quest.id) == false)
            {
                basedata.questList[quest.id] = quest;
                AddQuest2QuestPerMap(quest);
            }
        }
    }

    private static void SetQuestRewardList(BaseData basedata)
    {
        // questRewardPackList and questRewardFixedList are used without null checks and must be
        // present. The first pack per id is kept.
        foreach (SvQuestRewardPackData pack in basedata.questRewardPackList)
        {
            if (m_quest_reward_list.ContainsKey(pack.id) == false)
            {
                m_quest_reward_list.Add(pack.id, pack.reward_list);
            }
        }

        foreach (SvQuestRewardFixedData pack in basedata.questRewardFixedList)
        {
            if (m_quest_fixed_reward_list.ContainsKey(pack.id) == false)
            {
                m_quest_fixed_reward_list.Add(pack.id, pack.reward_fixed_list);
            }
        }


        if( basedata.questRewardClearBonusList != null )
        {
            foreach( SvQuestRewardClearBonus pack in basedata.questRewardClearBonusList )
            {
                SvQuestRewardClearBonus pack2 = pack;
                // On the first row for a quest_id, every row with that quest_id is collected in
                // source order, and later rows are skipped because the key now exists. Example:
                // rows for quests 7, 8, 7 give 7 mapped to rows one and three, and 8 mapped to row
                // two.
                if( m_quest_clear_bonus_list.ContainsKey(pack2.quest_id) == false )
                {
                    SvQuestRewardClearBonus[] arr = basedata.questRewardClearBonusList.Where(i => i.quest_id == pack2.quest_id).ToArray();
                    m_quest_clear_bonus_list.Add( pack2.quest_id, arr );
                }
            }            
        }
    }

    //  ユニットコミュ
    private static void SetUnitCommuData(BaseData basedata)
    {
        if (basedata.unitCommuList == null)
        {
            return;
        }

        UnitCommuDataList uudata = null;

        foreach (SvUnitCommuData data in basedata.unitCommuList)
        {
            PairIdKey.instance.id_1 = data.serif_set_id;
            PairIdKey.instance.id_2 = data.commu_type;

            // The shared key locates an existing group for this pair; otherwise a new group is
            // created with an empty row list.
            if (m_unit_commu_data.ContainsKey(PairIdKey.instance) == false)
            {
                uudata = new UnitCommuDataList();
                uudata.commu_type = data.commu_type;
                uudata.serif_set_id = data.serif_set_id;
                uudata.datas = new List<SvUnitCommuData>();
                // The stored key is a new PairIdKey, not the shared instance, because the shared
                // one is overwritten on every later row and lookup.
                m_unit_commu_data.Add(new PairIdKey(data.serif_set_id, data.commu_type), uudata);
            }
            else
            {
                uudata = m_unit_commu_data[PairIdKey.instance];
            }

            uudata.datas.Add(data);
        }
    }

    //  クルー搭乗スキル
    private static void SetCrewSkillData(BaseData basedata)
    {
        if (null == basedata.crewSkillList)
        {
            return;
        }

        foreach (SvCrewSkillData csdata in basedata.crewSkillList)
        {
            // The first row per skill is kept.
            if (false == m_crew_skill_data.ContainsKey(csdata.skill))
            {
                m_crew_skill_data.Add(csdata.skill, csdata);
            }
        }
    }

    //  クルーレアリティ
    static void SetCrewRarityData(BaseData basedata)
    {
        if (null == basedata.crewRarityTypeList)
        {
            return;
        }

        foreach (SvCrewRarityTypeData CrewRarityType in basedata.crewRarityTypeList)
        {
            if (m_crew_rarity_data.ContainsKey(CrewRarityType.rarity_type) == false)
            {
                m_crew_rarity_data[CrewRarityType.rarity_type] = new Dictionary<int, SvCrewRarityData>();
            }
            foreach (SvCrewRarityData CrewRarity in CrewRarityType.rarity)
            {
                // Rarity types with the same id merge, and a repeated rarity_id overwrites the
                // earlier row.
                m_crew_rarity_data[CrewRarityType.rarity_type][CrewRarity.rarity_id] = CrewRarity;
            }
        }
    }


    //  訓練ボーナスアイテム
    public static void SetItemTrainingData(BaseData basedata)
    {
        if (basedata.itemTrainingList != null)
        {
            foreach (SvItemTrainingData item in basedata.itemTrainingList)
            {
                if (m_item_training.ContainsKey(item.item_category) == false)
                {
                    m_item_training[item.item_category] = new Dictionary<int, SvItemTrainingData> ();
                }

                // Rows with the same category share an inner dictionary, and the last row per
                // item_id wins. The resource and gacha ticket tables below are filled the same
                // way.
                m_item_training[item.item_category][item.item_id] = item;
            }
        }
    }

    //  資源ボーナスアイテム
    public static void SetItemResourceTicketData(BaseData basedata)
    {
        if (basedata.itemResourceTicketList != null)
        {
            foreach (SvItemResourceTicketData item in basedata.itemResourceTicketList)
            {
                if (m_item_resource_ticket.ContainsKey(item.item_category) == false)
                {
                    m_item_resource_ticket[item.item_category] = new Dictionary<int, SvItemResourceTicketData> ();
                }

                m_item_resource_ticket[item.item_category][item.item_id] = item;
            }
        }
    }

    public static void SetItemGachaTicketData(BaseData basedata)
    {
        if (basedata.itemGachaTicketList != null)
        {
            foreach (SvItemGachaTicketData item in basedata.itemGachaTicketList)
            {
                if (m_item_gacha_ticket.ContainsKey(item.item_category) == false)
                {
                    m_item_gacha_ticket[item.item_category] = new Dictionary<int, SvItemGachaTicketData>();
                }

                m_item_gacha_ticket[item.item_category][item.item_id] = item;
            }
        }
    }

    public static void SetItemJobChangeData(BaseData basedata)
    {
        if (basedata.itemJobChangeList != null)
        {
            foreach (SvItemJobChangeData item in basedata.itemJobChangeList.Values)
            {
                // Keyed by each row's id field rather than by the BaseData dictionary key, and the
                // last row per id wins.
                m_item_job_change[item.id] = item;
            }

        }
    }

    public static void SetItemKeyData(BaseData basedata)
    {
        if (basedata.itemKeyList != null)
        {
            foreach (SvItemKeyData item in basedata.itemKeyList)
            {
                // The last row per item_id wins.
                m_item_key[item.item_id] = item;
            }
        }
    }

    public static void SetItemQuestUnlockData(BaseData basedata)
    {
        if (basedata.itemQuestUnlockList != null)
        {
            foreach (SvItemQuestUnlockData item in basedata.itemQuestUnlockList)
            {
                // The last row per item_id wins.
                m_item_quest_unlock[item.item_id] = item;
            }
        }
    }
}
