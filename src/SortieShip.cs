/*
 * Shows a ship icon for sortie selection: the ship texture, a colour-based selection frame and,
 * when the ship has a leading soldier, a hero icon with a bonus badge. SetData stores the ship
 * data and builds the hero icon through SetHero. It also routes the listener and IconBase events
 * to the given callbacks, each of which receives this ship or its hero icon. SetHero reads only
 * the first soldier and chooses the hero icon's effect text by battle kind: conquest, GA or PVP
 * regulation, or otherwise travel-point event values. SetDefeat, SetHP, SetDefeatHero and
 * SetHPSkill update the overlays afterwards.
 */
using UnityEngine;

public class SortieShip : IconBase
{
    public override IconType IconType { get { return IconType.SortieShip; } }

    public Transform m_hero_root = null;
    public GameObject m_select_frame = null;
    public UIEventListener m_event_listener = null;
    public UISprite m_select_frame_sprite = null;
    public GameObject m_defeat_obj = null;
	public UISlider m_gauge_hp = null;
    public SortieShipBonusAnimation m_bonus_animation = null;
    [HideInInspector]
    public HeroIcon m_hero_icon = null;
    private System.Action<HeroIcon> m_hero_clicked = null;
    private System.Action<SortieShip> m_ship_clicked = null;
    private System.Action<SortieShip> m_ship_long_press = null;
    private System.Action<IconBase> m_hero_press = null;
    public SvShipAllData m_sv_ship_all_data = null;
    /// <summary>
    /// Hero data of the current icon, compared by user_hero_id in SetHero to decide whether to
    /// rebuild.
    /// </summary>
    public SvUserHeroData m_sv_hero_data = null;

    public bool Selected { get { return m_select_frame.activeSelf; } set { m_select_frame.SetActive(value); } }

    public static SortieShip Create()
    {
        return IconBase.Create<SortieShip>(IconType.SortieShip);
    }

    public void SetData(SvShipAllData ship, bool is_ga_battle, bool is_conquest, System.Action<SortieShip> ship_clicked, System.Action<SortieShip> ship_long_press,
                        System.Action<HeroIcon> hero_clicked, System.Action<IconBase> ship_press, System.Action<IconBase> hero_press)
    {
        m_sv_ship_all_data = ship;
        // Expects a non-null ship whose ship_id is present in the base ship list, which
        // SetSelectFrameSprite also reads.
        SetTexture(ship.ship_id, ship.level);
        // The bonus display is hidden here; SetHero then calls SetBonus for the chosen hero.
        m_bonus_animation.gameObject.SetActive(false);
        SetHero(ship.soldiers, is_ga_battle, is_conquest);
        SetSelectFrameSprite(ship.ship_id);
        m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
        m_hero_clicked = hero_clicked;
        m_ship_clicked = ship_clicked;
        m_hero_press = hero_press;
        m_ship_long_press = ship_long_press;

        eventPress = ship_press;
        // Long press goes through OnLongPress so that the stored callback receives this SortieShip
        // rather than the IconBase.
        eventLongPush = OnLongPress;

        // Handlers are added with +=, so each SetData call on the same icon adds a further
        // subscription.
        m_event_listener.onClick += OnClick;
        m_event_listener.onDrag += OnDragButton;
        m_event_listener.onScroll += OnScrollButton;
        m_event_listener.onPress += OnPressButton;
        m_select_frame.SetActive(false);
    }

    public void SetReverse(bool reverse)
    {
        // When reverse is true the texture is shown as-is; when it is false the texture is
        // mirrored horizontally.
        m_main_texture.flip = reverse ? UITexture.Flip.Nothing : UITexture.Flip.Horizontally;
    }

    private void OnLongPress(IconBase icon)
    {
        if(m_ship_long_press != null)
        {
            m_ship_long_press(this);
        }
    }

    private void OnClick(GameObject go)
    {
        if(m_ship_clicked != null)
        {
            m_ship_clicked(this);
        }
    }

    private void SetTexture(int ship_id, int level)
    {
        SetTexture( ShipBase.GetShipTexturePath(ship_id, level));
    }

    public void SetSelectFrameSprite(int ship_id)
    {
        // The ship's colour selects a ColorTypeData row, and that row's sprite name is used for
        // the frame.
        SvShipData ship_data = BaseDataManager.GetBaseData().shipList[ship_id];
        ColorTypeData type = DataTableManager.GetData<ColorTypeData>(ship_data.color);
        m_select_frame_sprite.spriteName = type.sortie_ship_select_name;
    }

