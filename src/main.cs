using System;

/// <summary>
/// Each trailing number matches the member's integer value, because NONE is 0 and nothing is set
/// explicitly. Inserting a member anywhere but just before MAX shifts every later value and breaks
/// that match.
/// </summary>
public enum PASSIVE_TYPE
{
    NONE,
    ATTACK_CHANGE,               // 1  攻撃力変化
    ATK_SPD_CHANGE,              // 2  攻撃速度変化
    RANGE_CHANGE,                // 3  射程変化
    HIT_RANGE_CHANGE,            // 4  判定範囲変化
    SPEED_CHANGE,                // 5  移動速度変化
    GUARD_CHANGE,                // 6  ガード変化
    HP_CHANGE,                   // 7  HP変化
    FLY,                         // 8  飛行
    KNOCK_BACK_OFF,              // 9  ノックバック無効化
    SKILL_RELOAD,                // 10 スキルリロード時間短縮
    HOUGEKI_TEC_CHANGE,          // 11 砲撃テクニック変化
    SOUTEN_TEC_CHANGE,           // 12 掃射テクニック変化
    TRAP_RELEASE,                // 13 罠解除
    TRAP_INVALID,                // 14 罠無効化
    PIERCE_INVALID,              // 15 貫通無効化
    PARALYSIS_RESIST,            // 16 パラライズ耐性
    POISON_RESIST,               // 17 毒耐性
    BURN_RESIST,                 // 18 燃焼耐性
    DEBUFF_RESIST,               // 19 デバフ耐性
    PROVOKE_RESIST,              // 20 挑発耐性
    FORCE_KNOCK_BACK,            // 21 強制ノックバック
    CHAIN_KAIHUKU,               // 22 回復連鎖
    CHAIN_CHARGE_SKILL,          // 23 スキルゲージ連鎖
    DEFEAT_STATUS_CHANGE_CHARA,  // 24 キャラを倒した時バフ変化
    DEFEAT_STATUS_CHANGE_SHIP,   // 25 船を倒した時バフ変化
    DEFEAT_STATUS_CHANGE_MONSTER,// 26 海獣を倒した時バフ変化
    DAMAGE_SHIP,                 // 27 船にダメージ
    DAMAGE_CHARA,                // 28 キャラにダメージ
    DAMAGE_MONSTER,              // 29 海獣にダメージ
    DAMAGE_MOTHER_CANNON,        // 30 母艦大砲にダメージ
    DAMAGE_RAM,                  // 31 衝角にダメージ
    DAMAGE_FLY_OBJECT,           // 32 飛行物にダメージ
    DAMAGE_NOT_FLY_OBJECT,       // 33 飛行物でないものにダメージ
    DAMAGE_SHIP_MOTHER,          // 34 母艦にダメージ
    DAMAGE_SHIP_TRANS,           // 35 輸送船にダメージ
    DAMAGE_SHIP_ARMOR,           // 36 装甲船にダメージ
    DAMAGE_SHIP_FRIGATE,         // 37 砲撃船にダメージ
    DAMAGE_SWORD,                // 38 剣兵にダメージ
    DAMAGE_GUNNER,               // 39 弓兵にダメージ
    DAMAGE_GIANT,                // 40 巨兵にダメージ
    DAMAGE_THIEF,                // 41 盗賊にダメージ
    DAMAGE_FLY,                  // 42 飛行兵にダメージ
    DAMAGE_CASTER,               // 43 投石兵にダメージ
    DAMAGE_HEALER,               // 44 衛生兵にダメージ
    DAMAGE_KNIGHT,               // 45 騎士にダメージ
    DAMAGE_SHIELD,               // 46 盾兵にダメージ
    DAMAGE_CANNONEER,            // 47 砲兵にダメージ
    DAMAGE_SUPPORT,              // 48 支援兵にダメージ
    DAMAGE_BOXER,                // 49 拳闘士にダメージ
    DAMAGE_SKILL_DAMAGE,         // 50 スキルダメージ
    DAMAGE_NOT_SKILL_DAMAGE,     // 51 スキルダメージでないダメージ
    DAMAGE_CUT_SHIP,             // 52 船ダメージカット
    DAMAGE_CUT_CHARA,            // 53 キャラダメージカット
    DAMAGE_CUT_MONSTER,          // 54 海獣ダメージカット
    DAMAGE_CUT_MOTHER_CANNON,    // 55 母艦大砲ダメージカット
    DAMAGE_CUT_RAM,              // 56 衝角ダメージカット
    DAMAGE_CUT_FLY_OBJECT,       // 57 飛行物ダメージカット
    DAMAGE_CUT_NOT_FLY_OBJECT,   // 58 飛行物でないものダメージカット
    DAMAGE_CUT_SHIP_MOTHER,      // 59 母艦ダメージカット
    DAMAGE_CUT_SHIP_TRANS,       // 60 輸送船ダメージカット
    DAMAGE_CUT_SHIP_ARMOR,       // 61 装甲船ダメージカット
    DAMAGE_CUT_SHIP_FRIGATE,     // 62 砲撃船ダメージカット
    DAMAGE_CUT_SWORD,            // 63 剣兵ダメージカット
    DAMAGE_CUT_GUNNER,           // 64 弓兵ダメージカット
    DAMAGE_CUT_GIANT,            // 65 巨兵ダメージカット
    DAMAGE_CUT_THIEF,            // 66 盗賊ダメージカット
    DAMAGE_CUT_FLY,              // 67 飛行兵ダメージカット
    DAMAGE_CUT_CASTER,           // 68 投石兵ダメージカット
    DAMAGE_CUT_HEALER,           // 69 衛生兵ダメージカット
    DAMAGE_CUT_KNIGHT,           // 70 騎士ダメージカット
    DAMAGE_CUT_SHIELD,           // 71 盾兵ダメージカット
    DAMAGE_CUT_CANNONEER,        // 72 砲兵ダメージカット
    DAMAGE_CUT_SUPPORT,          // 73 支援兵ダメージカット
    DAMAGE_CUT_BOXER,            // 74 拳闘士ダメージカット
    DAMAGE_CUT_SKILL_DAMAGE,     // 75 スキルダメージカット
    DAMAGE_CUT_NOT_SKILL_DAMAGE, // 76 スキルダメージでないダメージカット
    DAMAGE_CUT_SHIP_NOT,         // 77 船ダメージカットでない
    DAMAGE_CUT_CHARA_NOT,        // 78 キャラダメージカットでない
    DAMAGE_CUT_MONSTER_NOT,      // 79 海獣ダメージカットでない
    DAMAGE_CUT_MOTHER_CANNON_NOT,// 80 母艦大砲ダメージカットでない
    DAMAGE_CUT_RAM_NOT,          // 81 衝角ダメージカットでない
    DAMAGE_CUT_FLY_OBJECT_NOT,   // 82 飛行物ダメージカットでない
    DAMAGE_CUT_NOT_FLY_OBJECT_NOT,// 83 飛行物でないものダメージカットでない
    DAMAGE_CUT_SHIP_MOTHER_NOT,  // 84 母艦ダメージカットでない
    DAMAGE_CUT_SHIP_TRANS_NOT,   // 85 輸送船ダメージカットでない
    DAMAGE_CUT_SHIP_ARMOR_NOT,   // 86 装甲船ダメージカットでない
    DAMAGE_CUT_SHIP_FRIGATE_NOT, // 87 砲撃船ダメージカットでない
    DAMAGE_CUT_SWORD_NOT,        // 88 剣兵ダメージカットでない
    DAMAGE_CUT_GUNNER_NOT,       // 89 弓兵ダメージカットでない
    DAMAGE_CUT_GIANT_NOT,        // 90 巨兵ダメージカットでない
    DAMAGE_CUT_THIEF_NOT,        // 91 盗賊ダメージカットでない
    DAMAGE_CUT_FLY_NOT,          // 92 飛行兵ダメージカットでない
    DAMAGE_CUT_CASTER_NOT,       // 93 投石兵ダメージカットでない
    DAMAGE_CUT_HEALER_NOT,       // 94 衛生兵ダメージカットでない
    DAMAGE_CUT_KNIGHT_NOT,       // 95 騎士ダメージカットでない
    DAMAGE_CUT_SHIELD_NOT,       // 96 盾兵ダメージカットでない
    DAMAGE_CUT_CANNONEER_NOT,    // 97 砲兵ダメージカットでない
    DAMAGE_CUT_SUPPORT_NOT,      // 98 支援兵ダメージカットでない
    DAMAGE_CUT_BOXER_NOT,        // 99 拳闘士ダメージカットでない
    DAMAGE_CUT_SKILL_DAMAGE_NOT, //100 スキルダメージカットでない
    DAMAGE_CUT_NOT_SKILL_DAMAGE_NOT,//101 スキルダメージでないダメージカットでない
    ATTACK_HIT_STATUS_CHANGE_CHARA,//102 キャラに攻撃ヒット時バフ変化
    ATTACK_HIT_STATUS_CHANGE_SHIP,//103 船に攻撃ヒット時バフ変化
    ATTACK_HIT_STATUS_CHANGE_MONSTER,//104 海獣に攻撃ヒット時バフ変化
    SHIP_PROTECT,                //105 船かばう
    CRITICAL,                    //106 攻撃時クリティカル発生  
    NO_CHANGE_TARGET,            //107 ターゲット変更不可
    AVOID,                       //108 回避
    SUREHIT,                     //109 必中
    FORCE_FIND_TARGET,           //110 通常索敵外のターゲットを索敵
    CHANGE_TGT_TYPE,             //111 効果ターゲットタイプ変更
    CHANGE_SEARCH_TYPE,          //112 基礎索敵方法変更
    LIFE_DRAIN,                  //113 ダメージによるHP回復
    LIFE_DRAIN_HERO,             //114 ダメージによるHP回復:英雄
    LIFE_DRAIN_SHIP,             //115 ダメージによるHP回復:船
    STAGE_PARALYSIS_RESIST,      //116 ステージパラライズ耐性
    STAGE_POISON_RESIST,         //117 ステージ毒耐性
    STAGE_FLAME_RESIST,          //118 ステージ炎上耐性
    STAGE_FOG_RESIST,            //119 ステージ霧耐性
    MIKATA_CHARA_HP,             //120 [バフ]味方キャラのHPが条件を満たしている場合
    MIKATA_COLOR_RED_CHARA_HP,   //121 [バフ]味方(赤の船員)キャラのHPが条件を満たしている場合
    MIKATA_COLOR_BLUE_CHARA_HP,  //122 [バフ]味方(青の船員)キャラのHPが条件を満たしている場合
    MIKATA_COLOR_GREEN_CHARA_HP, //123 [バフ]味方(緑の船員)キャラのHPが条件を満たしている場合
    MIKATA_COLOR_WHITE_CHARA_HP, //124 [バフ]味方(白の船員)キャラのHPが条件を満たしている場合
    MIKATA_CANNONEER_HP,         //125 [バフ]味方(砲兵職)キャラのHPが条件を満たしている場合
    MIKATA_NOT_CANNONEER_HP,     //126 [バフ]味方(砲兵職以外)キャラのHPが条件を満たしている場合
    MIKATA_CLOSE_CHARA_HP,       //127 [バフ]味方(剣兵職+消防兵職)キャラのHPが条件を満たしている場合
    MIKATA_LONG_CHARA_HP,        //128 [バフ]味方(剣兵職+消防兵職以外)キャラのHPが条件を満たしている場合
    TEKI_CHARA_HP,               //129 [バフ]敵キャラのHPが条件を満たしている場合
    TEKI_COLOR_RED_CHARA_HP,     //130 [バフ]敵(赤の船員)キャラのHPが条件を満たしている場合
    TEKI_COLOR_BLUE_CHARA_HP,    //131 [バフ]敵(青の船員)キャラのHPが条件を満たしている場合
    TEKI_COLOR_GREEN_CHARA_HP,   //132 [バフ]敵(緑の船員)キャラのHPが条件を満たしている場合
    TEKI_COLOR_WHITE_CHARA_HP,   //133 [バフ]敵(白の船員)キャラのHPが条件を満たしている場合
    TEKI_CANNONEER_HP,           //134 [バフ]敵(砲兵職)キャラのHPが条件を満たしている場合
    TEKI_NOT_CANNONEER_HP,       //135 [バフ]敵(砲兵職以外)キャラのHPが条件を満たしている場合
    TEKI_CLOSE_CHARA_HP,         //136 [バフ]敵(剣兵職+消防兵職)キャラのHPが条件を満たしている場合
    TEKI_LONG_CHARA_HP,          //137 [バフ]敵(剣兵職+消防兵職以外)キャラのHPが条件を満たしている場合
    STACK,                      //138 重複上限数
    CRITICAL_DAMAGE_CUT,         //139 クリティカルダメージ減少
    HEALED_RATE_UP,             //140 回復量アップ
    /// <summary>
    /// MAX is 141, one past the last real type. It works as a count and an exclusive loop bound, so
    /// it must stay last.
    /// </summary>
    MAX                         //141 MAX
}

