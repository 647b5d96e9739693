/*
 * Declares plain data classes that describe a player's state and the results of guild, league,
 * ranking, quest, raid, shop and battle activity. They have only public fields, with no methods,
 * constructors or validation. They nest into a tree: UserData gathers ships, quests, soldiers,
 * items, decks, league and raid state, and each ship holds soldier teams and objects, where a team
 * pairs one hero with a crew list. Most flags and codes are ints, and ids, counts and times are
 * ints or longs, so their meaning rests on whatever values are written into them. No field except
 * two strings in SvUserCpShopOfferItem has an initializer, and those two are set to null, so every
 * reference, array and string starts as null and every number as zero until assigned.
 */
using UnityEngine;
using System;

/// <summary>
/// Holds one GvG term's scores: the player's side under my_ prefixes and the opponent's under en_
/// prefixes, so each point sits beside its own maximum and revival count.
/// </summary>
public class SvGvGTermResult
{
    public int my_point;
    public int my_point_max;
    public int my_revival;
    public int en_point;
    public int en_point_max;
    public int en_revival;
    public string en_name;
    public string result_info_text;
}

/// <summary>
/// Wraps a season outcome, with one SvGvGTermResult per battle_result entry beside the rewards and
/// final rank; nothing ties the array length to a fixed number of terms.
/// </summary>
public class SvGvGSeasonResult
{
    public SvGvGTermResult[] battle_result;
    public SvItemData[] rewards;
    public int rank;
}
/// <summary>
/// Names the texture and BGM assets for the defence and attack views of a GvG map as plain strings;
/// the class does not check that they exist.
/// </summary>
public class SvGvGMap
{
    public string defence_map_tex;
    public string attack_map_tex;
    public string provision_bgm;
    public string battle_bgm;
    public string result_bgm;
}
/// <summary>
/// One GvG battle record that mirrors the player's side (name, level, hero_ fields, party) with the
/// opponent's (enemy_name, enemy_hero_ fields, enemy), so both halves carry the same hero
/// attributes.
/// </summary>
public class SvGvgBattleLog
{
    public long log_id;
    public int location_id;
    public int round;
    public int user_id;
    public string name;
    public int level;
    public int total_get_point;
    /// <summary>
    /// These flags are ints rather than bools, so a nonzero test and an equality test against 1
    /// give different answers for any value other than 0 or 1.
    /// </summary>
    public int is_attack;
    public int is_succeed;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_job_level;
    public int hero_awakening;
    public int is_new;
    public long battle_date;
    public SvShipAllData[] party;
    public SvShipAllData[] enemy;
    public string replay_cmd;
    public int can_replay;
    public string enemy_name;
    public int enemy_hero_id;
    public int enemy_hero_rarity;
    public int enemy_hero_level;
    public int enemy_hero_job_level;
    public int enemy_hero_awakening;
    /// <summary>
    /// start_round and end_round bound a span of rounds beside the single round field; nothing here
    /// checks that start_round does not exceed end_round.
    /// </summary>
    public int start_round;
    public int end_round;
    public SvGvGChainSaveData save_data;
    /// <summary>
    /// bonus_color is an int code, and bonus_value is a float, so a fractional bonus is carried
    /// without rounding.
    /// </summary>
    public int bonus_color;
    public float bonus_value;
}
/// <summary>
/// Describes one GvG map change: the defending guild, location and user, the attacker's identity
/// and hero fields, the points gained and whether the attack succeeded; uniq_id is a long while the
/// other ids are ints.
/// </summary>
public class SvGvgMapUpdate
{
    public long uniq_id;
    public int attack_id;
    public int defense_guild;
    public int defense_location_id;
    public int defense_user_id;
    public int get_point;
    public int is_succeeded;
    public string attacker_name;
    public int attacker_user_id;
    public int attacker_hero_id;
    public int attacker_hero_aw;
    public int attacker_roll;
    public string defender_name;
    public int round_id;
}
/// <summary>
/// Pairs a phase_id with its GvG message text; UserData.gvg_pub holds one of these.
/// </summary>
public class SvGvGPublicityData
{
    public int phase_id;
    public string gvg_msg;
}

/// <summary>
/// Holds one honor. create_ts and update_ts are strings, unlike the long times used elsewhere in
/// these classes, so they cannot be compared numerically without parsing first.
/// </summary>
public class SvHonorInfo
{
    public long honor_id;
    public int honor_term;
    public int honor_rank;
    public int is_new;
    public int is_equip;
    public string bg_name;
    public string honor_name;
    public string prefix_honor_name;
    public long uniq_id;
    public string create_ts;
    public string update_ts;
    public long user_id;
}

