/*
 * Gathers the battle layer's shared static state and helpers: enum-name string tables,
 * skill-condition checks, attack unique counters, math and angle utilities, a seedable random
 * source, collision tests for attacks and characters, and the full damage pipeline.
 * CalcDamagePoint is the main consumer. It combines colour tables, passive and status-change
 * multipliers, guard rates, random spread and criticals, then applies the invalid, miss, barrier
 * and blocking outcomes. All state lives in static fields, so Init, which builds the string tables
 * through SetStringTable, must run before any Get*String call or any damage type that reaches the
 * default branch of CalcDamagePoint. Random draws go through BTL_RAND_I, so the order of calls
 * inside the damage path decides which values a seeded run reproduces. The time helpers read and
 * rewrite BtlDef frame fields, which SetGameSpeedRate, SetGameStop and SetTimeSpeed keep in step
 * with each other.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;

public class BtlFunc
{
	/// <summary>
	/// Profile levels run from OFF (0) up to DETAIL (3), with MAX as the count; s_profile_lv holds
	/// one of these values and Init resets it to OFF.
	/// </summary>
	public static int PROFILE_LV_OFF = 0;
	public static int PROFILE_LV_CATEGORY = 1;
	public static int PROFILE_LV_CLASS = 2;
	public static int PROFILE_LV_DETAIL = 3;
	public static int PROFILE_LV_MAX = 4;

	//--------------------------
	// メンバ
	//--------------------------
	// 攻撃UNIQ
	public static int s_attack_uniq = 0;
	// プロファイルが有効なレベル
	public static int s_profile_lv = 0;
	// 攻撃モーションUNIQ
	public static int s_attack_motion_uniq = 0;

	//--------------------------
	// 戦闘オブジェクトワーク
	//--------------------------
	public static List<BtlObject> s_work_btl_object_list = new List<BtlObject>();

	// クリティカル貫通が有効か
	public static bool s_is_on_critical_penetrate = false;
	public static float s_move_speed_min = 0.0f;
	public static float s_move_speed_max = 0.0f;
	public static bool s_is_on_st_change_attack = false;

	//--------------------------
	// ノード名
	//--------------------------
	public static string[] s_btl_node_name = new string[] { "vector", "chest", "weapon_r", "weapon_l" };
	/// <summary>
	/// In each node table the array position is the slot index, so the two-digit suffix is the
	/// index plus one (_baseobj_01_ sits at index 0).
	/// </summary>
	public static string[] s_btl_base_obj_node_name = new string[] { "_baseobj_01_", "_baseobj_02_", "_baseobj_03_", "_baseobj_04_", "_baseobj_05_" };
	/// <summary>
	/// Thirty numbered ship-object slots, followed by MastNodeConst.s_mast_node_name as the last
	/// entry at index 30.
	/// </summary>
	public static string[] s_btl_ship_obj_node_name = new string[] {
		"_shipobj_01_", "_shipobj_02_", "_shipobj_03_", "_shipobj_04_", "_shipobj_05_",
		"_shipobj_06_", "_shipobj_07_", "_shipobj_08_", "_shipobj_09_", "_shipobj_10_",
		"_shipobj_11_", "_shipobj_12_", "_shipobj_13_", "_shipobj_14_", "_shipobj_15_",
		"_shipobj_16_", "_shipobj_17_", "_shipobj_18_", "_shipobj_19_", "_shipobj_20_",
		"_shipobj_21_", "_shipobj_22_", "_shipobj_23_", "_shipobj_24_", "_shipobj_25_",
		"_shipobj_26_", "_shipobj_27_", "_shipobj_28_", "_shipobj_29_", "_shipobj_30_",
		MastNodeConst.s_mast_node_name };
	/// <summary>
	/// Fourteen cannon slots, with _basecannon_01_ at index 0.
	/// </summary>
	public static string[] s_btl_cannon_node_name = new string[] {
		"_basecannon_01_", "_basecannon_02_", "_basecannon_03_", "_basecannon_04_", "_basecannon_05_",
		"_basecannon_06_", "_basecannon_07_", "_basecannon_08_", "_basecannon_09_", "_basecannon_10_",
		"_basecannon_11_", "_basecannon_12_", "_basecannon_13_", "_basecannon_14_" };
	public static string[] s_btl_ram_node_name = new string[] { "_embolum_01_" };
	public static string[] s_btl_mast_node_name = new string[] { "_mast_01_", "_mast_02_", "_mast_03_" };
	public static string[] s_btl_hero_node_name = new string[] { "_heropos_01_", "_heropos_02_", "_heropos_03_", "_heropos_04_", "_heropos_05_" };
	public static string s_btl_flag = "_common_flag_";
	public static string s_btl_ram = "_embolum_";
	public static string s_btl_grid = "_grid_";

	// ビルボード用回転
	private static UnityEngine.Quaternion bill_qua = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0.0f, 180.0f, 0.0f));

	//--------------------------
	// デバッグ処理
	//--------------------------
	public static void DEBUG_BREAK() 
	{

	}

	/// <summary>
	/// Throws GeneralException on every call, so no line after the call in the caller runs.
	/// </summary>
	public static void DEBUG_EXCEPTION() 
	{
		throw new GeneralException();
	}
	
	public static void DEBUG_WARNING(string str)
	{

	}

	public static void DEBUG_LOG(string str)
	{

	}

	public static void PROFILE_START(string str, int lv = 1)
	{

	}

	public static void PROFILE_END(int lv = 1)
	{

	}

	//--------------------------
	// ランダム
	//--------------------------
	private static System.Random s_rand = null;

	/// <summary>
	/// While AI mode is on, s_rand_seed_stock holds a value drawn by BTL_RAND_AI_MODE_ON.
	/// BTL_RAND_AI_MODE_OFF reseeds with it, so however many draws happen during AI mode, the
	/// sequence afterwards is the same.
	/// </summary>
	private static bool s_rand_ai_mode = false;
	private static int s_rand_seed_stock = 0;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
	    // The string tables are rebuilt first so that enum-name lookups are ready; the counters
	    // and the AI random mode then go back to zero and off. s_rand and
	    // s_is_on_critical_penetrate keep whatever values they already had.
	    SetStringTable();
		s_attack_uniq = 0;
		s_profile_lv = 0;
		s_attack_motion_uniq = 0;
		s_rand_ai_mode = false;
		s_rand_seed_stock = 0;
	}



	//--------------------------
	// 文字列への変更
	//--------------------------
	public static string[] s_str_atk_tgt;
	public static string[] s_str_hit_tgt;
	public static string[] s_str_fly_tgt_type;
	public static string[] s_str_passive_tgt;
	public static string[] s_str_passive_type;
	public static string[] s_str_btl_ship_type;
    public static string[] s_str_btl_tgt_type;
    public static string[] s_str_damage_type;
	public static string[] s_str_skill_condition;
	public static string[] s_str_site_effect_tgt;

	/// <summary>
	/// 文字列テーブルの設定
	/// </summary>
	public static void SetStringTable()
	{
		// Each table is sized by its enum's MAX member and holds member names for 0..MAX-1, so
		// every Get*String method is a plain array read. A value of MAX or above, or a negative
		// value, throws IndexOutOfRangeException, and a lookup made before this method runs throws
		// NullReferenceException.
		s_str_atk_tgt = new string[(int)ATK_TGT.MAX];
		s_str_hit_tgt = new string[(int)HIT_TGT.MAX];
		s_str_fly_tgt_type = new string[(int)FLY_TGT_TYPE.MAX];
		s_str_passive_tgt = new string[(int)PASSIVE_TGT.MAX];
		s_str_passive_type = new string[(int)PASSIVE_TYPE.MAX];
		s_str_btl_ship_type = new string[(int)BTL_SHIP_TYPE.MAX];
		s_str_btl_tgt_type = new string[(int)BTL_TGT_TYPE.MAX];
		s_str_damage_type = new string[(int)DAMAGE_TYPE.MAX];
		s_str_skill_condition = new string[(int)SKILL_CONDITION.MAX];
		s_str_site_effect_tgt = new string[(int)BTL_SITE_EFFECT_TGT.MAX];

	    for(int i = 0; i < (int)ATK_TGT.MAX; i++)
		{
	        // If an integer in 0..MAX-1 has no named member, Enum.ToString returns its digits, so
	        // that table slot holds a numeric string instead of a name.
	        ATK_TGT itr = (ATK_TGT)i;
			s_str_atk_tgt[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)HIT_TGT.MAX; i++)
		{
	        HIT_TGT itr = (HIT_TGT)i;
			s_str_hit_tgt[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)FLY_TGT_TYPE.MAX; i++)
		{
	        FLY_TGT_TYPE itr = (FLY_TGT_TYPE)i;
			s_str_fly_tgt_type[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)PASSIVE_TGT.MAX; i++)
		{
	        PASSIVE_TGT itr = (PASSIVE_TGT)i;
			s_str_passive_tgt[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)PASSIVE_TYPE.MAX; i++)
		{
	        PASSIVE_TYPE itr = (PASSIVE_TYPE)i;
			s_str_passive_type[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)BTL_SHIP_TYPE.MAX; i++)
		{
	        BTL_SHIP_TYPE itr = (BTL_SHIP_TYPE)i;
			s_str_btl_ship_type[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)BTL_TGT_TYPE.MAX; i++)
		{
	        BTL_TGT_TYPE itr = (BTL_TGT_TYPE)i;
			s_str_btl_tgt_type[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)DAMAGE_TYPE.MAX; i++)
		{
	        DAMAGE_TYPE itr = (DAMAGE_TYPE)i;
			s_str_damage_type[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)SKILL_CONDITION.MAX; i++)
		{
	        SKILL_CONDITION itr = (SKILL_CONDITION)i;
			s_str_skill_condition[i] = itr.ToString();
		}

	    for(int i = 0; i < (int)BTL_SITE_EFFECT_TGT.MAX; i++)
		{
	        BTL_SITE_EFFECT_TGT itr = (BTL_SITE_EFFECT_TGT)i;
			s_str_site_effect_tgt[i] = itr.ToString();
		}
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetAtkTgtString(ATK_TGT atk_tgt)
    {
		return s_str_atk_tgt[(int)atk_tgt];
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetHitTgtString(HIT_TGT hit_tgt)
    {
		return s_str_hit_tgt[(int)hit_tgt];
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetFlyTgtTypeString(FLY_TGT_TYPE fly_tgt_type)
    {
		return s_str_fly_tgt_type[(int)fly_tgt_type];
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetPassiveTgtString(PASSIVE_TGT passive_tgt)
    {
		return s_str_passive_tgt[(int)passive_tgt];
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetPassiveTypeString(PASSIVE_TYPE passive_type)
    {
		return s_str_passive_type[(int)passive_type];
	}

	/// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetBtlShipTypeString(BTL_SHIP_TYPE ship_type)
    {
		return s_str_btl_ship_type[(int)ship_type];
	}

    /// <summary>
    /// 文字列で取得
    /// </summary>
    public static string GetBtlTgtTypeString(BTL_TGT_TYPE tgt_type)
    {
        return s_str_btl_tgt_type[(int)tgt_type];
    }

    /// <summary>
    /// 文字列で取得
    /// </summary>
	public static string GetDamageTypeString(DAMAGE_TYPE damage_type)
    {
		// CalcHeroCountRate and CalcShipCountRate run substring checks such as HERO_COUNT, MIKATA
		// and HIGH on the returned name, so renaming a DAMAGE_TYPE member changes damage results.
		return s_str_damage_type[(int)damage_type];
	}

	/// <summary>
	/// 文字列で取得
	/// </summary>
	public static string GetSkillConditionString(SKILL_CONDITION skill_condition)
	{
		return s_str_skill_condition[(int)skill_condition];
	}

	/// <summary>
	/// 文字列で取得
	/// </summary>
	public static string GetSiteEffectTgtString(BTL_SITE_EFFECT_TGT site_effect_tgt)
	{
		// IsAvaibleSiteEffect filters on substrings of this name (MIKATA, TEKI, CHARA, unit words
		// and colour words), so the member names are part of the behaviour.
		return s_str_site_effect_tgt[(int)site_effect_tgt];
	}

	/// <summary>
	/// 式計算（計算条件が満たされているかの判定を行う）
	/// </summary>
	public static bool CalcSkillConditionOne_SHIP(SKILL_CONDITION condition_type, float condition_val, BTL_SHIP_TYPE ship_type)
	{
		// Returns true only when condition_type names the given ship type. The dragon types also
		// satisfy their base condition: DRAGON_TRANS passes both SHIP_TYPE_TRANS and
		// SHIP_TYPE_DRAGON_TRANS, while TRANS does not pass SHIP_TYPE_DRAGON_TRANS. Any ship type
		// without a case returns false.
		bool result = false;

		switch (ship_type)
		{
			case BTL_SHIP_TYPE.MOTHER:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_MOTHER)
				{
					result = true;
				}
				break;
			case BTL_SHIP_TYPE.TRANS:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_TRANS)
				{
					result = true;
				}
				break;
			case BTL_SHIP_TYPE.ARMOR:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_ARMOR)
				{
					result = true;
				}
				break;
			case BTL_SHIP_TYPE.FRIGATE:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_FRIGATE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_TYPE.DRAGON_TRANS:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_TRANS
				|| condition_type == SKILL_CONDITION.SHIP_TYPE_DRAGON_TRANS)
				{
					result = true;
				}
				break;
			case BTL_SHIP_TYPE.DRAGON_ARMOR:
				if (condition_type == SKILL_CONDITION.SHIP_TYPE_ARMOR
				|| condition_type == SKILL_CONDITION.SHIP_TYPE_DRAGON_ARMOR)
				{
					result = true;
				}
				break;
		}

		return result;
	}

	/// <summary>
	/// 式計算（計算条件が満たされているかの判定を行う）
	/// </summary>
	public static bool CalcSkillConditionOne_SHIP_NAME(SKILL_CONDITION condition_type, float condition_val, BTL_SHIP_NAME ship_name)
	{
		// One-to-one check: each listed ship name passes only its own SHIP_NAME_ condition, and a
		// ship name with no case here returns false for every condition.
		bool result = false;

		switch (ship_name)
		{
			case BTL_SHIP_NAME.MOTHER:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_MOTHER)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.BRAVE:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_BRAVE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.PLAN:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_PLAN)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.SPEAR:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_SPEAR)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.COMMAND:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_COMMAND)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.SHIELD:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_SHIELD)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.STEEL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_STEEL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.INTERCEPT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_INTERCEPT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DRAGON_ASSULT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DRAGON_ASSULT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DRAGON_DEFENSE:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DRAGON_DEFENSE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.WHALE:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_WHALE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.ARCADIA:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_ARCADIA)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.QUEEN:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_QUEEN)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.CANNNON:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_CANNNON)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.SLING:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_SLING)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.VARISTOR:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_VARISTOR)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.LIGHTNING:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_LIGHTNING)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.CANNON_HEAL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_CANNON_HEAL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.SOUND:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_SOUND)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.HEAL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_HEAL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.FIRE_SHIP:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_FIRE_SHIP)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.MONSTER:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_MONSTER)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.OTHER:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_OTHER)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.CANNON_ASSULT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_CANNON_ASSULT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GHOST:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GHOST)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GODSHIP:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GODSHIP)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.YGGDRASILL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_YGGDRASILL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.CORAL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_CORAL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.NARWHAL_ASSULT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_NARWHAL_ASSULT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.NARWHAL_SHIELD:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_NARWHAL_SHIELD)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.HAWK_MAMA:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_HAWK_MAMA)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDSHIELD:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDSHIELD)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GATLING:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GATLING)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GREENSHIELD:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GREENSHIELD)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDSPEAR:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDSPEAR)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDCOMMAND:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDCOMMAND)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDSTEEL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDSTEEL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDINTERCEPT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDINTERCEPT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDBRAVE:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDBRAVE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDGHOST:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDGHOST)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDYGGDRASILL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDYGGDRASILL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.REDCORAL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_REDCORAL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GREENGHOST:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GREENGHOST)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GREENYGGDRASILL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GREENYGGDRASILL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.BLUECORAL:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_BLUECORAL)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.BLUEDRAGON_ASSULT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_BLUEDRAGON_ASSULT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GREENDRAGON_ASSULT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GREENDRAGON_ASSULT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.BLUEBRAVE:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_BLUEBRAVE)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.GREENINTERCEPT:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_GREENINTERCEPT)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DEFINE_001:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DEFINE_001)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DEFINE_002:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DEFINE_002)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DEFINE_003:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DEFINE_003)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DEFINE_004:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DEFINE_004)
				{
					result = true;
				}
				break;
			case BTL_SHIP_NAME.DEFINE_005:
				if (condition_type == SKILL_CONDITION.SHIP_NAME_DEFINE_005)
				{
					result = true;
				}
				break;
		}

		return result;
	}

	/// <summary>
	/// 式計算（計算条件が満たされているかの判定を行う）
	/// </summary>
	public static bool CalcSkillConditionOne_SHIP_COLOR(SKILL_CONDITION condition_type, float condition_val, int color)
	{
		// Maps the integer colours 1..5 to the GREEN, BLUE, RED, ALL and WHITE conditions in that
		// order. Colour 4 passes only SHIP_COLOR_ALL, not the single-colour conditions. Any other
		// integer goes through DEBUG_BREAK and returns false.
		bool result = false;

		switch (color)
		{
			case 1:
				if (condition_type == SKILL_CONDITION.SHIP_COLOR_GREEN)
				{
					result = true;
				}
				break;
			case 2:
				if (condition_type == SKILL_CONDITION.SHIP_COLOR_BLUE)
				{
					result = true;
				}
				break;
			case 3:
				if (condition_type == SKILL_CONDITION.SHIP_COLOR_RED)
				{
					result = true;
				}
				break;
			case 4:
				if (condition_type == SKILL_CONDITION.SHIP_COLOR_ALL)
				{
					result = true;
				}
				break;
			case 5:
				if (condition_type == SKILL_CONDITION.SHIP_COLOR_WHITE)
				{
					result = true;
				}
				break;
			default:
				DEBUG_BREAK();
				break;
		}

		return result;
	}

	/// <summary>
	/// 攻撃UNIQのインクリメント
	/// </summary>
	public static int GetIncreaseAttackUniq()
	{
		// Advances by ATTACK_HIT_ONE_MAX * 5 rather than by 1, which leaves a gap below each
		// returned value. GetAttackUniqHit subtracts a hit index from the uniq, and while that
		// index stays below the step the result never reaches the previous uniq. Example: with a
		// step of 50, the hits of uniq 100 map to 100 down to 51.
		s_attack_uniq += BtlDef.ATTACK_HIT_ONE_MAX * 5;
		return s_attack_uniq;
	}

	/// <summary>
	/// 攻撃モーションUNIQのインクリメント
	/// </summary>
	public static int GetIncreaseAttackMotionUniq()
	{
		// Plain +1 counter; the first call after Init returns 1.
		s_attack_motion_uniq++;
		return s_attack_motion_uniq;
	}

	//-------------------------------------
	//　範囲制限
	//-------------------------------------
	public static float Clampf(float val ,float min, float max)
	{
		// Returns max when val is above it, otherwise min when val is below it. Example: Clampf(7,
		// 0, 5) is 5 and Clampf(-2, 0, 5) is 0. If min exceeds max, a val above max still gets
		// max.
		if(val > max)
		{
			val = max;
		}
		else if(val < min)
		{
			val = min;
		}

		return val;
	}
	public static int Clampi(int val ,int min, int max)
	{
		if(val > max)
		{
			val = max;
		}
		else if(val < min)
		{
			val = min;
		}

		return val;
	}
	public static float Maxf(float val1 ,float val2)
	{
		if(val1 > val2)
		{
			return val1;
		}
		return val2;
	}

	public static float Minf(float val1 ,float val2)
	{
		if(val1 < val2)
		{
			return val1;
		}
		return val2;
	}
	public static float BtlSin(float rad)
	{
		return UnityEngine.Mathf.Sin(rad);
	}
	public static float BtlCos(float rad)
	{
		return UnityEngine.Mathf.Cos(rad);
	}
	public static float BtlACos(float rad)
	{
		return UnityEngine.Mathf.Acos(rad);
	}
	public static float BtlSqrt(float val)
	{
		return UnityEngine.Mathf.Sqrt(val);
	}
	public static float BtlAbsF(float val)
	{
		if(val > 0.0f)
		{
			return val;
		}
		return -val;
	}
	public static int BtlAbsI(int val)
	{
		if(val > 0)
		{
			return val;
		}
		return -val;
	}

	public static float BtlATan2(float val1, float val2)
	{
		return UnityEngine.Mathf.Atan2(val1, val2);
	}

	public static float BtlTan(float val1)
	{
		return UnityEngine.Mathf.Tan(val1);
	}

	public static float RADtoDEG(float rad)
	{
		// Converts with the constant 3.141592, so RADtoDEG(3.141592) gives 180 and DEGtoRAD(180)
		// gives 3.141592.
		return rad * 360.0f / 2.0f / 3.141592f;
	}

	public static float DEGtoRAD(float deg)
	{
		return deg * 2.0f * 3.141592f / 360.0f;
	}

	// 回転行列
	// ( cos -sin )
	// ( sin  cos )
	// 回転の結果
	// x' = x*cos - y*sin
	// y' = x*sin + y*cos
	public static void AffineTransformation(ref float out_x, ref float out_y, float x, float y, float deg)
	{
		// Rotates (x, y) counter-clockwise by deg using the matrix above. Example: (1, 0) at 90
		// degrees gives about (0, 1), and at 180 degrees about (-1, 0). x and y are copied in, so
		// the same variables may be passed as the ref outputs.
		float rad = DEGtoRAD(deg);
		float sin = BtlSin(rad);
		float cos = BtlCos(rad);
		out_x = x * cos - y * sin;
		out_y = x * sin + y * cos;
	}

	//-------------------------------------
	//　乱数
	//-------------------------------------
	public static void BTL_RAND_AI_MODE_ON()
	{
		// Draws one value from the current source (s_rand, or UnityEngine.Random when no seed has
		// been set) and stores it. Calling ON twice without OFF overwrites the stored value.
		s_rand_ai_mode = true;
		s_rand_seed_stock = BTL_RAND_I();
	}

	public static void BTL_RAND_AI_MODE_OFF()
	{
		// Replaces s_rand with a new generator seeded by the stored value, so after OFF the
		// sequence is seeded and repeatable even if no seed was set before ON.
		BTL_RAND_SEED(s_rand_seed_stock);
		s_rand_ai_mode = false;
		s_rand_seed_stock = 0;
	}

	/// <summary>
    /// シード指定
    /// </summary>
	public static void BTL_RAND_SEED(int seed)
	{
		// Each call discards the old generator; the same seed reproduces the same BTL_RAND_I
		// sequence afterwards.
		s_rand = new System.Random(seed);
	}
	public static int BTL_RAND_I(int idx1 = -1, int idx2 = -1)
	{
		int rand_val = 0;
		// Without a seeded generator the value comes from UnityEngine.Random. Either way the
		// result lies in 0..int.MaxValue-1, so a caller's % 100 yields 0..99.
		if (s_rand == null)
		{
			rand_val = UnityEngine.Random.Range(0, int.MaxValue);
		}
		else
		{
			rand_val = s_rand.Next(0, int.MaxValue);
		}
		return rand_val;
	}

	public static float BTL_RAND_F(float min, float max)
	{
		// Always draws from UnityEngine.Random, so BTL_RAND_SEED does not make these values
		// repeatable.
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// 放物線
	/// </summary>
	public static float CalcHoubutu(float speed, float ay, UnityEngine.Vector3 my_pos, UnityEngine.Vector3 tgt_pos)
	{
		float vy0 = 0.0f;
		// Returns the initial vertical velocity for a shot that covers the horizontal distance at
		// the given horizontal speed. The flight time is t = distance / speed, and solving dy =
		// vy0*t + ay*t*t/2 gives vy0 = dy/t - ay*t/2. Example: distance 10 and speed 5 give t = 2,
		// and with dy 0 and ay -9.8 the result is vy0 = 9.8. A speed of zero returns 0 at once.
		if (speed == 0.0f)
		{
			return vy0;
		}

        // 垂直方向の距離
		UnityEngine.Vector3 tgt_pos_xz = tgt_pos;
		UnityEngine.Vector3 my_pos_xz = my_pos;
		tgt_pos_xz.y = 0.0f;
		my_pos_xz.y = 0.0f;
        float length_xz = UnityEngine.Vector3.Distance(tgt_pos_xz, my_pos_xz);

        // 到着時間
        float time = length_xz / speed;

		// y0 = (y - y1)/t - (ay)t/2の関数で検算してみて下さい
		float y1 = ((tgt_pos.y - my_pos.y) / time) - (0.5f * ay * time);

		return y1;
	}

	/// <summary>
	/// 放物線× 滞空時間指定
	/// </summary>
	public static float CalcHoubutuLockTime(out float speed, float time, float ay, UnityEngine.Vector3 my_pos, UnityEngine.Vector3 tgt_pos)
	{
		float vy0 = 0.0f;
		// Same formula, with the flight time fixed instead of the speed. The out speed is
		// horizontal distance / time; for example, time 2 over a distance of 10 gives speed 5. A
		// time of zero or less returns 0 and sets speed to 0.
		if (time <= 0.0f)
		{
			speed = 0.0f;
			return vy0;
		}

		// 垂直方向の距離
		UnityEngine.Vector3 tgt_pos_xz = tgt_pos;
		UnityEngine.Vector3 my_pos_xz = my_pos;
		tgt_pos_xz.y = 0.0f;
		my_pos_xz.y = 0.0f;
		float length_xz = UnityEngine.Vector3.Distance(tgt_pos_xz, my_pos_xz);

		// 到着時間
		speed = length_xz / time;

		// y0 = (y - y1)/t - (ay)t/2 の関数で検算してみて下さい
		float y1 = ((tgt_pos.y - my_pos.y) / time) - (0.5f * ay * time);

		return y1;
	}

	/// <summary>
	/// 放物線　垂直方向
	/// </summary>
	public static float CalcHoubutuVY(float speed_y, float ay, UnityEngine.Vector3 tgt_pos, UnityEngine.Vector3 my_pos)
	{
		// 垂直方向の距離
		UnityEngine.Vector3 tgt_pos_xz = tgt_pos;
		UnityEngine.Vector3 my_pos_xz = my_pos;
		tgt_pos_xz.y = 0.0f;
		my_pos_xz.y = 0.0f;
		UnityEngine.Vector3 len_xz = tgt_pos_xz - my_pos_xz;
		// The argument order is target first, then own position. The method solves dy = vy*t +
		// ay*t*t/2 for t using the root -(vy + sqrt(vy*vy + 2*ay*dy))/ay. It then returns
		// horizontal distance / t, the horizontal speed that arrives together with the vertical
		// motion. Example: vy 10, ay -10 and dy 0 give t = 2, so a distance of 8 returns 4. When
		// the discriminant is not positive, 0 is returned.
		float len_y = tgt_pos.y - my_pos.y;
		
        // 到着時間
		float ans = (speed_y * speed_y) + ((2.0f * ay) * len_y);
		float time = 0.0f;
		if(ans > 0)
		{
			time = -(speed_y + BtlSqrt(ans)) / ay;
			len_xz.y = 0;
			float distance = len_xz.magnitude;
			time = distance / time;
		}

		return time;
    }

	// 攻撃側と防御側の反転
	public static AD_TYPE GetOppositeAD(AD_TYPE ad)
	{
		// Any value other than ATTACK maps to ATTACK.
		if(ad == AD_TYPE.ATTACK)
		{
			return AD_TYPE.DEFENSE;
		}

		return AD_TYPE.ATTACK;
	}

	// プレイヤーとプレイヤー種別
	public static PLAYER_TYPE GetPlayerType(int pl_idx)
	{
        // Index 0 is the player side; every other index, negatives included, counts as the enemy.
        if (pl_idx == 0)
        {
	        return PLAYER_TYPE.PLAYER;
	    }

	    return PLAYER_TYPE.ENEMY;
	}

	public static PLAYER_TYPE GetOppositePlayerType(int pl_idx)
	{
        if (pl_idx == 0)
        {
	        return PLAYER_TYPE.ENEMY;
	    }

	    return PLAYER_TYPE.PLAYER;
	}

    /// <summary>
    /// プレイヤーか判定する
    /// </summary>
	public static bool IsPlayer(int pl_idx)
	{
		return GetPlayerType(pl_idx) == PLAYER_TYPE.PLAYER;
	}

	/// <summary>
	/// 敵か判定する
    /// </summary>
	public static bool IsEnemy(int pl_idx)
	{
		return GetPlayerType(pl_idx) == PLAYER_TYPE.ENEMY;
	}

	// プレイヤーインデックス
	public static int GetOppositePlIdx(int pl_idx)
	{
        // 0 maps to 1 and every other index maps to 0, so this is a swap only for the indices 0
        // and 1.
        if (pl_idx == 0)
        {
	        return 1;
	    }

	    return 0;
	}

	// HP ゲージ種類
	public static BTL_SPRITE GetHPGaugeType(int pl_idx, bool is_leader)
    {
		// Player index 0 uses the ATTACK bar sprites and any other index the DEFENSE ones; leaders
		// get the LEADER variants.
		if ( is_leader) return pl_idx == 0 ? BTL_SPRITE.HP_BAR_LEADER_ATTACK : BTL_SPRITE.HP_BAR_LEADER_DEFENSE;
  
        return pl_idx == 0 ? BTL_SPRITE.HP_BAR_ATTACK : BTL_SPRITE.HP_BAR_DEFENSE;
	}

    /// <summary>
	/// 対象座標が範囲内にいるか判定する
    /// </summary>
	public static bool IsInsideOfRange(UnityEngine.Vector3 source_pos, UnityEngine.Vector3 target_pos, float range_out, float range_in, float range_height, float range_low, float deg, float my_rot_y)
	{
		bool dg = false;

		// A negative deg turns the facing test off. Otherwise deg is the full cone width: the
		// target heading, measured from +z toward +x, must differ from my_rot_y by less than
		// deg/2. So deg 90 accepts targets within 45 degrees on either side.
		if (deg < 0.0f)
		{
			// 左右判定無し
			dg = true;
		}
		else
		{
			// 対象の角度
			float tgt_deg = CalcTargetDeg(source_pos ,target_pos);
			// 差分
			float d_deg = CalcKakudoGap(tgt_deg, my_rot_y);
            if ( BtlAbsF(d_deg) < deg/2.0f)
			{
				dg = true;
			}
		}
 
       if (dg == true)
        {
        	// Height is target minus source and must lie strictly between range_low and
        	// range_height. The horizontal squared distance must be below range_out squared, and a
        	// negative range_out removes this limit. It must also be at least range_in squared,
        	// and a range_in of zero or less removes the hole. Example: range_out 10, range_in 2
        	// and a horizontal distance of 5 pass.
        	float dx = source_pos.x - target_pos.x;
			float dy = target_pos.y - source_pos.y;
			float dz = source_pos.z - target_pos.z;
        
			float ll = dx * dx + dz * dz;
        	float di = range_out * range_out;
        	float ri = range_in * range_in;
        	if( dy < range_height && dy > range_low)
			{
				if( ll < di || range_out < 0.0f)
				{
					if( ll >= ri || range_in <= 0.0f)
					{
          				return true;
					}
				}
			}
        }
        return false;
	}

	/// <summary>
	/// フレームを秒へ変換する
	/// </summary>
	public static float ChangeFrame2Sec(int frame, int base_fps)
	{
		// FRAME_RATE cancels out, so the result is frame / base_fps. For example, 45 frames at
		// base 30 is 1.5 seconds, whatever the current speed setting.
		float rate = (float)BtlDef.FRAME_RATE / (float)base_fps;
		return ((float)frame / (float)BtlDef.FRAME_RATE) * rate;
	}

	/// <summary>
	/// 秒をフレームへ変換する
	/// </summary>
	public static int ChangeSec2Frame(float sec, int base_fps)
	{
		// Equivalent to sec * base_fps truncated toward zero. Example: 0.5 seconds at 60 gives 30,
		// and 0.49 seconds at 60 gives 29 (29.4 truncated).
		float rate = (float)base_fps / (float)BtlDef.FRAME_RATE;
		return (int)(sec * (float)BtlDef.FRAME_RATE * rate);
	}

	/// <summary>
	/// フレーム時間の取得
	/// </summary>
	public static float GetFrameTime(bool no_time_stop = false)
	{
		float time = 0.0f;
		// FRAME_TIME is 0 after SetGameStop and 1/FRAME_RATE otherwise. Pass no_time_stop to keep
		// advancing by the fixed FRAME_TIME_CONST while the game is paused.
		if (no_time_stop)
		{
			time = GetFrameTimeConst();
		}
		else
		{
			time = BtlDef.FRAME_TIME;
		}
		return time;
	}

	/// <summary>
	/// フレーム時間の取得
	/// </summary>
	public static float GetFrameTimeConst()
	{
		return BtlDef.FRAME_TIME_CONST;
	}

	/// <summary>
    /// ターゲット角度計算
    /// </summary>
	public static float CalcTargetAngleXZ(UnityEngine.Vector3 tgt_pos, UnityEngine.Vector3 my_pos)
	{
		// atan2(dx, dz) measures the heading from +z toward +x. A target straight along +z gives
		// 0, along +x gives 90 and along -x gives -90; the range is -180..180.
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float ans = BtlATan2(dx, dz);
		float deg = RADtoDEG(ans);

		return deg;
	}
    /// <summary>
    /// ターゲットまでの角度計算
    /// </summary>
	public static float CalcTargetRotX(UnityEngine.Vector3 tgt_pos, UnityEngine.Vector3 my_pos)
	{
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
        // Pitch toward the target with the sign flipped: a target above gives a negative angle.
        // For example, a dy equal to the horizontal distance gives -45.
        float dy = tgt_pos.y - my_pos.y;
        float len = BtlSqrt(dx*dx + dz*dz);
		float ans = BtlATan2(dy, len);
		float deg = -RADtoDEG(ans);

		return deg;
	}

	/// <summary>
	/// ターゲット角度計算
	/// </summary>
	public static float CalcTargetAngleXZ(UnityEngine.Vector3 d_pos)
	{
		// Same heading convention as the two-position overload, with the difference vector already
		// computed by the caller.
		float dx = d_pos.x;
		float dz = d_pos.z;
		float ans = BtlATan2(dx, dz);
		float deg = RADtoDEG(ans);
		return deg;
	}

	/// <summary>
    /// オフセット値計算
    /// </summary>
	public static UnityEngine.Vector3 CalcOffsetXZ(float deg, float len)
	{
		// Here 0 degrees points along +x and 90 along +z (x = len*cos, z = len*sin), which is a
		// different zero direction from the atan2(dx, dz) headings above. Example: deg 90 and len
		// 2 give about (0, 0, 2).
		UnityEngine.Vector3 ofs = UnityEngine.Vector3.zero;
		float rad = DEGtoRAD(deg);
		float sin = BtlSin(rad);
		float cos = BtlCos(rad);

		ofs.x += len * cos;
		ofs.z += len * sin;

		return ofs;
	}

    /// <summary>
	/// キャラ同士の当たり判定
    /// </summary>
	public static void CalcCharaCollision(CharaBase chara1, CharaBase chara2, float oidasi_ch1, float oidasi_ch2)
	{
		// Pushes two characters apart when their circles on the XZ plane overlap.
		if (chara1 == null || chara2 == null)
		{
			DEBUG_BREAK();
			return;
		}

		float rad1 = chara1.m_radius;
		float rad2 = chara2.m_radius;

		UnityEngine.Vector3 pos1 = chara1.GetPosition();
		UnityEngine.Vector3 pos2 = chara2.GetPosition();

		// 差分
		float dx = pos1.x - pos2.x;
		float dz = pos1.z - pos2.z;
		// ラジアンの距離
		float ll = (dx * dx + dz * dz);
		// 半径の合算
		float hr = (rad1 + rad2);
		float hr2 = hr * hr;

		// 接触判定
		if (ll > 0.0f && ll < hr2)
		{
			// 単位ベクトル
			UnityEngine.Vector3 v = pos1 - pos2;
			// Overlap is tested with squared distances, and ll > 0 skips exactly coincident
			// positions, where no push direction exists. Each side then moves 10% of the overlap,
			// times its own factor, along the line between them. Example: radii 1 and 1 at
			// distance 1.5 overlap by 0.5, so with factors of 1 each character moves 0.05 away.
			float d = v.magnitude;
			float nx = dx / d;
			float nz = dz / d;
			float rate = 0.1f;
			// 合算値
			float g_len = hr - d;
			// めり込み長さ
			float oidasi_len1 = (g_len * rate * oidasi_ch1);
			float oidasi_len2 = (g_len * rate * oidasi_ch2);
			// めり込む方向
			float ofs_x1 = (oidasi_len1 * nx);
			float ofs_z1 = (oidasi_len1 * nz);
			float ofs_x2 = -(oidasi_len2 * nx);
			float ofs_z2 = -(oidasi_len2 * nz);
			// 座標に設定
			pos1.x += ofs_x1;
			pos1.z += ofs_z1;
			pos2.x += ofs_x2;
			pos2.z += ofs_z2;
			chara1.m_move_controller.SetPosition(pos1, false);
			chara2.m_move_controller.SetPosition(pos2, false);
		}
	}

    /// <summary>
    /// キャラとモンスターの当たり判定
    /// </summary>
	public static void CalcCharaMonsterCollision(CharaBase chara1, Monster monster, float oidasi_ch1)
	{
		if (chara1 == null || monster == null)
		{
			DEBUG_BREAK();
			return;
		}

		// A monster without collision data, or with a null circle array, is skipped without any
		// push.
		if(monster.m_collision_data==null)
		{
			return;
		}

		if(monster.m_collision_data.m_data == null)
		{
			return;
		}

		int cnt = monster.m_collision_data.m_data.Length;
		// Tests the character against each monster circle in turn. Only the character moves, and
		// each pass rereads its position, so pushes from several overlapping circles add up within
		// one call.
		for(int i=0; i<cnt; i++)
		{
			// 自分半径
			float rad1 = chara1.m_radius;
			// 相手半径
			float rad2 = monster.m_collision_data.m_data[i].radius;

			UnityEngine.Vector3 pos1 = chara1.GetPosition();
			UnityEngine.Vector3 pos2 = monster.m_collision_data.GetOffsetPosition(i);

			// 差分
			float dx = pos1.x - pos2.x;
			float dz = pos1.z - pos2.z;
			// ラジアンの距離
			float ll = (dx * dx + dz * dz);
			// 半径の合算
			float hr = (rad1 + rad2);
			float hr2 = hr * hr;

			// 接触判定
			if (ll > 0.0f && ll < hr2)
			{
	        	// 単位ベクトル
				UnityEngine.Vector3 v = pos1 - pos2;
				float d = v.magnitude;
				float nx = dx / d;
				float nz = dz / d;
	        	float rate = 0.1f;
				// 合算値
				float g_len = hr - d;
				// めり込み長さ
				float oidasi_len1 = (g_len * rate * oidasi_ch1);
	
				// めり込む方向
				float ofs_x1 = (oidasi_len1 * nx);
				float ofs_z1 = (oidasi_len1 * nz);
				// 座標に設定
				pos1.x += ofs_x1;
				pos1.z += ofs_z1;
				chara1.m_move_controller.SetPosition(pos1, false);
			}
		}
	}

    /// <summary>
    /// 円と矩形の当たり判定
    /// </summary>
    /// <param name="cx">円中心X</param>
    /// <param name="cy">円中心Y</param>
    /// <param name="cr">円半径</param>
    /// <param name="x1">矩形X座標左上</param>
    /// <param name="y1">矩形Y座標左上</param>
    /// <param name="x2">矩形X座標左下</param>
    /// <param name="y2">矩形Y座標左下</param>
    /// <param name="x3">矩形X座標右下</param>
    /// <param name="y3">矩形Y座標右下</param>
    /// <param name="x4">矩形X座標右上</param>
    /// <param name="y4">矩形Y座標右上</param>
	public static bool CalcColiCircleBoxXY(float cx, float cy, float cr, float x1, float y1, float x2, float y2, float x3, float y3, float x4 ,float y4)
	{
		// Expects an axis-aligned rectangle with corners in this order: x1,y1 top-left (smallest
		// x, largest y), x2,y2 bottom-left, x3,y3 bottom-right and x4,y4 top-right, as
		// CalcAttackColiBox builds it. The inside and edge tests below rely on that order.
		float dx = 0.0f;
		float dy = 0.0f;
		float r = 0.0f;
		float r2 = 0.0f;
		
		float[] bx = new float[4];
		float[] by = new float[4];

		bx[0] = x1;by[0] = y1;
		bx[1] = x2;by[1] = y2;
		bx[2] = x3;by[2] = y3;
		bx[3] = x4;by[3] = y4;

 		// forで先に4角を判定
		for(int i=0;i<4;i++)
		{
			// First, any corner strictly inside the circle counts as a hit.
			dx = cx - bx[i];
			dy = cy - by[i];
           	r = dx * dx + dy * dy ;
			r2 = cr * cr;
			if( r < r2)
			{
            	return true;
			}
		}
		// 縦横に平らな矩形と 四角を判定
        if(cx >= x1 && cx <= x3 && cy <= y1 && cy >= y2)
        {
        	// The centre lying inside the rectangle, edges included, counts as a hit.
        	return true;
        }
		// 縦横に平らな矩形と線を判定
        if( y1 > cy && y2 < cy && BtlAbsF(x1-cx) < cr)
        {
        	// Left edge: the centre lies between y2 and y1 and within cr of x = x1. The next three
        	// returns check the bottom (y = y2), right (x = x3) and top (y = y1) edges the same
        	// way. Example: a box of 0..2 by 0..2 and a circle at (3, 1) with radius 1.5 hit the
        	// right edge, since |2 - 3| = 1 < 1.5.
        	return true;
        }
        if( x2 < cx && x3 > cx && BtlAbsF(y2-cy) < cr)
        {
        	return true;
        }
        if( y3 < cy && y4 > cy && BtlAbsF(x3-cx) < cr)
        {
        	return true;
        }
        if( x4 > cx && x1 < cx && BtlAbsF(y1-cy) < cr)
        {
        	return true;
		}
		return false;
    }

	//-------------------------------------
	// 計算：吹っ飛び方向角度
	// (XZ平面  回転0時に0時方向に吹っ飛ぶ)
	//-------------------------------------
	public static void CalcHukitobiInfo(out float out_huki_rot_y, out float out_huki_kyori_rate, HUKI_MUKI_TYPE huki_type, float base_rot_y, UnityEngine.Vector3 tgt_pos, float tgt_r, UnityEngine.Vector3 my_pos, float my_r)
	{
        // CIRCLE knocks the target away along the line from my_pos to tgt_pos and scales the
        // distance by how deep the contact was. Every other type keeps base_rot_y with a rate of
        // 1.
        if (huki_type == HUKI_MUKI_TYPE.CIRCLE)
        {
	        CalcHukitobiInfoSub(out out_huki_rot_y, out out_huki_kyori_rate, tgt_pos, tgt_r, my_pos, my_r);
		}
		else
		{
			out_huki_rot_y = base_rot_y;
			out_huki_kyori_rate = 1.0f;
		}
	}

	//-------------------------------------
	// （サブ）計算：吹っ飛び方向角度
	// (XZ平面  回転0時に0時方向に吹っ飛ぶ)
	//-------------------------------------
	public static void CalcHukitobiInfoSub(out float out_huki_rot_y, out float out_huki_kyori_rate, UnityEngine.Vector3 tgt_pos, float tgt_r, UnityEngine.Vector3 my_pos, float my_r)
	{
		// ターゲット位置ー自分位置の角度
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		// 吹き飛び距離率
		float ll = (dx * dx + dz * dz);
		float tll = (my_r + tgt_r) * (my_r + tgt_r);

		// The rate is the centre distance divided by the radius sum. Touching edges give 1, a
		// distance of 1 with radii 1 and 1 gives 0.5, and coincident positions give 0. The angle
		// follows the atan2(dx, dz) heading, with 0 toward +z.
		out_huki_kyori_rate = BtlSqrt(ll) / BtlSqrt(tll);
		// 対象への角度0～180、0～-180
		out_huki_rot_y = RADtoDEG(BtlATan2(dx, dz));
	}

	//-------------------------------------
	// 球の当たり判定
	// (true  当たった）
	//-------------------------------------
	public static bool CalcAttackColiSphere(AttackHitData hit_data, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate, bool is_allaround = false)
	{
		//　球
		float r = hit_data.radius * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
		// The hit radius is the data radius scaled by hit_rate, plus the debug addition.
		// All-around hits add the horizontal length of the hit offset on top of that, unscaled.
		if (is_allaround)
		{
			r += UnityEngine.Mathf.Sqrt(hit_data.off_x * hit_data.off_x + hit_data.off_z * hit_data.off_z);
		}

		// Hit when the full 3D distance is at most my_radius + r and the height of my_pos above
		// the attack point lies within y_min..y_max, both inclusive. Example: r 2, my_radius 0.5
		// and a distance of 2.4 hit if the height offset is in range.
		float xx = my_pos.x - pos_attack_coli.x;
		float yy = my_pos.y - pos_attack_coli.y;
		float zz = my_pos.z - pos_attack_coli.z;
		float r_add = (my_radius + r) * (my_radius + r);

		float dist_2 = (xx * xx) + (yy * yy) + (zz * zz);

		if ((dist_2 <= r_add)
		&& (yy >= hit_data.y_min)
		&& (yy <= hit_data.y_max))
		{
			return true;
		}
		return false;
	}


	// 計算：円の当たり判定 (true  当たった）
	public static bool CalcAttackColiCircle(AttackHitData hit_data, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate, bool is_allaround = false)
	{
		//　円
		float r = hit_data.radius;
		if (is_allaround)
		{
			// The widened radius goes in as range_out, so in the core overload both the data
			// radius and the all-around addition are multiplied by hit_rate.
			r += UnityEngine.Mathf.Sqrt(hit_data.off_x * hit_data.off_x + hit_data.off_z * hit_data.off_z);
		}
			
		return CalcAttackColiCircle(r, hit_data.y_min, hit_data.y_max, pos_attack_coli, my_pos, my_radius, hit_rate);
	}

	// 計算：円の当たり判定 (true  当たった）
	public static bool CalcAttackColiCircle(float atk_radius, float y_min, float y_max, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate)
	{
		// A range_in of 0 removes the inner hole, since a squared distance is never below 0.
		return CalcAttackColiCircle(atk_radius, 0.0f, y_min, y_max, pos_attack_coli, my_pos, my_radius, hit_rate);
	}

	// 計算：円の当たり判定 (true  当たった）
	public static bool CalcAttackColiCircle(float range_out, float range_in, float y_min, float y_max, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate)
	{
		//　円
		float r1 = range_out * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
		// Ring test on XZ only: the outer bound grows by my_radius and is scaled by hit_rate,
		// while the inner bound range_in is used as given. Height uses the offset of my_pos from
		// the attack point. Example: range_out 5, range_in 2, my_radius 1, hit_rate 1 and no debug
		// addition hit between horizontal distances 2 and 6.
		float r2 = range_in;

		float xx = my_pos.x - pos_attack_coli.x;
		float yy = my_pos.y - pos_attack_coli.y;
		float zz = my_pos.z - pos_attack_coli.z;
		float r1_add = (my_radius + r1) * (my_radius + r1);
		float r2_add = r2 * r2;

		float dist_2 = (xx * xx) + (zz * zz);

		if ((dist_2 <= r1_add)
		&& (dist_2 >= r2_add)
		&& (yy >= y_min)
		&& (yy <= y_max))
		{
			return true;
		}
		return false;
	}

	// 計算：カプセルの当たり判定 (ＸＺ平面投影版　true  当たった）
	public static bool CalcAttackColiCapsuleXZ(UnityEngine.Vector3 base_pos, float height_coli, float radius_coli, UnityEngine.Vector3 pos_attack_coli, float rot_x, float rot_y, UnityEngine.Vector3 my_pos, float my_radius, float y_min, float y_max, float hit_rate)
	{
		// The XZ variant accepts once the footprint and height-window tests pass, and skips the
		// pitch-based height test.
		bool xz_axis = true;
		return CalcAttackColiCapsuleCore(base_pos, xz_axis, height_coli, radius_coli, pos_attack_coli, rot_x, rot_y, my_pos, my_radius, y_min, y_max, hit_rate);
	}

	// 計算：カプセルの当たり判定 (true  当たった）
	public static bool CalcAttackColiCapsule(UnityEngine.Vector3 base_pos, float height_coli, float radius_coli, UnityEngine.Vector3 pos_attack_coli, float rot_x, float rot_y, UnityEngine.Vector3 my_pos, float my_radius, float y_min, float y_max, float hit_rate)
	{
		bool xz_axis = false;
		return CalcAttackColiCapsuleCore(base_pos, xz_axis, height_coli, radius_coli, pos_attack_coli, rot_x, rot_y, my_pos, my_radius, y_min, y_max, hit_rate);
	}

	// 計算：カプセルの当たり判定 (true  当たった）
	private static bool CalcAttackColiCapsuleCore(UnityEngine.Vector3 base_pos, bool xz_axis, float height_coli, float radius_coli, UnityEngine.Vector3 pos_attack_coli, float rot_x, float rot_y, UnityEngine.Vector3 my_pos, float my_radius, float y_min, float y_max, float hit_rate)
	{
		UnityEngine.Matrix4x4 bill_mtx = UnityEngine.Matrix4x4.identity;
		UnityEngine.Quaternion bill_qua = UnityEngine.Quaternion.Euler(0.0f, rot_y, 0.0f);
		bill_mtx.SetTRS(UnityEngine.Vector3.zero, bill_qua, UnityEngine.Vector3.one);

		UnityEngine.Vector3 base_2_my = my_pos - base_pos;
		UnityEngine.Vector3 direction = bill_mtx.MultiplyVector(UnityEngine.Vector3.forward);
		UnityEngine.Vector3 base_2_vec = pos_attack_coli - base_pos;
		UnityEngine.Vector3 my_2_base = my_pos - pos_attack_coli;
		float base_2_vec_xz = (my_2_base.x * my_2_base.x) + (my_2_base.z * my_2_base.z);
		// The capsule axis runs through pos_attack_coli along forward turned by rot_y. dot is the
		// signed distance of my_pos along that axis from the attack point, and it must lie
		// strictly within half the height (height_coli plus the debug addition).
		float dot = UnityEngine.Vector3.Dot(my_2_base, direction);

		float height = height_coli + BtlDebugParam.DBGPRM.HIT_ADD_HEIGHT;
		float height2 = height * 0.5f;
		if (dot < height2
		&& dot > -(height2))
		{
				
			UnityEngine.Vector3 my_pos_on_line = pos_attack_coli + (direction * dot);
			// The foot point on the axis gives the perpendicular offset. Its squared XZ length
			// must not exceed (my_radius + radius_coli2) squared, where hit_rate scales only the
			// debug radius addition. The height check here uses the y of my_pos relative to
			// base_pos, inclusive at both ends.
			float radius_coli2 = radius_coli + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS * hit_rate;
				
			UnityEngine.Vector3 base_2_vec_dist = (my_pos - my_pos_on_line);
			float base_2_vec_dist_xz = (base_2_vec_dist.x * base_2_vec_dist.x) + (base_2_vec_dist.z * base_2_vec_dist.z);
			float base_2_vec_dist_len_xz = (base_2_vec.x * base_2_vec.x) + (base_2_vec.z * base_2_vec.z);
			float base_2_my_xz = (base_2_my.x * base_2_my.x) + (base_2_my.z * base_2_my.z);
			float dist_add_xz = (my_radius + radius_coli2) * (my_radius + radius_coli2);

			if(	(base_2_vec_dist_xz <= dist_add_xz)
			&& (base_2_my.y >= y_min)
			&& (base_2_my.y <= y_max))
			{
				if (xz_axis)
				{
					return true;
				}

				//　Y判定
				float sq_xz = BtlSqrt(base_2_vec_xz);
				// Pitch test: the axis height at my_pos's horizontal distance from the attack
				// point is pos_attack_coli.y plus or minus tan(rot_x) times that distance. The
				// sign is negative when my_pos is farther from base_pos than the attack point is.
				// A hit needs the squared vertical gap to be below the same squared radius sum.
				float tan_x = BtlTan(DEGtoRAD(rot_x));
				int plus_minus = base_2_vec_dist_len_xz < base_2_my_xz ? -1 : 1;
				float background_height = plus_minus * tan_x * sq_xz;
				background_height += pos_attack_coli.y;
				float start_vec_length_y = background_height - my_pos.y;
				start_vec_length_y = start_vec_length_y * start_vec_length_y;
				if (start_vec_length_y < dist_add_xz)
				{
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
	/// 円柱の当たり判定
	/// (true  当たった）
    /// </summary>
	public static bool CalcAttackColiCylinder(AttackHitData hit_data, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate, float height, bool is_allaround = false)
	{
		//　円
		float r = hit_data.radius;
		// Unlike the circle test, the vertical window below uses the unscaled data radius. The
		// attack point's y must lie no more than radius/2 below my_pos.y and no more than height +
		// radius/2 above it.
		if (is_allaround)
		{
			r += UnityEngine.Mathf.Sqrt(hit_data.off_x * hit_data.off_x + hit_data.off_z * hit_data.off_z);
		}

		// 円
		if (CalcAttackColiCircle(r, hit_data.y_min, hit_data.y_max, pos_attack_coli, my_pos, my_radius, hit_rate) != false)
		{
            // 高さ
            if ((pos_attack_coli.y >= (my_pos.y - hit_data.radius / 2.0f)) && (pos_attack_coli.y <= (my_pos.y + height + hit_data.radius / 2.0f)))
            {
        	    return true;
            }
        }
		return false;
	}

    /// <summary>
	/// 矩形の当たり判定
	/// (true  当たった）
    /// </summary>
	public static bool CalcAttackColiBox(AttackHitData hit_data, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float hit_rate)
	{
		// 矩形
		float w = hit_data.width * hit_rate;
		// Width and height scale by hit_rate and form an axis-aligned rectangle on XZ, centred on
		// the attack point, with no rotation applied. z takes the place of the y argument in
		// CalcColiCircleBoxXY.
		float h = hit_data.height * hit_rate;

		float x1 = pos_attack_coli.x - (w * 0.5f);		// 矩形座標 左上
		float y1 = pos_attack_coli.z + (h * 0.5f);
		float x2 = pos_attack_coli.x - (w * 0.5f);		// 矩形座標 左下
		float y2 = pos_attack_coli.z - (h * 0.5f);
		float x3 = pos_attack_coli.x + (w * 0.5f) ;		// 矩形座標 右下
		float y3 = pos_attack_coli.z - (h * 0.5f);
		float x4 = pos_attack_coli.x + (w * 0.5f) ;		// 矩形座標 右上
		float y4 = pos_attack_coli.z + (h * 0.5f);

        // Unlike the sphere and circle tests, the height window is compared with my_pos.y itself,
        // not with its offset from the attack point.
        if ((my_pos.y >= hit_data.y_min) && (my_pos.y <= hit_data.y_max))
        {
           	return CalcColiCircleBoxXY(my_pos.x, my_pos.z, my_radius, x1, y1, x2, y2, x3, y3, x4, y4); 
        }
		return false;
	}

	/// <summary>
	/// 計算：当たり判定 (true  当たった）
	/// </summary>
	public static bool CalcAttackColi(AttackHitData hit_data, BTL_OBJ_COLI_TYPE coli_type, UnityEngine.Vector3 pos_attack_coli, UnityEngine.Vector3 my_pos, float my_radius, float my_height, float hit_rate, float my_rot_y, float rot_x, bool is_allaround = false)
	{
		bool is_coli = false;

		//　全方位の場合は優先
		if (is_allaround)
		{
			// All-around changes only sphere and circle hits, which return directly with the
			// widened radius. Capsule, box and unknown shapes fall through to the normal path
			// below, where all-around has no effect.
			switch (hit_data.katati)
			{
				case ATTACK_COLI_TYPE.SPHERE:
					if (coli_type == BTL_OBJ_COLI_TYPE.CYLINDER)
					{
						return CalcAttackColiCylinder(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate, my_height, is_allaround);
					}
					else
					{
						return CalcAttackColiSphere(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate, is_allaround);
					}
				case ATTACK_COLI_TYPE.CIRCLE:
					return CalcAttackColiCircle(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate, is_allaround);
				case ATTACK_COLI_TYPE.CAPSULE:
				case ATTACK_COLI_TYPE.BOX:
				default:
					break;
			}
		}

		// Sphere data tests a cylinder against CYLINDER targets. Capsule rotation adds the hit's
		// own rot_y to the facing. Any shape not matched here is treated as a box.
		if (hit_data.katati == ATTACK_COLI_TYPE.SPHERE)
		{
			if (coli_type == BTL_OBJ_COLI_TYPE.CYLINDER)
			{
				is_coli = CalcAttackColiCylinder(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate, my_height);
			}
			else
			{
				is_coli = CalcAttackColiSphere(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate);
			}
		}
		else if (hit_data.katati == ATTACK_COLI_TYPE.CIRCLE)
		{
			is_coli = CalcAttackColiCircle(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate);
		}
		else if (hit_data.katati == ATTACK_COLI_TYPE.CAPSULE)
		{
			float rot_y_add = my_rot_y + hit_data.rot_y;
			is_coli = CalcAttackColiCapsule(my_pos, hit_data.height, hit_data.radius, pos_attack_coli, rot_x, rot_y_add, my_pos, my_radius, hit_data.y_min, hit_data.y_max, hit_rate);
		}
		else
		{
			is_coli = CalcAttackColiBox(hit_data, pos_attack_coli, my_pos, my_radius, hit_rate);
		}

		if (is_coli)
		{
			return true;
		}
		return false;
    }

	//-------------------------------------
	// 計算：カプセルの位置
	//-------------------------------------
	public static UnityEngine.Vector3 CalcCapsulePos(UnityEngine.Vector3 center_pos, float rot_x, float rot_y, float offset_dist)
	{
		// The debug offsets shift the local point before rotation, and offset_dist pushes it
		// forward along local +z.
		float px = BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;	// 中心座標
		float py = BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float pz = offset_dist + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;

		UnityEngine.Vector3 dir_org = UnityEngine.Vector3.zero;
		dir_org.Set(px, py, pz);

		// 移動ベクトル計算
		UnityEngine.Quaternion qua_all = UnityEngine.Quaternion.Euler(rot_x, rot_y, 0.0f);
        float anim_rot_x = rot_x + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;	// 軌道回転補正
        float anim_rot_y = rot_y + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
        float anim_rot_z = BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;
		UnityEngine.Quaternion qua_anim = UnityEngine.Quaternion.Euler(anim_rot_x, anim_rot_y, anim_rot_z);
		// 位置行列（回転が戻る）
		UnityEngine.Vector3 anim_pos = center_pos;

		UnityEngine.Matrix4x4 mtx_anim = new UnityEngine.Matrix4x4();
        mtx_anim.SetTRS(UnityEngine.Vector3.zero, qua_anim, UnityEngine.Vector3.one);

		UnityEngine.Matrix4x4 mtx_pos = new UnityEngine.Matrix4x4();
		mtx_pos.SetTRS(dir_org, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);

		UnityEngine.Matrix4x4 mtx_all = new UnityEngine.Matrix4x4();
		mtx_all.SetTRS(UnityEngine.Vector3.zero, qua_all, UnityEngine.Vector3.one);

		UnityEngine.Matrix4x4 mtx_anim_pos = new UnityEngine.Matrix4x4();
		mtx_anim_pos.SetTRS(anim_pos, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);

		// SetTRS overwrites every element of each matrix, so the zero matrices from new
		// Matrix4x4() are fully replaced. The translation column of the product is center_pos plus
		// dir_org rotated by qua_all. Example: with zero rotations, zero debug offsets and
		// offset_dist 3, the result is center_pos + (0, 0, 3).
		UnityEngine.Matrix4x4 mtx = mtx_anim_pos * mtx_all * mtx_pos * mtx_anim;
		UnityEngine.Vector3 pos = mtx.GetColumn(3);

		return pos;
	}

    /// <summary>
    /// 角度の差分計算
    /// </summary>
	public static float CalcKakudoGap(float rot1, float rot2)
	{
        // Brings the difference into -180..180 with a single ±360 step, so the result lands in
        // range only when the raw gap lies within -540..540. Examples: 350 - 10 = 340 becomes -20,
        // and -170 - 170 = -340 becomes 20.
        float kakudo_gap = rot1 - rot2;
		// 角度を正負に間違えて入力しても高速で回る機能追加
        if ((kakudo_gap > 180.0f) || (kakudo_gap < -180.0f))
        {
        	if (kakudo_gap >= 0.0f)
        	{
   	        	kakudo_gap -= 360.0f;
			}
			else
			{
   	        	kakudo_gap += 360.0f;
			}
		}

		return kakudo_gap;
	}

	/// <summary>
    /// ターゲット角度計算
    /// </summary>
	public static float CalcTargetDeg(UnityEngine.Vector3 my_pos, UnityEngine.Vector3 tgt_pos)
	{
		// The argument order is own position first, the reverse of CalcTargetAngleXZ, but the
		// result is the same heading from my_pos toward tgt_pos.
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float ans = BtlATan2(dx, dz);

		return RADtoDEG(ans);
	}

    /// <summary>
    /// 角度計算
    /// </summary>
	public static float CalcDeg(float dx, float dz)
	{
		float ans = BtlATan2(dx, dz);

		return RADtoDEG(ans);
	}

	public static float CalcDamageCut_Ram(BtlObject atk_obj, PassiveParam def_psv_param)
	{
		// Returns the defender's ram cut rate only when the attacker is a ram object, and 1
		// otherwise, so callers can multiply it in unconditionally.
		if (ShipObject.IsRam(atk_obj))
		{
			return def_psv_param.damage_cut_rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_CUT_RAM];
		}
		return 1.0f;
	}

	public static float CalcDamageCut_FlyObject(PassiveParam def_psv_param, FlyObject fly_object)
	{
		// This method and CalcDamageCut_NotFlyObject are complementary: for any fly_object,
		// exactly one of them returns a table rate and the other returns 1.
		if (fly_object != null)
		{
			return def_psv_param.damage_cut_rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_CUT_ATK_FLY];
		}
		return 1.0f;
	}

	public static float CalcDamageCut_NotFlyObject(PassiveParam def_psv_param, FlyObject fly_object)
	{
		if (fly_object == null)
		{
			return def_psv_param.damage_cut_rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_CUT_ATK_SWING];
		}
		return 1.0f;
	}

	// ダメージ倍率計算（攻撃側で実行する場合）
	public static float CalcPassiveDamageRate(BtlObject atk_obj, BtlObject def_obj)
	{
		// ダメージ計算
		float rate = CalcPassiveDamageRateCore(atk_obj.m_passive_param.damage_rate, def_obj);

		// ダメージ増減倍率
		rate *= atk_obj.m_passive_param.add_atk_rate;

		// Attacker-side view: the attacker's damage_rate table is keyed by the defender's kind,
		// then scaled by the attacker's add_atk_rate.
		return rate;
	}

	// ダメージ倍率計算（防御側で実行する場合）
	public static float CalcPassiveDamageCutRate(BtlObject atk_obj, BtlObject def_obj)
	{
		// ダメージ計算
		float rate = CalcPassiveDamageRateCore(def_obj.m_passive_param.damage_cut_rate, atk_obj);

		// Defender-side view: the defender's damage_cut_rate table is keyed by the attacker's
		// kind, and no further factor is applied.
		return rate;
	}

	// ダメージ倍率計算（本体）
	private static float CalcPassiveDamageRateCore(float[] rate, BtlObject obj)
	{
		// Multiplies a broad category factor by a subtype factor; for example, HERO 1.1 and SWORD
		// 1.2 give 1.32. Monsters that are ShipObjects use the ship subtypes, with DRAGON_TRANS
		// and DRAGON_ARMOR sharing the TRANS and ARMOR entries. STAGE gives 1, and any unlisted
		// kind gives 1 after DEBUG_BREAK. The rate array must be long enough for every
		// PASSIVE_EFFECT_TYPE index used here.
		float ans_rate = 1.0f;

		switch (obj.m_obj_type)
		{
			case BTL_OBJ_TYPE.CHARA:
				ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_HERO];
				CharaHero unit = obj as CharaHero;
				if(unit!=null)
				{
					ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit.m_sv_hero_data.unit_type);
					switch(unit_type_data.unit_type)
					{
						case UNIT_TYPE.SWORD:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_SWORD];
							break;
						case UNIT_TYPE.GUNNER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_GUNNER];
							break;
						case UNIT_TYPE.GIANT:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_GIANT];
							break;
						case UNIT_TYPE.THIEF:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_THIEF];
							break;
						case UNIT_TYPE.FLY:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_FLY];
							break;
						case UNIT_TYPE.CASTER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_CASTER];
							break;
						case UNIT_TYPE.HEALER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_HEALER];
							break;
						case UNIT_TYPE.KNIGHT:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_KNIGHT];
							break;
						case UNIT_TYPE.SHIELD:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_SHIELD];
							break;
						case UNIT_TYPE.CANNONEER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_CANNONEER];
							break;
						case UNIT_TYPE.SUPPORT:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_SUPPORT];
							break;
						case UNIT_TYPE.BOXER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_BOXER];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.SHIP_OBJ:
				ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_SHIP];
				ShipObject ship_obj = obj as ShipObject;
				if(ship_obj!=null)
				{
					switch (ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.MOTHER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_FRIGATE];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.MONSTER:
				ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_MONSTER];
				ShipObject monster_ship_obj = obj as ShipObject;
				if(monster_ship_obj!=null)
				{
					switch (monster_ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.DRAGON_TRANS:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.DRAGON_ARMOR:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_ARMOR];
							break;
						//----------------
						case BTL_SHIP_TYPE.MOTHER:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_FRIGATE];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.MOTHER_CANNON:
				ans_rate *= rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_CANNON];
				break;
            case BTL_OBJ_TYPE.STAGE:
                break;
			default:
				DEBUG_BREAK();
				break;
		}

		return ans_rate;
	}

    /// <summary>
    /// 計算：被ダメージ倍率
    /// </summary>
	public static float CalcHitDamageRate(BtlObject def_obj, AttackHitData hit_data)
	{
		// Picks exactly one multiplier from hit_data by defender kind. FLY units use fly_damage,
		// other characters unit_damage, ship objects obj_damage and monsters monster_damage, while
		// STAGE gives 1. Other kinds, MOTHER_CANNON among them, keep 1 after DEBUG_BREAK.
		float hit_damage_rate = 1.0f;

        switch (def_obj.m_obj_type)
        {
		case BTL_OBJ_TYPE.CHARA:
            CharaBase chara = (CharaBase)def_obj;
			UNIT_TYPE unit_type = chara.m_cl_unit_type_data.unit_type;
			if (unit_type == UNIT_TYPE.FLY)
			{
				hit_damage_rate *= hit_data.fly_damage;
			}
			else
			{
				hit_damage_rate *= hit_data.unit_damage;
			}
            break;
		case BTL_OBJ_TYPE.SHIP_OBJ:
			hit_damage_rate *= hit_data.obj_damage;
			break;
		case BTL_OBJ_TYPE.MONSTER:
			hit_damage_rate *= hit_data.monster_damage;
			break;
        case BTL_OBJ_TYPE.STAGE:
            break;
        default:
			DEBUG_BREAK();
			break;
        }

		return hit_damage_rate;
	}

	/// <summary>
	/// 計算：特殊効果倍率（攻撃時）
	/// </summary>
	public static float CalcStatusChangeDamageRate(BtlObject atk_obj, BtlObject def_obj, AttackHitData hit_data, FlyObject fly_object)
	{
		// Same category-then-subtype scheme as CalcPassiveDamageRateCore, but it reads the
		// attacker's status-change rates keyed by the defender. MOTHER_CANNON has no case here and
		// falls to default, keeping 1.
		float stchg_atk_rate = 1.0f;

		BTL_OBJ_TYPE def_type = def_obj.m_obj_type;
		switch (def_type)
		{
			case BTL_OBJ_TYPE.CHARA:
				stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_HERO];
				CharaHero unit = def_obj as CharaHero;
				if (unit != null)
				{
					ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit.m_sv_hero_data.unit_type);
					switch (unit_type_data.unit_type)
					{
						case UNIT_TYPE.SWORD:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_SWORD];
							break;
						case UNIT_TYPE.GUNNER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_GUNNER];
							break;
						case UNIT_TYPE.GIANT:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_GIANT];
							break;
						case UNIT_TYPE.THIEF:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_THIEF];
							break;
						case UNIT_TYPE.FLY:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_FLY];
							break;
						case UNIT_TYPE.CASTER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_CASTER];
							break;
						case UNIT_TYPE.HEALER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_HEALER];
							break;
						case UNIT_TYPE.KNIGHT:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_KNIGHT];
							break;
						case UNIT_TYPE.SHIELD:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_SHIELD];
							break;
						case UNIT_TYPE.CANNONEER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_CANNONEER];
							break;
						case UNIT_TYPE.SUPPORT:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_SUPPORT];
							break;
						case UNIT_TYPE.BOXER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_BOXER];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.SHIP_OBJ:
				stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_SHIP];
				ShipObject ship_obj = def_obj as ShipObject;
				if (ship_obj != null)
				{
					switch (ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.MOTHER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_FRIGATE];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.MONSTER:
				stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_MONSTER];
				ShipObject monster_ship_obj = def_obj as ShipObject;
				if (monster_ship_obj != null)
				{
					switch (monster_ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.DRAGON_TRANS:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.DRAGON_ARMOR:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_ARMOR];
							break;
							
						//----------------
						case BTL_SHIP_TYPE.MOTHER:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							stchg_atk_rate *= atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATK_RATE_FRIGATE];
							break;
					}
				}
				break;
            case BTL_OBJ_TYPE.STAGE:
                break;
            default:
				DEBUG_BREAK();
				break;
		}

		// Piercing shots scale with how many objects the shot has hit, by a factor of 1 + (rate -
		// 1) * m_hit_count. For example, a skill rate of 1.2 after 3 hits gives 1.6. The skill
		// rate wins whenever it exceeds 1. The default rate is used only otherwise, and only for
		// fly data flagged pierce_skill_flg.
		if (fly_object != null
				&& FlyObject.IsPierceFly(fly_object.m_fly_data))
		{
			// 撃ち抜き攻撃＝複数攻撃属性必須だが、弾本体を判定するケースもあるために条件としているが、複数攻撃属性以外は使わないでください。
			if (atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_PIERCE_SKILL] > 1.0f)
			{
				stchg_atk_rate *= 1.0f + ((atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_PIERCE_SKILL] - 1.0f) * fly_object.m_hit_count);
			}
			else if (atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_PIERCE_DEFAULT] > 1.0f
					&& fly_object.m_fly_data.pierce_skill_flg)
			{
				//　if文で優先度を作っていますので、レアスキル、通常スキル、通常攻撃の並びを変えないでください。
				stchg_atk_rate *= 1.0f + ((atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_PIERCE_DEFAULT] - 1.0f) * fly_object.m_hit_count);
			}

		}

		return stchg_atk_rate;
	}

	/// <summary>
	/// 計算：特殊効果倍率（防御時）
	/// </summary>
	public static float CalcStatusChangeDamageCutRate(BtlObject atk_obj, BtlObject def_obj)
	{
		// Mirror of the attack-side version: the defender's status-change cut rates are keyed by
		// the attacker's kind and subtype. MOTHER_CANNON and STAGE attackers give 1.
		float def = 1.0f;

		BTL_OBJ_TYPE atk_type = atk_obj.m_obj_type;
		switch (atk_type)
		{
			case BTL_OBJ_TYPE.CHARA:
				def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_HERO];
				CharaHero unit = atk_obj as CharaHero;
				if (unit != null)
				{
					ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit.m_sv_hero_data.unit_type);
					switch (unit_type_data.unit_type)
					{
						case UNIT_TYPE.SWORD:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_SWORD];
							break;
						case UNIT_TYPE.GUNNER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_GUNNER];
							break;
						case UNIT_TYPE.GIANT:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_GIANT];
							break;
						case UNIT_TYPE.THIEF:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_THIEF];
							break;
						case UNIT_TYPE.FLY:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_FLY];
							break;
						case UNIT_TYPE.CASTER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_CASTER];
							break;
						case UNIT_TYPE.HEALER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_HEALER];
							break;
						case UNIT_TYPE.KNIGHT:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_KNIGHT];
							break;
						case UNIT_TYPE.SHIELD:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_SHIELD];
							break;
						case UNIT_TYPE.CANNONEER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_CANNONEER];
							break;
						case UNIT_TYPE.SUPPORT:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_SUPPORT];
							break;
						case UNIT_TYPE.BOXER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_BOXER];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.SHIP_OBJ:
				def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_SHIP];
				ShipObject ship_obj = atk_obj as ShipObject;
				if (ship_obj != null)
				{
					switch (ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.MOTHER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_FRIGATE];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.MONSTER:
				def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_MONSTER];
				ShipObject monster_ship_obj = atk_obj as ShipObject;
				if (monster_ship_obj != null)
				{
					switch (monster_ship_obj.m_owner.m_cl_ship_data.ship_type)
					{
						case BTL_SHIP_TYPE.DRAGON_TRANS:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.DRAGON_ARMOR:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_ARMOR];
							break;

						//----------------
						case BTL_SHIP_TYPE.MOTHER:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_MOTHER];
							break;
						case BTL_SHIP_TYPE.TRANS:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_TRANS];
							break;
						case BTL_SHIP_TYPE.ARMOR:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_ARMOR];
							break;
						case BTL_SHIP_TYPE.FRIGATE:
							def *= def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_DMG_CUT_RATE_FRIGATE];
							break;
					}
				}
				break;
			case BTL_OBJ_TYPE.MOTHER_CANNON:
				break;
            case BTL_OBJ_TYPE.STAGE:
                break;
            default:
				DEBUG_BREAK();
				break;
		}

		return def;
	}

	// 計算：攻撃力倍率
	public static float CalcAttackPowerRate(BtlObject atk_obj, BtlObject def_obj)
	{
		// Character defenders index unit_type_rate by unit type, so that array must cover every
		// UNIT_TYPE value. Ships and monsters use single rates, and anything else keeps 1 without
		// a DEBUG_BREAK.
		BTL_OBJ_TYPE def_type = def_obj.m_obj_type;
		float rate = 1.0f;

		switch (def_type)
		{
			case BTL_OBJ_TYPE.CHARA:
				CharaBase chara = (CharaBase)def_obj;
				UNIT_TYPE unit_type = chara.m_cl_unit_type_data.unit_type;
				rate *= atk_obj.m_attack_power.unit_type_rate[(int)unit_type];
				break;
			case BTL_OBJ_TYPE.SHIP_OBJ:
				rate *= atk_obj.m_attack_power.ship_obj_rate;
				break;
			case BTL_OBJ_TYPE.MONSTER:
				rate *= atk_obj.m_attack_power.monster_rate;
				break;
		}

		return rate;
	}

	/// <summary>
    /// 計算：ダメージ計算処理 ヒーロー数依存
    /// </summary>
	private static float CalcHeroCountRate(string damage_type, BtlObject atk_obj, AttackHitData hit_data)
	{
		float ans_damage = 1.0f;

		// Only damage types whose enum name contains HERO_COUNT change the result. MIKATA counts
		// the attacker's own side, otherwise the opposing side is counted; names with HIGH grow
		// with the count and the others shrink. Example: HIGH with 3 heroes, param_2 1 and param_1
		// 0.5 gives 2.0, and the low form with param_2 6 gives (6 - 3) * 0.5 = 1.5. A null player
		// leaves 1.
		if (damage_type.Contains("HERO_COUNT"))
		{
			BtlPlayer player = null;
			if (damage_type.Contains("MIKATA"))
			{
				player = atk_obj.m_my_player;
			}
			else
			{
				player = atk_obj.m_en_player;
			}
			if (player != null)
			{
				int hero_num = player.CalcLiveHeroCount();
				if (damage_type.Contains("HIGH"))
				{
					ans_damage = (hero_num + hit_data.damage_param_2) * hit_data.damage_param_1;
				}
				else
				{
					ans_damage = (hit_data.damage_param_2 - hero_num) * hit_data.damage_param_1;
				}
			}
		}

		return ans_damage;
	}

	/// <summary>
	/// 計算：ダメージ計算処理 船数依存
	/// </summary>
	private static float CalcShipCountRate(string damage_type, BtlObject atk_obj, AttackHitData hit_data)
	{
		float ans_damage = 1.0f;

		// Same scheme as CalcHeroCountRate, keyed on SHIP_COUNT and the number of living ships.
		if (damage_type.Contains("SHIP_COUNT"))
		{
			BtlPlayer player = null;
			if (damage_type.Contains("MIKATA"))
			{
				player = atk_obj.m_my_player;
			}
			else
			{
				player = atk_obj.m_en_player;
			}
			if (player != null)
			{
				int ship_num = player.CalcLiveShipCount();
				if (damage_type.Contains("HIGH"))
				{
					ans_damage = (ship_num + hit_data.damage_param_2) * hit_data.damage_param_1;
				}
				else
				{
					ans_damage = (hit_data.damage_param_2 - ship_num) * hit_data.damage_param_1;
				}
			}
		}

		return ans_damage;
	}

	/// <summary>
	/// 計算：自機のHP依存ダメージ
	/// </summary>
	private static float CalcHPRate(BtlObject atk_obj, AttackHitData hit_data)
	{
		float ans_damage = 1.0f;

		// Uses the attacker's current HP with the same (value + param_2) * param_1 and (param_2 -
		// value) * param_1 forms. Types other than HP_HIGH and HP_LOW give 1.
		float hp = atk_obj.GetHP();
		if (hit_data.damage_type == DAMAGE_TYPE.HP_HIGH)
		{
			ans_damage = (hp + hit_data.damage_param_2) * hit_data.damage_param_1;
		}
		else if (hit_data.damage_type == DAMAGE_TYPE.HP_LOW)
		{
			ans_damage = (hit_data.damage_param_2 - hp) * hit_data.damage_param_1;
		}

		return ans_damage;
	}

	/// <summary>
	/// 計算：自機の失ったHP依存ダメージ
	/// </summary>
	private static float CalcHPDamageRate(BtlObject atk_obj, AttackHitData hit_data)
	{
		float ans_damage = 1.0f;

		// The value is the HP lost so far, max minus current. Example: max 1000 and current 700
		// with HP_MINUS_HIGH, param_2 0 and param_1 0.001 give 0.3.
		float hp = atk_obj.GetMaxHP() - atk_obj.GetHP();
		if (hit_data.damage_type == DAMAGE_TYPE.HP_MINUS_HIGH)
		{
			ans_damage = (hp + hit_data.damage_param_2) * hit_data.damage_param_1;
		}
		else if (hit_data.damage_type == DAMAGE_TYPE.HP_MINUS_LOW)
		{
			ans_damage = (hit_data.damage_param_2 - hp) * hit_data.damage_param_1;
		}

		return ans_damage;
	}

	/// <summary>
	/// 計算：アクティブスキル回復率増減計算（ヒーロー）
	/// </summary>
	private static float CalcActiveSkillDamageRateHero(CharaHero hero, AttackHitData hit_data)
	{
		float ans_damage = 1.0f;
		if (hero == null)
			return ans_damage;

		// Active-skill hits use the ACTIVE_SKILL passive and status-change rates, and every other
		// hit uses the UAVIRAL_ATK pair, so exactly one pair applies.
		bool is_active_skill =  hero.m_skill_controller.IsActiveSkillAttackHitData(hit_data);
		if (is_active_skill)
		{
			ans_damage *= hero.m_passive_param.damage_rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_ACTIVE_SKILL];
			ans_damage *= hero.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_ACTIVE_SKILL];
		}
		else
		{
			ans_damage *= hero.m_passive_param.damage_rate[(int)PASSIVE_EFFECT_TYPE.DAMAGE_RATE_UAVIRAL_ATK];
			ans_damage *= hero.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_ATTACK_RATE_UAVIRAL_ATK];
		}

		return ans_damage;
	}

	/// <summary>
	/// 計算：アクティブスキル回復率増減計算
	/// </summary>
	private static float CalcActiveSkillDamageRate(BtlObject atk_obj, AttackHitData hit_data, FlyObject fly_object)
	{
		float ans_damage = 1.0f;

		CharaHero hero = null;
		// Characters count only when they are a CharaHero. Ship objects borrow the hero that owns
		// the fly object, so a ship hit without a fly object, or a monster hit, gives 1.
		switch (atk_obj.m_obj_type)
		{
			case BTL_OBJ_TYPE.CHARA:
				hero = atk_obj as CharaHero;
				break;
			case BTL_OBJ_TYPE.SHIP_OBJ:
				if (fly_object != null)
				{
					hero = fly_object.m_owner_chara;
				}
				break;
			default:
				break;
		}
		if (hero != null)
		{
			ans_damage = CalcActiveSkillDamageRateHero(hero, hit_data);
		}

		return ans_damage;
	}

	/// <summary>
    /// 計算：総合ガード計算値（ダメージを受ける側の計算に利用）
    /// </summary>
	private static float CalcTotalGuardRate(BtlObject atk_obj, BtlObject def_obj, AttackHitData hit_data, FlyObject fly_object)
	{
		float rate = 1.0f;
		PassiveParam def_psv_param = def_obj.m_passive_param;

		// 特殊効果
		float stchg_dmg_cut = CalcStatusChangeDamageCutRate(atk_obj, def_obj);
        // ダメージ倍率
		float damage_rate = CalcPassiveDamageCutRate(atk_obj, def_obj);
		// パッシブダメージカット（体当たり）
		float damage_cut_rate = CalcDamageCut_Ram(atk_obj, def_psv_param);
		//　ディフェンス
		float damage_guard_rate = def_obj.GetGuardRate();
        // パッシブダメージカット（弾道攻撃）
        float damage_cut_rate_fly = CalcDamageCut_FlyObject(def_psv_param, fly_object);
        // パッシブダメージカット（直接）
        float damage_cut_rate_not_fly = CalcDamageCut_NotFlyObject(def_psv_param, fly_object);

        // Six defender-side factors are multiplied together; for example, a passive cut of 0.8 and
        // a guard of 0.5 with the rest at 1 give 0.4. The product is capped from above at
        // DAMAGE_CUT_RATE_LIMIT, and CalcDamageCutIgnore may then reset it to 1.
        rate = (damage_rate * damage_cut_rate * stchg_dmg_cut * damage_guard_rate * damage_cut_rate_fly * damage_cut_rate_not_fly);

		if (BtlDef.DAMAGE_CUT_RATE_LIMIT < rate)
		{
	        rate = BtlDef.DAMAGE_CUT_RATE_LIMIT;
		}

		rate = CalcDamageCutIgnore(rate, atk_obj, def_obj);
		
        return rate;
	}

	private static float CalcDamageCutIgnore(float guard_rate, BtlObject atk_obj, BtlObject def_obj)
	{
		// そもそも軽減されていないなら判定不要
		if (guard_rate >= 1.0f)
		{
			// Rates of 1 or more are returned as they are and consume no random value. Below 1,
			// the draw happens before any probability is known. Every such call therefore advances
			// the random sequence even when no ignore chance applies, which matters for seeded
			// runs.
			return guard_rate;
		}
		// 計算
		int rand = BTL_RAND_I() % 100;
		int ignore_prob_def = 0;
		float ignore_prob_atk = 0.0f;
		float ignore_prob_atk_def = 0.0f;
		// 攻撃側データ
		if (atk_obj.m_obj_type == BTL_OBJ_TYPE.CHARA)
		{
			// The attacker supplies two probabilities: the ATK entry applies against character
			// defenders, and the DEF entry against ship objects and monster ships. Ships and
			// monsters use the _ship table, and only while an assigned hero is alive; other
			// attackers keep both probabilities at 0.
			ignore_prob_atk = atk_obj.m_passive_param.damage_cut_ignore_prob[(int)PASSIVE_EFFECT.ATK];
			ignore_prob_atk_def = atk_obj.m_passive_param.damage_cut_ignore_prob[(int)PASSIVE_EFFECT.DEF];
		}
		else if (atk_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ
				&& (((ShipObject)atk_obj).GetAliveAssignHero()) != null)
		{
			ignore_prob_atk = atk_obj.m_passive_param.damage_cut_ignore_prob_ship[(int)PASSIVE_EFFECT.ATK];
			ignore_prob_atk_def = atk_obj.m_passive_param.damage_cut_ignore_prob_ship[(int)PASSIVE_EFFECT.DEF];
		}
		else if (atk_obj.m_obj_type == BTL_OBJ_TYPE.MONSTER
				&& ((ShipObject)atk_obj).GetAliveAssignHero() != null
				&& ((ShipObject)atk_obj).m_owner != null
				&& ((ShipObject)atk_obj).m_owner.IsMonsterShip() == true)
		{
			ignore_prob_atk = atk_obj.m_passive_param.damage_cut_ignore_prob_ship[(int)PASSIVE_EFFECT.ATK];
			ignore_prob_atk_def = atk_obj.m_passive_param.damage_cut_ignore_prob_ship[(int)PASSIVE_EFFECT.DEF];
		}
		// 防御側データ
		if (def_obj.m_obj_type == BTL_OBJ_TYPE.CHARA
			&& ignore_prob_atk > 0.0f)
		{
			// Probabilities become whole percents by truncation; for example, 0.255 gives 25. The
			// ignore succeeds when the 0..99 draw is below that value, a 25% chance in this case.
			ignore_prob_def = (int)(ignore_prob_atk * 100.0f);
		}
		else if (def_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ
			&& ignore_prob_atk_def > 0.0f)
		{
			ignore_prob_def = (int)(ignore_prob_atk_def * 100.0f);
		}
		else if (def_obj.m_obj_type == BTL_OBJ_TYPE.MONSTER
			&& ((ShipObject)def_obj).m_owner != null
			&& ((ShipObject)def_obj).m_owner.IsMonsterShip() == true
			&& ignore_prob_atk_def > 0.0f)
		{
			ignore_prob_def = (int)(ignore_prob_atk_def * 100.0f);
		}
		// 判定
		if (rand < ignore_prob_def)
		{
			guard_rate = 1.0f;
		}
		return guard_rate;
	}

    /// <summary>
    /// 計算：総合クリティカルダメージ値
    /// </summary>
	private static float CalcTotalCriticalDamageRate(BtlObject atk_obj)
	{
		float rate = 1.0f;
 		PassiveParam atk_psv_param = atk_obj.m_passive_param;

		// クリティカル計算
        rate = atk_psv_param.critical_damage_rate;

        return rate;
	}

    /// <summary>
    /// 計算：総合クリティカルダメージ値 防御側
    /// </summary>
	private static float CalcTotalCriticalDamageCutRate(BtlObject def_obj)
	{
		float rate = 1.0f;
 		PassiveParam def_psv_param = def_obj.m_passive_param;

		// クリティカル計算
        rate = def_psv_param.critical_damage_cut_rate * def_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_GUARD_CRI];

        return rate;
	}

	/// <summary>
	/// 計算：ダメージ計算処理
	/// </summary>
	public static int CalcDamagePoint(out bool is_critical, out bool miss, out bool invalid, bool is_dot, BtlObject atk_obj, BtlObject def_obj, AttackHitData hit_data, FlyObject fly_object, bool is_parry_attack_damage = false)
	{
		AttackParam atk_param = atk_obj.m_attack_param;
		PassiveParam atk_psv_param = atk_obj.m_passive_param;
		PassiveParam def_psv_param = def_obj.m_passive_param;
		// The colour multipliers come from the attacker's colour row. color_atk scales percent
		// hits and default-branch damage, and color_kaihuku scales default-branch healing.
		float color_atk = GetColorAttackPower(atk_obj.GetColorType(), def_obj.GetColorType());
		float color_kaihuku = GetColorRecoveryPower(atk_obj.GetColorType(), def_obj.GetColorType());
		int damage = 0;
		is_critical = false;
		miss = false;
		invalid = false;

		// 割合ダメージ加算は敵への攻撃のみ
		if (hit_data.damage > 0)
		{
			// A flat percent-based bonus is added before the switch, and only for positive hit
			// damage, so it stacks on top of every branch below, DIRECT included.
			damage += atk_obj.GetPercentDamageAdd(def_obj);
		}

		switch (hit_data.damage_type)
		{
			//-------------------
			// 割合回復/ダメージ
			//-------------------
			case DAMAGE_TYPE.PERCENT:
			case DAMAGE_TYPE.PERCENT_STATUS_DAMAGE:
				// PERCENT computes maxhp * damage% * attack percent power * ram cut * colour /
				// 100. For positive damage, the attacker's power is reduced by the defender's
				// percent cut. Negative damage heals, scaled by the healed rate capped at
				// TOTAL_HEAL_RATE_LIMIT. Example: maxhp 1000, damage 10, power 1 and a cut of 0.2,
				// with other factors at 1, give 80.
				int maxhp = (int)def_obj.GetMaxHP();		// 最大HP
				// 攻撃力増減計算
				float atk_rate = atk_obj.GetPercentPower();	// 最大値計算前に、攻撃力は増減させない。例：「相手の攻撃力を10%下げる」
				// ステータス異常効果：防御力%増減
				float st_chg_defper = def_obj.GetPercentDamageCut();
				float percent_damage = hit_data.damage;
				if (percent_damage > 0)
				{
					// ダメージ相殺
					atk_rate *= (1.0f - st_chg_defper);
				}
				// パッシブスキルから特殊アタック値を算出
				float ram_damage_rate = CalcDamageCut_Ram(atk_obj, def_psv_param);
				//---
				if (percent_damage < 0)
				{
					// 回復量に対する回復減少量補正
					float percent_heal_rate = def_obj.GetHealedRate(is_dot);
					if (percent_heal_rate > BtlDef.TOTAL_HEAL_RATE_LIMIT)
					{
						percent_heal_rate = BtlDef.TOTAL_HEAL_RATE_LIMIT;
					}
					percent_damage *= percent_heal_rate;
					
				}
				//---
				damage += (int)((float)maxhp * percent_damage * atk_rate * ram_damage_rate * color_atk / 100.0f);
				break;

			//--------------------------------------------
			// 防御力を無視した(攻撃力増減も無視した)割合回復/ダメージ
			//--------------------------------------------
			case DAMAGE_TYPE.PERCENT_ONLY:
			case DAMAGE_TYPE.PERCENT_ONLY_STATUS_DAMAGE:
				// PERCENT_ONLY ignores attack power, colour and the ram factor: it computes maxhp
				// * damage / 100 with only the heal cap or the percent cut applied. Example: maxhp
				// 500 and damage 4 with no cut give 20.
				int maxhp_noatk = (int)def_obj.GetMaxHP();		// 最大HP
				float only_damage = hit_data.damage;

				if (only_damage < 0)
				{
					// 回復量に対する回復減少量補正
					float only_heal_rate = def_obj.GetHealedRate(is_dot);
					if (only_heal_rate > BtlDef.TOTAL_HEAL_RATE_LIMIT)
					{
						only_heal_rate = BtlDef.TOTAL_HEAL_RATE_LIMIT;
					}
					only_damage *= only_heal_rate;
				}
				//---
				// ステータス異常効果：防御力%増減
				float st_chg_defper_noatk = def_obj.GetPercentDamageCut();
				if (only_damage > 0)
				{
					// ダメージ相殺
					only_damage *= (1.0f - st_chg_defper_noatk);
				}
				damage += (int)((float)maxhp_noatk * only_damage / 100.0f);
				break;

			//-------------------
			// 割合ダメージ依存で確定ダメージ増減
			//-------------------
			case DAMAGE_TYPE.PERCENT_GUARD:
			case DAMAGE_TYPE.PERCENT_GUARD_STATUS_DAMAGE:
				// PERCENT_GUARD works like PERCENT, but it multiplies in the full guard rate from
				// CalcTotalGuardRate, which may draw a random value, instead of the ram cut and
				// colour.
				int maxhp_ign = (int)def_obj.GetMaxHP();		// 最大HP
				float atk_rate_ign = atk_obj.GetPercentPower();	// 割合ダメージ算出時の攻撃力倍率
                
                // ステータス異常効果：防御力%増減
				float st_chg_defper_ign = def_obj.GetPercentDamageCut();
				if (hit_data.damage > 0)
				{
					// ダメージ相殺
					atk_rate_ign = atk_rate_ign * (1 - st_chg_defper_ign);
				}
				// 割合ダメージ値(割合ダメージに対しての、ディフェンス、ガード値、必殺技のダメージカット値が加算)
				float guard_rate = CalcTotalGuardRate(atk_obj, def_obj, hit_data, fly_object);
                // 確定ダメージの算出
				damage += (int)(((float)maxhp_ign * (float)hit_data.damage * atk_rate_ign * guard_rate) / 100.0f);
				break;

			//-------------------
			// 確定回復/ダメージ
			//-------------------
			case DAMAGE_TYPE.DIRECT:
				// DIRECT adds the raw value with no multipliers; the later invalid, avoid, barrier
				// and resist steps can still change it.
				damage += hit_data.damage;
				break;

			//-------------------
			// 自然回復
			//-------------------
			case DAMAGE_TYPE.CREW_AUTO_HEAL:
				// Auto-heal has no /100: it computes maxhp * damage * capped healed rate * the
				// defender's percent_auto_heal.
				int chara_maxhp = (int)def_obj.GetMaxHP();		// 最大HP
				float hit_data_damage = hit_data.damage;
				// 回復量に対する回復減少量補正
				float heal_rate = def_obj.GetHealedRate(is_dot);
				if (heal_rate > BtlDef.TOTAL_HEAL_RATE_LIMIT)
				{
					heal_rate = BtlDef.TOTAL_HEAL_RATE_LIMIT;
				}
				hit_data_damage *= heal_rate;
				// 戦闘開始時に得た乗組員の自然回復量
				damage += (int)(chara_maxhp * hit_data_damage * def_obj.m_passive_param.percent_auto_heal);
				break;

			//-------------------
			// 普通の攻撃
			//-------------------
			default:
				// Attacker-only multipliers: the count, HP, active-skill and stack factors, each 1
				// when its condition does not apply. The name lookup requires SetStringTable to
				// have run.
				string damage_type_str = GetDamageTypeString(hit_data.damage_type);
		        float hero_count_rate = CalcHeroCountRate(damage_type_str, atk_obj, hit_data);
		        float ship_count_rate = CalcShipCountRate(damage_type_str, atk_obj, hit_data);
				float hp_rate = CalcHPRate(atk_obj, hit_data);
				float hp_damage_rate = CalcHPDamageRate(atk_obj, hit_data);
				float as_dmg_rate = CalcActiveSkillDamageRate(atk_obj, hit_data, fly_object);
				float dmg_rate_by_damaged = atk_obj.GetAtkRateByDamaged();
				float dmg_rate_by_stacked = atk_obj.GetAtkRateByStacked();
				float damage_rate_atk_only = hero_count_rate * ship_count_rate * hp_rate * hp_damage_rate * as_dmg_rate * dmg_rate_by_damaged * dmg_rate_by_stacked;


				// Random draws in this branch happen in a fixed order: the guard ignore inside
				// CalcTotalGuardRate, then the spread in CalcRandPercent, then the critical roll.
				// Reordering these calls changes seeded results.
				float damage_rate_hit = CalcHitDamageRate(def_obj, hit_data);
                float damage_rate = CalcPassiveDamageRate(atk_obj, def_obj);
                float damage_rate_power_rate = CalcAttackPowerRate(atk_obj, def_obj);
                float damage_rate_st = CalcStatusChangeDamageRate(atk_obj, def_obj, hit_data, fly_object);
				// ガード増減計算
				float damage_guard_rate = CalcTotalGuardRate(atk_obj, def_obj, hit_data, fly_object);
				float st_chg_kaihuku = atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_RECOVERY_RATE];
				// 回復ブースト倍率
				float heal_tower_heal_up = def_obj.GetHealTowerHealUpRate();
				// 被回復倍率
				float heal_rate_by_healed_heal_debuff = def_obj.GetHealedRate(is_dot);


				//-------------------
				// 回復値処理
				//-------------------
				float total_rate = 1.0f;
				// Healing skips the guard and critical-penetration steps. It uses the recovery
				// colour, status-change recovery, heal-tower and healed rates instead, capped at
				// TOTAL_HEAL_RATE_LIMIT.
				if (hit_data.damage_type == DAMAGE_TYPE.KAIHUKU)
				{
					total_rate = atk_param.bonus * 
								 damage_rate_hit *
								 damage_rate *
								 damage_rate_power_rate *
								 damage_rate_st *
								 color_kaihuku *
								 st_chg_kaihuku *
								 heal_tower_heal_up *
								 heal_rate_by_healed_heal_debuff;
					//-------------------
					// リミット値の設定
					//-------------------
					if (total_rate > BtlDef.TOTAL_HEAL_RATE_LIMIT)
					{
						total_rate = BtlDef.TOTAL_HEAL_RATE_LIMIT;
					}
				}
				//-------------------
				// ダメージ値処理
				//-------------------
				else
				{
					//業魔刃発動時のクリティカル貫通計算
					if (s_is_on_critical_penetrate == true)
					{
						// With the global critical-penetration flag on, any critical chance above
						// 1 raises a reduced guard rate, capped at 1. Example: a guard of 0.6 and
						// a critical of 1.3 give 0.9.
						if (damage_guard_rate < 1.0f)
						{
							if (atk_psv_param.critical > 1.0f)
							{
								float p = atk_psv_param.critical;
								p -= 1.0f;
								damage_guard_rate += p;
							}

							if(damage_guard_rate>1.0f)
							{
								damage_guard_rate = 1.0f;
							}
						}
					}

					// The damage total is capped from above at TOTAL_ATTACK_RATE_LIMIT.
					total_rate = atk_param.bonus * 
								 damage_rate_hit *
								 damage_rate *
								 damage_rate_power_rate *
								 damage_rate_st *
								 color_atk *
								 damage_guard_rate;

					//-------------------
					// リミット値の設定
					//-------------------
					if (total_rate > BtlDef.TOTAL_ATTACK_RATE_LIMIT)
					{
						total_rate = BtlDef.TOTAL_ATTACK_RATE_LIMIT;
					}
					//-------------------
				}

				//-------------------
				damage += (int)((float)hit_data.damage * atk_param.power * total_rate * damage_rate_atk_only);
				//-------------------
				damage += CalcRandPercent(damage, hit_data.rand_percent);
				//-------------------

				// クリティカル判定
				if (atk_psv_param.critical > 0.0f)
				{
					// Base damage is hit damage * power * total rate * attacker-only rate,
					// truncated, then spread by CalcRandPercent. A critical chance of 0.3 becomes
					// 30, so a draw of 0..29 crits and multiplies by CRITICAL_RATE and both
					// critical rates. A chance of 1 or more always crits, and the roll also runs
					// for heals in this branch.
					int kakuritu = (int)(atk_psv_param.critical * 100.0f);
					int rand = BTL_RAND_I() % 100;
					if (rand < kakuritu)
					{
						damage = (int)((float)damage * BtlDef.CRITICAL_RATE * CalcTotalCriticalDamageRate(atk_obj) * CalcTotalCriticalDamageCutRate(def_obj));
						is_critical = true;
					}
				}
				// 処理が終わった結果0になって、攻撃値が0以上ならダメージは1にする
				if (hit_data.damage > 0
						&& damage <= 0)
				{
					// Positive attacks never end at 0 or below here; they are raised to 1 before
					// the final outcome checks.
					damage = 1;
				}
				break;
		}

		// Outcome precedence is parry, then invalid, then avoidance. Only the first that applies
		// sets its flag, and later checks are not called, so miss and invalid are never both true.
		if (is_parry_attack_damage)
		{
			// パリィ攻撃はダメージ計算を行わず、確定でダメージなしかつ無効とする
			damage = 0;
			invalid = true;
		}
		else if (def_obj.IsDamageInvalid(damage))
		{
			// ダメージの計算をして最終的にダメージが0以下になった場合、「0」のダメージは与えず
			// 「無効」のエフェクトを付与した代わりとする。
			// ※HPが0以下のときに無効が表示されたら演出上間がおかしく見えるので
			//   ダメージ用の0だけ判定したい。
			damage = 0;
			invalid = true;
		}
		else if (def_obj.CheckAvoid(atk_obj.IsSurehit()
						, atk_obj.m_st_change_rate[(int)PASSIVE_EFFECT_TYPE.STC_AVOID_RATE]
						, atk_obj.m_st_change_time[(int)PASSIVE_EFFECT_TYPE.STC_HIT_RATE]
						, atk_obj.m_st_change_time[(int)PASSIVE_EFFECT_TYPE.STC_MISS_RATE]
						, hit_data, fly_object))
		{
			damage = 0;
			miss = true;
		}

		//　ダメージを肩代わりするステサス異常がついているか
		int count = def_obj.m_st_change_count[(int)PASSIVE_EFFECT_TYPE.STC_BARRIER];
		// An active barrier absorbs a counting attack entirely and loses one count, playing its
		// hit effect when one is set. While any barrier count remains, blocking is not checked,
		// even for attacks that do not count the barrier down.
		if (count > 0)
		{
			if(IsBarrierCountDownAttack(hit_data) && miss == false && invalid == false)
			{
				damage = 0;
				//　エフェクトを返す
				int effect_id = def_obj.SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.BARRIER);
				def_obj.SetStatusChangeCountDown(STATUS_CHANGE_TYPE.BARRIER);
				if (effect_id != 0)
				{
					def_obj.SetEffectPlay(effect_id, 0.0f, 0.0f, false, false, -1.0f, false);
				}				
			}
		}
		else
		{
			// Blocking is tried only when there is no barrier, and only for counting attacks that
			// were neither missed nor invalid. ActionBlockingEvent decides whether the damage
			// drops to 0.
			if (def_obj.IsBlockingDamage(damage))
			{
				if (IsBarrierCountDownAttack(hit_data) && miss == false && invalid == false)
				{
					// ブロック処理
					bool blocking = def_obj.ActionBlockingEvent(damage);
					if (blocking)
					{
						// ダメージ無効
						damage = 0;
					}
				}
			}
		}

		if (hit_data.damage > 0)
		{
			// Resistance scales the damage only when the hit's damage value is positive, and it
			// comes last, after barriers and blocks.
			damage = (int)((float)damage * def_obj.GetDamageResistRate());
		}

		if (hit_data.damage_type == DAMAGE_TYPE.KAIHUKU)
		{
			// A heal also triggers the defender's heal-tower status change, with the healer passed
			// in.
			def_obj.SetHealTowerHealUpStatusChange(atk_obj);
		}

		return damage;
    }

	/// <summary>
	/// バリアを消すダメージ判定
	/// </summary>
	public static bool IsBarrierCountDownAttack(AttackHitData hit_data)
	{
		// True for positive damage, except for the four status-damage types; only these hits
		// consume barrier counts or can be blocked.
		if (hit_data.damage > 0
				&& hit_data.damage_type != DAMAGE_TYPE.STATUS_DAMAGE
				&& hit_data.damage_type != DAMAGE_TYPE.PERCENT_STATUS_DAMAGE
				&& hit_data.damage_type != DAMAGE_TYPE.PERCENT_ONLY_STATUS_DAMAGE
				&& hit_data.damage_type != DAMAGE_TYPE.PERCENT_GUARD_STATUS_DAMAGE)
		{
			return true;
		}
		return false;
	}

	// 乱数 （+-）%
	public static int CalcRandPercent(int val, int rand_percent)
	{
		// damage_1 is rand_percent of val, truncated. For a positive damage_1 the draw is
		// 0..2*damage_1-1, so the result spans -damage_1..damage_1-1; val 200 at 10% gives
		// -20..19. Negative values mirror this, giving -19..20 for damage_1 = -20. When damage_1
		// is 0, no random value is drawn and 0 is returned.
		int damage_1 = (int)((float)val * (float)rand_percent * 0.01f);
		int damage_2 = 0;
		if (damage_1 > 0)
		{
			// 0 から Width - 1が返されるため
			damage_2 = BTL_RAND_I() % (damage_1 * 2);
		}
		else if (damage_1 < 0)
		{
			damage_2 = -(BTL_RAND_I() % (-damage_1 * 2));
		}
		//---
		return damage_2 - damage_1;
	}

	/// <summary>
	/// 海オブジェクトの作成
	/// </summary>
	public static Ocean CreateOcean(string mdl_name)
	{
		Ocean ocean = Ocean.Create(mdl_name);

		return ocean;
	}

    /// <summary>
    /// ゲームの速度を設定
    /// </summary>
    public static void SetGameSpeedRate(float rate)
    {
        // Sets Unity's timeScale and GAME_SPEED from rate, but FRAME_RATE comes from
        // BASE_FRAME_RATE divided by TIME_SPEED, not from rate. Example: a base of 60 and a
        // TIME_SPEED of 2 give FRAME_RATE 30 and FRAME_TIME 1/30.
        UnityEngine.Time.timeScale = rate;
        BtlDef.GAME_SPEED=rate;
        BtlDef.FRAME_RATE = (int)((float)BtlDef.BASE_FRAME_RATE / BtlDef.TIME_SPEED);
        BtlDef.FRAME_TIME = 1.0f / (float)BtlDef.FRAME_RATE;
    }

    /// <summary>
    /// ゲーム一時停止
    /// </summary>
    public static void SetGameStop()
    {
        // Pausing zeroes timeScale, GAME_SPEED and FRAME_TIME and sets a very large FRAME_RATE.
        // Resuming requires SetGameSpeedRate or SetTimeSpeed, since nothing here keeps the
        // previous values.
        UnityEngine.Time.timeScale = 0.0f;
        BtlDef.GAME_SPEED = 0.0f;
        BtlDef.FRAME_RATE = 100000;
        BtlDef.FRAME_TIME = 0.0f;
    }

    /// <summary>
    /// ゲーム一時停止中か
    /// </summary>
    public static bool IsGameStop()
    {
    	// A pause is detected only by GAME_SPEED being exactly 0, which SetGameSpeedRate(0) also
    	// produces.
    	return BtlDef.GAME_SPEED == 0.0f;
    }

	/// <summary>
    /// ビルボードの計算
    /// </summary>
	public static UnityEngine.Quaternion CalcBillboard()
	{
    	// Composes the main camera's rotation with the fixed 180-degree yaw in bill_qua, so the
    	// result faces opposite to the camera's forward, back toward the camera.
    	UnityEngine.Quaternion qua = UnityEngine.Camera.main.transform.rotation * bill_qua;
		return qua;
	}

	/// <summary>
    /// 戦闘の速度を設定
    /// </summary>
    public static void SetTimeSpeed(int speed)
    {
    	// Zero or negative speeds are rejected and leave all settings unchanged. Otherwise
    	// TIME_SPEED and timeScale both become speed; for example, 2 doubles the game speed and
    	// halves FRAME_RATE.
    	if (speed <= 0)
    	{
        	DEBUG_BREAK();
        	return;
		}
        BtlDef.TIME_SPEED = speed;
       	SetGameSpeedRate((float)BtlDef.TIME_SPEED);
	}

	/// <summary>
    /// 回復するタイプならtrue
	/// </summary>
	public static bool IsHealTarget(BTL_TGT_TYPE tgt_type)
	{
		if (tgt_type == BTL_TGT_TYPE.HEAL
				|| tgt_type == BTL_TGT_TYPE.HEAL_UNIT
				|| tgt_type == BTL_TGT_TYPE.HEAL_SHIP)
		{
			return true;
		}
		return false;
	}

	/// <summary>
    /// ターゲット探し用のプレイヤーインデックスを取得(回復なら自分を返す)
    /// </summary>
	public static int GetFindTargetPlayerIdx(int my_pl_idx , BTL_TGT_TYPE tgt_type)
	{
		// Heals search the caller's own side, and every other target type searches the opposing
		// side through GetOppositePlIdx.
		if (IsHealTarget(tgt_type))
		{
			return my_pl_idx;
		}
		return GetOppositePlIdx(my_pl_idx);
	}

	/// <summary>
    /// ヒット判定：フレーム
	/// </summary>
	public static bool IsAttackHitSec(AttackHitData hit_data, float sec)
	{
		// オブジェクト用に合わせたフレーム値
		int time = ChangeSec2Frame(sec, BtlDef.EXCEL_FRAME_RATE);

		// デバッグで開始時間と終了時間を補正
		int start = hit_data.start_f + BtlDebugParam.DBGPRM.HIT_ADD_START_FRAME;
		// sec is truncated to frames at EXCEL_FRAME_RATE, and the hit is active on both the start
		// and the end frame. Example: 0.5 s at 30 fps is frame 15, which falls inside a 10..20
		// window.
		int end = hit_data.end_f + BtlDebugParam.DBGPRM.HIT_ADD_END_FRAME;
		if (time >= start && time <= end)
		{
			return true;
		}
		return false;
	}

	/// <summary>
    /// ダメージ計算も戦闘情報処理もしないかのチェック
	/// </summary>
	public static bool IsHealOrStatusChange(AttackHitData hit_data)
	{
		// True for heals, and for any hit carrying a non-zero status change.
		return hit_data.damage_type == DAMAGE_TYPE.KAIHUKU || hit_data.status_change != 0;
	}

	/// <summary>
	/// 帆オブジェクト判定
	/// </summary>
	public static bool IsMastObject(out int mast_idx, out int yard_idx, int ship_obj_node_idx)
	{
		mast_idx = -1;
		yard_idx = -1;
		// Only the MAST_FLAG node counts, always as mast 0, yard 0; for any other node both
		// outputs are -1.
		if (ship_obj_node_idx == (int)BTL_SHIP_OBJ_NODE.MAST_FLAG)
		{
			mast_idx = 0;
			yard_idx = 0;
			return true;
		}
		return false;
	}

	/// <summary>
    /// １攻撃の多段攻撃が有効な攻撃1ヒット攻撃属性用に攻撃UNIQ判断式を統一
	/// </summary>
	public static int GetAttackUniqHit(AttackData attack_data, int attack_uniq, int hit_idx)
	{
    	// With multi_hit equal to 1, each hit index gets its own uniq just below attack_uniq, so
    	// hit 2 of uniq 100 gives 98. Any other value makes all hits share attack_uniq.
    	if (attack_data.multi_hit == 1)
    	{
        	return attack_uniq - hit_idx;
		}
    	return attack_uniq;
	}

	/// <summary>
    /// フレンド
	/// </summary>
	public static bool IsFriendHero(int pl_idx, int ship_idx, int hero_idx)
	{
		// Player side, ship 0, and any hero slot except slot 0.
		if (GetPlayerType(pl_idx) == PLAYER_TYPE.PLAYER
				&& ship_idx == 0
				&& hero_idx > 0)
		{
			return true;
		}
    	return false;
	}

	/// <summary>
    /// フレンド名種別取得
	/// </summary>
	public static FRIEND_NAME_TYPE GetFriendNameType(SvFriendProfileData helper_data, bool friend_hero)
	{
		if (friend_hero)
		{
			// A null helper, or any status other than 3, yields HELPER; heroes that are not friend
			// heroes get NONE.
			if (helper_data != null
					&& helper_data.status == 3)
			{
				return FRIEND_NAME_TYPE.FRIEND;
			}
			return FRIEND_NAME_TYPE.HELPER;
		}
		return FRIEND_NAME_TYPE.NONE;
	}

	/// <summary>
    /// フレンド名取得
	/// </summary>
	public static string GetFriendName(FRIEND_NAME_TYPE friend_name_type)
	{
		// Returns localized labels by key; NONE gives an empty string.
		if (friend_name_type == FRIEND_NAME_TYPE.FRIEND)
		{
			return Localization.Get("BTL_LBL_FRIEND");
		}
		else if (friend_name_type == FRIEND_NAME_TYPE.HELPER)
		{
			return Localization.Get("BTL_LBL_HELPER");
		}
		return string.Empty;
	}

	/// <summary>
	/// システム改修前の仮りバージョンな移動処理当たり判定
	/// </summary>
	public static COLLISION_HIT_TYPE CalcMoveCollision(ref int out_ship_pl_idx, ref int out_ship_idx,
			UnityEngine.Vector3 now_pos, UnityEngine.Vector3 old_pos, float offset_y)
	{
		// Only downward movement is tested, with offset_y added to both heights; rising or level
		// movement returns NO_HIT. Reaching or staying at or below the ocean height returns OCEAN
		// before any ship is checked.
		float now_pos_height = now_pos.y + offset_y;
		float old_pos_height = old_pos.y + offset_y;
		out_ship_pl_idx = -1;
		out_ship_idx = -1;

		//oldの高さのほうが低いなら処理対象よ
		if (old_pos_height > now_pos_height)
		{
			//oldの高さがOceanより下で、nowの高さがOceanより上なら海面衝突
			float ocean_height = BtlMain.GetBtlMain().GetOceanHeight();
			if (old_pos_height > ocean_height
					&& now_pos_height <= ocean_height)
			{
				return COLLISION_HIT_TYPE.OCEAN;
			}

			//元の高さが海面以下なら海
			if (now_pos_height <= ocean_height)
			{
				return COLLISION_HIT_TYPE.OCEAN;
			}

			//船に当たっているかチェック
			for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; pl_idx++)
			{
				// Ships are scanned player by player in array order. The first live ship whose
				// grid cell under now_pos is a hull cell at or above the point wins. Monster ships
				// with not_jump 0 let the point pass when the cell centre is more than 1 unit
				// above it.
				BtlPlayer pl = BtlMain.GetBtlMain().m_player[pl_idx];
				foreach (Ship ship in pl.m_ship)
				{
					if (ship != null)
					{
						if (ship.IsLive())
						{
							int i = ship.Grid.GetCellIndex(now_pos);
							if (i != -1)
							{
								UnityEngine.Vector3 cell_center_pos = ship.Grid.GetCellCenter(i);
								if (ship.Grid.IsShip(i))
								{//船体マス
									float cell_center_height = cell_center_pos.y - now_pos_height;
									bool is_touch_on = true;
									if (ship.IsMonster() && ship.m_cl_ship_data.not_jump == 0
											&& cell_center_height > 1.0f)
									{//モンスターはぶつからない
										is_touch_on = false;
									}
									if (now_pos_height <= cell_center_pos.y
											&& is_touch_on == true)
									{
										out_ship_pl_idx = pl_idx;
										out_ship_idx = ship.m_index;
										return COLLISION_HIT_TYPE.SHIP;
									}
								}
							}
						}
					}
				}
			}
		}
		return COLLISION_HIT_TYPE.NO_HIT;
	}

	/// <summary>
	/// 再生画像や攻撃座標のオフセット
	/// </summary>
	public static UnityEngine.Vector3 CalcAttackPosition(BtlObject tgt_obj, ATK_TGT atk_tgt, AttackHitData hit_data, UnityEngine.Vector3 base_pos, float rot_y)
	{
		UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;

		// The hit offset plus the debug offsets is rotated by rot_y and added to base_pos; the
		// product's translation column is base_pos + rotation * offset. Example: rot_y 90 and an
		// offset of (0, 0, 2) give base_pos + (2, 0, 0).
		pos.Set(hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X
				, hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y
				, hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z);

		// 移動ベクトル計算
		UnityEngine.Quaternion qua_all = UnityEngine.Quaternion.Euler(0.0f, rot_y, 0.0f);

		UnityEngine.Matrix4x4 mtx = UnityEngine.Matrix4x4.identity;
		UnityEngine.Matrix4x4 mtx_pos = new UnityEngine.Matrix4x4();
		UnityEngine.Matrix4x4 mtx_all = new UnityEngine.Matrix4x4();
		mtx_pos.SetTRS(pos, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
		mtx_all.SetTRS(base_pos, qua_all, UnityEngine.Vector3.one);

		mtx = mtx_all * mtx_pos;
		UnityEngine.Vector3 ans_pos = mtx.GetColumn(3);

		// 自分中心なら常に自分
		if (atk_tgt == ATK_TGT.AREA_TARGET || atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
		{
			// Area-target attacks are centred on the target itself whenever one is given, and the
			// offset is then ignored.
			if (tgt_obj != null)
			{
				ans_pos = tgt_obj.GetPosition();
			}
		}
		return ans_pos;
	}

    /// <summary>
    /// エフェクトが飛んで移動したGetPositionと差分（オフセット値）で出してくれる
    /// </summary>
    public static UnityEngine.Vector3 CalcSkillDrawPosition(BtlObject tgt_obj, SKILL_ATTACK_RANGE_TYPE type,
                                                            AttackHitData hit_data, UnityEngine.Vector3 base_pos, float rot_y,
                                                            AttackFlyData fly_data)
	{
		UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;

		pos.x = hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X;
		pos.y = hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y;
		pos.z = hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z;

		//　移動値が参照できれば、その分だけオフセットする
		if (fly_data != null)
		{
			// Fly-data movement is added to the offset before rotation, so it is also turned by
			// rot_y.
			pos.x += fly_data.mx;
			pos.y += fly_data.my;
			pos.z += fly_data.mz;
		}
		//  移動ベクトル計算
		UnityEngine.Quaternion qua_all = UnityEngine.Quaternion.Euler(0.0f, rot_y, 0.0f);
		UnityEngine.Matrix4x4 mtx = UnityEngine.Matrix4x4.identity;
		UnityEngine.Matrix4x4 mtx_pos = new UnityEngine.Matrix4x4();
		UnityEngine.Matrix4x4 mtx_all = new UnityEngine.Matrix4x4();
		mtx_pos.SetTRS(pos, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
		mtx_all.SetTRS(base_pos, qua_all, UnityEngine.Vector3.one);
		mtx = mtx_all * mtx_pos;
		UnityEngine.Vector3 ans_pos = mtx.GetColumn(3);

		//　表示する位置がターゲットだった場合は、強制的にターゲットする
		if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET)
		{
			// Target-centred circle types snap to the target when there is one.
			if (tgt_obj != null)
			{
				ans_pos = tgt_obj.GetPosition();
			}
		}
		return ans_pos;
	}



    /// <summary>
    /// 攻撃倍率取得(カラー)
    /// </summary>
    public static float GetColorAttackPower(ColorTypeDef atk_col, ColorTypeDef def_col)
    {
        // The row is the attacker's colour and the column the defender's. A missing row gives 1,
        // and a defender colour outside the row gives 1 after DEBUG_BREAK.
        ColorTypeData d = DataTableManager.GetData<ColorTypeData>((int)atk_col);
        if (d == null)
        {
            return 1.0f;
        }
        if ((int)def_col >= 0 && (int)def_col < d.attack_power.Length)
        {
        	return d.attack_power[(int)def_col];
        }

        DEBUG_BREAK();
       	return 1.0f;
    }

    /// <summary>
    /// 回復倍率取得(カラー)
    /// </summary>
	public static float GetColorRecoveryPower(ColorTypeDef atk_col, ColorTypeDef def_col)
	{
        // Same lookup as GetColorAttackPower, but on the recovery_power row.
        ColorTypeData d = DataTableManager.GetData<ColorTypeData>((int)atk_col);
        if (d == null)
        {
            return 1.0f;
        }
        if ((int)def_col >= 0 && (int)def_col < d.recovery_power.Length)
        {
        	return d.recovery_power[(int)def_col];
        }

        DEBUG_BREAK();
       	return 1.0f;
    }

	/// <summary>
    /// ターゲット種別が配列指定ならtrue
	/// </summary>
	public static bool IsFlyTgtTypeRandom(FLY_TGT_TYPE tgt_type)
	{
		switch (tgt_type)
		{
			case FLY_TGT_TYPE.RANDOM:
			case FLY_TGT_TYPE.RANDOM_MIKATA:
			case FLY_TGT_TYPE.RANDOM_MIKATA_GREEN:
			case FLY_TGT_TYPE.RANDOM_MIKATA_BLUE:
			case FLY_TGT_TYPE.RANDOM_MIKATA_RED:
			case FLY_TGT_TYPE.RANDOM_MIKATA_WHITE:
			case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA:
			case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_GREEN:
			case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_BLUE:
			case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_RED:
			case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_WHITE:
			case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ:
			case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_GREEN:
			case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_BLUE:
			case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_RED:
			case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_WHITE:
			case FLY_TGT_TYPE.RANDOM_TEKI:
			case FLY_TGT_TYPE.RANDOM_TEKI_GREEN:
			case FLY_TGT_TYPE.RANDOM_TEKI_BLUE:
			case FLY_TGT_TYPE.RANDOM_TEKI_RED:
			case FLY_TGT_TYPE.RANDOM_TEKI_WHITE:
			case FLY_TGT_TYPE.RANDOM_TEKI_CHARA:
			case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_GREEN:
			case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_BLUE:
			case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_RED:
			case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_WHITE:
			case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ:
			case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_GREEN:
			case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_BLUE:
			case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_RED:
			case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_WHITE:
				{
					return true;
				}
		}
		return false;
	}

	/// <summary>
    /// ターゲット種別が全指定ならtrue
	/// </summary>
	public static bool IsFlyTgtTypeAll(FLY_TGT_TYPE tgt_type)
	{
		switch (tgt_type)
		{
			case FLY_TGT_TYPE.ALL:
			case FLY_TGT_TYPE.ALL_MIKATA:
			case FLY_TGT_TYPE.ALL_MIKATA_GREEN:
			case FLY_TGT_TYPE.ALL_MIKATA_BLUE:
			case FLY_TGT_TYPE.ALL_MIKATA_RED:
			case FLY_TGT_TYPE.ALL_MIKATA_WHITE:
			case FLY_TGT_TYPE.ALL_MIKATA_CHARA:
			case FLY_TGT_TYPE.ALL_MIKATA_CHARA_GREEN:
			case FLY_TGT_TYPE.ALL_MIKATA_CHARA_BLUE:
			case FLY_TGT_TYPE.ALL_MIKATA_CHARA_RED:
			case FLY_TGT_TYPE.ALL_MIKATA_CHARA_WHITE:
			case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ:
			case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_GREEN:
			case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_BLUE:
			case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_RED:
			case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_WHITE:
			case FLY_TGT_TYPE.ALL_TEKI:
			case FLY_TGT_TYPE.ALL_TEKI_GREEN:
			case FLY_TGT_TYPE.ALL_TEKI_BLUE:
			case FLY_TGT_TYPE.ALL_TEKI_RED:
			case FLY_TGT_TYPE.ALL_TEKI_WHITE:
			case FLY_TGT_TYPE.ALL_TEKI_CHARA:
			case FLY_TGT_TYPE.ALL_TEKI_CHARA_GREEN:
			case FLY_TGT_TYPE.ALL_TEKI_CHARA_BLUE:
			case FLY_TGT_TYPE.ALL_TEKI_CHARA_RED:
			case FLY_TGT_TYPE.ALL_TEKI_CHARA_WHITE:
			case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ:
			case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_GREEN:
			case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_BLUE:
			case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_RED:
			case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_WHITE:
				{
					return true;
				}
		}
		return false;
	}

	/// <summary>
    /// ヒット攻撃のタイプならtrue
	/// </summary>
	public static bool IsSkillAttackRangeTypeHit(SKILL_ATTACK_RANGE_TYPE tgt_type)
	{
		switch (tgt_type)
		{
			case SKILL_ATTACK_RANGE_TYPE.NONE_HIT:
			case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT:
			case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET:
			case SKILL_ATTACK_RANGE_TYPE.LINE_HIT:
				return true;
		}
		return false;
	}

	/// <summary>
    /// 範囲攻撃のタイプならtrue
	/// </summary>
	public static bool IsSkillAttackRangeTypeRange(SKILL_ATTACK_RANGE_TYPE tgt_type)
	{
		switch (tgt_type)
		{
			case SKILL_ATTACK_RANGE_TYPE.NONE_RANGE:
			case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE:
			case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ:
			case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS:
				return true;
		}
		return false;
	}

	/// <summary>
    /// ターゲットオブジェクトの数を数える
	/// </summary>
	public static int CalcTargetObjectCount(BtlObject[] tgt_objects)
	{
		int tgt_num = 0;
		// A null array counts as 0, and null slots are skipped, so the count can be below Length.
		if (tgt_objects == null)
		{
			return tgt_num;
		}

		for (int i = 0; i < tgt_objects.Length; i++)
		{
			if (tgt_objects[i] != null)
			{
				tgt_num++;
			}
		}
		return tgt_num;
	}

	/// <summary>
	/// 少数をパーセンテージに変換
	/// </summary>
	public static int ToPercentage(float value, float coef = 1.0f)
	{
		// Mathf.Round sends halves to the even integer: 0.125 gives 12.5, which rounds to 12,
		// while 0.375 gives 37.5, which rounds to 38. coef scales first, so 0.5 with coef 2 gives
		// 100.
		return (int)UnityEngine.Mathf.Round(value * coef * 100);
	}

	/// <summary>
	/// 武器を持っているオブジェクトか（武器を持たない船オブジェクトならfalse）
	/// </summary>
	public static bool IsShipObjectHadWeapon(BtlObject obj)
	{
		// Anything that is not a ShipObject counts as armed; ship objects count as armed only with
		// a weapon_id above 0.
		if (obj is ShipObject)
		{
			ShipObject ship_obj = (ShipObject)obj;
			if (ship_obj.m_cl_ship_obj_data.weapon_id <= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 攻撃時のパッシブタイプ判定
	/// </summary>
	public static bool IsAttackHitPassive(PASSIVE_TYPE passive_type)
	{
		switch (passive_type)
		{
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_CHARA:
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_SHIP:
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_MONSTER:
				return true;
		}
		return false;
	}

	/// <summary>
	/// バフ倍率式を利用した力増加式バフ倍率の計算、
	/// 変更の可能性があります。
	/// </summary>
	public static float CalcStatusChangeBuffRate(float buff_rate = 1.0f, float buff_rate_static = 1.0f, float debuff_rate = 1.0f, float buff_ignore_rate = 1.0f)
	{
		// A buff_ignore_rate below 1 pulls buff_rate toward 1 by (1 - buff_ignore_rate), without
		// crossing 1. So a buff of 1.5 with ignore 0.8 becomes 1.3, and a debuff-side 0.7 becomes
		// 0.9. The branch is chosen by buff_rate or buff_rate_static, but only buff_rate is
		// adjusted: buff 1 with static 1.2 becomes 0.8 and is floored back to 1. The result is
		// buff * debuff * static.
		float rate = 1.0f;

 		// ステータス変化計算(バフ増減計算)
		if (buff_ignore_rate < 1.0f)
		{
			if (buff_rate > 1.0f || buff_rate_static > 1.0f)
			{
				// ステータス変化による増加計算(一部減少)
				buff_rate -= 1.0f - buff_ignore_rate;
				if (buff_rate < 1.0f)
				{
					buff_rate = 1.0f;
				}
			}
			else if (buff_rate < 1.0f || buff_rate_static < 1.0f)
			{
				// ステータス変化による減少計算(一部増加)
				buff_rate += 1.0f - buff_ignore_rate;
				if (buff_rate > 1.0f)
				{
					buff_rate = 1.0f;
				}
			}
		} 
        rate = buff_rate * debuff_rate * buff_rate_static;

        return rate;
	}

	/// <summary>
	/// バフ倍率に結晶の使用による倍率を追加する
	/// </summary>
	public static float CalcStatusChangeBuffRateAddStageBuffRate(float buff_rate = 1.0f, float buff_rate_static = 1.0f, float debuff_rate = 1.0f, float buff_ignore_rate = 1.0f, float stage_buff_rate = 1.0f, float stage_buff_add_rate = 1.0f, float stage_buff_time = 0.0f)
	{
		float rate = CalcStatusChangeBuffRate(buff_rate, buff_rate_static, debuff_rate, buff_ignore_rate);

		// The stage buff multiplies by the sum of its two rates, and only while stage_buff_time is
		// positive; with both rates left at their defaults the factor is 2.
		if (stage_buff_time > 0.0f)
		{
			// 結晶を変数にかける
			rate *= stage_buff_rate + stage_buff_add_rate;
		}

		return rate;
	}

	/// <summary>
	/// 名前の取得
	/// </summary>
	public static string GetName(BtlObject btl_obj)
	{
		// Heroes give their own name, ship objects their looked-up object name, and anything else
		// an empty string.
		CharaHero chara = btl_obj as CharaHero;
		if (chara != null)
		{
			return chara.m_name;
		}

		ShipObject ship = btl_obj as ShipObject;
		if (ship != null)
		{
			return ShipObjectUtil.GetObjName(ship.m_ship_obj_id);
		}

		return string.Empty;
	}

	/// <summary>
	/// 弾道以外に向くロジック判定
	/// </summary>
	public static bool CheckFlyRotXRange(float len, float dy)
	{
		// True when the target is far enough away horizontally or vertically; both thresholds are
		// strict.
		if (len > BtlDef.FLY_MIN_ROT_X_RANGE
			|| BtlAbsF(dy) > BtlDef.FLY_MIN_ROT_Y_RANGE)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ターゲットが生存状態かどうか
	/// </summary>
	public static bool IsTargetLiveState(AttackHitData hit_data)
	{
		// A null hit_data returns true; otherwise only a target_live_state of exactly 1 gives
		// true.
		if (hit_data == null)
		{
			return true;
		}

		return 1 == hit_data.target_live_state;
	}

	/// <summary>
	/// ターゲット範囲攻撃？単体攻撃？
	/// </summary>
	public static bool IsSingleHitATK_TGT(AttackData attack_data)
	{
		// A null attack, or a single_hit_count of 0 or less, means there is no single-target
		// limit.
		if (attack_data != null)
		{
			// ターゲット指定攻撃で、単体攻撃上限があるか
			if (attack_data.single_hit_count > 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// カモフラージュが適用できるスキルであるか確認して適用する
	/// </summary>
	public static bool UseAtkTgtCamouflage(ClHeroSkillData skill_data, ref ATK_TGT tgt)
	{
		//「スキル停止ではない」かチェック
		if (!BtlMain.GetBtlMain().m_skill_manager.IsSkillStopMode())
		{
			// Camouflage applies only in skill-stop mode, not during AI skill play, and only to
			// ICON_SELECTABLE cursors, which switch tgt to AREA. In every other case tgt is left
			// unchanged and false is returned.
			return false;
		}

		if (BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai)
		{
			//AI時は使わない
			return false;
		}

		//コーラルセイレーンの特別処理
		if (skill_data.cursor_type == SKILL_CURSOR_TYPE.ICON_SELECTABLE)
		{
			tgt = ATK_TGT.AREA;
			return true;
		}

		return false;
	}

	/// <summary>
	/// 船の四角形で画面がタッチされているか判定
	/// </summary>
	public static bool IntersectsShipXZ(UnityEngine.Vector3 pos, ref int pl_idx, ref int ship_idx)
	{
		// Both outputs start at -1. The first ship whose XZ footprint contains pos, in player
		// order then ship order, supplies its own m_pl_idx and m_index.
		pl_idx = -1;
		ship_idx = -1;
		BtlPlayer[] player = BtlMain.GetBtlMain().m_player;
		for (int i = 0; i < player.Length; i++)
		{
			Ship[] ship_array = player[i].m_ship;
			for (int j = 0; j < ship_array.Length; j++ )
			{
				if (ship_array[j].IntersectsXZ(pos))
				{
					pl_idx = ship_array[j].m_pl_idx;
					ship_idx = ship_array[j].m_index;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 場所別サイトエフェクトが利用可能かどうかを確認する
	/// </summary>
	public static bool IsAvaibleSiteEffect(BtlObject btlobject, BTL_SITE_EFFECT_TGT site_effect_tgt)
	{
		if(btlobject!=null)
		{
			// Filters on substrings of the site-effect enum name in three stages: side (MIKATA for
			// player, TEKI for enemy), then unit type for names containing CHARA, then colour.
			// Within each stage the first matching word wins, so the order of these checks
			// matters. A name without any of a stage's words passes that stage.
			string enum_func_name = GetSiteEffectTgtString(site_effect_tgt);
			PLAYER_TYPE pl_type = GetPlayerType(btlobject.m_pl_idx);
			if (enum_func_name.Contains("MIKATA"))
			{
				// 味方に依存したもの
				if (pl_type != PLAYER_TYPE.PLAYER)
				{
					return false;
				}
			}
			else if (enum_func_name.Contains("TEKI"))
			{
				// 敵に依存したもの
				if (pl_type != PLAYER_TYPE.ENEMY)
				{
					return false;
				}
			}

			if (enum_func_name.Contains("CHARA"))
			{
				// CHARA names reject anything that is not a CharaHero, even when no unit word
				// follows.
				CharaHero hero = btlobject as CharaHero;
				if (hero == null)
				{
					return false;
				}

				UNIT_TYPE unit_type = hero.m_cl_unit_type_data.unit_type;

				if (enum_func_name.Contains("SWORD"))
				{
					if (unit_type != UNIT_TYPE.SWORD)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("GUNNER"))
				{
					if (unit_type != UNIT_TYPE.GUNNER)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("GIANT"))
				{
					if (unit_type != UNIT_TYPE.GIANT)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("THIEF"))
				{
					if (unit_type != UNIT_TYPE.THIEF)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("FLY"))
				{
					if (unit_type != UNIT_TYPE.FLY)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("CASTER"))
				{
					if (unit_type != UNIT_TYPE.CASTER)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("HEALER"))
				{
					if (unit_type != UNIT_TYPE.HEALER)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("KNIGHT"))
				{
					if (unit_type != UNIT_TYPE.KNIGHT)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("SHIELD"))
				{
					if (unit_type != UNIT_TYPE.SHIELD)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("CANNONEER"))
				{
					if (unit_type != UNIT_TYPE.CANNONEER)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("SUPPORT"))
				{
					if (unit_type != UNIT_TYPE.SUPPORT)
					{
						return false;
					}
				}
				else if (enum_func_name.Contains("BOXER"))
				{
					if (unit_type != UNIT_TYPE.BOXER)
					{
						return false;
					}
				}
			}

			ColorTypeDef color_type = btlobject.GetColorType();
			if (enum_func_name.Contains("GREEN"))
			{
				if (color_type != ColorTypeDef.GREEN)
				{
					return false;
				}
			}
			else if (enum_func_name.Contains("BLUE"))
			{
				if (color_type != ColorTypeDef.BLUE)
				{
					return false;
				}
			}
			else if (enum_func_name.Contains("RED"))
			{
				if (color_type != ColorTypeDef.RED)
				{
					return false;
				}
			}
			else if (enum_func_name.Contains("WHITE"))
			{
				if (color_type != ColorTypeDef.WHITE)
				{
					return false;
				}
			}

			// ここまで来たら条件に満たしたとしておｋ
			return true;
		}

		// A null object is never eligible.
		return false;
	}
}
