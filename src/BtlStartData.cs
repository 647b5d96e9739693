/*
 * Holds plain data for a battle. BtlStartData gathers what a battle starts from: players, rounds,
 * replay timing, per-slot damage and heal tallies, saved ship and hero state, and guild and
 * conquest settings. The smaller classes carry continue counts, results, bridge links, target
 * queries, hit queries, mast slots, damage timers, status effect playback and grid cells. The
 * BtlStartData constructor allocates its fixed-size arrays once, sized by BtlDef constants, and
 * Init later resets values inside those arrays without reallocating them, so construction must
 * come before any Init call. Several Init methods store -1 or NONE in index and state fields so an
 * unset value can be told apart from index 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// 戦闘開始データ
[System.Serializable]
public class BtlStartData {
	public BATTLE_ID						battle_id				;		// 戦闘ID
	/// <summary>
	/// Gets BtlDef.PLAYER_MAX slots from the constructor, but every slot starts null and must be
	/// assigned before it is read.
	/// </summary>
	public BtlStartPlayerData[] 			player_data				;		// プレイヤーデータ

	public int								star_ship_idx			;		// スタート艦
	public string							bg_model				;		// 背景モデル名
	public string							bgm_name				;		// BGM名
	public int								time_limit				;		// タイムリミット
	public int								sp_ship_num				;		// SPで鹵獲する艦の数
	public SvVictoryCondition[]				victory_conditions		;		// 勝利条件
	public SvOpponentParam					pvp_oponent_param		;		// 相手パラメータ
	public SvPvPPointData					pvp_point_data			;		// PvPポイント合計
	public SvPvPLeaderData					pvp_leader_data			;		// PvPリーダーデータ（バックアタック用）
	public SvPvPBattleData[]				pvp_oponent_datas		;		// 相手艦隊

	public SvGABattleData[]					ga_oponent_datas		;		// 連合艦隊相手艦隊
	public SvGARoundLogData[]				round_log_data			;		// ラウンドログ情報

	/// <summary>
	/// Set to true by both the constructor and Init.
	/// </summary>
	public bool								is_player_atk			;		// プレイヤー攻撃
	/// <summary>
	/// Null after both the constructor and Init.
	/// </summary>
	public BtlContinueData					continue_data			;		// 継続データ
	public int								continue_count			;		// コンティニュー回数
	public int								next_ready_cost			;		// 次回編成開始時のコスト
	/// <summary>
	/// Three rows of BtlDef.PLAYER_MAX slots, allocated by the constructor; the row is the first
	/// subscript, so ga_player_data[2][0] is the first slot of the last row. Every slot starts
	/// null.
	/// </summary>
	public BtlStartPlayerData[][]			ga_player_data			;		// プレイヤーデータ
	public int								start_round				;		// スタートラウンド
	public int								round					;		// ラウンド
	/// <summary>
	/// One entry per round up to BtlDef.GA_ROUND_MAX; each entry is -1 until set, both after
	/// construction and after Init.
	/// </summary>
	public int[]							ga_win					;		// どちらが勝った
	public bool								replay					;		// リプレイデータがあるならtrue
	public bool								ga_replay_all			;		// リプレイデータがあるならtrue
	public int								replay_round			;		// リプレイデータのあるラウンド
	public bool								is_replay_defence		;		// 防衛戦→勝利できなかったらバトル終了
	/// <summary>
	/// The seed and frame arrays each hold one entry per round up to BtlDef.GA_ROUND_MAX; seeds
	/// start at 0 and both frame arrays at -1, so an unset frame differs from frame 0.
	/// </summary>
	public int[]							replay_rand_seed		;		// 乱数の種
	public int[]							replay_start_frame		;		// 録画開始フレーム数
	public int[]							replay_end_frame		;		// 録画終了フレーム数
	public int								chain_round_end			;		// 連鎖ラウンドで終わるバトルの場合の終わるラウンド
	/// <summary>
	/// Starts at -1 in both the constructor and Init.
	/// </summary>
	public int								chain_mother_bullet		;		// 連鎖ラウンドの母艦弾id
	/// <summary>
	/// Every tally from here to the hit-count arrays is indexed [player][ship or hero slot][k],
	/// with k being 0 or 1. The constructor builds every level, so with, say, a PLAYER_MAX of 2 and
	/// a SHIP_MAX of 3, a ship tally holds 2 × 3 pairs, which is 12 ints, all 0.
	/// </summary>
	public int[][][]						total_ship_attack_damage		;		// 艦ダメージ
	public int[][][]						total_hero_attack_damage		;		// 英雄ダメージ
	public int[][][]						total_ship_attack_heal			;		// 艦回復
	public int[][][]						total_hero_attack_heal			;		// 英雄回復
	public int[][][]						total_ship_attack_damage_hit	;		// 艦ダメージ当たり回数
	public int[][][]						total_hero_attack_damage_hit	;		// 英雄ダメージ当たり回数
	public int[][][]						total_ship_attack_heal_hit		;		// 艦回復当たり回数
	public int[][][]						total_hero_attack_heal_hit		;		// 英雄回復当たり回数
	public int[][][]						total_ship_attack_damage_count	;		// 艦ダメージ（回数ベース）
	public int[][][]						total_hero_attack_damage_count	;		// 英雄ダメージ（回数ベース）
	public int[][][]						total_ship_attack_heal_count	;		// 艦回復（回数ベース）
	public int[][][]						total_hero_attack_heal_count	;		// 英雄回復（回数ベース）
	public int[][][]						total_ship_attack_damage_hit_count	;		// 艦ダメージ当たり回数（回数ベース）
	public int[][][]						total_hero_attack_damage_hit_count	;		// 英雄ダメージ当たり回数（回数ベース）
	public int[][][]						total_ship_attack_heal_hit_count	;		// 艦回復当たり回数（回数ベース）
	public int[][][]						total_hero_attack_heal_hit_count	;		// 英雄回復当たり回数（回数ベース）
	/// <summary>
	/// The four save dictionaries are created empty by the constructor, and Init leaves their
	/// contents as they are.
	/// </summary>
	public Dictionary<long, SvSaveShip>		save_my_ship			;		// 自艦セーブデータ
	public Dictionary<long, SvSaveHero>		save_my_hero			;		// 自ヒーローセーブデータ
	public Dictionary<long, SvSaveShip>		save_enemy_ship			;		// 敵艦セーブデータ
	public Dictionary<long, SvSaveHero>		save_enemy_hero			;		// 敵ヒーローセーブデータ
	public int								guild_chain_attack_id	;		// ギルド連鎖ボス攻撃ID
	/// <summary>
	/// Created empty by the constructor and untouched by Init; as a HashSet, adding the same id
	/// twice keeps one entry.
	/// </summary>
	public HashSet<long>					guild_chain_used_hero	;		// ギルド連鎖ボス戦で選択した英雄
	/// <summary>
	/// These three builders start null, so one must be created before anything is appended to it.
	/// </summary>
	public StringBuilder					ga_object_param			;		// ギルド連鎖ボス連携パラメータ
	public StringBuilder					ga_damage				;		// ギルド連鎖ボス戦与ダメージ
	public StringBuilder					ga_fighting_power		;		// ギルド連鎖ボス戦戦力(新規)
	public int								gvg_chain_attack_id		;		// ギルド戦連鎖ボス攻撃ID
	public string							replay_cmd				;		// リプレイ用操作記録
	public int								gvg_boss_flag			;		// ギルド戦ボス戦中だったか
	public int								gvg_box_got				;		// ギルド戦ボックス取得したか
	public HashSet<long>					gvg_used_hero			;		// ギルド戦で選択した英雄
	public HashSet<long>					gvg_used_ship			;		// ギルド戦で選択した艦
	/// <summary>
	/// The field initializer creates this dictionary empty. It gets one 1.0 entry per ColorTypeDef
	/// value only when Init runs, so indexing it before Init throws KeyNotFoundException.
	/// </summary>
	public Dictionary<int , float>			color_bonus_hero = new Dictionary<int, float>();		// 属性継続バフ効果

	// @epar[SP_EVENT][ドラマ]
	public SvBattleEventDramaData[]			drama					;
	// @epar

	// @ep_conquest[侵略戦RTS]
	public int								conquest_base_id;
	public int								conquest_max_sortie;
	public int								conquest_usable_hero_max_num;
	public ConquestSiteLevelData			conquest_site_level_data;
	public ConquestBattleSiteEffectData		conquest_battle_site_effect_data;
	public Dictionary<int, SvConquestBattleUsedHeroInfo> conquest_used_hero_info;
	public List<int>						selectedSkillIdList;
	public SvReadyConquestSkill[]			selected_skill_passive;
	public SvReadyConquestSkill[]			selected_skill_active;
	public List<BtlConquestSkillData>		conquest_rts_use_skill_list;

	/// <summary>
	/// Starts null; invoking it while unset throws NullReferenceException.
	/// </summary>
	public Action<int>						onActionForBattleSkip;
	// @ep_conquest

	public BtlStartData() {
		// Allocates each array and collection once so Init can reset values in place later;
		// elements of the object arrays stay null.
		player_data		= new BtlStartPlayerData[BtlDef.PLAYER_MAX];
		ga_player_data	= new BtlStartPlayerData[3][];
		ga_player_data[0] = new BtlStartPlayerData[BtlDef.PLAYER_MAX];
		ga_player_data[1] = new BtlStartPlayerData[BtlDef.PLAYER_MAX];
		ga_player_data[2] = new BtlStartPlayerData[BtlDef.PLAYER_MAX];
		save_my_ship	= new Dictionary<long, SvSaveShip>();
		save_my_hero	= new Dictionary<long, SvSaveHero>();
		save_enemy_ship	= new Dictionary<long, SvSaveShip>();
		save_enemy_hero	= new Dictionary<long, SvSaveHero>();
		guild_chain_used_hero = new HashSet<long>();
		guild_chain_attack_id = 0;
		gvg_chain_attack_id = 0;
		gvg_used_hero	= new HashSet<long>();
		gvg_used_ship	= new HashSet<long>();

		is_player_atk	= true;
		continue_data	= null;
		continue_count	= 0;
		start_round		= 0;
		round			= 0;
		ga_win			= new int[BtlDef.GA_ROUND_MAX];
		replay			= false;
		replay_round	= 0;
		replay_rand_seed	= new int[BtlDef.GA_ROUND_MAX];
		replay_start_frame	= new int[BtlDef.GA_ROUND_MAX];
		replay_end_frame	= new int[BtlDef.GA_ROUND_MAX];
		chain_round_end		= 0;
		chain_mother_bullet	= -1;
		sp_ship_num			= 0;
		victory_conditions	= null;
		replay_cmd			= null;

		// Sets each round result to -1, because a new int array would otherwise read 0.
		for( int i = 0; i < ga_win.Length; i++ ) {
			ga_win[i] = -1;
		}
		// The seed slots are already 0 from allocation; only the two frame arrays move to -1.
		for( int i = 0; i < BtlDef.GA_ROUND_MAX; i++ ) {
			 replay_rand_seed[i] = 0;
			replay_start_frame[i] = -1;
			  replay_end_frame[i] = -1;
		}
		
		// The first level has one entry per player; the loop below fills in the slot and pair
		// levels.
		total_ship_attack_damage	= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_damage	= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_heal		= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_heal		= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_damage_hit	= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_damage_hit	= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_heal_hit		= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_heal_hit		= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_damage_count		= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_damage_count		= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_heal_count		= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_heal_count		= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_damage_hit_count	= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_damage_hit_count	= new int[BtlDef.PLAYER_MAX][][];
		total_ship_attack_heal_hit_count	= new int[BtlDef.PLAYER_MAX][][];
		total_hero_attack_heal_hit_count	= new int[BtlDef.PLAYER_MAX][][];
		// Ship tallies get SHIP_MAX slots and hero tallies get HERO_MAX slots, and each slot
		// receives a new pair of ints.
		for( int i = 0; i < BtlDef.PLAYER_MAX; i++ ) {
			total_ship_attack_damage[i]		= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_damage[i]		= new int[BtlDef.HERO_MAX][];
			total_ship_attack_heal[i]		= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_heal[i]		= new int[BtlDef.HERO_MAX][];
			total_ship_attack_damage_hit[i]	= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_damage_hit[i]	= new int[BtlDef.HERO_MAX][];
			total_ship_attack_heal_hit[i]	= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_heal_hit[i]	= new int[BtlDef.HERO_MAX][];
			total_ship_attack_damage_count[i]		= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_damage_count[i]		= new int[BtlDef.HERO_MAX][];
			total_ship_attack_heal_count[i]			= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_heal_count[i]			= new int[BtlDef.HERO_MAX][];
			total_ship_attack_damage_hit_count[i]	= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_damage_hit_count[i]	= new int[BtlDef.HERO_MAX][];
			total_ship_attack_heal_hit_count[i]		= new int[BtlDef.SHIP_MAX][];
			total_hero_attack_heal_hit_count[i]		= new int[BtlDef.HERO_MAX][];
			for( int j = 0; j < BtlDef.SHIP_MAX; j++ ) {
				total_ship_attack_damage[i][j]			= new int[2];
				total_ship_attack_heal[i][j]			= new int[2];
				total_ship_attack_damage_hit[i][j]		= new int[2];
				total_ship_attack_heal_hit[i][j]		= new int[2];
				total_ship_attack_damage_count[i][j]	= new int[2];
				total_ship_attack_heal_count[i][j]		= new int[2];
				total_ship_attack_damage_hit_count[i][j]= new int[2];
				total_ship_attack_heal_hit_count[i][j]	= new int[2];
			}
			for( int j = 0; j < BtlDef.HERO_MAX; j++ ) {
				total_hero_attack_damage[i][j]			= new int[2];
				total_hero_attack_heal[i][j]			= new int[2];
				total_hero_attack_damage_hit[i][j]		= new int[2];
				total_hero_attack_heal_hit[i][j]		= new int[2];
				total_hero_attack_damage_count[i][j]	= new int[2];
				total_hero_attack_heal_count[i][j]		= new int[2];
				total_hero_attack_damage_hit_count[i][j]	= new int[2];
				total_hero_attack_heal_hit_count[i][j]		= new int[2];
			}
		}

		ga_object_param		= null;
		ga_damage			= null;
		ga_fighting_power	= null;
		
		// @ep_param[SP_EVENT] 初期設定
		drama = null;

		// @ep_param[ConquestRTS] 初期設定
		conquest_base_id = -1;
		conquest_max_sortie = 0;
		conquest_usable_hero_max_num = 0;
		conquest_site_level_data = null;
		conquest_battle_site_effect_data = null;
		// The conquest collections start empty rather than null, and Init does not touch them or
		// the other conquest fields.
		conquest_used_hero_info = new Dictionary<int, SvConquestBattleUsedHeroInfo>();
		selectedSkillIdList = new List<int>();
		conquest_rts_use_skill_list = new List<BtlConquestSkillData>();

		onActionForBattleSkip = null;
	}

	// 各種パラメータ初期化
	public void Init() {
		// Resets per-battle values but keeps the arrays from the constructor. It writes into
		// ga_win, the replay arrays and the damage and heal tallies by index, so replacing any of
		// them with a shorter array makes this throw IndexOutOfRangeException. Player data, save
		// dictionaries, used-hero and used-ship sets, guild builders and conquest fields keep
		// their values.
		is_player_atk	= true;
		continue_data	= null;
		continue_count	= 0;
		start_round		= 0;
		round			= 0;
		replay			= false;
		ga_replay_all	= false;
		replay_round	= 0;
		chain_round_end = 1;
		chain_mother_bullet = -1;
		sp_ship_num		= 0;
		replay_cmd		= null;

		// @epar[SP_EVENT] 初期設定
		drama = null;

		for( int i = 0; i < ga_win.Length; i++ ) {
			ga_win[i] = -1;
		}
		for( int i = 0; i < BtlDef.GA_ROUND_MAX; i++ ) {
			 replay_rand_seed[i] = 0;
			replay_start_frame[i] = -1;
			  replay_end_frame[i] = -1;
		}
		// Zeroes the ship and hero damage and heal tallies pair by pair, so a
		// total_ship_attack_damage[0][1] of {500, 30} becomes {0, 0}. The hit and count-based
		// tallies are not touched.
		for( int i = 0; i < BtlDef.PLAYER_MAX; i++ ) {
			for( int j = 0; j < BtlDef.SHIP_MAX; j++ ) {
				for( int k = 0; k < 2; k++ ) {
					total_ship_attack_damage[i][j][k] = 0;
					total_ship_attack_heal[i][j][k] = 0;
				}
			}
			for( int j = 0; j < BtlDef.HERO_MAX; j++ ) {
				for( int k = 0; k < 2; k++ ) {
					total_hero_attack_damage[i][j][k] = 0;
					total_hero_attack_heal[i][j][k] = 0;
				}
			}
		}

		// Writes 1.0 for each ColorTypeDef value; the first call adds the keys and later calls
		// overwrite them.
		foreach (ColorTypeDef t in Enum.GetValues(typeof(ColorTypeDef))) {
			color_bonus_hero[ (int)t ] = 1.0f;
		}
	}
}

// 戦闘継続データ
public class BtlContinueData {
	/// <summary>
	/// The class has no constructor or Init, so its arrays start null until they are assigned.
	/// </summary>
	public int				got_item_count;
	public int 				sp_item_count;
	public int[]			defeat_ship_lv;
	public long[]			defeat_ship_id;
	public int[]			defeat_hero_lv;
	public int[]			defeat_hero_id;
}

// 戦闘結果データ
public class BtlResultData {
	public SvQuestResultData			result_data;
	public UserData						user_data;
	public SvQuestAllData[]				open_friend_share_quests;
	public int							open_locked_quest_id;
	public SvRaidBoss					discovered_enemy;
	public bool							is_tapjoy_btn_enable;
	/// <summary>
	/// This object and the list inside it are created with the result, so
	/// regulation_battle.battle_regulation_list.isIllegal can be read without null checks and
	/// starts false.
	/// </summary>
	public BtlRegulationResult			regulation_battle = new BtlRegulationResult();
}

// 大海戦(レギュレーションバトル)の戦闘結果
public class BtlRegulationResult {
	public BtlRegulationList			battle_regulation_list = new BtlRegulationList();
}

// 戦闘のレギュレーション判定
public class BtlRegulationList {
	public bool							isIllegal;	// レギュレーション違反
}

// 工兵データ
public class BridgeData {
	public BRIDGE_STATE 	state;
	public int 				start_pl_idx;
	public int 				start_ship_idx;
	public BRIDGE_NODE 		start_bridge_node;
	public int 				end_pl_idx;
	public int 				end_ship_idx;
	public BRIDGE_NODE 		end_bridge_node;
	public float 			progress;

	/// <summary>
	/// Sets both endpoints back to no player and no ship (-1) with a NONE node, and progress back
	/// to 0, so a reused instance keeps nothing from its last link.
	/// </summary>
	public void Init() {
		state 				= BRIDGE_STATE.NONE;
		start_pl_idx 		= -1;
		start_ship_idx 		= -1;
		start_bridge_node 	= BRIDGE_NODE.NONE;
		end_pl_idx 			= -1;
		end_ship_idx 		= -1;
		end_bridge_node 	= BRIDGE_NODE.NONE;
		progress			= 0.0f;
	}
}

// ターゲット取得データ
public class TargetGetData {
	public ATK_TYPE				atk_type;
	public BTL_MOVE_TYPE		atk_move_type;
	public SEARCH_TYPE			search_type;
	public BTL_TGT_TYPE			tgt_type;
	public bool					tgt_any;
	public OBJ_FIND_TYPE		find_type;
	public ColorTypeDef			find_color_type;
	public float				search_range_out;
	public float				search_range_in;
	public float				search_h_max;
	public float				search_h_min;
	public float				deg;
	public float				my_rot_y;
	public bool					all_rot_y;
}

// 当たり判定取得データ
public class HitBtlObjectGetData {
	public AttackData		attack_data;	// 攻撃データ
	public AttackHitData	hit_data;		// 当たり判定データ
	public BtlObject		my_object;		// 自分
	public Vector3			atk_pos;		// 計算する攻撃判定の位置
	public Quaternion		atk_qua;		// 計算する攻撃判定の向き
	public BtlObject		tgt_object;		// 当たり判定をとるオブジェクト
	public Vector3			tgt_pos;		// 当たり判定をとるオブジェクトの位置（キャラ当たり判定の位置指定用（自身からは取得できないため））
	public float			hit_rate;		// ヒット判定用倍率
	public int				except_chara_idx;
	public int				except_shipobj_idx;
}

// 艦載機管理データ
[Serializable]
public class ObjMastData {
	public MAST_STATE	mast_state;
	public int			mast_idx;
	public int			yard_idx;
	public int			node_idx;
	public int			go_up_yard_idx;
	public int			numbered_ticket;
	
	/// <summary>
	/// Sets the state to NONE and every index, numbered_ticket included, to -1, so an unassigned
	/// entry can be told apart from slot 0.
	/// </summary>
	public void Init() {
			   mast_state = MAST_STATE.NONE;
			   mast_idx = -1;
			   yard_idx = -1;
			   node_idx = -1;
			   go_up_yard_idx = -1;
			   numbered_ticket = -1;
	}
}

// スプライトセットアップデータ
[Serializable]
public class SpriteSetupData {
	public GameObject prefab;
	public int count;
}

// 艦針路設定データ
[Serializable]
public class ShipCourseSetupData {
	public Vector3	target_pos_rate;
	public float	controll_value;
	public int		allow_min;
	public int		allow_max;
}

// ダメージデータ
public class DamageData {
	public int				attack_uniq;	// 属性を持つための攻撃ID
	public int				hit_count;
	public float			hit_timer;

	/// <summary>
	/// Sets the attack id to -1 and the hit count and timer to 0, so the record can be reused for a
	/// new attack.
	/// </summary>
	public void Init() {
			   attack_uniq = -1;
			   hit_count = 0;
			   hit_timer = 0;
	}
}

// 状態異常再生データ
[Serializable]
public class StatusPlayData {
	public const int				NO_STEP = -1;	// 枠・エフェクトなし
	public int						id;				// エフェクトID
	public int						eff_play_stock_idx;	// 再生したエフェクトのstock_idx
	public float					time;			// 再生時間
	public float					gap_time;		// 間隔
	public float					wait_time;		// ウエイト
	public int						start_frame;	// 演出開始フレーム数
	public BtlObject				atk_object;		// 付与した艦or英雄
	public int						plus_count;		// 演出用の加速度
	public float					coef;			// リプレイ用の補正係数
	public Action<BtlObject, AttackHitData> eventDefated;	// やられフェーズ検知イベント
	public Action<BtlObject>		eventDead;		// 死亡検知イベント
	public Action<BtlObject, AttackHitData> eventKnockBack;	// ノックバック検知イベント
	public Action					eventEnd;		// 状態異常終了イベント
	
	/// <summary>
	/// Resets timing to 0, eff_play_stock_idx to -1 and coef to 1.0. It also drops all four event
	/// handlers, so a reused record does not call back into the previous effect's listeners.
	/// </summary>
	public void Init() {
				   id				= 0;
				   time				= 0.0f;
				   gap_time			= 0.0f;
				   eff_play_stock_idx = -1;
				   wait_time		= 0.0f;
				   start_frame		= 0;
				   atk_object		= null;
				   plus_count		= 0;
				   coef				= 1.0f;
				   eventDefated		= null;
				   eventDead		= null;
				   eventKnockBack	= null;
				   eventEnd			= null;
	}
}

// マス目情報
public class GridInfo {
	public int				grid_x;
	public int				grid_z;
	public int				height;
	public GRID_JUMP_FLAG	jump_flag;
	public GRID_PANEL_TYPE	panel_type;
	public bool				no_entry;
}