/// <summary>
/// Describes one shop product: product_id and item_name identify it, cp_buy and cp_free split its
/// amount, and prizes lists extra contents governed by prize_add_type.
/// </summary>
public class SvProductID
{
    public string product_id;
    public string item_name;
    public int add_cp;
    public int cp_buy;
    public int cp_free;
    public string img_name;
    public SvCpShopItemLimited limited_item;
    public SvCpPrizepackData[] prizes;
    public int prize_add_type; // 0: override, 1: additive
    public int shopitem_type; // 1: normal, 2: live ticket, 3: guild cmd
    public int priority;
    public int group_id;
    public int display_shop;
    public int is_purchased;
    /// <summary>
    /// add_total_cp is stored as its own field rather than computed from add_daily_cp and
    /// day_count, so the two can disagree if only one of them is set.
    /// </summary>
    public int add_daily_cp;
    public int day_count;
    public int remaining_days;
    public int add_total_cp;
    /// <summary>
    /// buy_again_start_ts, restock_hour and restock_time are independent fields; nothing in the
    /// class derives one from another.
    /// </summary>
    public long buy_again_start_ts;
    public int restock_hour;
    public long restock_time;
}

/// <summary>
/// Holds a product limit as an int flag, is_first_only, plus a message string kept with it.
/// </summary>
public class SvCpShopItemLimited
{
    public int is_first_only;
    public string message;
}

/// <summary>
/// Each prize entry carries a type code, a master id, a count and a name.
/// </summary>
public class SvCpPrizepackData
{
    public int prize_type;
    public int prize_id;
    public int prize_num;
    public string prize_name;
}

/// <summary>
/// Records one landmark instance. user_landmark_id is the per-user long id, and landmark_id is the
/// int master id; is_building and the two build times describe a build in progress.
/// </summary>
public class SvLandmarkAllData
{
    public long user_landmark_id;
    public int is_building;
    public int level;
    public int landmark_id;
    public long last_build_start_time;
    public long last_build_end_time;
    public int type;
}
/// <summary>
/// One league ranking row with the player's identity, rank, point and leading hero, plus
/// rank_status using the inline codes.
/// </summary>
public class SvLeagueRankingPlayer
{
    public int user_id;
    public string name;
    public int level;
    public int rank;
    public int point;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
    public int hero_job_level;
    public int rank_status;	// 0: no change 1: up 2: down
}
/// <summary>
/// A reward band: start_rank and end_rank bound the ranks it covers, end_rank_point holds a point
/// value tied to end_rank, and items lists what the band receives.
/// </summary>
public class SvLeagueRankingReward
{
    public int start_rank;
    public int end_rank;
    public int end_rank_point;
    public SvItemData[] items;
}
/// <summary>
/// A player's standing in one league term. SvLeagueResult uses two of these for before and after,
/// and UserData keeps one each for pvp and ga.
/// </summary>
public class SvUserLeagueData
{
    public int term_id;
    public int league_id;
    public string block_name;
    public int rank;
    public int point;
    public int rankup_point;
    public int check_result;
    public int open_state;
    public int capacity;
    public int rank_status;		// リーグチェンジ時
}

/// <summary>
/// A league term lists its leagues by int id and carries the player's own SvUserLeagueData for that
/// term.
/// </summary>
public class SvLeagueTerm
{
    public int term_id;
    public string name;
    public int[] leagues;
    public long reward_grant_time;
    public SvUserLeagueData league_data;
}
/// <summary>
/// One replay entry holds both players plus a pvp_log and a ga_log array; this class does not
/// decide which of them is filled.
/// </summary>
public class SvLeagueReplayLog
{
    public long log_id;
    public int can_replay;
    public long battle_date;
    public SvLeagueReplayLogPlayer atk_player;
    public SvLeagueReplayLogPlayer def_player;
    public SvPvPReplayLogData pvp_log;
    public SvGARoundLogData[] ga_log;
}

/// <summary>
/// is_win is an int flag per player, so atk_player and def_player each carry their own result.
/// </summary>
public class SvLeagueReplayLogPlayer
{
    public int user_id;
    public string name;
    public int level;
    public int is_win;
    public int rank;
}

/// <summary>
/// Comparing before with after gives the movement: for example, before.rank 5 and after.rank 3
/// differ by two places. start and end are longs bounding the period.
/// </summary>
public class SvLeagueResult
{
    public SvUserLeagueData before;
    public SvUserLeagueData after;
    public SvLeagueRankingReward reward;
    public long start;
    public long end;
}

/// <summary>
/// rank_up_num and rank_down_num are plain counts held beside league; the class does not apply them
/// to it.
/// </summary>
public class SvLeagueMenu
{
    public int open_state;
    public SvUserLeagueData league;
    public string caption;
    public int rank_up_num;
    public int rank_down_num;
    public int top_league_id;
}

/// <summary>
/// A single login bonus day: seq_no orders it, and is_received and is_featured are int flags.
/// </summary>
public class SvLoginBonus
{
    public int seq_no;
    public int month;
    public int type;
    public SvItemData[] reward_list;
    public int is_received;
    public int is_featured;
}
/// <summary>
/// received_bonus and the bonus_calendar entries share the SvLoginBonus type, so both carry the
/// same fields.
/// </summary>
public class SvLoginBonusSpecial
{
    public string banner;
    public string period;
    public SvLoginBonus received_bonus;
    public SvLoginBonus[] bonus_calendar;
}

/// <summary>
/// Declares no members, so an instance carries no data beyond its type.
/// </summary>
public class SvOptionData
{
}

