/*
 * Dialog window that shows a hero's status and a grid of skill plates built from one prefab. Each
 * SetHero overload resolves the hero record and returns early if it is missing. It then clears the
 * old plates, hands the values to HeroStatus and rebuilds the skill list. That list adds regular
 * skill plates, then formation effect plates, then a job change plate, and finally resets the
 * enclosing scroll view. Create makes the window on the dialog layer and can open and fill it.
 */
using UnityEngine;

/// <summary>
/// 簡易的なキャラクター情報ウィンドウ。
/// </summary>
public class SimpleHeroInfoWindow : DataContainerWindowBase
{
    #region SerializedField

    [SerializeField, Tooltip("スキル表示プレハブ")]
    private Object m_skill_plate_prefab = null;

    [SerializeField, Tooltip("スキルグリッド")]
    private UIGrid m_skill_grid = null;

    [SerializeField, Tooltip("キャラクターステータス")]
    private HeroStatus m_hero_status = null;

    #endregion

    #region Mono Functions

    protected override void Awake()
    {
        // Outside play mode base.Awake is skipped as well.
        if (!Application.isPlaying) { return; }

        base.Awake();
        m_open_default = false;
    }

    #endregion

    /// <summary>
    /// キャラクターを設定。
    /// </summary>
    /// <param name="hero_id">キャラクターID</param>
    /// <param name="rarity">レアリティ</param>
    /// <param name="level">レベル</param>
    /// <param name="evo_num">進化回数</param>
    /// <param name="jobchange_level">転職レベル</param>
    /// <param name="awoken">覚醒したかどうか</param>
    /// <param name="add_item">加算アイテム(レベルMAX表示用)</param>
    /// <param name="add_exp">加算経験値(レベルMAX表示用)</param>
    /// <param name="crew">装備している艦船情報</param>
    public void SetHero(int hero_id, int rarity, int level, int evo_num, int jobchange_level, bool awoken, int add_item, float add_exp, int crew = 0, int crew_slot = 0)
    {
        // Looks the id up in heroList and forwards every other argument unchanged to the record
        // overload, which returns early on a null record.
        SetHero(
            BaseDataManager.GetBaseData().heroList[hero_id],
            rarity,
            level,
            evo_num,
            jobchange_level,
            awoken,
            add_item,
            add_exp,
            crew,
            crew_slot
            );
    }

    /// <summary>
    /// キャラクターを設定。
    /// </summary>
    /// <param name="hero_data">キャラクターデータ</param>
    /// <param name="rarity">レアリティ</param>
    /// <param name="level">レベル</param>
    /// <param name="evo_num">進化回数</param>
    /// <param name="jobchange_level">転職レベル</param>
    /// <param name="awoken">覚醒したかどうか</param>
    /// <param name="add_item">加算アイテム(レベルMAX表示用)</param>
    /// <param name="add_exp">加算経験値(レベルMAX表示用)</param>
    /// <param name="crew">装備している艦船情報</param>
    public void SetHero(
        SvHeroData hero_data,
        int rarity,
        int level,
        int evo_num,
        int jobchange_level,
        bool awoken,
        int add_item,
        float add_exp,
        int crew = 0,
        int crew_slot = 0
        )
    {

        // When the record is missing nothing changes, not even the old plates.
        if (hero_data == null) { return; }

		// Old plates are cleared before the new ones are added to the grid.
		DetachChildren();

        m_hero_status.SetHero(
            hero_data.id,
            rarity,
            level,
            evo_num,
            jobchange_level,
            awoken,
            add_item,
            add_exp,
            crew,
            crew_slot
            );

        SetSkillList(hero_data);
    }

    /// <summary>
    /// キャラクターを設定。
    /// </summary>
    /// <param name="user_hero_data">キャラクターユーザーデータ</param>
    /// <param name="awoken">覚醒しているかどうか</param>
    /// <param name="add_item">加算アイテムID</param>
    /// <param name="add_exp">加算経験値</param>
    /// <param name="crew">艦船ID</param>
    public void SetHero(SvUserHeroData user_hero_data, bool awoken, int add_item, float add_exp, int crew, bool is_crew_visible = true)
    {
        // Unlike the id overload, this one passes the whole user record to HeroStatus rather than
        // separate values.
        var hero_data = BaseDataManager.GetBaseData().heroList[user_hero_data.hero_id];
        if (hero_data == null) { return; }

		DetachChildren();

        m_hero_status.SetHero(user_hero_data, awoken, add_item, add_exp, crew, is_crew_visible);
        SetSkillList(hero_data);
    }

    /// <summary>
    /// 子供達を破棄＆リスト初期化。
    /// </summary>
    private void DetachChildren()
    {
        foreach (var skill in m_skill_grid.GetChildList())
        {
            // Destroy takes effect only at the end of the frame, so the plates would otherwise
            // still be grid children while new ones are added.
            Destroy (skill.gameObject);
        }

        // Unparenting removes them from the grid at once.
        m_skill_grid.transform.DetachChildren();
    }

