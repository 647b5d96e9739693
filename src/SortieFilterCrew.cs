/*
 * Decides which of the player's crew pass a set of on/off conditions covering skill effects,
 * rarity, having no skill and legend status. Init switches every condition on, and callers then
 * flip or replace them through ToggleFilter and the SetFilter overloads, which all write one bool
 * array indexed by enum value. ScreeningCrew and ScreeningCrewNum test a crew through
 * ScreeningCrewSkill. That method asks CheckHasSkill about each checked condition and lets the
 * crew through when any of them holds or when none is checked. Init must run first, because the
 * array is only created there.
 */
using System;
using System.Collections.Generic;

public class SortieFilterCrew
{
    /// <summary>
    /// Each value doubles as an index into m_filter_skill, so the values must keep their implicit
    /// numbering 0, 1, 2 and onward. Giving one an explicit number or leaving a gap would break the
    /// int-to-enum casts in ScreeningCrewSkill. There are 37 values: indices 0 to 28 are skill
    /// effects, 29 is NONE, 30 to 35 are rarities 1 to 6 and 36 is the legend condition.
    /// </summary>
    public enum FilterCategoryCrewType {
        FILTER_CONDITION_CREW_HP_UP,                // 船HPアップ
        FILTER_CONDITION_CREW_ATTACK_UP,            // 攻撃力アップ
        FILTER_CONDITION_CREW_ATK_SPEED_UP,         // 攻撃間隔アップ
        FILTER_CONDITION_CREW_HEALED_RATE_UP,       // 回復アップ
        FILTER_CONDITION_CREW_CANNON_SKILL_UP,      // 大砲スキル威力アップ
        FILTER_CONDITION_CREW_CANNON_INTERVAL_UP,   // 大砲スキル間隔アップ
        FILTER_CONDITION_CREW_SHIP_ATTACK_UP,       // 船の攻撃力アップ
        FILTER_CONDITION_CREW_SOLDIER_ATTACK_UP,    // 砲登兵アップ
        FILTER_CONDITION_CREW_SHIP_DEFENSE_UP,      // 防御力アップ
        FILTER_CONDITION_CREW_SOLDIER_DEFENSE_UP,   // 砲登兵の防御アップ
        FILTER_CONDITION_CREW_SKILL_INTERVAL_UP,    // スキル間隔アップ
        FILTER_CONDITION_CREW_ALL_SPPED,            // スキル攻撃速度アップ
        FILTER_CONDITION_CREW_CRITICAL_UP,          // 会心率アップ
        FILTER_CONDITION_CREW_EXP_UP,               // 獲得経験値アップ
        FILTER_CONDITION_CREW_PARALYSIS_RESIST,     // 麻痺耐性
        FILTER_CONDITION_CREW_POISON_RESIST,        // 毒耐性
        FILTER_CONDITION_CREW_BURN_RESIST,          // 炎上耐性
        FILTER_CONDITION_CREW_CHAIN_HEAL,           // チェイン：回復
        FILTER_CONDITION_CREW_LIFE_DRAIN,           // HPドレイン
        FILTER_CONDITION_CREW_PERCENT_DAMAGE_CUT,   // パーセント被ダメージ軽減
        FILTER_CONDITION_CREW_PERCENT_DAMAGE_ADD,   // パーセント被ダメージ増加
        FILTER_CONDITION_CREW_AUTO_HEAL,            // オート回復
        FILTER_CONDITION_CREW_CRITICAL_DAMAGE,      // 奇跡攻撃力
        FILTER_CONDITION_CREW_CRITICAL_DAMAGE_CUT,  // 奇跡ダメージカット
        FILTER_CONDITION_CREW_HP_BARRIER_UP,        // バリアHPアップ
        FILTER_CONDITION_CREW_CREW_STATUS_UP,       // クルー最大ステータスアップ
        FILTER_CONDITION_CREW_CONVERT_FROM_ATK_TO_CANNONEER_ATK,    // 船の攻撃力を大砲兵アップ
        FILTER_CONDITION_CREW_CONVERT_FROM_CANNONEER_ATK_TO_ATK,    // 砲兵攻撃力を船の攻撃力 アップ
        FILTER_CONDITION_CREW_HP_CHANGE_SHIP,       // ＨＰを海域開始時に船に移す
        FILTER_CONDITION_CREW_NONE,                 // スキルなし