/// <summary>
/// A present with its reward items, title and body, received and limit times as longs, and a
/// rental_hero reference that stays null unless assigned.
/// </summary>
public class SvPresent
{
    public long user_present_id;
    public int is_new;
    public SvItemData[] reward_list;
    public int is_received;
    public string title;
    public string body;
    public long received_time;
    public long limit_time;
    public SvPresent_RentalHeroData rental_hero;    // Nullable
}

/// <summary>
/// awakening_type uses the same int encoding as SvUserRentalInfo.awakening_type, because both
/// comments name the same enum.
/// </summary>
public class SvPresent_RentalHeroData
{
    public int hero_id;
    public int rarity;
    public int level;
    public int job_level;
    public int awakening_type;      // Enum: SvUserRentalData.AwakeningType
    public long end_time;           // Second
}

/// <summary>
/// Bundles what describes an opponent: their parameters, party ships, the point changes on a win or
/// loss, and their leader.
/// </summary>
public class SvPvPBattleData
{
    public SvOpponentParam param;          // 相手のパラメーター
    public SvShipAllData[] ships;     // 相手のパーティ情報
    public SvPvPPointData points;
    public SvPvPLeaderData leader;
}

/// <summary>
/// Four separate values cover rank and deco points for a win and for a loss; nothing here computes
/// one from another.
/// </summary>
public class SvPvPPointData
{
    public int win_my_rank_point;
    public int lose_my_rank_point;
    public int win_my_deco_point;
    public int lose_my_deco_point;
}

/// <summary>
/// Holds the opponent's id, name, level and their gold and food amounts as ints.
/// </summary>
public class SvOpponentParam
{
    public int user_id;
    public string user_name;
    public int level;
    public int gold;
    public int food;
}

/// <summary>
/// Leader hero fields match the hero_ fields used in other records, plus the leader's rank.
/// </summary>
public class SvPvPLeaderData
{
    public int hero_id;
    public int hero_level;
    public int hero_rarity;
    public int hero_awakening;
    public int hero_job_level;
    public int rank;            // リーダーの階級
}

/// <summary>
/// The attack and defence logs share almost every field but no base class, so a field added to one
/// is not added to the other.
/// </summary>
public class SvPvPBattleAttackLog
{
    public long attack_log_id;			// Index
    public string name;
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;			// 戦闘結果 1: 勝利  0: 敗北
    public int gold;
    public int food;
    public int star;
    public int rank_point_changed;
    public int is_new;				// 未読フラグ 0: 既読  1: 未読
    public long battle_date;			// 戦闘日時
    /// <summary>
    /// can_replay is an int flag, and replay_cmd keeps the replay data as a string beside the two
    /// parties.
    /// </summary>
    public int can_replay;
    public string replay_cmd;
    public SvShipAllData[] atk_party;
    public SvShipAllData[] def_party;
}
/// <summary>
/// Same layout as SvPvPBattleAttackLog, with defence_log_id in place of attack_log_id and
/// revenge_type added at the end.
/// </summary>
public class SvPvPBattleDefenceLog
{
    public long defence_log_id;			// Index
    public string name;
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;			// 戦闘結果. 1: 勝利  0: 敗北
    public int gold;
    public int food;
    public int star;
    public int rank_point_changed;
    public int is_new;				// 未読フラグ. 0: 既読  1: 未読
    public long battle_date;			// 戦闘日時
    public int can_replay;
    public string replay_cmd;
    public SvShipAllData[] atk_party;
    public SvShipAllData[] def_party;
    public int revenge_type;			// PvPMyForm.RevengeType
}

/// <summary>
/// Holds before and after values for both sides: for example, my_rank_point_before 1200 and
/// my_rank_point 1230 give a change of 30.
/// </summary>
public class SvPvPResultData
{
    public int opponent_rank_point_before;
    public int opponent_rank_point;
    public int opponent_rank;
    public int my_deco_point;
    public int my_deco_point_before;
    public int my_rank_before;
    public int my_rank;
    public int my_rank_point_before;
    public int my_rank_point;
    public int open_state;	//旧: 0:無し 1:放れ小島UI 2:傭兵王へ道、小島 3:大海原
}
/// <summary>
/// The same replay triple as the attack and defence logs without their metadata;
/// SvLeagueReplayLog.pvp_log holds one.
/// </summary>
public class SvPvPReplayLogData
{
    public string replay_cmd;
    public SvShipAllData[] atk_party;
    public SvShipAllData[] def_party;
}

/// <summary>
/// One quest's state. has_expiration is an int flag kept beside expiration_time, and the accepted,
/// cleared and new markers are int flags too.
/// </summary>
public class SvQuestAllData
{
    public int quest_id;
    public int time_left;
    public int has_expiration;
    public long expiration_time;
    public int is_accepted;
    public int is_cleared;
    public int is_new;
    public int best_point;
    public string[] general_text;   // 戦闘見出し
    public int open_user_id;
}

/// <summary>
/// Lists a quest's winnings. The win_ and take_ fields are plain amounts, while rewards and crews
/// pair each item or crew with a bonus_status.
/// </summary>
public class SvQuestResultData {
    public int win_gold;
    public int win_food;
    public int win_cp;
    public int[] win_ship_list;
    public int win_landmark;
    public int take_gold;
    public int take_food;
    public int awakening_personal_id;
    public SvItemData[] guild_cmd_reward;
    public SvAchievement hardModeAchv;	// 達成したHardModeアチーブメント
    public string event_effect_msg;	// 期間イベントの利用結果表示

