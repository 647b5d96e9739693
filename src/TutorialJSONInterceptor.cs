/*
 * Records JSON strings keyed by URL in a singleton and hands them back by partial URL match. It
 * also declares the enums for battle modes, ships, cameras, motions, targeting and related values.
 * The static Intercept is the way in: it stores a pair through AddJSON only while an instance
 * exists and Enable is true. Enable is reset to false on singleton awake and destroy, so capture
 * starts only after a caller turns it on. GetJSON reads the shared dictionary and ClearJSON
 * empties it; stored pairs stay after Enable is switched off, until ClearJSON runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialJSONInterceptor : SingletonBase<TutorialJSONInterceptor>
{
	/// <summary>
	/// Holds at most one JSON string per exact URL; only AddJSON fills it and only ClearJSON
	/// empties it.
	/// </summary>
	private Dictionary<string, string> m_json_dict = new Dictionary<string, string>();

	/// <summary>
	/// Gates Intercept only; AddJSON and GetJSON called directly ignore it.
	/// </summary>
	public bool Enable
	{
		get;
		set;
	}

    /// <summary>
    /// Can be called whether or not the singleton exists: with no instance, or with Enable false,
    /// the pair is dropped without error.
    /// </summary>
    public static void Intercept(string url, string json)
    {
        if (TutorialJSONInterceptor.Instance != null && TutorialJSONInterceptor.Instance.Enable)
        {
            TutorialJSONInterceptor.Instance.AddJSON(url, json);
        }
    }

    /// <summary>
    /// A key matches when it contains url as a substring, not by equality, and the first hit in
    /// dictionary enumeration order is returned; .NET leaves that order undefined, so if two keys
    /// contain url either value may come back. Example: stored key "api/quest/start?seq=3" is found
    /// by url "quest/start". An empty url is contained in every key, so it returns some entry
    /// whenever the dictionary is non-empty. A null url makes string.Contains throw
    /// ArgumentNullException once there is a key to test. No match returns null.
    /// </summary>
    public string GetJSON(string url)
	{
		foreach (string k in m_json_dict.Keys)
		{
			if (k.Contains(url))
				return m_json_dict[k];
		}

		return null;
	}

	/// <summary>
	/// First write wins: a second call with the same exact URL is ignored, so a later JSON for that
	/// URL never replaces the stored one until ClearJSON. A null url makes the dictionary throw
	/// ArgumentNullException.
	/// </summary>
	public void AddJSON(string url, string json)
	{
		if(!m_json_dict.ContainsKey(url))
			m_json_dict.Add(url, json);
	}

	/// <summary>
	/// Leaves Enable as it is, so capture goes on after clearing if it was on.
	/// </summary>
	public void ClearJSON()
	{
		m_json_dict.Clear();
	}
	
	/// <summary>
	/// Capture starts off each time the singleton wakes; a caller must set Enable to true before
	/// Intercept stores anything.
	/// </summary>
	protected override void OnSingletonAwake()
	{
		this.Enable = false;
	}

	/// <summary>
	/// Any Intercept call that still reaches this instance during teardown drops its pair.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		this.Enable = false;
	}
}

/// <summary>
/// NONE is -1, so QUEST starts at 0 and MAX equals 7, the count of the real battle kinds.
/// </summary>
public enum BATTLE_ID
{
	NONE = -1,
	QUEST,
	PVP,
	GA,
	TEST,
	GUILD,
	GVG,
	CONQUEST,

	MAX,
}

/// <summary>
/// NONE is 0, so a default-initialised field of this type reads NONE; the rest follow declaration
/// order, LOAD_TBL = 1 through NEXT_ROUND_LOOP = 18.
/// </summary>
public enum BATTLE_MODE
{
	NONE = 0,		
	LOAD_TBL,
	LOAD_ASSET_BUNDLE,
	LOAD,
	INIT,
	PVP_GA_SELECT_ENEMY,
	PVP_GA_BATTLE_WAIT,
	QUEST_BATTLE_INTRO,
	QUEST_BATTLE_WAIT,
	CHAIN_BATTLE_WAIT,
	GVG_BATTLE_INTRO,
	BATTLE,
	PRODUCT,
	PRODUCT_DRAMA,
	GA_ROUND_RESULT,
	RESULT,
	FRIEND_REQUEST,
	NEXT_SCENE,
	NEXT_ROUND_LOOP,
};

public enum BTL_SORTIE_LINE_TYPE
{
	FRONT,
	MIDDLE,
	BACK,
}

public enum AUTO_MODE
{
	OFF,
	ON,
}

/// <summary>
/// NODE0 through NODE17 take values 0 to 17 and MAX is 18, the node count; NONE = -1 lies outside
/// that range.
/// </summary>
public enum BRIDGE_NODE
{
	NONE = -1,
	NODE0,
	NODE1,
	NODE2,
	NODE3,
	NODE4,
	NODE5,
	NODE6,
	NODE7,
	NODE8,
	NODE9,
	NODE10,
	NODE11,
	NODE12,
	NODE13,
	NODE14,
	NODE15,
	NODE16,
	NODE17,
	MAX,
}

public enum BRIDGE_STATE
{
	NONE,			// ブリッジが進んでない
	BUILDING,		// もう少しで完成
	COMPLETE,		// 完成
}

/// <summary>
/// Values are implicit from NONE = 0, so inserting a member in the middle shifts every later value,
/// MAX included, and any stored number would then map to a different member.
/// </summary>
public enum BTL_CAMERA
{
	NONE,
	BATTLE_NORMAL,
	BATTLE_INIT_QUEST,
	BATTLE_INIT_FORT,
	BATTLE_INIT_PVP,
	BATTLE_WAIT_QUEST,
	BATTLE_WAIT_FORT,
	BATTLE_READY_QUEST,
	BATTLE_READY_FORT,
	BATTLE_READY_PVP,
	BATTLE_START,
	BATTLE_START_FORT,

	BATTLE_UPDATE_LINE,

	SKILL_NORMAL,
	SKILL_NORMAL_ACTION,
	SKILL_SHOOT,
	SKILL_SHOOT_ACTION,
	SKILL_RANGE,
	SKILL_RANGE_ACTION,
	SKILL_CANCEL,
	SKILL_END,

	FOCUS_NORMAL,

	SKILL_SELECT_ICON,
	SKILL_SELECT_ICON_ACTION,
	SKILL_RESERVE01,
	SKILL_RESERVE01_ACTION,
	SKILL_RESERVE02,
	SKILL_RESERVE02_ACTION,

	MAX,
}

public enum BTL_CAMERA_SHAKE
{
	SHAKE_NONE,
	SHAKE_1,
	SHAKE_2,
	SHAKE_3,
	SHAKE_4,
	SHAKE_5,

	MAX,
}

public enum BTL_CAMERA_TYPE
{
	NORMAL,
	FOCUS,
	MAX,
}

/// <summary>
/// NONE = -1 keeps the four motion ids at 0 to 3, with MAX = 4.
/// </summary>
public enum BTL_CAM_MOT_ID
{
	NONE = -1,

	CAMERA_EXPLODE_SHAKE,
	CAMERA_FULL_BROKEN,
	CAMERA_HALF_BROKEN,
	CAMERA_SHAKE,

	MAX,
}

public enum BTL_CHARA_TYPE
{
	NONE = -1,

	SOLDIER,
	HERO,

	MAX,
}

public enum BTL_EFF_FORCE_TYPE
{
	OFF,
	FORCE,
	FORCE_DEAD,
}

public enum BTL_HERO_TYPE
{
	SWORD,
	ARCHER,
	SHIELD,

	MAX
}

public enum BTL_LOG_TYPE
{
	SHIP,
	HERO,

	MAX,
}

/// <summary>
/// IDLE is 0 and ATTACK_BOXER 33, so MAX is 34; NONE = -1 is outside that range.
/// </summary>
public enum BTL_MOTION
{
	NONE = -1,

	IDLE,
	IDLE_SWIM,
	WALK,
	ATTACK_01,
	ATTACK_02,
	ATTACK_03,
	DAMAGE,
	HUKITOBI,
	DEATH,
	SWIM,
	SKILL_ATTACK_01,
	SKILL_ATTACK_02,
	SKILL_ATTACK_03,
	SKILL_ATTACK_04,
	SKILL_ATTACK_05,
	SKILL_ATTACK_06,
	SKILL_ATTACK_07,
	SKILL_ATTACK_08,
	SKILL_ATTACK_09,
	SKILL_ATTACK_10,
	SKILL_SUPPORT_01,
	GUNNER_SKILL_SHIP_01,
	GUNNER_WALK,
	GUNNER_IDLE,
	GUNNER_SAILING,
	GUNNER_ORDER,
	WIN,
	WIN_SWIM,
	WIN_GUNNER,
	WIN_GUNNER_SWIM,
	IDLE_AJITO_GYM,
	IDLE_AJITO_LYING,
	COUNTER_ATTACK,
	ATTACK_BOXER,

	MAX,
}

/// <summary>
/// Values rise from MOVE = 0 to RESULT = 4 in declaration order, so integer comparisons between
/// them follow that order.
/// </summary>
public enum BTL_MOT_PRIO
{
	MOVE,
	ATTACK,
	DAMAGE,
	DEATH,
	RESULT,
}

public enum BTL_MOVE_TYPE
{
	JUMP,
	BRIDGE,
	FLY,
	SHIP_OBJ,
}

public enum BTL_NODE
{
	NONE = -1,

	VECTOR,
	KOSI,
	BUKI_R,
	BUKI_L,

	MAX,
}

public enum BTL_NODE_TYPE
{
	GLOBAL,
	POS,
	MATRIX,
	POS_SET,
	MATRIX_SET,
	POS_ROT,
	POS_SET_ROT,
	POS_NO_ROT,
	POS_NO_ROT_SET,
	POS_ROT_SKILL_Z,
}

public enum BTL_OBJ_COLI_TYPE
{
	SPHERE,
	CYLINDER,

	MAX,
}

public enum BTL_OBJ_TYPE
{
	NONE = -1,

	CHARA,
	SHIP_OBJ,
	MONSTER,
	MOTHER_CANNON,
	STAGE,
}

public enum BTL_SE
{
	NONE,

}

public enum BTL_SHIP_BASE_OBJ_NODE
{
	BASE_OBJ01,
	BASE_OBJ02,
	BASE_OBJ03,
	BASE_OBJ04,
	BASE_OBJ05,

	MAX,
}

/// <summary>
/// UP_ colours are 0 to 3 and DOWN_ colours 4 to 7 in the same colour order, so each DOWN value is
/// its UP value plus 4; MAX is 8.
/// </summary>
public enum BTL_SHIP_BUFF_EFFECT_TYPE
{
	UP_WHITE,
	UP_RED,
	UP_GREEN,
	UP_BLUE,
	DOWN_WHITE,
	DOWN_RED,
	DOWN_GREEN,
	DOWN_BLUE,

	MAX,
}

/// <summary>
/// CANNON01 is 0, so CANNONnn has value nn - 1 and MAX = 14 counts them; for example CANNON10 is 9.
/// </summary>
public enum BTL_SHIP_CANNON_NODE
{
	CANNON01,
	CANNON02,
	CANNON03,
	CANNON04,
	CANNON05,
	CANNON06,
	CANNON07,
	CANNON08,
	CANNON09,
	CANNON10,
	CANNON11,
	CANNON12,
	CANNON13,
	CANNON14,

	MAX,
}

public enum BTL_SHIP_HERO_NODE
{
	HERO_POS01,
	HERO_POS02,
	HERO_POS03,
	HERO_POS04,
	HERO_POS05,

	MAX,
}

public enum BTL_SHIP_MOTION_TYPE
{
	NONE = -1,

	IDLE,
	MOVE,
	DEAD,
	ATTACK_01,
	ATTACK_02,
	ATTACK_03,
	ATTACK_04,
	ATTACK_05,
}

/// <summary>
/// NONE is 0 and MOTHER 1, so an unset field reads NONE.
/// </summary>
public enum BTL_SHIP_NAME
{
	NONE,

	MOTHER,
	BRAVE,
	PLAN,
	SPEAR,
	COMMAND,
	SHIELD,
	STEEL,
	INTERCEPT,
	DRAGON_ASSULT,
	DRAGON_DEFENSE,
	WHALE,
	ARCADIA,
	QUEEN,
	CANNNON,
	SLING,
	VARISTOR,
	LIGHTNING,
	CANNON_HEAL,
	SOUND,
	HEAL,
	FIRE_SHIP,
	MONSTER,
	OTHER,
	CANNON_ASSULT,
	GHOST,
	GODSHIP,
	YGGDRASILL,
	CORAL,
	NARWHAL_ASSULT,
	NARWHAL_SHIELD,
	HAWK_MAMA,
	REDSHIELD,
	GATLING,
	GREENSHIELD,
	REDSPEAR,
	REDCOMMAND,
	REDSTEEL,
	REDINTERCEPT,
	REDBRAVE,
	REDGHOST,
	REDYGGDRASILL,
	REDCORAL,
	GREENGHOST,
	GREENYGGDRASILL,
	BLUECORAL,
	BLUEDRAGON_ASSULT,
	GREENDRAGON_ASSULT,
	BLUEBRAVE,
	GREENINTERCEPT,

	DEFINE_001,
	DEFINE_002,
	DEFINE_003,
	DEFINE_004,
	DEFINE_005,
}

/// <summary>
/// SHIP_OBJ01 to SHIP_OBJ30 are 0 to 29, MAST_FLAG is 30 and MAX is 31, counting the flag node.
/// </summary>
public enum BTL_SHIP_OBJ_NODE
{
	SHIP_OBJ01,
	SHIP_OBJ02,
	SHIP_OBJ03,
	SHIP_OBJ04,
	SHIP_OBJ05,
	SHIP_OBJ06,
	SHIP_OBJ07,
	SHIP_OBJ08,
	SHIP_OBJ09,
	SHIP_OBJ10,
	SHIP_OBJ11,
	SHIP_OBJ12,
	SHIP_OBJ13,
	SHIP_OBJ14,
	SHIP_OBJ15,
	SHIP_OBJ16,
	SHIP_OBJ17,
	SHIP_OBJ18,
	SHIP_OBJ19,
	SHIP_OBJ20,
	SHIP_OBJ21,
	SHIP_OBJ22,
	SHIP_OBJ23,
	SHIP_OBJ24,
	SHIP_OBJ25,
	SHIP_OBJ26,
	SHIP_OBJ27,
	SHIP_OBJ28,
	SHIP_OBJ29,
	SHIP_OBJ30,
	
	MAST_FLAG,

	MAX,
}

public enum BTL_SHIP_RAM_NODE
{
	RAM01,

	MAX,
}

public enum BTL_SHIP_TYPE
{
	NONE = -1,

	MOTHER,
	TRANS,
	ARMOR,
	FRIGATE,
	RESOURCE_GOLD,
	RESOURCE_FOOD,
	MONSTER,
	FORT,
	FORT_SUB,
	TREASURE,
	DRAGON_TRANS,
	DRAGON_ARMOR,
	// Read by battle and sortie code of a later version; no ship data of this version has them.
	MAST,
	CORE,
	DEFAULT,

	MAX,
}

/// <summary>
/// Three blocks of 14 in the same order: ALL starts at 0, MIKATA at 14, TEKI at 28, and MAX is 42.
/// The same kind sits 14 apart between blocks, for example ALL_CHARA_BOXER 9, MIKATA_CHARA_BOXER
/// 23, TEKI_CHARA_BOXER 37.
/// </summary>
public enum BTL_SITE_EFFECT_TGT
{
	ALL,
	ALL_CHARA_SWORD,
	ALL_CHARA_GUNNER,
	ALL_CHARA_GIANT,
	ALL_CHARA_THIEF,
	ALL_CHARA_FLY,
	ALL_CHARA_CASTER,
	ALL_CHARA_KNIGHT,
	ALL_CHARA_CANNONEER,
	ALL_CHARA_BOXER,
	ALL_GREEN,
	ALL_BLUE,
	ALL_RED,
	ALL_WHITE,

	MIKATA,
	MIKATA_CHARA_SWORD,
	MIKATA_CHARA_GUNNER,
	MIKATA_CHARA_GIANT,
	MIKATA_CHARA_THIEF,
	MIKATA_CHARA_FLY,
	MIKATA_CHARA_CASTER,
	MIKATA_CHARA_KNIGHT,
	MIKATA_CHARA_CANNONEER,
	MIKATA_CHARA_BOXER,
	MIKATA_GREEN,
	MIKATA_BLUE,
	MIKATA_RED,
	MIKATA_WHITE,

	TEKI,
	TEKI_CHARA_SWORD,
	TEKI_CHARA_GUNNER,
	TEKI_CHARA_GIANT,
	TEKI_CHARA_THIEF,
	TEKI_CHARA_FLY,
	TEKI_CHARA_CASTER,
	TEKI_CHARA_KNIGHT,
	TEKI_CHARA_CANNONEER,
	TEKI_CHARA_BOXER,
	TEKI_GREEN,
	TEKI_BLUE,
	TEKI_RED,
	TEKI_WHITE,

	MAX,
}

public enum BTL_SKILL_TYPE
{
	ACTIVE,
	ACTIVE_SELF,
	PASSIVE,
	SUB,
	EVENT,
}

public enum BTL_SORTIE_LINE
{
	NONE,

	INIT_FRONT,
	INIT_BACK,
	FRONT_INIT,
	FRONT_BACK,
	BACK_INIT,
	BACK_FRONT,

	MAX,
}

public enum BTL_SPRITE
{
	NONE = -1,

	HP_BAR_ATTACK,
	HP_BAR_DEFENSE,
	HP_BAR_LEADER_ATTACK,
	HP_BAR_LEADER_DEFENSE,
	TARGET_CURSOR,
	MAX
}

/// <summary>
/// NONE here is 13, not 0, so default(BTL_TGT_TYPE) and an unset field read as ANY.
/// </summary>
public enum BTL_TGT_TYPE
{
	ANY,		// 全部
	UNIT,		// UNIT
	SHIP_OBJECT,		// 船
	WEAPON,		// 兵器

	RESOURCE,		// 資源マス
	MAST,		// マスト

	SOLDIER,		// 雑魚兵英雄指定
	HERO,		// 英雄指定
	RANGE_LONG,		// 自分の船 兵器 資源 英雄以外
	RANGE_CLOSE,		// 相手の船
	HEAL,		// 回復対象UNIT相手の船 兵器 英雄 資源以外
	HEAL_UNIT,		// 回復対象UNIT
	HEAL_SHIP,		// 回復対象船 兵器 英雄 資源以外

	NONE,

	BTL_SHIP_TYPE_MOTHER,		// マザー船のみ
	BTL_SHIP_TYPE_TRANS,		// 輸送船のみ
	BTL_SHIP_TYPE_FRIGATE,		// フリゲートのみ
	BTL_SHIP_TYPE_ARMOR,		// 装甲艦のみ
	BTL_SHIP_TYPE_SUPPORT,		// サポート船のみ
	BTL_SHIP_TYPE_RESOURCE,		// 資源マスのみ
	BTL_SHIP_TYPE_TRAP,		// トラップのみ
	BTL_SHIP_TYPE_MONSTER,		// モンスターのみ
	BTL_SHIP_TYPE_FORT,		// フォートのみ

	TRANS_ARMOR,		// 輸送艦と装甲艦両方
	FLY,		// 空を飛ぶもの

	SHIP_LINE_FRONT,		// 前列
	SHIP_LINE_MIDDLE,		// 中列
	SHIP_LINE_BACK,		// 後列

	MAX,
}

public enum BTL_TIME_OF_DAY
{
	DAY,
	NIGHT,

	MAX,
}

public enum BUFF_DEBUFF
{
	BUFF,
	DEBUFF,
	OTHER,
}

public enum BUKI_TYPE
{
	RIGHT,
	LEFT,
	MAX,
}

/// <summary>
/// NONE = -1 leaves CLOSE at 0 and LONG at 1, with MAX = 2 as their count.
/// </summary>
public enum ATK_TYPE
{
	NONE = -1,
	CLOSE,
	LONG,
	MAX
}

/// <summary>
/// Values run 0 to 17 by declaration order; STACK_COUNT_HIGH follows ST_ID as 16.
/// </summary>
public enum ATTACK_CHANGE_TYPE
{
	NONE,		// なし
	HP_HIGH,		// HPの値が多い
	HP_LOW,		// HPの値が少ない
	PARALYSIS,		// 麻痺状態
	POISON,		// 毒状態
	BARRIER,		// バリア
	BUFF,		// バフ状態
	DEBUFF,		// デバフ状態
	HERO,		// 英雄
	SHIP,		// 船
	UNIT_TYPE,		// 職
	BTL_SHIP_TYPE,		// 船
	COLOR,		// 属性
	LACERATION,	// 裂傷
	BURN,		// 火傷
	ST_ID,		// ステートID

	STACK_COUNT_HIGH,	// 積み重なりの多い
	STACK_COUNT_LOW,	// 積み重なりの少ない
}

public enum ATTACK_COLI_TYPE
{
	SPHERE,
	CIRCLE,
	CAPSULE,
	BOX,
	
	MAX,
}

public enum ATK_TGT
{
	TARGET,
	AREA,
	BRIDGE,
	SHIP,

	AREA_TARGET,
	AREA_TARGET_EXCEPT_MYSELF,
	AREA_MIN_HP,
	AREA_MAX_HP,

	AREA_MIN_DISTANCE,
	AREA_MAX_DISTANCE,
	AREA_MIN_ATK,
	AREA_MAX_ATK,

	AREA_MAX_HEIGHT,
	AREA_MIN_HEIGHT,

	RANDOM,
	AREA_MIN_HOUGEKI,
	AREA_MAX_HOUGEKI,
	AREA_MIN_SOUTEN,
	AREA_MAX_SOUTEN,
	AREA_HERO_MIN_DISTANCE,
	AREA_HERO_MAX_DISTANCE,
	AREA_HERO_MIN_ATK,
	AREA_HERO_MAX_ATK,
	
	MAX,
}

public enum ATTACK_ACTION_TYPE
{
	NONE,
	NORMAL,
	SKILL,
	ALL,
}

public enum ATTACK_TGT_TYPE
{
	NONE,

	SHIP_OBJ,
	SHIP,
	CHARA,
	MONSTER,

	ALL,
}

public enum BOM_TYPE
{
	NONE,

	TIME,
	HIT,
	HIT_YUKA,
	HIT_VECTOR,
	BOM,
	BOM_TIME,
	BOM_TIME_HIT,
	BOM_HIT_YUKA,
}

public enum AD_TYPE
{
	ATTACK,
	DEFENSE,
}

public enum ATK_RANGE_TYPE
{
	MOVE_ALL_RANGE,
	MY_SHIP_ONLY,
}

/// <summary>
/// HERO_EFFECT is -1 and NONE 0; from PLAYER_LEVEL_OVER = 1 the rest count up one by one, so
/// PLAYER_LEVEL_UNDER is 2 and HERO_COLOR_DISABLED 3.
/// </summary>
public enum BattleConditionTypeDef
{
	HERO_EFFECT = -1,			// 英雄所持効果
	NONE = 0,					// 条件なし
	PLAYER_LEVEL_OVER = 1,		// 指定レベル以上
	PLAYER_LEVEL_UNDER,			// 指定レベル以下
	HERO_COLOR_DISABLED,		// 属性指定の英雄を使えない
	HERO_COLOR_LIMIT,			// 属性指定の英雄のみを使える
	HERO_COLOR_COUNT,			// 同属性の英雄を指定以上使えない
	HERO_UNIT_TYPE_DISABLED,	// 使用不可の職に含まれる英雄を使えない
	HERO_UNIT_TYPE_LIMIT,		// 使用可能の職に含まれる英雄のみを使える
	HERO_ID_CONTAIN,			// 指定の英雄を含まないと使えない
	HERO_ID_DISABLED,			// 指定の英雄を使えない
	HERO_ID_HAVE,				// 指定の英雄を持つと使えない
	HERO_PERSONAL_ID_CONTAIN,	// 指定の所有している英雄を含まないと使えない
	HERO_PERSONAL_ID_DISABLED,	// 指定の所有している英雄を使えない
	HERO_PERSONAL_ID_HAVE,		// 指定の所有している英雄を持つと使えない
	HERO_RARITY_OVER,			// 指定レアリティ以上の英雄を含まないと使えない
	HERO_RARITY_UNDER,			// 指定レアリティ以下の英雄しか使えない
	SHIP_COLOR_DISABLED,		// 属性指定の戦闘船を使えない
	SHIP_COLOR_COUNT,			// 同属性の戦闘船を指定以上使えない
	SHIP_CONTAIN,				// 指定の戦闘船を含まないと使えない
	SHIP_DISABLED,				// 指定の戦闘船を使えない
	LEAGUE_OVER,				// リーグ以上
	LEAGUE_UNDER,				// リーグ以下
	GA_LEAGUE_OVER,				// GAリーグ以上
	GA_LEAGUE_UNDER,			// GAリーグ以下
	HERO_BASE_RARITY_OVER,		// 下位レアリティ合計値以上
	HERO_BASE_RARITY_UNDER,		// 下位レアリティ合計値以下
	HERO_COUNT,					// 配置した英雄の数
	HERO_UNIT_TYPE_COUNT,		// 配置した英雄の内、指定の職にいる英雄の数
	LEGEND_HERO_DISABLED,		// 伝説キャラを使用禁止
	LEGEND_HERO_LIMIT,			// 伝説キャラ以外を使用禁止
	LEGEND_HERO_CONTAIN,		// 伝説キャラを含むと使えない
	LEGEND_HERO_HAVE,			// 伝説キャラを持つと使えない
	LEGEND_HERO_COUNT_UNDER,	// 伝説キャラを指定数より下にする
	LEGEND_HERO_TYPE_COUNT_OVER,// 伝説キャラは1タイプを指定数より多くできない
	LEGEND_HERO_TYPE_CREW_SLOT_COUNT_OVER,	// 伝説キャラは1タイプの送れる最大人数
}

/// <summary>
/// Numbering starts at 1, so the default 0 of an unset field matches no named mission type;
/// DAMAGE_RATE is 4.
/// </summary>
public enum BattleMissionTypeDef
{
	SURVIVE = 1,		// 生存
	TIME_LIMIT,			// 時間制限
	SURVIVE_SHIP,		// 船生存
	DAMAGE_RATE,		// ダメージ

}

public enum CAMERA_OFF_TYPE
{
	NONE,
	XZ_OFF,
	SIZE_OFF,
	XZ_SIZE_OFF,
}

public enum CAMERA_TARGET_TYPE
{
	NONE,

	ATTACK_INIT_POS,
	DEFENSE_INIT_POS,
	DEFENSE_END_LINE,
	SKILL_TARGET,
	SKILL_OWNER,
}

public enum CHARA_EXIST
{
	OFF,
	ON,
}

public enum CHARA_MOVE_STATE
{
	WAIT,
	SHIP_MOVE,
	BRIDGE_MOVE,
}

public enum CHARA_SKILL_EXT_IDX
{
	TGT_PL_IDX,

	TGT_SHIP_IDX,			// 成功時、失敗時にしようする
	TGT_IDX			// 成功時、失敗時にしようする
}

public enum CHARA_SKILL_IDX
{
	PL_IDX,
	CHARA_IDX,
}

public enum CHARA_STATE
{
	LIVE,
	LIVE_WAIT,
	DEAD,
	DEAD_WAIT,
}

public enum COLLISION_HIT_TYPE
{
	NO_HIT,
	OCEAN,
	SHIP,
}

public enum CONQUEST_LOG_TYPE
{
	DEFENCE,
	ATTACK,
}

/// <summary>
/// NONE is 0, so an unset field of this type reads NONE.
/// </summary>
public enum CONQUEST_RAIDER_SKILL_NECESSARY
{
	NONE,
	UNIT_COUNT_HIGH,
	UNIT_COUNT_LOW,
	HERO_BATTLE_COUNT_HIGH,
	HERO_BATTLE_COUNT_LOW,
}

public enum CONQUEST_RAIDER_SKILL_TYPE
{
	NONE,
	STAGE_EFFECT,
	MIKATA_BATTLE_STATUS_RATE,
	TEKI_BATTLE_STATUS_RATE,
	CONQUEST_POINT_ADD_RATE,
	CONQUEST_POINT_GUARD_RATE,
	BATTLE_SKIP,
	KEEP_HERO_BATTLE_COUNT,
}

public enum CREW_ACCESSORY_POS
{
	TOP,
	UNDER,
}