        FILTER_CONDITION_CREW_RARERITY_1,   //レアリティ1
        FILTER_CONDITION_CREW_RARERITY_2,   //レアリティ2
        FILTER_CONDITION_CREW_RARERITY_3,   //レアリティ3
        FILTER_CONDITION_CREW_RARERITY_4,   //レアリティ4
        FILTER_CONDITION_CREW_RARERITY_5,   //レアリティ5
        FILTER_CONDITION_CREW_RARERITY_6,   //レアリティ6

        FILTER_CONDITION_LEGEND_CREW,       //伝説クルー

    };

    /// <summary>
    /// One flag per FilterCategoryCrewType value, where true means the condition is checked. It
    /// stays null until Init runs, so reading or writing a flag before then throws
    /// NullReferenceException.
    /// </summary>
    public bool[]    m_filter_skill;

    public SortieFilterCrew()
	{
	}

    public void Init()
    {
        // Sizing from the enum's count keeps exactly one flag per condition. All flags start true,
        // so a fresh filter has every condition checked.
        int count = Enum.GetValues(typeof(FilterCategoryCrewType)).Length;
        m_filter_skill = new bool[count];
        for(int i=0; i<count; i++)
            m_filter_skill[i] = true;
    }

    /// <summary>
    /// Tests each crew on its own with ScreeningCrew and counts those that pass; an empty list
    /// gives 0.
    /// </summary>
    public int ScreeningCrewNum(List<SvUserCrewData> list)
    {
      int num = 0;
      foreach (SvUserCrewData crew in list) {
            if(ScreeningCrew(crew))
                num++;
        }
        return num;
    }

    /// <summary>
    /// フィルターをかけるか
    /// </summary>
    /// <param name="crew"></param>
    /// <returns></returns>
    public bool ScreeningCrew(SvUserCrewData crew)
    {
        //スキルでスクリーニング
        if(!ScreeningCrewSkill(crew))
        {
            // The result is exactly that of ScreeningCrewSkill, since that is the only check made
            // here.
            return false;
        }
        return true;
    }

    /// <summary>
    /// Works in one pass over every enum index. isAllFalse stays true only when no flag is set, and
    /// retVal turns true once any checked condition holds. The loop does not stop at the first
    /// match, so CheckHasSkill still runs for each remaining checked condition. Example: with flags
    /// set only for RARERITY_3 and LEGEND_CREW, a non-legend crew of rarity 3 passes through
    /// RARERITY_3. The same crew at rarity 4 matches neither, and since a flag was set it is
    /// rejected.
    /// </summary>
    private bool ScreeningCrewSkill(SvUserCrewData crew)
    {
        int count = Enum.GetValues(typeof(FilterCategoryCrewType)).Length;
        bool isAllFalse = true;
        bool retVal = false;
        for(int i=0; i<count; i++)
        {
            // One checked condition that holds is enough for a crew to pass, so checking both
            // rarity 1 and rarity 2 passes the crew of either rarity.
            if (m_filter_skill[i])
            {
                isAllFalse = false;
                if (CheckHasSkill(crew,(FilterCategoryCrewType)i))
                {
                    retVal = true;
                }
            }
        }
        // If no condition is checked, every crew passes.
        if(retVal) return true;
        if (isAllFalse) return true;
        return false;
    }