/// <summary>
/// PLAYER is 0, so a zeroed value means the player side.
/// </summary>
public enum PLAYER_TYPE
{
    PLAYER,     // 味方
    ENEMY,      // 敵
}

/// <summary>
/// DEFENCE is 0, so a zeroed value means a defence log.
/// </summary>
public enum PVP_LOG_TYPE
{
    DEFENCE,
    ATTACK,
}

/// <summary>
/// is_succeed of the PvP logs: 1 won, 0 lost.
/// </summary>
public enum PVP_BATTLE_RESULT
{
    LOST,
    WON,
}

/// <summary>
/// can_replay of the PvP logs: 0 until the replay is unlocked.
/// </summary>
public enum PVP_REPLAY_COUNT_CHECK
{
    FIRST,
}

/// <summary>
/// Values start at 1, so 0 matches no shop.
/// </summary>
public enum PremiumShopDef
{
	SCOUT = 1,
	DECO_POINT = 2,
	GRAND_ARENA = 3,
	DOCKYARD = 4,
	EXCHANGE_NORMAL = 5,
	EXCHANGE_LEAGUE = 6,
	EXCHANGE_EVENT = 7,
	EXCHANGE_GACHA = 8,
}

/// <summary>
/// Numbering starts at 1, so QUEST is 2 and MAX is 8. A default or zeroed value, 0, matches no
/// named member.
/// </summary>
public enum QUEST_CONDITION
{
    NONE = 1,     // 条件は無し
    QUEST,		// クエストID(下２桁の招集令ID)
    DRAMA,		// ドラマフラグ
    AREA,		// 海域
    PORT,		// 港
    WEEK,		// 曜日
	KEY,		// キーフラグ
    MAX
}