    public SvQuestRewardData[] rewards;
    public SvQuestRewardCrewData[] crews;
}

/// <summary>
/// bonus_status sits beside each reward, so the same item can carry different bonus states.
/// </summary>
public class SvQuestRewardData {
    public SvItemData reward_data;
    public int bonus_status;
}

/// <summary>
/// crew_id is a long instance id, and is_fixed is an int flag.
/// </summary>
public class SvQuestRewardCrewData {
    public long crew_id;
    public int is_fixed;
    public int bonus_status;
}

/// <summary>
/// cond_tgt is a condition code, and ship_index and tgt_index are index positions.
/// </summary>
public class SvVictoryCondition
{
    public int cond_tgt;
    public int ship_index;
    public int tgt_index;
}
/// <summary>
/// Stores a saved expedition state for both sides as separate ship and hero arrays, each entry
/// keyed by a long instance id.
/// </summary>
public class SvExpeditionSaveData
{
    public SvSaveShip[] my_ships;
    public SvSaveHero[] my_heroes;
    public SvSaveShip[] enemy_ships;
    public SvSaveHero[] enemy_heroes;
}
/// <summary>
/// basic_facility_hp and add_facility_hp are two int arrays; nothing here checks their lengths
/// against each other.
/// </summary>
public class SvSaveShip
{
    public long user_ship_id;
    public int[] basic_facility_hp;
    public int[] add_facility_hp;
}
/// <summary>
/// Keeps a hero's hp, skill and skill_wait keyed by user_hero_id.
/// </summary>
public class SvSaveHero
{
    public long user_hero_id;
    public int hp;
    public int skill;
    public int skill_wait;
}

/// <summary>
/// available_reset_num is a plain int count.
/// </summary>
public class SvExpedition
{
    public int available_reset_num;
}

/// <summary>
/// trigger_quest_id is a single quest id held apart from the quest_ids array; start and end are
/// longs bounding the period.
/// </summary>
public class SvQuestSpecial
{
    public int id;
    public string drama_name;
    public int trigger_quest_id;
    public int[] quest_ids;
    public long start;
    public long end;
}

/// <summary>
/// Names one item by category, id and count, with remain_point kept beside it.
/// </summary>
public class SvTravelPointNextReward
{
    public int item_category;
    public int item_id;
    public int item_num;
    public int remain_point;
}

/// <summary>
/// progress is a float and phase an int. is_phase_changed and is_hp are int flags, and hp is a
/// long, so it can exceed int range.
/// </summary>
public class SvTagProgress
{
    public float progress;
    public int phase;
    public int is_phase_changed;
    public string change_drama_name;
    public int is_hp;
    public long hp;
}

/// <summary>
/// condition_type is a code with three parameters beside it: val1 and val2 as ints and val3 as a
/// float.
/// </summary>
public class SvBattleEventDramaData
{
    public int id;
    public int quest_id;
    public string drama_name;
    public int condition_type;
    public int val1;
    public int val2;
    public float val3;
}

/// <summary>
/// A raid enemy with a long id, an int eid, a long close_tm, and the friend_id and friend_nm tied
/// to it.
/// </summary>
public class SvRaidBoss {
    public long id;
    public int eid;
    public int friend_id;
    public string friend_nm;
    public long close_tm;
}

/// <summary>
/// Links an eid to an area_id; SvUserRaid.area holds these.
/// </summary>
public class SvRaidArea {
    public int eid;
    public int area_id;
}

/// <summary>
/// rarity is an int array kept per quest_id.
/// </summary>
public class SvRaidItemCrew
{
    public int quest_id;
    public int[] rarity;
}

/// <summary>
/// A ranking row where points holds several values beside the single point, and pvp and ga are both
/// SvUserLeagueData.
/// </summary>
public class SvRankingPlayer
{
    public int user_id;
    public string name;
    public int level;
    public int point;
    public int[] points;
    public long last_attack_time;
    public long time;
    public int rank;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
    public int hero_job_level;
    public SvUserLeagueData pvp;			// ランキング表示対象がPvPリーグ
    public SvUserLeagueData ga;			// ランキング表示対象がGAリーグ
}
/// <summary>
/// The same band shape as SvLeagueRankingReward, without end_rank_point.
/// </summary>
public class SvRankingReward
{
    public int start_rank;
    public int end_rank;
    public SvItemData[] items;
}
/// <summary>
/// Joins the player's rank with the reward band for it and the ranking's type code and name.
/// </summary>
public class SvRankingRewardInfo
{
    public int rank;
    public SvRankingReward reward;
    public int ranking_type;
    public string ranking_name;
}
/// <summary>
/// Pairs a user_id with that user's party ships.
/// </summary>
public class SvPvPParty
{
    public int user_id;
    public SvShipAllData[] party;
}
/// <summary>
/// The guild form of a ranking row, with guild_id and the guild's leading hero fields but no job
/// level.
/// </summary>
public class SvRankingGuild
{
    public int guild_id;
    public string name;
    public int level;
    public int point;
    public long time;
    public int rank;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
}
/// <summary>
/// diff is an int beside rank, so it can carry a change in either direction.
/// </summary>
public class CharacterRankingData
{
    public int is_new;  // フレンド特集登録直後の着任度数、ランキングデータ取得で1度は着任度数が取れている
    public int rank;
    public int diff;
    public int hero_id;
}