    /// <summary>
    /// Maps one condition to a test on the crew. The rarity cases compare crew.rarity with 1 to 6.
    /// NONE holds when neither skill1_id nor skillex_id resolves to skill data, and LEGEND_CREW
    /// asks CrewUtil. Every other case looks up the crew's effect parameter for its GameDef
    /// constant. A value with no case falls to default, leaves the parameter at 0.0 and so returns
    /// false.
    /// </summary>
    private bool CheckHasSkill(SvUserCrewData crew, FilterCategoryCrewType type)
    {
        float skillEffectParam = 0.0f;
        switch (type)
        {
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_1:
                return (crew.rarity == 1);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_2:
                return (crew.rarity == 2);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_3:
                return (crew.rarity == 3);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_4:
                return (crew.rarity == 4);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_5:
                return (crew.rarity == 5);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_6:
                return (crew.rarity == 6);
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_NONE:
                {
                    // NONE holds only when both lookups return null; a crew whose first or extra
                    // skill resolves is excluded.
                    SvCrewSkillData skill1_data = BaseDataManager.GetCrewSkillData(crew.skill1_id);
                    SvCrewSkillData skillex_data = BaseDataManager.GetCrewSkillData(crew.skillex_id);
                    if (skill1_data == null && skillex_data == null)
                    {
                        return true;
                    }
                    return false;
                }
            case FilterCategoryCrewType.FILTER_CONDITION_LEGEND_CREW:
                {//伝説クルー
                    return CrewUtil.IsLegendCrew(crew.user_crew_id);
                }
            // From here each case only stores the effect parameter and breaks, and the single
            // comparison at the end decides for all of them.
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_HP_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_HP_CHANGE);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_ATTACK_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_ATK_CHANGE);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_ATK_SPEED_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_ATK_SPEED_CHANGE);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_HEALED_RATE_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_HEALED_RATE_UP);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CANNON_SKILL_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CANNONEER_ATK);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CANNON_INTERVAL_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_SHIP_ATTACK_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_DAMAGE_CHANGE_SHIP);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_SOLDIER_ATTACK_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_DAMAGE_CHANGE_HERO);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_SHIP_DEFENSE_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_DAMAGE_CUT_SHIP);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_SOLDIER_DEFENSE_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_DAMAGE_CUT_HERO);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_SKILL_INTERVAL_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_SKILL_RELOAD);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CRITICAL_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CRITICAL);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_EXP_UP:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_EXP_CHANGE);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CHAIN_HEAL:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CHAIN_HEAL);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_PERCENT_DAMAGE_CUT:   //被ダメさ軽減%
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_PERCENT_DAMAGE_CUT);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_PARALYSIS_RESIST:    //麻痺耐性
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_PARALYSIS_RESIST);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_POISON_RESIST:  //毒
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_POISON_RESIST);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_BURN_RESIST:  //炎上
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_BURN_RESIST);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_LIFE_DRAIN:                   //HPドレイン
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_LIFE_DRAIN);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_PERCENT_DAMAGE_ADD:			   //パーセント被ダメージ増加
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_PERCENT_DAMAGE_ADD);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_AUTO_HEAL:					  //オート回復
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_AUTO_HEAL);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CRITICAL_DAMAGE:				  //会心攻撃力
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CRITICAL_DAMAGE);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CRITICAL_DAMAGE_CUT:			  //会心被ダメージ軽減
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CRITICAL_DAMAGE_CUT);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_HP_BARRIER_UP:				  //バリアHPアップ
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_HP_BARRIER_UP);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_ALL_SPPED:
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_ALL_SPPED);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CREW_STATUS_UP:			      //クルーステータスアップ
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CREW_STATUS_UP);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CONVERT_FROM_ATK_TO_CANNONEER_ATK:		//船の攻撃を大砲兵の攻撃に
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CONVERT_FROM_ATK_TO_CANNONEER_ATK);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_CONVERT_FROM_CANNONEER_ATK_TO_ATK:		//大砲兵の攻撃を船の攻撃に
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_CONVERT_FROM_CANNONEER_ATK_TO_ATK);
                break;
            case FilterCategoryCrewType.FILTER_CONDITION_CREW_HP_CHANGE_SHIP:			      //海域開始時HPを船へ
                skillEffectParam = CrewUtil.GetCrewSkillEffectParam(crew.user_crew_id, GameDef.CREW_SPECIALIST_HP_CHANGE_SHIP);
                break;
            default:
                break;
        }
        // Exact comparison with 0.0f, so any non-zero parameter counts as having the effect,
        // negative ones included. For example, 0.05 passes HP_UP while 0.0 does not.
        return (skillEffectParam != 0.0f) ? true : false;
    }

    /// <summary>
    /// Flips one condition by enum index; an index outside 0 to 36 throws IndexOutOfRangeException.
    /// </summary>
    public void ToggleFilter(int num) {
        m_filter_skill[num] = !m_filter_skill[num];
    }
    /// <summary>
    /// Replaces the whole selection: index i ends up checked exactly when i appears in
    /// condition_list, and every other condition is cleared. Entries outside 0 to 36 are ignored
    /// and duplicates change nothing. Example: {30, 31} leaves only RARERITY_1 and RARERITY_2
    /// checked.
    /// </summary>
    public void SetFilter(int[] condition_list)
    {
        for (int i = 0; i < m_filter_skill.Length; i++)
        {
            SetFilter(i, Array.IndexOf(condition_list, i) >= 0);
        }
    }

    /// <summary>
    /// Sets one condition directly, with the same index range as ToggleFilter.
    /// </summary>
    public void SetFilter(int num, bool value) {
        m_filter_skill[num] = value;
    }

    /// <summary>
    /// Reads one flag by enum index; true means that condition takes part in screening.
    /// </summary>
    public bool GetFilter(int num)
    {
        return m_filter_skill[num];
    }
}