/// <summary>
/// NONE is 0 and MAX is 7, one past EVENT.
/// </summary>
public enum QUEST_KIND
{
	NONE,
	MAIN,
	SUB,
    SPECIAL,    // イベント
    CHARACTER,
    FREE,
    EVENT,
    MAX
}

/// <summary>
/// RAND_SEED is 0, the only index.
/// </summary>
public enum RAND_SEED_IDX
{
    RAND_SEED
}

/// <summary>
/// NONE is -1, so AMMO_RECOVER is 0 and the real members can index an array of length MAX, which is
/// 3.
/// </summary>
public enum RECOVER_DATA
{
    NONE = -1,
    AMMO_RECOVER,
    HP_RECOVER,
    GVG_TREASURE_RECOVER,
    MAX
}


/// <summary>
/// Here NONE is 0 and AMMO is 1, so the same kind is one higher than in RECOVER_DATA. Casting
/// between the two needs a shift of one.
/// </summary>
public enum RECOVER_TYPE
{
    NONE,
    AMMO,
    HP,
    GVG_TREASURE,
    MAX
}


/// <summary>
/// NONE is -1, so a zeroed field reads as RECORD, not NONE.
/// </summary>
public enum REPLAY_MODE
{ 
    NONE = -1,
    RECORD,
    REPLAY,
}