/// <summary>
/// The three shop item classes share lineup_id, item_type and price, but this one keeps its master
/// id as a long param_id while the others use an int item_id.
/// </summary>
public class SvUserScoutItemData
{
    public int index;       // 商品インデックス（見た目上の表示順）
    public int lineup_id;   // 商品を一意に特定するID(ロテごとにユニークになるイメージ)
    public long param_id;   // 参照するマスターのID
    public int item_type;   // 12:ship_id 21:item_id 31:crew_id
    public int num;          // ユーザーが所持出来る数
    public int scout_category_type;    // スカウトカテゴリタイプ
    public int resource_type;       // 1:金貨 4:フレンドポイント
    public int group_id;    // 抽選結果のレアリティ分類
    public int price;       // 料金
}

public class SvUserPubShopItem
{
    public int index;       // 商品インデックス（見た目上の表示順）
    public int lineup_id;   // 商品を一意に特定するID(ロテごとにユニークになるイメージ)
    public int item_type;   // 12:ship_id 21:item_id 31:crew_id
    public int item_id;     // 参照するマスターのID
    public int item_num;    // ユーザーが所持出来る数
    public int price;       // 料金
}

/// <summary>
/// Unlike the scout and pub entries, it has no index field, so it carries no display order.
/// </summary>
public class SvUserPremiumItemData
{
    public int lineup_id;   // 商品を一意に特定するID(ロテごとにユニークになるイメージ)
    public int item_type;   // 12:ship_id 21:item_id 31:crew_id
    public int item_id;     // 参照するマスターのID
    public int item_num;    // ユーザーが所持出来る数
    public int point_type; // 1:gold、2:food
    public int price;       // 料金
    public int shop_type;   // (0:通常, 3:ギルドドォンパチ)
    public long tm_restock; // 入荷時刻
    public int level;       // ユーザーが所持しているギルドショップのレベル
}

// #Part 6.船情報
//     海神艦　配置データ 及び 役割乗員　UserShipData
// 
public class SvShipAllData
{
    /// <summary>
    /// key is a long, while ship_id is an int master id; SvSortieShipData.ship_id, by contrast, is
    /// a long instance id.
    /// </summary>
    public long key;                 // インデックス
    public float pos_x;               // X座標
    public float pos_y;               // Y座標
    /// <summary>
    /// atk_pos_x and atk_pos_y are a second position kept apart from pos_x and pos_y.
    /// </summary>
    public float atk_pos_x;           // ユーザが攻めるときの配置位置
    public float atk_pos_y;           // ユーザが攻めるときの配置位置
    public int sortie_index;         // 出撃順
    public int is_building;          // 建設中か 1:建設中
    public int level;                // 海神度
    public int ship_id;            // 海神艦ID
    /// <summary>
    /// Each entry is an SvSoldierTeamObj holding one hero and a crew_list array.
    /// </summary>
    public SvSoldierTeamObj[] soldiers;        /* 傭兵とペア */
    public SvShipObjectOne[] objdata;      // #part6.1+
    
    public long last_build_start_time;			// 建ててる最中の小島工場建設開始時間
    public long last_build_end_time;			// 建ててる最中の小島工場建築終了予定時間
    public int is_drop;					// 建ててる最中の小島工場解体完了フラグ
    public int plunder_gold;				// 小島工場の奪取ゴールド排出量
    public int plunder_food;				// 小島工場の奪取食料排出量
    public int placement_id;				// マップID
    public int is_new;
    /// <summary>
    /// Holds one value per slot: for example, {12, 0, -1} means an equipped item 12, an empty slot
    /// and a locked slot under the inline codes.
    /// </summary>
    public int[] skill_id;              // 装備スロット毎の艦装備ID  -1:未開放 0:未装備
}

// #part6.1  SvShipAllData.objdata[]の要素 
public class SvShipObjectOne
{
    /// <summary>
    /// user_ship_id links the object back to a ship by long id.
    /// </summary>
    public long user_ship_id;			// 海神ＩＤ
    public long user_ship_obj_id;
    public int index;			// 大砲の種類
    public int level;			// レベル
    public int obj_id;			// 大砲のid
    public int hp;
    public int atk;
    /// <summary>
    /// is_building and the two long times describe the object's supply state together.
    /// </summary>
    public int is_building;		// 建設中
    public long last_build_start_time;	// 補給開始時刻
    public long last_build_end_time;	// 補給完了時刻
}

/// <summary>
/// Each stat has a base_ value and a current value, such as base_atk and atk; the class keeps both
/// and derives neither from the other.
/// </summary>
public class SvUserCrewData
{
    public long user_crew_id;
    public long user_hero_id;
    public int level;
    public int crew_id;       // CREWマスタID
    public int crew_type;
    public int base_hp;
    public int hp;
    public int base_atk;
    public int atk;
    public int base_cannon_skill;
    public int cannon_skill;
    public int base_cannon_interval;
    public int cannon_interval;
    public string name;
    public int rarity;
    /// <summary>
    /// The three numbered skills and skillex_id are separate int fields, not an array.
    /// </summary>
    public int skill1_id;
    public int skill2_id;
    public int skill3_id;
    public int skillex_id;
    public int visual_id;
}

