/*
 * Orders lists of player heroes by a chain of chosen criteria, and stores those criteria in
 * PlayerPrefs. Each public Sort entry point rebuilds the shared m_cond_list from the non-NONE
 * conditions (SortInAddon also fills m_addon_list) and then calls List.Sort with a CompareFanc
 * overload. The icon overloads unwrap UserData and pass it to the SvUserHeroData comparer. That
 * comparer runs the addon functions first and then the conditions in order, stopping at the first
 * nonzero result. CompareHero breaks a tie on the final condition by color and then by acquisition
 * order. SaveConditionList and LoadConditionList share one key scheme: one category entry and one
 * order entry per array index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 海賊のソートを行うクラス
/// </summary>
public class SortHero {
    /// <summary>
    /// ソート基準の種類を示す列挙型
    /// </summary>
    public enum SortHeroCategory {
        /// <summary>
        /// NONE marks an empty slot, and Sort drops it. NUM has no comparison case, so it compares
        /// as 0.
        /// </summary>
        NONE = 0,       //区別せず
        GET = 1,        //入手順
        RARITY = 2,     //レアリティ
        LEVEL = 3,      //レベル
        COLOR = 4,      //色
        SOLDIERKIND = 5,//兵種
        HEROTYPE = 6,   //海賊型
        HP = 7,         //HP
        ATTACK = 8,       //攻撃力
        FIRE_SKILL = 9,   //砲撃スキル
        FIRE_INTERVAL = 10,//装填


        NUM = 11,
    }

    /// <summary>
    /// ソートの基準
    /// </summary>
    public struct SortHeroCondition {
        public SortHeroCategory category;
        public SortOrder order;
        public SortHeroCondition(SortHeroCategory cond, SortOrder order) {
            this.category = cond;
            this.order = order;
        }
    }


    /// <summary>
    /// PlayerPrefs にソート条件設定を保存します
    /// </summary>
    public static void SaveConditionList(string key, SortHeroCondition[] conditions) {
        // A null key skips saving entirely. Each index writes two entries named key plus suffix
        // plus index, e.g. key K at index 2 gives K_HERO_SORT_CONDITION2 and K_HERO_SORT_ORDER2.
        if (key != null) {
            for (int i = 0; i < conditions.Length; ++i) {
                PlayerPrefs.SetInt(key + SortHero.HeroCondIndexKey + i, (int)conditions[i].category);
                // Order is stored as 1 for ASCEND and 0 for anything else. On load, 1 maps back to
                // ASCEND and every other value maps to DESCEND.
                PlayerPrefs.SetInt(key + SortHero.HeroOrderIndexKey + i, conditions[i].order == SortOrder.ASCEND ? 1 : 0);
            }
            // Flushes all the written entries to storage once, after every index has been set.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// PlayerPrefs からソート条件設定を読み込みます
    /// ※配列の要素数が足りなかったらデフォルトの設定が保存された順に適用されます
    /// </summary>
    public static void LoadConditionList(string key, ref SortHeroCondition[] conditions) {
        // Every element is overwritten, saved or not. A missing category becomes GET at index 0
        // and NONE elsewhere, and a missing order becomes ASCEND. With nothing saved, a three-slot
        // array loads as GET/ASCEND, NONE/ASCEND, NONE/ASCEND.
        if (key != null) {
            for (int i = 0; i < conditions.Length; ++i) {
                string ckey = key + SortHero.HeroCondIndexKey + i.ToString();   //条件
                // The stored int is cast back to the enum unchecked. A value with no comparison
                // case compares as 0.
                if (PlayerPrefs.HasKey(ckey)) conditions[i].category = (SortHeroCategory)PlayerPrefs.GetInt(ckey);//保存されていない時はデフォルトの設定のまま
                else if (i == 0) conditions[i].category = SortHeroCategory.GET;
                else conditions[i].category = SortHeroCategory.NONE;

                string okey = key + SortHero.HeroOrderIndexKey + i.ToString();   //順
                if (PlayerPrefs.HasKey(okey)) conditions[i].order = (SortOrder)(PlayerPrefs.GetInt(okey) == 1 ? SortOrder.ASCEND : SortOrder.DESCEND);//保存されていない場合はデフォルトのまま
                else conditions[i].order = SortOrder.ASCEND;
            }
        }
    }

    /// <summary>
    /// ソート条件設定を保存する PlayerPrefs のキー
    /// </summary>
    private const string HeroCondIndexKey = "_HERO_SORT_CONDITION";
    private const string HeroOrderIndexKey = "_HERO_SORT_ORDER";


    /// <summary>
    /// Holds the active conditions of the current sort. Each Sort call rebuilds it, CompareFanc
    /// reads it during List.Sort, and NONE entries never get into it.
    /// </summary>
    private System.Collections.Generic.List<SortHeroCondition> m_cond_list;

    public SortHero(){}

    /// <summary>
    /// ソートの種類に対応したキーを返す
    /// </summary>
    public static string SortCategoryToKey(SortHeroCategory cond) {
        // Maps a category to a localization key and returns the localized text. HEROTYPE, ATTACK,
        // FIRE_SKILL and FIRE_INTERVAL use keys worded differently from their enum names. NUM or
        // any unlisted value is logged and returns a fixed marker without localizing.
        string key;
        switch (cond) {
            case SortHeroCategory.NONE: key = "SORT_SETTING_SORTCONDITION_NONE"; break;
            case SortHeroCategory.RARITY: key = "SORT_SETTING_SORTCONDITION_RARITY"; break;
            case SortHeroCategory.LEVEL: key = "SORT_SETTING_SORTCONDITION_LEVEL"; break;
            case SortHeroCategory.GET: key = "SORT_SETTING_SORTCONDITION_GET"; break;
            case SortHeroCategory.COLOR: key = "SORT_SETTING_SORTCONDITION_COLOR"; break;
            case SortHeroCategory.SOLDIERKIND: key = "SORT_SETTING_SORTCONDITION_SOLDIERKIND"; break;
            case SortHeroCategory.HEROTYPE: key = "SORT_SETTING_SORTCONDITION_PIRATEKIND"; break;

            case SortHeroCategory.HP: key = "SORT_SETTING_SORTCONDITION_HP"; break;
            case SortHeroCategory.ATTACK: key = "SORT_SETTING_SORTCONDITION_POWER"; break;
            case SortHeroCategory.FIRE_SKILL: key = "SORT_SETTING_SORTCONDITION_SHELL"; break;
            case SortHeroCategory.FIRE_INTERVAL: key = "SORT_SETTING_SORTCONDITION_LOAD"; break;

            default:
                Debug.Log("[出撃選択画面ソート]存在しないはずであるソート条件の名前を求められています。");
                return "[！]";
        }
        return Localization.Get(key);
    }

    /// <summary>
    /// 海賊のリストをソートする
    /// </summary>
    /// <param name="subject">ソート対象</param>
    /// <param name="list">ソート条件</param>
    public void Sort(List<SvUserHeroData> subject, params SortHeroCondition[] list) {
        // The list is created on first use and reused afterwards. Conditions keep their input
        // order, which is their priority order in CompareFanc.
        if (m_cond_list == null) m_cond_list = new System.Collections.Generic.List<SortHeroCondition>();
        else m_cond_list.Clear();

        foreach (SortHeroCondition cond in list){
            if (cond.category != SortHeroCategory.NONE){
                m_cond_list.Add(cond);
            }
        }

        // With no usable condition the list is left untouched. List.Sort is not stable, so
        // elements that compare equal may change places.
        if (m_cond_list.Count > 0) {
            // m_addon_list is not cleared here, so functions given to an earlier SortInAddon on
            // this instance still run before these conditions.
            subject.Sort(CompareFanc);
        }
    }

    //複数個用
    public void Sort(System.Collections.Generic.List<Compose.ComposeHeroIcon> subject, SortHeroCondition[] list) {
        if (m_cond_list == null) m_cond_list = new System.Collections.Generic.List<SortHeroCondition>();
        else m_cond_list.Clear();

        foreach (SortHeroCondition cond in list) {
            if (cond.category != SortHeroCategory.NONE) {
                m_cond_list.Add(cond);
            }
        }

        if (m_cond_list.Count > 0){
            // The method group binds to the ComposeHeroIcon overload, which compares each icon's
            // UserData.
            subject.Sort(CompareFanc);
        }
    }

    //複数個用
    public void Sort(System.Collections.Generic.List<HeroList.HeroListIcon> subject, SortHeroCondition[] list) {
        if (m_cond_list == null) m_cond_list = new System.Collections.Generic.List<SortHeroCondition>();
        else m_cond_list.Clear();

        foreach (SortHeroCondition cond in list) {
            if (cond.category != SortHeroCategory.NONE) {
                m_cond_list.Add(cond);
            }
        }

        if (m_cond_list.Count > 0) {
            // The method group binds to the HeroListIcon overload, which compares each icon's
            // UserData.
            subject.Sort(CompareFanc);
        }
    }

    //複数個用
    public void SortInAddon(System.Collections.Generic.List<Compose.ComposeHeroIcon> subject,
        System.Func<SvUserHeroData, SvUserHeroData, int>[] addon_list, SortHeroCondition[] list) {
        if (m_cond_list == null) m_cond_list = new System.Collections.Generic.List<SortHeroCondition>();
        else m_cond_list.Clear();
        // Addons are compared before any condition, in array order.
        if (m_addon_list == null) m_addon_list = new System.Collections.Generic.List<System.Func<SvUserHeroData, SvUserHeroData, int>>();
        else m_addon_list.Clear();

        foreach (SortHeroCondition cond in list) {
            if (cond.category != SortHeroCategory.NONE) {
                m_cond_list.Add(cond);
            }
        }
        foreach (System.Func<SvUserHeroData, SvUserHeroData, int> func in addon_list) {
            m_addon_list.Add(func);
        }

        // Sorting runs when either list has entries, so addons alone can order the list. In that
        // case no color or acquisition tiebreak applies, because only the last condition triggers
        // it.
        if (m_cond_list.Count > 0 || m_addon_list.Count > 0) {
            subject.Sort(CompareFanc);
        }
    }
    /// <summary>
    /// Holds extra comparers filled by SortInAddon, which CompareFanc consults before m_cond_list.
    /// It stays null until the first SortInAddon call.
    /// </summary>
    private List<System.Func<SvUserHeroData, SvUserHeroData, int>> m_addon_list;

    private int CompareFanc(SvUserHeroData hero_a, SvUserHeroData hero_b) {
        int c = 0;
        if (m_addon_list != null) {
            // The invocation sits in the iterator part of the loop. The first pass tests c == 0
            // with c still 0 and then calls m_addon_list[0]. Looping ends once a call returns
            // nonzero or every addon has run.
            for (int i = 0; i < m_addon_list.Count && c == 0; c = m_addon_list[i].Invoke(hero_a, hero_b), ++i) { }
        }
        if (c == 0) {
            for (int i = 0; i < m_cond_list.Count && c == 0; ++i) {
                // Only the last condition gets least = true, so the color and acquisition tiebreak
                // runs once, after every chosen criterion has tied.
                c = CompareHero(hero_a, hero_b, m_cond_list[i], (i >= m_cond_list.Count - 1) ? true : false);
            }
        }
        return c;
    }

    private int CompareFanc(Compose.ComposeHeroIcon hero_a, Compose.ComposeHeroIcon hero_b) {
        // Icons compare by their UserData, so both icon overloads order exactly like the
        // SvUserHeroData comparer.
        return CompareFanc(hero_a.UserData, hero_b.UserData);
    }

    private int CompareFanc(HeroList.HeroListIcon hero_a, HeroList.HeroListIcon hero_b) {
        return CompareFanc(hero_a.UserData, hero_b.UserData);
    }

    /// <summary>
    /// 海賊を比較
    /// </summary>
    private int CompareHero(SvUserHeroData hero_a, SvUserHeroData hero_b, SortHeroCondition cond, bool least = false) {
        // Each case yields a value whose sign says which hero comes first in ascending order.
        // Categories without a case, such as NONE, leave 0.
        int ret = 0;
        switch (cond.category) {
            case SortHeroCategory.RARITY:
                // Integer fields compare as a plain difference, e.g. level 30 against 25 gives 5.
                ret = hero_a.rarity - hero_b.rarity;
                break;
            case SortHeroCategory.LEVEL:
                ret = hero_a.level - hero_b.level;
                break;
            case SortHeroCategory.GET:
                // Equal ids return 0 at once, skipping the tiebreak and the order flip.
                if (hero_a.user_hero_id > hero_b.user_hero_id) ret = 1;
                else if (hero_a.user_hero_id == hero_b.user_hero_id) return 0;
                else ret = -1;
                break;
            case SortHeroCategory.COLOR:
                // Colors are ranked through SortShip.ColorTypeOrder rather than by raw index, so
                // gold leads in ascending order.
                int color_a = SortShip.ColorTypeOrder(BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color);
                int color_b = SortShip.ColorTypeOrder(BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color);
                ret = color_a - color_b;
                break;
            case SortHeroCategory.SOLDIERKIND:
                SvHeroData hero_dat_a = BaseDataManager.GetBaseData().heroList[hero_a.hero_id];
                // Soldier kind compares the unit_type of the unit table entry that each hero's
                // base data points to.
                ClUnitTypeData unit_dat_a = DataTableManager.GetData<ClUnitTypeData>(hero_dat_a.unit_type);
                SvHeroData hero_dat_b = BaseDataManager.GetBaseData().heroList[hero_b.hero_id];
                ClUnitTypeData unit_dat_b = DataTableManager.GetData<ClUnitTypeData>(hero_dat_b.unit_type);
                ret = (int)unit_dat_a.unit_type - (int)unit_dat_b.unit_type;
                break;

            case SortHeroCategory.HEROTYPE:
                if (hero_a.hero_id > hero_b.hero_id) ret = 1;
                else if (hero_a.hero_id == hero_b.hero_id) ret = 0;
                else ret = -1;
                break;
            case SortHeroCategory.HP:
            {
                // Stat sorts add the crew bonus from HeroUtil before comparing, e.g. hp 1000 + 200
                // against 1100 + 50 gives 50.
                int hp_a = HeroUtil.GetIncrementHpCalculatedCrew(hero_a.user_hero_id);
                int hp_b = HeroUtil.GetIncrementHpCalculatedCrew(hero_b.user_hero_id);
                ret = (hero_a.hp+hp_a) - (hero_b.hp+hp_b);
                break;
            }
            case SortHeroCategory.ATTACK:
            {
                int atk_a = HeroUtil.GetIncrementATKCalculatedCrew(hero_a.user_hero_id);
                int atk_b = HeroUtil.GetIncrementATKCalculatedCrew(hero_b.user_hero_id);
                ret = (hero_a.atk + atk_a) - (hero_b.atk + atk_b);
                break;
            }
            case SortHeroCategory.FIRE_SKILL:
            {
                int skill_a = HeroUtil.GetIncrementCannonSkillCalculatedCrew(hero_a.user_hero_id);
                int skill_b = HeroUtil.GetIncrementCannonSkillCalculatedCrew(hero_b.user_hero_id);
                ret = (hero_a.cannon_skill+skill_a) - (hero_b.cannon_skill+skill_b);
                break;
            }
            case SortHeroCategory.FIRE_INTERVAL:
            {
                int interval_a = HeroUtil.GetIncrementCanonIntervalCalculatedCrew(hero_a.user_hero_id);
                int interval_b = HeroUtil.GetIncrementCanonIntervalCalculatedCrew(hero_b.user_hero_id);
                ret = (hero_a.cannon_interval+interval_a) - (hero_b.cannon_interval+interval_b);
                break;
            }
        }
        // The tiebreak is color ascending, then GET descending, so the larger user_hero_id comes
        // first.
        if (ret == 0 && least) {
            SortHeroCondition tmp;
            tmp.category = SortHeroCategory.COLOR;
            tmp.order = SortOrder.ASCEND;
            ret = CompareHero(hero_a, hero_b, tmp, false);
            if (ret == 0) {
                tmp.category = SortHeroCategory.GET;
                tmp.order = SortOrder.DESCEND;
                ret = CompareHero(hero_a, hero_b, tmp, false);
            }
        }
        // The flip also reverses the tiebreak result. With a last condition of LEVEL DESCEND and
        // equal levels, red (rank 2) against gold (rank 1) gives 1 from the tiebreak, which
        // becomes -1, so red sorts first.
        if (cond.order == SortOrder.DESCEND) ret = -ret;
        return ret;
    }
}