public enum RESOURCE_TYPE
{
    GOLD,   // ゴールド
    FOOD,   // 食料
    CP      // 艦隊経験値
}

public enum RESULT_ITEM_TYPE
{
    CREW,   // 水夫
    ITEM,   // やじるし
    OTHER,  // その他
}

public enum RETURN_SHIP_TYPE
{
	MY_SHIP,                // 渡り鳥で戻った場合
	MOTHER_SHIP,            // 母艦
	NEAREST_SHIP,           // 一番近い船
	WAIT,
    MAX
}

/// <summary>
/// NONE is -1 and PVP_POINT is pinned to 0. The rest follow in order, so a new kind belongs at the
/// end to keep existing values.
/// </summary>
public enum RankingCountTypeDef
{
	NONE = -1,
	PVP_POINT = 0,
	GOLD,
	FOOD,
	EXP,
	WANTED_POSTER,
	GRAND_ARENA,
	TRAVEL_POINT,
    REGULATION_PVP,
	REGULATION_GA,
	RAID_EVNET_POINT,
	TOWER_EVNET_POINT,
	CONQUEST_POINT,
}

/// <summary>
/// Values start at 1, so 0 matches no battle type.
/// </summary>
public enum RegulationBattleTypeDef
{
	PVP = 1,
	GA = 2,
}


/// <summary>
/// PRESENT_BOX is -1, below NONE, so a check such as "state &gt; NONE" excludes it along with NONE.
/// </summary>
public enum RentalStateDef
{
	PRESENT_BOX = -1,
	NONE = 0,
	START = 1,
	RENTED = 2,
	END = 3,
}

public enum SEARCH_PLAYER_TYPE
{
    MYSELF,     // 自機
    MYSHIP,     // 自軍
    MIKATA,     // 味方
    TEKI,       // 敵
    ALL,        // すべて
}

/// <summary>
/// ALL is 0, so a zeroed value searches both added and base objects.
/// </summary>
public enum SEARCH_SHIPOBJ_TYPE
{
    ALL,        // 全て
    ADD,        // 追加のみ
    BASE,       // 基礎のみ
}

/// <summary>
/// NONE is 0, so a zeroed value means no search method.
/// </summary>
public enum SEARCH_TYPE
{
    NONE,
    NEAREST,        // 近距離
    FARTHEST,       // 長距離
    RANDOM,         // ランダム
    MAX_HP,         // 最大HP
    MIN_HP,         // 最小HP
    ALL,            // 全て
    NEAREST_LINE,   // 最寄のライン距離
    MAX_ATK,        // 最大ATK
    MIN_ATK,        // 最小ATK
    MAX_HP_CHARA,   // 最大HP:キャラのみ
    MIN_HP_CHARA,   // 最小HP:キャラのみ
    MAX_HP_SHIPOBJ, // 最大HP:符のみ
    MIN_HP_SHIPOBJ, // 最小HP:符のみ
    ADVANTAGE_COLOR,// 有利属性:船
    ADVANTAGE_COLOR_CHARA,// 有利属性:キャラ
    STATE_PARALYSIS_CHARA,// 状態異常:キャラ:パラライズ
    STATE_POISON_CHARA,// 状態異常:キャラ:ポイズン
    STATE_BURN_CHARA,// 状態異常:キャラ:バーン
    STATE_LACERATION_CHARA,// 状態異常:キャラ:ラセレーション
    STATE_BLIND_CHARA,// 状態異常:キャラ:ブラインド

}

public enum SELECT_TAB_MENU_TYPE
{
    HERO,       // 英雄
    SHIP,       // 船
    HERO_SET,   // 英雄セット
}