/// <summary>
/// One int per game mode, then use_cnt and a long end_time.
/// </summary>
public class SvUserRentalData
{
    public int rental_state;
    public int pvp_atk;
    public int ga_atk;
    public int expedition_atk;
    public int guild_chain_atk;
    public int gvg_atk;
    public int quest_atk;
    public int glory_atk;
    public int use_cnt;
    public long end_time;
}

/// <summary>
/// user_hero_id is the long instance id and hero_id the int master id; user_ship_id and
/// defense_user_ship_id refer to ships by long id.
/// </summary>
public class SvUserHeroData
{
    public long user_hero_id;
    public long user_ship_id;
    public long defense_user_ship_id;
    public int rarity;          // rarity
    public int evolve_count;
    public int level;           // 傭兵Lv
    public int job_level;       // 役履歴数
    public int exp;
    public int slot_num;        // スロット数
    public int hero_id;         // HEROマスタID
    public int personal_id;     // #人との出会いマスタID
    public int hp;
    public int atk;
    public int cannon_skill;
    public int cannon_interval;
    public int is_drop;
    public int ai_type;
    /// <summary>
    /// The four _achieve fields are ints held apart from level, hp and atk.
    /// </summary>
    public int crew_level_achieve;
    public int hero_level_achieve;
    public int hero_hp_achieve;
    public int hero_atk_achieve;
    public int is_locked;
    public int is_leader;
    /// <summary>
    /// rental stays null unless assigned.
    /// </summary>
    public SvUserRentalData rental;     // レンタル情報
    public int awakening_type;      // 覚醒要素 (SvUserRentalData.RentalType)
}

// #part6.2 船に乗っている傭兵 及び 海神専属船長
//
public class SvSoldierTeamObj
{
    public SvUserHeroData hero;        // 傭兵が1人
    public SvUserCrewData[] crew_list; // 船員が4枚
}

/// <summary>
/// Places soldier teams for one area_id and ship_placement_id.
/// </summary>
public class SvSoldierFormation
{
    public int area_id;
    public int ship_placement_id;
    public SvSoldierTeamObj[] soldiers;
}

/// <summary>
/// ranking_id is a long, while the two rankings and their update flags are ints.
/// </summary>
public class SvTowerResult {
    public long ranking_id;	// 達成した塔のID
    public int ranking_1;	// 達成した1位の順位
    public int ranking_2;	// 達成した2位の順位
    public int new_record_ranking_1;	// 1位に関するの更新情報. 0: まだ誰のものでもない,  1: 今回更新された
    public int new_record_ranking_2;	// 2位に関するの更新情報. 0: まだ誰のものでもない,  1: 今回更新された
}

/// <summary>
/// Points at a reward by category, pack id and item id, with reward_num as its count and ranking_id
/// tying it to a ranking.
/// </summary>
public class SvDisplayReward
{
    public int reward_category;
    public int reward_pack_id;
    public int reward_item_id;
    public int reward_num;
    public int ranking_id;
}
/// <summary>
/// my_point is an int array, while my_rank is a single int.
/// </summary>
public class SvRankingInfo
{
    public int[] my_point;
    public int raniking_id;
    public int my_rank;
}

/// <summary>
/// Gathers the player's whole state into one object whose fields are mostly the classes in this
/// file, so any of them stays null unless filled.
/// </summary>
public class UserData
{
    public SvShipAllData[] ships;
    public SvQuestAllData[] quests;
    public SvSoldierTeamObj[] soldiers;		    // ユーザが持っている傭兵 ( #Part6.7 )
    public SvShipObjectOne[] shipObjs;		    // #part6.1+ 小島ユーザが持っている工場
    public SvUserParam param;
    public int[] areas;
    public SvProductAllData[] products;
    public SvUnlockData[] unlocks;
    public SvLandmarkAllData[] landmarks;	    // #提督依頼 クレアント・レーン展望台 のレベルとか
    public SvItemData[] items;			        // #11.アイテムのリスト
    public SvFriendProfileData[] friends;
    public SvFriendSummaryData friend;
    public int new_badge_flags;
    public SvUserCP cp;			                // #cpマイページ登場 ブラックカートリッジ残高
    public SvExpedition expedition;
    public SvCampaignData[] campaign;		    //提督 @キャンペーン 配列で持ってくるのはよくないかと思ったが...
    public SvDeckData[] decks;
    public long[] conquest_deck_heroes;         // 最強の海賊団候補オブジェクト
    public SvUserCpShopOfferItem[] offers;	    //提督 @キャンペーン!!
    public SvUserCurrentRanking[] ranking;      // #提督 ランキング 現在の順位情報　【ガルオー 満室】
    public int login_bonus;                     // ログインボーナス受取状況  1:今回のログインで初期化された 0:初期化は行われていない
    public int special_login_bonus;     // 特別ログインボーナス受取状況  1:今回のログインで初期化された 0:初期化は行われていない
    public int login_drama;                     // 受け取るログインドラマがあるか  0:なし  1:あり
    public SvRespMsg msg;                       // 会話UI用出撃画面BGM 変更情報
    public SvUserRentalInfo[] rentalInfo;       // レンタル傭兵情報リスト
    public SvGvGDefenseDeckListData[] gvg_decks;                // ギルド対戦データ. 防衛デッキ編成未設定 or なし なら nil
    public SvUserLeagueData pvp;				// ユーザPvPリーグデータ. PvPリーグ非公開の場合はnull
    public SvUserLeagueData ga;					// ユーザGAリーグデータ. GAリーグ非公開の場合はnull
    public SvUserConquest conquest;				// ユーザ最強の海賊団リーグデータ
    public SvGvGPublicityData gvg_pub;			// ギルド対戦読み物データ. なしの場合は空
    public SvUserInfo[] info;                   // インフォメーション
    public SvUserQuestClearBonus[] clear_bonus;	// ミッションクリアボーナス
    public SvUserRaid raid;                     // レイド情報
    public int simu_bttl_flg;                   // 出撃シミュレーション機能フラグ  0:出撃シミュレーション無効, 1:出撃シミュレーション有効
    /// <summary>
    /// honorObjs holds a single SvHonorInfo, not an array.
    /// </summary>
    public SvHonorInfo honorObjs;               // 現在代表している称号
}

