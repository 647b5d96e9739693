/*
 * Drives the filter panel of the sortie selection screen and sends each button press to the hero
 * filter or the ship filter, depending on the sort setting's current object. Init takes both
 * filter objects from the SortieSelectWindow, shows the buttons suited to the current object,
 * attaches click handlers and syncs the toggles with the filter state. Each handler changes a
 * filter and asks the selection window to refresh its hero list or ship icons. The Init lambdas
 * then refresh its sort button label.
 */
using UnityEngine;

public class SortieFilterWindow : MonoBehaviour {

    public SortieFilterHero   m_filter_hero;
    public SortieFilterShip   m_filter_ship;
    private SortieSelectWindow m_sortie_select;
    private SortSetting m_sortie_setting;

    [SerializeField]
    public UIEventListener[]    m_btn_filter_color;
    [SerializeField]
    public UIEventListener[]    m_btn_filter_herotype;
    [SerializeField]
    public UIEventListener      m_btn_filter_AllSelect;
    [SerializeField]
    public UIEventListener      m_btn_filter_AllCancel;

    public void Init(SortSetting sort_setting, SortieSelectWindow sortie_select)
    {
        // These references must be set before any button fires, because every handler reads them.
        m_sortie_setting    = sort_setting;
        m_sortie_select     = sortie_select;

        m_filter_hero       = sortie_select.HeroFilter;
        m_filter_ship       = sortie_select.ShipFilter;

        SwichSortObject(sort_setting.m_sortobject);

        // Button i - 1 serves enum value i, since value 0 has no button. i is copied into color
        // because the lambda would otherwise capture the single shared for-loop variable, and
        // every button would see its final value.
        for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) 
        {
            FilterCategoryColor color = ((FilterCategoryColor)i);
            m_btn_filter_color[i-1].onClick = (go) =>
            {
                OnClickedFilterColor(color);
                m_sortie_select.SetSortButtonLabel();
            };
        }

        // Same pattern for hero types; the captured hero type selects the hero overload of
        // OnClickedFilterType.
        for (int i = 1; i < (int)SortieFilterHero.FilterCategoryHeroType.MAX; ++i) 
        {
            SortieFilterHero.FilterCategoryHeroType type = ((SortieFilterHero.FilterCategoryHeroType)i);
            m_btn_filter_herotype[i-1].onClick = (go) =>
            {
                OnClickedFilterType(type);
                m_sortie_select.SetSortButtonLabel();
            };
        }

        m_btn_filter_AllSelect.onClick = (go) =>
        {
            OnClickedSetAll(true);
            m_sortie_select.SetSortButtonLabel();
        };
        m_btn_filter_AllCancel.onClick = (go) =>
        {
            OnClickedSetAll(false);
            m_sortie_select.SetSortButtonLabel();
        };