/// <summary>
/// These values are positions 0 to 2, so changing their order changes which slot is read.
/// </summary>
public enum SHIP_CANNON_IDX
{
    SHIP_PL_IDX,    // 自機組の操船者ユニットコード
    SHIP_IDX,       // 操船対象船情報
    CANNON_IDX,     // 大砲
}

public enum SHIP_COURSE_TYPE
{
    RIGHT,      // 右側
    LEFT,       // 左側
    MAX,
}

/// <summary>
/// MAX is 3 and counts NONE.
/// </summary>
public enum SHIP_FIND_TYPE
{
    NONE,           // 指示なし
    FIND_NEAREST,   // 近くを探す
    FORWARD_ONLY,   // 前方のみ探す(かばうOFF相当)

    MAX,
}

/// <summary>
/// STRAIGHT is 1 and NEAREST_SHIP is 2. The next two continue as 3 and 4, so 0 matches no member.
/// </summary>
public enum SHIP_MOVE_TYPE
{
    STRAIGHT = 1,           // 直進
    NEAREST_SHIP = 2,       // 最も近い船
    STRAIGHT_TO_ANY_LINE,   // ヨコ直進
    TRANS_ASSAULT,          // 輸送船式突撃
}

public enum SHIP_OBJ_FACILITY
{
    CANNON,         // 砲台
    ARCHER_TOWER,   // 弓矢
    MORTAR,         // 迫撃砲
    GOLD_TANK,      // 金庫
    FOOD_TANK,      // 食料倉庫
    BARRACK,        // 兵舎
    BRIDGE_OBJ,     // 艦橋
    MAST_MAIN,      // 船長旗
    MAST_SUB,       // 艦隊長旗
    WALL,           // 防御壁
    DECORATION,     // 装飾
    BOMB,           // 爆弾
    AMMO_CHAMBER,   // 弾薬庫
    MONSTER_OBJ_DESTROY,   // 海獣の破壊オブジェクト
}

public enum SHIP_OBJ_INFO_TYPE
{
    HP,                 // HP
    ATTACK,             // 攻撃力
    PERCENT_ATTACK,     // 大砲(%)
    RANGE,              // 射程
    INTERVAL,           // 砲撃間隔
    RECOVERY,           // リカバリー
    RESOURCE,           // リソース
    HERO_HP,            // キャラHP
    HERO_ATK,           // キャラ攻撃力
    EXP,                // キャラ経験値
    SKILL_RELOAD,       // スキルリロード
    HERO_SUPORT,        // キャラ支援
    DAMAGE_CUT,         // ダメージカット
    HERO_ATK_SPD,       // キャラ攻撃速度
    HERO_ATK_RANGE,       // キャラ攻撃範囲
    HERO_CANNON_INTERVAL,// キャラ大砲再射撃時間(=再装填時間）
    HERO_CANNON_SKILL,   // キャラ大砲スキル
}

public enum SHIP_OBJ_RAM_ID
{
    /// <summary>
    /// NONE is -1, so RAM_01 is 0 and MAX is 4, the number of rams.
    /// </summary>
    NONE = -1,
    RAM_01,     // 衝角01
    RAM_02,     // 衝角02
    RAM_ARCADIA,// 衝角アルカディア
    RAM_HAWKE,  // 衝角ホーク
    MAX,
}

public enum SHIP_OBJ_RES_ID
{
    /// <summary>
    /// NONE is -1, so RESOURCE_GOLD_TANK is 0 and MAX is 4.
    /// </summary>
    NONE = -1,
    RESOURCE_GOLD_TANK,
    RESOURCE_FOOD_TANK,
    RESOURCE_GOLD_TANK10,
    RESOURCE_FOOD_TANK10,
    MAX,
}

public enum SHIP_OBJ_TRAP_ID
{
    /// <summary>
    /// NONE is -1, so TRAP_BOMB is 0 and MAX is 6, the number of traps.
    /// </summary>
    NONE = -1,
    TRAP_BOMB,                          // トラップ爆弾
    TRAP_BOMB_L,                        // トラップ爆弾L
    FORT_BOMB_S,                        // ボム(小)
    FORT_BOMB_M,                        // ボム(中)
    FORT_BOMB_L,                        // ボム(大)
    FORT_PARALYSIS_BOMB_00,             // ボム(麻痺)
    MAX,              
}

public enum SHIP_OBJ_TURN_TYPE
{
    NONE,
    HEAD,
    ALL,
    SHIP_BODY,
}

public enum SHIP_OBJ_TYPE
{
    ATTACK,         // 攻撃船
    RESOURCE,       // 資源船
    OBJECT,         // 設置物
    GENERATOR,      // 兵士生成
    GENERATOR_HERO, // 兵士生成(英雄)
	TRAP,			// トラップ
	DECOY,			// デコイ
}

public enum SHIP_PART_NODE
{
    SHIP_TOP,
    SHIP_CENTER,
    SHIP_BOTTOM,
    MAX,
}