/// <summary>
/// get_num is an int count kept per quest_id and bonus_id pair.
/// </summary>
public class SvUserQuestClearBonus
{
    public int quest_id;
    public int bonus_id;
    public int get_num;
}

/// <summary>
/// Holds a title and context text with the hero's id, rarity, job level and awakening code.
/// </summary>
public class SvUserRentalInfo
{
    public string title;
    public string context;
    public int hero_id;
    public int rarity;
    public int job_level;
    public int awakening_type;      // Enum: SvUserRentalData.AwakeningType
}

/// <summary>
/// r, g and b are bytes, so each channel runs from 0 to 255; is_dialog is an int flag beside the
/// str text.
/// </summary>
public class SvRespMsg
{
    public byte r;
    public byte g;
    public byte b;
    public int is_dialog;
    public string str;
}

/// <summary>
/// The fields relate by simple arithmetic: with value 40, max 100 and per_hour 30, the 60 units
/// still missing take two hours at that rate.
/// </summary>
public class SvProductAllData
{
    public long user_product_id;
    public int type;
    public int max;			// 総量
    public long max_time;		// 総量に達した時刻
    public int value;		// 今の量
    public int per_hour;		// １時間に何貯まるか
}
public class SvUnlockData
{
    public int item_id;
    public int item_category;	// SvUnlockItem.CATEGORY_ *
    public string param_0;		// アイテムカテゴリ毎に異なるパラメータ
}

/// <summary>
/// Pairs each new maximum with its _before value: for example, stamina_max_before 50 and
/// stamina_max 55 show a rise of 5.
/// </summary>
public class SvLevelupData
{
    public int level;
    public int friend_max;
    public int stamina_max;
    public int friend_max_before;
    public int stamina_max_before;
}

/// <summary>
/// Five generic int params sit beside a type code; start and end are longs bounding the campaign.
/// </summary>
public class SvCampaignData
{
    public int campaign_id;
    public long start;
    public long end;
    public int is_guild_cmd;	// デイリーギルド相談艦隊実施済みフラグ
    public int is_display;
    public string text;
    public int type;
    public int param1;
    public int param2;
    public int param3;
    public int param4;
    public int param5;
}
/// <summary>
/// Every switch is an int, not a bool; the inline notes give 0 and 1 where they are documented.
/// </summary>
public class SvGameFunctionData
{
    public int enable_chat;
    public int enable_invite;
    public int enable_store;
    public int enable_picture_book;
    public int enable_pvp;
    public int enable_ranking;
    public int enable_noah;
    public int enable_ga;
    public int enable_ga_replay;
    public int enable_guild;
    public int enable_send_cheat_data_ga;
    public int enable_send_cheat_data_pvp;
    public int enable_send_cheat_data_quest;
    public int enable_use_post;

    /// note:リーグ機能追加
    public int enable_league_pvp;
    public int enable_league_ga;
    public int enable_pvp_replay;
    public int enable_gvg_replay;
    public int enable_league_replay_log;
    public int enable_sort_ranking_bottom;
    public int enable_chest_event_key;			// イベントボックス開放判定値. 0: 開放できない,  1: 開放可能
    public int enable_glory_line;			// 栄光の道ドメインを使用できるかの判定値. 0: 使用不可,  1: 使用可
    public int enable_blood_line;			// 略奪の道ドメインを使用できるかの判定値. 0: 使用不可,  1: 使用可
    public int enable_home_new_ui;			// ホーム画面アイコン更新UIが使用可能かの判定値. 0: 未使用,  1: 使用済
    public int enable_map_new_ui;			// マップ画面アイコン更新UIが使用可能かの判定値. 0: 未使用,  1: 使用済
    public int enable_conquest;				// 最強の海賊団UIに入れるかの判定. 0: 入れない,  1: 入れる
    public int enable_league_conquest;		// 最強の海賊団リーグの表示を行うかの判定. 0: 行わない,  1: 行う
}