        UpdateButton(m_sortie_setting.m_sortobject);
    }

    /// <summary>
    /// Syncs toggles for obj, then for heroes shows the hero-type buttons and hides the MSHIP
    /// colour button, and does the reverse for ships. Any other SortObject changes nothing.
    /// </summary>
    public void SwichSortObject(SortObject obj)
    {
        UpdateButton(obj);
        switch ( obj ) 
        {
            case SortObject.HERO:
                for (int i = 0; i < m_btn_filter_herotype.Length; ++i) 
                {
                    m_btn_filter_herotype[i].gameObject.SetActive(true);
                }
                m_btn_filter_color[(int)FilterCategoryColor.MSHIP - 1].gameObject.SetActive(false);
                break;
            case SortObject.SHIP:
                for (int i = 0; i < m_btn_filter_herotype.Length; ++i) 
                {
                    m_btn_filter_herotype[i].gameObject.SetActive(false);
                }
                m_btn_filter_color[(int)FilterCategoryColor.MSHIP - 1].gameObject.SetActive(true);
                break;
        }
    }

    private void OnClickedSetAllFilter( bool value )
    {
        switch (m_sortie_setting.m_sortobject)
        {
            case SortObject.HERO:
                m_filter_hero.SetAllFilter(value);
                UpdateButton(SortObject.HERO);
                break;
            case SortObject.SHIP:
                m_filter_ship.SetAllFilter(value);
                UpdateButton(SortObject.SHIP);
                break;
        }
    }
    
    /// <summary>
    /// Toggles the colour in the filter that matches the current sort object and refreshes only
    /// that object's list.
    /// </summary>
    private void OnClickedFilterColor( FilterCategoryColor color )
    {
        switch (m_sortie_setting.m_sortobject)
        {
            case SortObject.HERO:
                m_filter_hero.ToggleFilterColor(color);
                m_sortie_select.UpdateHeroContent();
                break;
            case SortObject.SHIP:
                m_filter_ship.ToggleFilterColor(color);
                m_sortie_select.UpdatePoolShipIcon();
                break;
        }
    }

    private void OnClickedCrew()
    {
        m_filter_hero.ToggleFilterCrew();
        m_sortie_select.UpdateHeroContent();
    }

    private void OnClickedFilterType( SortieFilterHero.FilterCategoryHeroType type )
    {
        m_filter_hero.ToggleFilterType( type );
        m_sortie_select.UpdateHeroContent();
    }

    private void OnClickedFilterType(SortieFilterShip.FilterCategoryShipType type)
    {
        m_filter_ship.ToggleFilterType( type );
        m_sortie_select.UpdatePoolShipIcon();
    }

    /// <summary>
    /// Used by the select-all and cancel-all buttons. After setting every value flag it refreshes
    /// the list and re-syncs all toggles, since several flags change at once.
    /// </summary>
    private void OnClickedSetAll(bool value)
    {
        switch (m_sortie_setting.m_sortobject)
        {
            case SortObject.HERO:
                m_filter_hero.SetAllFilter(value);
                m_sortie_select.UpdateHeroContent();
                UpdateButton(SortObject.HERO);
                break;
            case SortObject.SHIP:
                m_filter_ship.SetAllFilter(value);
                m_sortie_select.UpdatePoolShipIcon();
                UpdateButton(SortObject.SHIP);
                break;
        }
    }

    /// <summary>
    /// Copies each filter's value flags onto the UIToggle of the matching button, using button i -
    /// 1 for enum value i. In hero mode only colours numbered below MSHIP are synced, plus the hero
    /// types. In ship mode all colours up to MAX - 1 are synced and no type buttons.
    /// </summary>
    private void UpdateButton(SortObject obj)
    {
        switch (obj)
        {
            case SortObject.HERO:
                for (int i = 1; i < (int)FilterCategoryColor.MSHIP; ++i)
                {
                    if (m_filter_hero.GetFilterColor((FilterCategoryColor)i))
                    {
                        m_btn_filter_color[i - 1].gameObject.GetComponent<UIToggle>().value = true;
                    }
                    else
                    {
                        m_btn_filter_color[i - 1].gameObject.GetComponent<UIToggle>().value = false;
                    }
                }
                for (int i = 1; i < (int)SortieFilterHero.FilterCategoryHeroType.MAX; ++i)
                {
                    if (m_filter_hero.GetFilterType((SortieFilterHero.FilterCategoryHeroType)i))
                    {
                        m_btn_filter_herotype[i - 1].gameObject.GetComponent<UIToggle>().value = true;
                    }
                    else
                    {
                        m_btn_filter_herotype[i - 1].gameObject.GetComponent<UIToggle>().value = false;
                    }
                }
                break;
            case SortObject.SHIP:
                for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i)
                {
                    if (m_filter_ship.GetFilterColor((FilterCategoryColor)i))
                    {
                        m_btn_filter_color[i - 1].gameObject.GetComponent<UIToggle>().value = true;
                    }
                    else
                    {
                        m_btn_filter_color[i - 1].gameObject.GetComponent<UIToggle>().value = false;
                    }
                }
                break;
        }
    }
}