public enum SHIP_PART_TYPE
{
	Head,
	Middle,
	Tail,
	Left,
	Right
}

public enum SHIP_SINKING_STATE
{
    NONE,
    SINKING,
    SINKED,
}

/// <summary>
/// NONE is 0 and MAX is 11, one past EXCHANGE_STORE.
/// </summary>
public enum SIM_ICON_TYPE
{
    NONE,
    PUB,            // 酒場
    HERO_LIST,      // 名簿
    TRAINING,       // 訓練所
    VORTEX,         // 渦
    DOCKYARD,       // 造船所
    INFO,           // 公示
    REST_HOUSE,     // 宿屋
    RANKING,        // 依頼人
	GUILLOTINE,		// ギルティン
	EXCHANGE_STORE,	// 交換屋
    MAX
}

/// <summary>
/// MAX is 3, so SHIP, HERO and CREW fit an array of that length.
/// </summary>
public enum SIM_PERFORMANCE_OBJ
{
    SHIP,
    HERO,
    CREW,
    MAX
}

public enum SIM_RESOURCE_ICON_TYPE
{
    NONE,
    FOOD,
    GOLD,
    GEM,
}

/// <summary>
/// Members follow the load order: tables, then data, then init, then play. Code comparing with &lt;
/// or &gt; relies on that order.
/// </summary>
public enum SIM_SEQ
{
    NONE,
    LOAD_TBL,   // テーブルのLOAD
    LOAD,       // dataのLOAD
    INIT,       // 初期化
    PLAY,
}

/// <summary>
/// BASE is 0, so a zeroed value means a base object.
/// </summary>
public enum SIM_SHIP_OBJECT_TYPE
{
	BASE,		// 基礎
	ADD,        // 追加(状態変化有り)
	ADD_FIX,	// 追加(状態変化無し)
	ADD_NULL,
}

public enum SKILL_AI_TARGET_TYPE
{
    ALL,                    // 全軍
    HIT_RANGE,              // 判定範囲内
    ATTACK_RANGE,           // 射程範囲内
    HIT_RANGE_MIKATA,       // 判定範囲内(味方)
    ATTACK_RANGE_MIKATA,    // 射程範囲内(味方)
    CANNON_TARGET,          // 大砲のターゲット
    HIT_RANGE_TEKI,         // 判定範囲内(敵)
    ATTACK_RANGE_TEKI,      // 射程範囲内(敵)
}

public enum SKILL_AI_TRIGGER_TYPE
{
    NONE,
    TARGETED_MIKATA,        // ターゲットされた瞬間(味方)
    TARGETED_TEKI,          // ターゲットされた瞬間(敵)
    SKILL_ATKED_MIKATA,     // スキル攻撃を受けた直後(味方)
    SKILL_ATKED_TEKI,       // スキル攻撃を受けた直後(敵)
    PROVOKED,               // 挑発を受けた直後
}

/// <summary>
/// MAX is 4 and counts NONE as well as the three types.
/// </summary>
public enum SKILL_AI_TYPE
{
    NONE,
    TYPE_1, // 身を守る HP減ればTYPE3使用
    TYPE_2, // 陽動
    TYPE_3, // 反撃

    MAX
}

public enum SKILL_ATTACK_RANGE_TYPE
{
    NONE,
    NONE_HIT,               // それ自体に判定はない
    NONE_RANGE,             // それ自体に効果はない
    CIRCLE_HIT,             // 自分を中心に判定が発生
    CIRCLE_HIT_TARGET,      // 自分のターゲットを中心に判定が発生
    CIRCLE_RANGE,           // 自分を中心に効果範囲
    CIRCLE_RANGE_TARGET,    // 自分のターゲットを中心に効果範囲
    LINE_HIT,               // 自分のターゲット方向に判定範囲
    LINE_RANGE,             // 自分のターゲット方向に効果範囲
    LINE_RANGE_XZ,          // 自分のターゲット方向に効果範囲XZ
    LINE_RANGE_HERO_POS,    // 序倉の時の英雄位置から自分のターゲット方向に効果範囲
    LINE_RANGE_GRAD,        // 自分のターゲット方向に効果範囲(挑発用)
    LINE_RANGE_GRAD_XZ,     // 自分のターゲット方向に効果範囲(挑発用)XZ
    LINE_RANGE_GRAD_HERO_POS,// 序倉の時の英雄位置から自分のターゲット方向に効果範囲(挑発用)
}

public enum SKILL_BTN_STATE
{
    NONE,
    RELOAD,
    STAY,
}

