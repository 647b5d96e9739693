/*
 * Master record for one quest: placement and texts, battle and reward settings, drama names,
 * unlock and time fields, stamina and continue costs, and ids that point at condition, mission and
 * status rate records. Three fields start with preset values that stay in place when the data does
 * not set them.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvQuestData
{
	public int id;
	public int area_id;
	public int position_id;
	public int type;
	public string title_text;
	public string detail_text;
	public string serif_text;
	public int rts_id;
	public string name_text;
	public int max_sortie;
	public int achive_condition;
	public int time_limit;
	public int potential;
	public string bg_model;
	public string bgm_name;
	public int enemy_atk;
	public int reward_pack_id;
	public int win_gold;
	public int win_food;
	public int win_gem;
	public int[] win_ship_list;
	public int win_ship;
	public int win_landmark;
	public int win_sp_item_kind;
	public int win_sp_item_id;
	public string start_drama_name;
	public string end_drama_name;
	public string battle_start_drama_name;
	public string battle_end_drama_name;
	public int activate_condition;
	public int activate_parameter;
	public int cultivate_id1;
	public int cultivate_id2;
	public int cultivate_id3;
	public int cultivate_map_id;
	public int awaken_hero_personal_id;
	public int enable_map_object;
	public int is_repeatable;
	public long start_time;
	public long end_time;
	public int stamina_cost;
	public int gold_ship_num;
	public int food_ship_num;
	public int req_cp_continue;
	public int req_cp_recovery;
	public int enemy_giveup;
	public int is_rare;
	public int can_continue;
	public int spd_up;
	public int[] reward_pack_list;
	public int[] reward_fixed_list;
	/// <summary>
	/// Starts at 1, so a record without this key counts as a single round rather than zero.
	/// </summary>
	public int chain_battle_round = 1;
	public string suggest_deck_img;
	public string suggest_description;
	public int is_enable_helper;
	public int priority;
	public int battle_condition_id;
	public int battle_mission_id;
	public int is_boss;
	public int boss_quest_id;
	public int effect_type;
	public int quest_level;
	public int level_group;
	/// <summary>
	/// Starts at 1, and status_rate_text starts as "なし", both kept unless the data sets them.
	/// </summary>
	public int status_rate_id = 1;
	public string status_rate_text = "なし";
	/// <summary>
	/// Starts as null, so a record without this key has no unlock text rather than an empty one.
	/// </summary>
	public string unlock_condition_text = null;
}

// SvQuestData.can_continue
public class MstQuestStructure
{
	public enum CANCONTINUE
	{
		/// <summary>
		/// Int fields default to 0, so a quest whose data omits can_continue reads as DISABLE.
		/// </summary>
		DISABLE = 0,
	}
}
