/*
 * Shows a cycling badge on a sortie ship for bonuses that come from the ship and its hero.
 * SetBonus collects job-change and colour-match bonuses into bonus_list and shows the first one.
 * OnAnimEnd steps to the next entry and wraps around, so with two bonuses the badge alternates
 * between them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortieShipBonusAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject m_bonus_obj = null;
    [SerializeField]
    private UISprite m_bonus_bg;
    [SerializeField]
    private UILabel m_bonus_label = null;
    [SerializeField]
    private Animation m_bonus_animation = null;

    private enum BonusType
    {
        None,
        ColorBonus,
        JobChange
    }

    List<BonusType> bonus_list;
    private int anim_count;

    public void SetBonus(int ship_id, SvUserHeroData user_hero_data)
    {
        m_bonus_obj.SetActive(false);
        anim_count = 0;

        if (user_hero_data == null)
        {
            SetType(BonusType.None);
            return;
        }

        // Job change is added before colour, so it is shown first when both apply.
        bonus_list = new List<BonusType>();

        if (HeroUtil.IsActiveJobchangeSkill(ship_id, user_hero_data))
        {
            bonus_list.Add(BonusType.JobChange);
        }

        if (IsActiveColorType(ship_id, user_hero_data.hero_id))
        {
            bonus_list.Add(BonusType.ColorBonus);
        }

        // With no bonus, the badge stays hidden from the first line of SetBonus.
        if(bonus_list.Count > 0)
        {
            SetType(bonus_list[0]);
            m_bonus_obj.SetActive(true);
        }
    }

    private void SetType(BonusType type)
    {
        switch (type)
        {
            case BonusType.None:
                m_bonus_obj.SetActive(false);
                break;
            case BonusType.ColorBonus:
                m_bonus_obj.SetActive(true);
                m_bonus_bg.spriteName = "up_status_bg";
                m_bonus_label.text = Localization.Get("SORTIE_SELECT_TYPE_BONUS");
                break;
            case BonusType.JobChange:
                m_bonus_obj.SetActive(true);
                m_bonus_bg.spriteName = "up_status_bg_02";
                m_bonus_label.text = Localization.Get("SORTIE_SELECT_VALID_JOBCHANGE_SKILL");
                break;
        }
    }

    // 色タイプが一致しているか確認
    private bool IsActiveColorType(int ship_id, int hero_id)
    {
        SvShipData ship_data = BaseDataManager.GetBaseData().shipList[ship_id];
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        // A match needs both ids to be present in the base lists.
        return ship_data.color == hero_data.color;
    }

    public void OnAnimEnd()
    {
        anim_count++;
        // With two entries anim_count goes to 1, then 2 resets it to 0; with one entry it resets
        // to 0 every time.
        if(bonus_list.Count <= anim_count)
        {
            anim_count = 0;
        }

        SetType(bonus_list[anim_count]);
    }
}