    /// <summary>
    /// スキルリストを設定。
    /// </summary>
    /// <param name="hero_data">キャラクターデータ</param>
    private void SetSkillList(SvHeroData hero_data)
    {
        int cnt = 0;
        bool awoken = HeroUtil.IsAwoken(hero_data.id);

        // スキルセットを作成
        // 0番目に特性
        // 残りに通常スキル
        SkillOneData[] s = new SkillOneData[hero_data.skill_data.Length + 1];
        // Slot 0 holds tokusei_data and the regular skills follow from slot 1; for example, three
        // skills give an array of four.
        s[cnt] = hero_data.tokusei_data;
        hero_data.skill_data.CopyTo(s, 1);

        // 各スキルについてスキルプレートを作成する
        for (int i = 0; i < s.Length; ++i)
        {
            SkillOneData skill = s[i];
            // Entries with skill_id 0 produce no plate.
            if (skill.skill_id == 0) { continue; }   // 未設定のスキルは飛ばす

            // cnt stays 0, so this skips slot 0, and tokusei_data never gets a plate here.
            if (i == cnt)   // 特性は飛ばす
            {
                continue;
            }

            // プレートの作成
            var skill_obj = (GameObject)Instantiate(m_skill_plate_prefab);
            SimHeroInfoCommonCell skill_cell = skill_obj.GetComponent<SimHeroInfoCommonCell>();

            // 種類に合わせてプレートを生成する
            if (skill.awaken == 1)
            {
                // An awaken value of 1 selects the awakening plate, shown with the hero's awoken
                // state from HeroUtil rather than the awoken argument.
                skill_cell.SetSkillInfoAsAwakeningSkill(skill, awoken);
            }
            else
            {
                skill_cell.SetSkillInfo(skill);
            }

            m_skill_grid.AddChild(skill_cell.transform);

            // Scale is reset to one after the plate is placed in the grid.
            skill_obj.transform.localScale = Vector3.one;
        }

        // Adds one effect plate for a type, only when HeroUtil reports current effect data of that
        // type for this hero; the six calls below run in a fixed order.
        System.Action<EventEffectTypeDef> create_effect_action = (type) =>
        {
            if (HeroUtil.GetCurrentHeroEffectData(hero_data.id, type) != null)
            {
                // プレートの作成
                var skill_obj = (GameObject)Instantiate(m_skill_plate_prefab);
                SimHeroInfoCommonCell skill_cell = skill_obj.GetComponent<SimHeroInfoCommonCell>();

                skill_cell.SetSkillInfo_HeroEffect(hero_data.id, type);
                m_skill_grid.AddChild(skill_cell.transform);
                skill_obj.transform.localScale = Vector3.one;
            }
        };

        // 各フォーメーション効果
        create_effect_action(EventEffectTypeDef.ITEM_DROP_ADD_NUM);
        create_effect_action(EventEffectTypeDef.ITEM_DROP_ADD_RATE);
        create_effect_action(EventEffectTypeDef.EXPERIENCE);
        create_effect_action(EventEffectTypeDef.LEGEND_DROP_ADD_NUM);
        create_effect_action(EventEffectTypeDef.LEGEND_DROP_ADD_RATE);
        create_effect_action(EventEffectTypeDef.PARAM);

        // The job change plate comes after the effect plates. It is added only when SkillSetWork,
        // built with this hero id and the arguments 1 and 1, reports a nonzero JCSkill id.
        var jc_work = new SkillSetWork(hero_data.id, 1, 1);
        if (jc_work.JCSkill.skill_id != 0)
        {
            var jc_skill = jc_work.JCSkill;

            var jc_obj = (GameObject)Instantiate(m_skill_plate_prefab);
            SimHeroInfoCommonCell jc_skill_cell = jc_obj.GetComponent<SimHeroInfoCommonCell>();
            jc_skill_cell.SetSkillInfoAsJobChange(jc_skill);
            m_skill_grid.AddChild(jc_skill_cell.transform);
            jc_obj.transform.localScale = Vector3.one;
        }

        // The scroll view is searched for upward from the grid; if none is found, no reset
        // happens.
        UIScrollView scroll_view = NGUITools.FindInParents<UIScrollView>(m_skill_grid.gameObject);

        if (scroll_view != null)
        {
            scroll_view.ResetPosition();
        }
    }

    /// <summary>
    /// 簡易的なキャラクター情報ウィンドウを生成。
    /// </summary>
    /// <param name="hero_id">キャラクターID</param>
    /// <param name="rarity">レアリティ</param>
    /// <param name="awoken">覚醒したかどうか</param>
    /// <param name="open_default">開くかどうか。</param>
    /// <returns></returns>
    public static SimpleHeroInfoWindow Create(int hero_id = 0, int rarity = 1, int level = 1, bool awoken = false, bool open_default = false)
    {
        var window = WindowBase.Create<SimpleHeroInfoWindow>
            ("Assets/Resources/Prefabs/Interfaces/Common/simple_hero_info.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        // Opening comes before filling.
        if (open_default == true)
        {
            window.Open();
        }

        // A hero_id of 0 leaves the window empty. Otherwise the hero is set with evolution count,
        // job change level, added item and added exp all at 0.
        if (hero_id != 0)
        {
            window.SetHero(hero_id, rarity, level, 0, 0, awoken, 0, 0.0f);
        }

        return window;
    }
}