/// <summary>
/// MAX comes after STACK_COUNT_LOW. New conditions go before MAX so that existing values stay the
/// same.
/// </summary>
public enum SKILL_CONDITION
{
    NONE,
    HP_HIGH,            // HP高い
    HP_LOW,             // HP低い
    MIKATA_HERO_COUNT_HIGH,  // 自軍英雄数が多い
    MIKATA_HERO_COUNT_LOW,   // 自軍英雄数が少ない
    TEKI_HERO_COUNT_HIGH,    // 敵英雄数が多い
    TEKI_HERO_COUNT_LOW,     // 敵英雄数が少ない
    MIKATA_SHIP_COUNT_HIGH,  // 自軍船数が多い
    MIKATA_SHIP_COUNT_LOW,   // 自軍船数が少ない
    TEKI_SHIP_COUNT_HIGH,    // 敵船数が多い
    TEKI_SHIP_COUNT_LOW,     // 敵船数が少ない
    SHIP_TYPE_MOTHER,   // 母艦
    SHIP_TYPE_TRANS,    // 輸送船
    SHIP_TYPE_ARMOR,    // 装甲船
    SHIP_TYPE_FRIGATE,  // 砲撃船
    SHIP_TYPE_DRAGON_TRANS, // 輸送船【竜】
    SHIP_TYPE_DRAGON_ARMOR, // 装甲船【竜】
    JOB_LEVEL_HIGH,          // Lv高い
    SHIP_NAME_MOTHER,       // 船名母艦
    SHIP_NAME_BRAVE,        // 船名壊激
    SHIP_NAME_PLAN,         // 船名誘導
    SHIP_NAME_SPEAR,        // 船名陣槍
    SHIP_NAME_COMMAND,      // 船名指揮
    SHIP_NAME_SHIELD,       // 船名法盾
    SHIP_NAME_STEEL,        // 船名鉄撃
    SHIP_NAME_INTERCEPT,    // 船名挟撃
    SHIP_NAME_DRAGON_ASSULT,// 船名猛撃竜
    SHIP_NAME_DRAGON_DEFENSE,// 船名守護竜
    SHIP_NAME_WHALE,        // 船名鯨
    SHIP_NAME_ARCADIA,      // 船名アルカディア
    SHIP_NAME_QUEEN,        // 船名クイーン
    SHIP_NAME_CANNNON,      // 船名砲
    SHIP_NAME_SLING,        // 船名回
    SHIP_NAME_VARISTOR,     // 船名可
    SHIP_NAME_LIGHTNING,    // 船名電
    SHIP_NAME_CANNON_HEAL,  // 船名安
    SHIP_NAME_SOUND,        // 船名鳴
    SHIP_NAME_HEAL,         // 船名癒
    SHIP_NAME_FIRE_SHIP,    // 船名焼
    SHIP_NAME_MONSTER,      // 船名獣
    SHIP_NAME_OTHER,        // 船名他
    SHIP_NAME_CANNON_ASSULT,// 船名砲撃
    SHIP_NAME_GHOST,        // 船名幽霊船
    SHIP_NAME_GODSHIP,      // 船名神船
    SHIP_NAME_YGGDRASILL,   // 船名世界樹
    SHIP_NAME_CORAL,        // 船名珊瑚城
    SHIP_NAME_NARWHAL_ASSULT, //船名一角獣【散式】
    SHIP_NAME_NARWHAL_SHIELD, //船名一角獣【充式】
    SHIP_NAME_HAWK_MAMA,    //船名ホークママ
    SHIP_NAME_REDSHIELD,    //船名ヒノマリ
    SHIP_NAME_GATLING,      //船名付傘
    SHIP_COLOR_GREEN,       //緑船
    SHIP_COLOR_BLUE,        //青船
    SHIP_COLOR_RED,         //赤船
    SHIP_COLOR_ALL,         //全色船
    SHIP_COLOR_WHITE,       //白船
    SHIP_NAME_GREENSHIELD,  //船名碧迷
    SHIP_NAME_REDSPEAR,     //船名赤午
    SHIP_NAME_REDCOMMAND,   //船名赤刻
    SHIP_NAME_REDSTEEL,     //船名赤嵐
    SHIP_NAME_REDINTERCEPT, //船名赤遊
    SHIP_NAME_REDBRAVE,     //船名赤奏
    SHIP_NAME_REDGHOST,     //船名赤幽
    SHIP_NAME_REDYGGDRASILL,//船名赤尖
    SHIP_NAME_REDCORAL,     //船名赤勇
    SHIP_NAME_GREENGHOST,   //船名碧幽
    SHIP_NAME_GREENYGGDRASILL,//船名碧尖
    SHIP_NAME_BLUECORAL,    //船名蒼勇
    SHIP_NAME_BLUEDRAGON_ASSULT,//船名蒼猛
    SHIP_NAME_GREENDRAGON_ASSULT,//船名碧猛
    SHIP_NAME_BLUEBRAVE,    //船名蒼奏
    SHIP_NAME_GREENINTERCEPT,//船名碧遊
	SHIP_NAME_DEFINE_001,	// 船名アトランティス
	SHIP_NAME_DEFINE_002,	// 船名天輝
	SHIP_NAME_DEFINE_003,	// 船名白銀
	SHIP_NAME_DEFINE_004,	// 船名オスプレイ
	SHIP_NAME_DEFINE_005,	// 船名緋鷹
	STACK_COUNT_HIGH,			// スタック数が多い
	STACK_COUNT_LOW,			// スタック数が少ない
	MAX
}