/// <summary>
/// Each deck lists its ship placements as SvSortieShipData entries.
/// </summary>
public class SvDeckData
{
    public int type; // 0:出撃艦隊、1:相談艦隊
    public int index; // デッキインデックス
    public string name; // デッキ名
    public SvSortieShipData[] deck; // 艦隊情報
}

public class SvSortieShipData
{
    public long ship_id; // シップオブジェクトのインスタンス
    public int sortie_index; // 配置先のインデックス
    public long hero_id; // 傭兵オブジェクトのインスタンス
}

/// <summary>
/// message and btn_msg are set to null explicitly, which matches the default that every other
/// reference field here gets.
/// </summary>
public class SvUserCpShopOfferItem
{
    public long uniq_id;		//提督 @キャンペーン
    public int offer_item_id;
    public int offer_id;
    public string product_id;
    public string img_name;
    public string shop_img_name;
    public long expire_time;
    public string message = null;
    public string btn_msg = null;
    public int confirmed;
    public int place_id;
}

/// <summary>
/// points is an array beside the single point, as in SvRankingPlayer.
/// </summary>
public class SvUserCurrentRanking
{
    public int id;
    public int rank;
    public int point;
    public int[] points;
}

/// <summary>
/// url is a string; repeat, place_id and priority are int codes.
/// </summary>
public class SvUserInfo
{
    public int info_id;
    public int repeat;
    public string url;
    public int place_id;
    public int priority;
}

/// <summary>
/// open_tm and close_tm are longs, and select_eid refers to an eid that SvRaidBoss entries also
/// carry.
/// </summary>
public class SvUserRaid
{
    public long open_tm;
    public long close_tm;
    public SvRaidArea[] area;       // 開放直後は空だが、データは来る
    public SvRaidBoss[] enemies;    // 討伐可能なレイド
    public SvRaidBoss[] share;      // 共有対象のレイド
    public int select_eid;          // 選択状態に入っていWRAID敵eid
    public int select_qid;          // 選択状態に入っているRAIDクエstqid
}

/// <summary>
/// Has the same standing fields as SvUserLeagueData minus capacity, plus defense_set_term_id; as a
/// separate class it shares no code with it.
/// </summary>
public class SvUserConquest
{
    public int term_id;
    public int league_id;
    public string block_name;
    public int rank;
    public int point;
    public int rankup_point;
    public int rank_status;		// 前回リーグ評価(0:なし 1:リーグチェンジアップ評価時 2:リーグチェンジダウン評価時)
    public int check_result;	// 次回リーグ変更確認で使用
    public int open_state;
    public int defense_set_term_id;		// 提出済みの防衛艦隊. 未提出は0
}

/// <summary>
/// Stamina, pvp_cost and ga_cost each have a current value, a max, the long time the max is reached
/// and a recovery time in seconds, all stored separately.
/// </summary>
public class SvUserParam
{
    public string name;
    public int gold;
    public int level;
    public int exp;
    public int food;
    public int deco_point;
    public int peridot_point;
    public int conquest_reward_point;
    public int conquest_material_point;
    public int free_gacha_point;
    public int travel_point;
    public int stamina;
    public int stamina_max;		// 体力上限
    public long stamina_max_time;		// 体力が上限に達した時刻
    public int stamina_recovery_sec;	// 体力が回復するまでにかかる時間(秒)
    public int pvp_cost;				// PvP回数
    public int pvp_cost_max;			// PvP回数の上限
    public long pvp_cost_max_time;		// PvP回数の上限に達した時刻
    public int pvp_cost_recovery_sec;	// PvP回数が回復するまでにかかる時間
    public int ga_cost;			// ギルドアタック回数
    public int ga_cost_max;		// ギルドアタック回数の上限
    public long ga_cost_max_time;		// ギルドアタック回数の上限に達した時刻
    public int ga_cost_recovery_sec;	// ギルドアタック回数が回復するまでにかかる時間(秒)
    public int food_max;		// 食料の最大値(仕様非公開)
    public int gold_max;		// ゴールドの最大値(仕様非公開)
    public int hero_max;		// 傭兵の最大数
    public int rest_max;		// 待機可能傭兵数
    public int crew_max;		// 船員の最大数
    public int vip_point;		// VIP(提督検定)用ポイント
    public int vip_point_total;	// 進捗確認用提督検定ポイント
    public int vip_level;
    public int guild_chain_stamina;	    // #ギルドドォン10 体力
    public int dockyard_point;		    // #タマ福濵ドックポイント
    public int deck_max;		    // デッキの最大数
    public int conquest_cost;			// #最強の海賊団コスト
    public int conquest_cost_max;		// #最強の海賊団コスト上限
}

/// <summary>
/// Nothing here makes cp_total equal cp_free plus cp_buy: 100 free and 50 bought give a total of
/// 150 only if cp_total is set to it.
/// </summary>
public class SvUserCP
{
    public int cp_free;     // フリー
    public int cp_buy;      // 購入
    public int cp_total;    // 合計
}