    public void SetHero(SvSoldierTeamObj[] soldier, bool is_ga_battle, bool is_conquest_battle)
    {
        // A null or empty soldier array, or a first soldier with hero_id 0, removes any existing
        // hero icon and hides the bonus, then returns.
        if (soldier == null || soldier.Length == 0 || soldier[0].hero.hero_id == 0)
        {
            if (m_hero_icon != null)
            {
                m_bonus_animation.gameObject.SetActive(false);
                GameObject.Destroy(m_hero_icon.gameObject);
            }
            return;
        }
        if (m_hero_icon != null && m_sv_hero_data != null)
        {
            // For the same user hero the existing icon is kept and nothing is refreshed, including
            // the bonus.
            if (m_sv_hero_data.user_hero_id == soldier[0].hero.user_hero_id)
            {
                return;
            }
            GameObject.Destroy(m_hero_icon.gameObject);
        }

        m_sv_hero_data = soldier[0].hero;
        m_hero_icon = HeroIcon.Create();
        // Conquest takes precedence over the regulation types in SortieSelectType.current_type;
        // only the last branch passes drop, exp and param values.
        if(is_conquest_battle)
        {
            m_hero_icon.SetHero(soldier[0].hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_sv_hero_data.awakening_type));
            m_hero_icon.SetConquestBattleSpecialEffectText();
        }
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK ||
            SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
        {
            m_hero_icon.SetHero(soldier[0].hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_sv_hero_data.awakening_type));
            // A null result leaves the icon without a special effect text.
            SvRegulationBattle regulation_battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);

            if(regulation_battle != null)
            {
                m_hero_icon.SetTravelPointText(RegulationBattleUtil.GetRegulationBattleSpacialEffect(regulation_battle.id, soldier[0].hero.hero_id));
            }

        }
        else if (SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK ||
            SortieSelectType.current_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
        {
            m_hero_icon.SetHero(soldier[0].hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_sv_hero_data.awakening_type));
            SvRegulationBattle regulation_battle = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);

            if (regulation_battle != null)
            {
                m_hero_icon.SetTravelPointText(RegulationBattleUtil.GetRegulationBattleSpacialEffect(regulation_battle.id, soldier[0].hero.hero_id));
            }
        }
        else
        {
            // Event values apply only to heroes the user owns and only outside PVP and GA battles;
            // otherwise drop, exp and param_rel stay 0.
            bool is_travel_point = IsTravelPoint(m_sv_hero_data, is_ga_battle);
            int drop = is_travel_point ? HeroUtil.GetEventEffectValue_ItemDrop(m_sv_hero_data.hero_id) : 0;
            float exp = is_travel_point ? HeroUtil.GetEventEffectValue_Exp(m_sv_hero_data.hero_id) : 0;
            float param;
            float hp;
            float atk;
            float rec;
            // Only the returned value reaches the icon.
            float param_rel = is_travel_point ? HeroUtil.GetEventEffectValue_Param(out param, out hp, out atk, out rec, m_sv_hero_data.hero_id, HeroUtil.EventEffectValueType.DEFAULT) : 0;
            m_hero_icon.SetHero(soldier[0].hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_sv_hero_data.awakening_type), drop, exp, param_rel);
        }

        // Drawn one depth above the ship texture so that the hero appears on top.
        m_hero_icon.SetDepth(m_main_texture.depth+1);
        m_hero_icon.eventClicked = OnClickHeroIcon;

        // m_hero_press is read at press time, so a later SetData changes which callback receives
        // the hero icon.
        m_hero_icon.eventPress = (icon) =>
        {
            if (m_hero_press != null)
            {
                m_hero_press(m_hero_icon);
            }
        };

        m_hero_icon.RentalVisible = true;

        Transform hero_transform = m_hero_icon.transform;
        // Reparented and reset so the icon sits exactly on m_hero_root with no offset, rotation or
        // scale change.
        hero_transform.parent = m_hero_root;
        hero_transform.localPosition = Vector3.zero;
        hero_transform.localRotation = Quaternion.identity;
        hero_transform.localScale = Vector3.one;

        // The bonus is evaluated for this ship and the newly set hero.
        m_bonus_animation.SetBonus(m_sv_ship_all_data.ship_id, m_sv_hero_data);
    }

    private bool IsTravelPoint(SvUserHeroData data, bool is_ga_battle)
    {
        // Heroes not in the user's own list never get event values, whatever the battle type.
        if (UserDataManager.Heroes.ContainsKey(data.user_hero_id))
        {
            if (GameWork.s_map_start_data.m_is_pvp_battle)
            {
                return false;
            }

            if(is_ga_battle)
            {
                return false;
            }

            return true;
        }
        return false;
    }

    public void SetDefeat()
    {
        m_defeat_obj.gameObject.SetActive(true);
    }

    public void SetHP(float hp)
    {
        // The gauge stays hidden until the first call, and hp goes straight into the slider value.
        m_gauge_hp.gameObject.SetActive(true);
        m_gauge_hp.value = hp;
    }

    public void SetDefeatHero()
    {
        if(m_hero_icon != null)
        {
            m_hero_icon.SetDefeat();
        }
    }

    public void SetHPSkill(float hp, float skill)
    {
        if(m_hero_icon != null)
        {
            m_hero_icon.SetHPSkill(hp, skill);
        }
    }

    private void OnClickHeroIcon(IconBase icon_base)
    {
        // The cast yields null when the clicked icon is not a HeroIcon, and the callback receives
        // that value as is.
        var icon = icon_base as HeroIcon;
        if (m_hero_clicked != null)
        {
            m_hero_clicked(icon);
        }
    }
}