public enum SKILL_CURSOR_TYPE
{
    ALLOW,
    ICON,
    ICON_SELECTABLE
}

public enum SKILL_NECESSARY_CONDITION
{
    NONE,
    SHIP_COLOR,
    BTL_SHIP_TYPE,
    BTL_SHIP_NAME,
}

/// <summary>
/// MAX is 0 and NONE is -1, so there is no job to loop over. A loop up to MAX runs zero times.
/// </summary>
public enum SOLDIER_JOB
{
    NONE = -1,  // 対象無し
    MAX = 0 
}

/// <summary>
/// NONE is -1, so SWORD_SKILL01 is 0 and MAX is 8, the count of real skills.
/// </summary>
public enum SOLDIER_SKILL
{
    NONE = -1,      // スキル無し
    SWORD_SKILL01,  // R一斉射撃
    ARCHER_SKILL01, // R連打掃射
    SHIELD_SKILL01, // SR_盾大砲
    FLY_SKILL01,    // SSR_ドラゴンオーブ
    GOBLIN01,       // SR_ポイズンクラウド
    HEALER_SKILL01, // SSR_聖母の祈り
    PROVOKE,        // 各種スキル向け挑発
    SWORD_POWER_UP, // 剣兵限定攻撃力アップ
    MAX,
}

/// <summary>
/// NONE is -1, so BGM_01 is 0 and MAX is the number of tracks.
/// </summary>
public enum SOUND_BGM_ID
{
    NONE = -1,
    BGM_01,
    MAX
}


/// <summary>
/// NONE is -1, so the first id, SE_005, has value 0. The number in a name is not its integer value.
/// </summary>
public enum SOUND_SE_BTL_ID
{
    NONE = -1,
    SE_005,             // キャラ大砲発車			cannon_02
    SE_006,             // キャラ召喚(鐘）			summon_06
    SE_007,             // キャラ召喚(だだ下がり爆弾）	".013"
    SE_008,             // キャラ召喚(昇天二連）		".014"
    SE_009,             // フェニックスのバフの爆発		summon_14
    SE_010,             // 竜の眷属召喚				".10"
    SE_011,             // 生命の泉展開				".09"
    SE_012,             // 竜の息吹
    SE_013,             // 船員権限ゲージ30%完了
    SE_014,             // 船員権限ゲージ50%完了
    SE_015,             // 船員権限ゲージ80%完了
    SE_016,             // 船員権限ゲージ満タン
    SE_017,             // マストブレーク
    VO_001,             // 放つ
    VO_002,             // 我が名は
    VO_003,             // 唸れ
    VO_004,             // 任せろ
    MAX
}

/// <summary>
/// NONE is -1 and JINGLE_01 is 0. MAX is the count of real ids, and the number in a name is not its
/// value.
/// </summary>
public enum SOUND_SE_SYS_ID
{
    NONE = -1,
    JINGLE_01,
    JINGLE_02,
    SE_001,
    SE_002,
    SE_003,
    SE_004,
    SE_018,
    SE_019,
    SE_020,
    MAX
}
                    
/// <summary>
/// The value is the multiplier minus one. For example, THREE is 2 for x3.
/// </summary>
public enum SPEED_MODE
{
    ONE,            // x1
    TWO,            // x2
    THREE,          // x3
}

public enum SPRITE_DISP_STATE
{
    NONE,
    READY,
    PLAY,
}

public enum STAMINA_ITEM_TYPE
{
    FULL,       // 回復
    VALUE,      // 指定値
}

/// <summary>
/// This is a bit set, so several states can hold at once. Test them with &amp;, not ==.
/// </summary>
[System.Flags]
public enum  STAR_GET_STATE
{
    /// <summary>
    /// NONE is 0, so an unset value means no star has been earned.
    /// </summary>
    NONE = 0,           // 未達成
    GET_FLAG = 1 << 0,  // やっつけた
    HP_HALF = 1 << 1,   // ダメージはわるいま
    HP_FULL = 1 << 2,   // まったくダメージかめらっていない
    /// <summary>
    /// MAX is 7, all three bits set. It means every star condition is met, not one past the last
    /// member.
    /// </summary>
    MAX = GET_FLAG | HP_HALF | HP_FULL, // MAX
}

/// <summary>
/// UPDATE is 0, so a zeroed value means replace rather than add.
/// </summary>
public enum STATUS_CHANGE_SAME_TYPE
{
    UPDATE,  // 更新の場合
    ADD,     // 加算の場合(チャンス表示用ゲージ影響有り)
    PLUS,    // 加算の場合(チャンス表示用ゲージ影響無し)
}

public enum STATUS_CHANGE_TARGET_TYPE
{
    ALL_UNIT,   // 全ユニット
    NEXT_UNIT,  // 次のユニット
}
