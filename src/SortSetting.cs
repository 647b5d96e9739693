/*
 * Drives a sort-and-filter settings panel for a sortie selection screen, keeping three ranked sort
 * conditions each for ships and heroes. Awake builds one category button per category from a
 * template, loads saved conditions from PlayerPrefs and wires every button. Each click updates the
 * condition arrays, refreshes labels and button states through OnClickedSetText and
 * ResetSortCategory, and then re-sorts the lists held by the sortie select window. Init applies
 * the current conditions once the window is known, and closing saves them before playing the
 * tweens backwards and deactivating the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortSetting : SortieSelectAddOnBase
{
    /// <summary>
    /// Local Y offset that pushes the sort window aside while the filter window is shown;
    /// OnClickedSwichSF moves it back to 0 for sort mode.
    /// </summary>
    const int sort_window_out_length = 500;

    [SerializeField]
    public TweenAlpha m_tween_alpha;
    [SerializeField]
    public TweenScale m_tween_scale;
    [SerializeField]
    public UIEventListener m_btn_close;
    [SerializeField]
    public UIEventListener m_wall;
    [SerializeField]
    public UIEventListener m_btn_ship_sort;
    [SerializeField]
    public UIEventListener m_btn_hero_sort;
    [SerializeField]
    public UIEventListener[] m_btn_sort_condition;
    [SerializeField]
    public UILabel[] m_txt_sort_condition;
    [SerializeField]
    public UIEventListener[] m_btn_sort_order;
    [SerializeField]
    public UIEventListener m_btn_filter_condition;
    [SerializeField]
    public UILabel m_txt_filter_condition;
    [SerializeField]
    GameObject m_sort_condition_tmp;
    [SerializeField]
    public GameObject m_tab;
    [SerializeField]
    public GameObject m_filter_window;
    [SerializeField]
    public GameObject m_sort_window;

    // ************************************************************

    public SortShip.SortShipCondition[] m_sortship_condition; //ソートの条件・方法のセット
    public SortHero.SortHeroCondition[] m_sorthero_condition; //ソートの条件・方法のセット
    /// <summary>
    /// Index 0 to 2 of the condition being edited; ResetSortCategory and both order buttons read it
    /// when they run, not when they are wired.
    /// </summary>
    public int m_position;  //今ソート条件のどの場所を操作しているか
    public SortObject m_sortobject;
    /// <summary>
    /// After Awake this is sorted by m_category, so list position matches category order and
    /// SetSortCategoryButton can show only the first max entries.
    /// </summary>
    public List<SortCategoryButton> m_btn_list; //種類ボタンのリスト
    /// <summary>
    /// Tracks which of the two windows is showing, so OnClickedSwichSF moves windows only when the
    /// mode actually changes.
    /// </summary>
    SortOrFILTER m_sortorfilter;
    private const int SORT_CONDITION_NUM = 3;

    SortieFilterWindow m_filter;

    void Awake()
    {
        m_filter = m_filter_window.transform.GetComponent<SortieFilterWindow>();

        // NGUI's UIGrid repositions the tab's children sorted by name instead of by sibling order.
        m_tab.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
        // Both arrays must exist before LoadConditionList and ResetSortCategory index into them.
        m_sortship_condition = new SortShip.SortShipCondition[SORT_CONDITION_NUM];
        m_sorthero_condition = new SortHero.SortHeroCondition[SORT_CONDITION_NUM];

        // The template itself becomes the category 0 button, which is why the clone loop below
        // starts at 1.
        m_sort_condition_tmp.GetComponent<SortCategoryButton>().Initialize(0);
        if (m_btn_ship_sort != null)
        {
            // The toggle states match m_sortobject being set to HERO below.
            m_btn_ship_sort.GetComponent<UIToggle>().value = false;
            m_btn_ship_sort.onClick = delegate(GameObject go)
            {
                OnClickedSwitchSortobject(SortObject.SHIP);
            };
        }

        if (m_btn_hero_sort != null)
        {
            m_btn_hero_sort.GetComponent<UIToggle>().value = true;
            m_btn_hero_sort.onClick = delegate(GameObject go)
            {
                OnClickedSwitchSortobject(SortObject.HERO);
            };
        }

        m_position = 0;
        // Must be set before LoadConditionList, whose ResetSortCondition writes labels for the
        // current object.
        m_sortobject = SortObject.HERO;
        // Setting FILTER first makes the SORT call below take its branch, so the filter window is
        // hidden and the sort window sits at Y 0 whatever the scene state was.
        m_sortorfilter = SortOrFILTER.FILTER;
        OnClickedSwichSF(SortOrFILTER.SORT);

        m_btn_list = new List<SortCategoryButton>();
        m_btn_list.Add(m_sort_condition_tmp.GetComponent<SortCategoryButton>());

        /***ソート条件リストの情報を読み込み***/
        LoadConditionList();

        // 船 > ヒーロー の並びなので、最大数で処理
        int category_max = (int)SortHero.SortHeroCategory.NUM;
        // Buttons are made for the larger of the two category counts, so switching object later
        // only hides or shows them and never creates more.
        if ((int)SortShip.SortShipCategory.NUM > category_max)
        {
            category_max = (int)SortShip.SortShipCategory.NUM;
        }

        for (int i = 1; i < category_max; i++)
        {
            GameObject button = GameObject.Instantiate(m_sort_condition_tmp);
            button.transform.SetParent(m_tab.transform);
            button.GetComponent<SortCategoryButton>().Initialize(i);
            m_btn_list.Add(button.GetComponent<SortCategoryButton>());
        }

        // Subtracting categories gives ascending order; clones added to the tab grid may not be in
        // creation order otherwise.
        m_btn_list.Sort(delegate(SortCategoryButton a, SortCategoryButton b)
            {
                return a.m_category - b.m_category;
            }
        );

        // Needs the full button list and the loaded conditions, because ResetSortCategory reads
        // the conditions at m_position.
        SetSortCategoryButton(m_sortobject);
        ResetSortCategory();

        m_btn_sort_condition[0].onClick = delegate(GameObject go)
        {
            OnClickedSwichSF(SortOrFILTER.SORT);
            OnClickedSwichPosition(0);
        };
        m_btn_sort_condition[1].onClick = delegate(GameObject go)
        {
            OnClickedSwichSF(SortOrFILTER.SORT);
            OnClickedSwichPosition(1);
        };
        m_btn_sort_condition[2].onClick = delegate(GameObject go)
        {
            OnClickedSwichSF(SortOrFILTER.SORT);
            OnClickedSwichPosition(2);
        };

        // Index 0 is the descending button and index 1 ascending; ResetSortCategory sets their
        // toggles in the same mapping.
        m_btn_sort_order[0].onClick = delegate(GameObject go)
        {
            OnClickedSwithOrder(SortOrder.DESCEND, m_position, m_sortobject);
        };
        m_btn_sort_order[1].onClick = delegate(GameObject go)
        {
            OnClickedSwithOrder(SortOrder.ASCEND, m_position, m_sortobject);
        };

        m_btn_close.onClick = OnClicked_Close;
        m_wall.onClick = OnClicked_Close;

        m_btn_filter_condition.onClick = delegate(GameObject go)
        {
            OnClickedSwichSF(SortOrFILTER.FILTER);
        };

        // The panel finally opens in filter mode: the filter window is shown and the sort window
        // is moved up by sort_window_out_length.
        OnClickedSwichSF(SortOrFILTER.FILTER);
        m_btn_filter_condition.gameObject.GetComponent<UIToggle>().value = true;
    }

    public override SortieSelectAddOnBase.TRIGGER trigger
    {
        get { return SortieSelectAddOnBase.TRIGGER.BUTTON; }
    }

    /// <summary>
    /// Applies the stored conditions to the ship and hero lists owned by the sortie select window
    /// and hands the window to the filter; it always returns true.
    /// </summary>
    public override bool Init(SortieSelectWindow sortie_select, SortieSelectAddOnBase.SITUATION situation)
    {
        base.Init(sortie_select, situation);

        m_sortie_select.m_sort_ship.Sort(m_sortie_select, m_sortship_condition);
        m_sortie_select.m_sort_hero.Sort(m_sortie_select.m_hero_pool, m_sorthero_condition);

        sortie_select.UpdatePoolHeroIcon();

        m_filter.Init(this, sortie_select);

        return true;
    }

    /// <summary>
    /// Restarts both tweens from factor 0 so the panel plays in from the start. Clearing onFinished
    /// drops the deactivation callback left by a previous close, which would otherwise hide the
    /// panel as soon as the fade-in ends.
    /// </summary>
    public override void Activate(SortieSelectWindow sortie_select)
    {
        m_tween_scale.tweenFactor = 0;
        m_tween_alpha.tweenFactor = 0;
        m_tween_alpha.onFinished.Clear();

        m_tween_scale.Play(true);
        m_tween_alpha.Play(true);

        base.Activate(sortie_select);
    }

    /// <summary>
    /// Saves the sort conditions and both filter condition lists, then plays the tweens backwards
    /// from 1. Only when the alpha tween finishes is the panel's GameObject deactivated.
    /// </summary>
    void OnClicked_Close(GameObject btn)
    {
        SaveConditionList();
        m_filter.m_filter_hero.SaveConditionList("BTL");
        m_filter.m_filter_ship.SaveConditionList("BTL");

        m_tween_scale.tweenFactor = 1;
        m_tween_alpha.tweenFactor = 1;

        EventDelegate.Set(m_tween_alpha.onFinished, delegate
        {
            gameObject.SetActive(false);
        });

        m_tween_scale.Play(false);
        m_tween_alpha.Play(false);
    }

    /// <summary>
    /// Switching between ships and heroes rebuilds the category buttons and rewrites all three
    /// labels from the other condition array; the stored conditions of both objects are kept as
    /// they are.
    /// </summary>
    void OnClickedSwitchSortobject(SortObject obj)
    {
        m_sortobject = obj;
        SetSortCategoryButton(m_sortobject);
        ResetSortCategory();
        ResetSortCondition();

        m_filter.SwichSortObject(obj);
    }

    /// <summary>
    /// Shows the first max buttons with text for the chosen object and hides the rest. For example,
    /// if ships had 8 categories and heroes 6, choosing HERO hides list entries 6 and 7. An object
    /// outside the two cases leaves max at 0 and hides every button.
    /// </summary>
    public void SetSortCategoryButton(SortObject obj)
    {
        int max = 0;
        switch(obj)
        {
            case SortObject.SHIP:
                max = (int)SortShip.SortShipCategory.NUM;
                break;
            case SortObject.HERO:
                max = (int)SortHero.SortHeroCategory.NUM;
                break;
        }

        for (int i=0; i<m_btn_list.Count;i++)
        {
            SortCategoryButton button = m_btn_list[i];
            if(i<max)
            {
                button.gameObject.SetActive(true);
                button.SetText(obj);
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }
        // Asks the grid to lay out again, since the set of active children has changed.
        m_tab.GetComponent<UIGrid>().repositionNow = true;
        ResetSortCategory();
    }

    void OnClickedSwichPosition(int pos)
    {
        m_position = pos;
        ResetSortCategory();
    }

    /// <summary>
    /// Switches between sort mode and filter mode. Only the filter window is toggled; the sort
    /// window stays active and is moved by its local Y between 0 and sort_window_out_length.
    /// </summary>
    void OnClickedSwichSF(SortOrFILTER value)
    {
        if (value == SortOrFILTER.SORT)
        {
            if (m_sortorfilter == SortOrFILTER.FILTER)
            {
                m_filter_window.SetActive(false);
                m_sort_window.transform.localPosition = new Vector3(m_sort_window.transform.localPosition.x, 0, 0);
            }
            m_sortorfilter = SortOrFILTER.SORT;
        }
        else
        {
            if (m_sortorfilter == SortOrFILTER.SORT)
            {
                m_filter_window.SetActive(true);
                m_sort_window.transform.localPosition = new Vector3(m_sort_window.transform.localPosition.x, sort_window_out_length, 0);
            }
            m_sortorfilter = SortOrFILTER.FILTER;
        }
    }

    /// <summary>
    /// Sets each category button for the condition at m_position: the button matching that
    /// condition is selected, a button with a category above 0 used by any other condition is
    /// disabled, and category 0 is greyed out and disabled at position 0. For example, with
    /// categories {2, 5, 0} and m_position 1, button 5 is selected and button 2 is disabled. Button
    /// 0 falls through to unselected and stays usable, because the "used" check needs a category
    /// above 0.
    /// </summary>
    void ResetSortCategory()
    {
        foreach (SortCategoryButton button in m_btn_list)
        {
            button.SetTextColor(Color.white);
            button.Button_Enable(true);
            switch (m_sortobject)
            {
                case SortObject.SHIP:
                    //ソート条件でしか使われていない時が選択中になる
                    if ((int)m_sortship_condition[m_position].category == button.m_category)
                    {
                        button.Button_Active(true);
                    }
                    //条件で使われているときが選択不可になる
                    else if (((int)m_sortship_condition[0].category == button.m_category
                        || (int)m_sortship_condition[1].category == button.m_category
                        || (int)m_sortship_condition[2].category == button.m_category)
                        && button.m_category > 0)
                    {
                        button.Button_Enable(false);
                    }
                    //0かつNormalじゃない時も選択不可
                    else if (m_position == 0 && button.m_category == 0)
                    {
                        button.SetTextColor(Color.gray);
                        button.Button_Enable(false);
                    }
                    else
                    {
                        button.Button_Active(false);
                    }
                    break;
                case SortObject.HERO:
                    //ソート条件でしか使われていない時が選択中になる
                    if ((int)m_sorthero_condition[m_position].category == button.m_category)
                    {
                        button.Button_Active(true);
                    }
                    //条件で使われているときが選択不可になる
                    else if (((int)m_sorthero_condition[0].category == button.m_category
                        || (int)m_sorthero_condition[1].category == button.m_category
                        || (int)m_sorthero_condition[2].category == button.m_category)
                        && button.m_category > 0)
                    {
                        button.Button_Enable(false);
                    }
                    //0かつNormalじゃない時も選択不可
                    else if (m_position == 0 && button.m_category == 0)
                    {
                        button.SetTextColor(Color.gray);
                        button.Button_Enable(false);
                    }
                    else
                    {
                        button.Button_Active(false);
                    }
                    break;
            }
        }

        // The two order toggles then follow the order of the condition being edited.
        SortOrder order = SortOrder.ASCEND;
        switch (m_sortobject)
        {
            case SortObject.SHIP:
                order = m_sortship_condition[m_position].order;
                break;
            case SortObject.HERO:
                order = m_sorthero_condition[m_position].order;
                break;
        }

        if (order == SortOrder.ASCEND)
        {
            m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = false;
            m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = true;
        }
        else
        {
            m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = true;
            m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = false;
        }
    }

    /// <summary>
    /// Stores category cond at rank pos for the given object with no range check, so pos must be 0
    /// to 2. It then refreshes that label and the buttons, and re-sorts right away. A hero change
    /// also refreshes the pool hero icons.
    /// </summary>
    public void OnClickedSetCondition(int cond, int pos, SortObject obj)
    {// [!]何番目にどのソートの仕方が入っているのか、pos=階位、cond=SortIndex
        switch (obj)
        {
            case SortObject.SHIP:
                m_sortship_condition[pos].category = (SortShip.SortShipCategory)cond;
                break;
            case SortObject.HERO:
                m_sorthero_condition[pos].category = (SortHero.SortHeroCategory)cond;
                break;
            default:
                Debug.Log("<color=red>[!]</color>SetConditionに変な検索対象(" + obj + ")が渡されました");
                break;
        }
        OnClickedSetText(pos, obj);
        ResetSortCategory();

        if (obj == SortObject.SHIP)
        {
            m_sortie_select.m_sort_ship.Sort(m_sortie_select, m_sortship_condition);
        }
        else
        {
            m_sortie_select.m_sort_hero.Sort(m_sortie_select.m_hero_pool, m_sorthero_condition);
            m_sortie_select.UpdatePoolHeroIcon();
        }
    }

    /// <summary>
    /// Builds the label text from SortCategoryToKey. When the category is not NONE, a localized
    /// ascending or descending suffix is added after a colon.
    /// </summary>
    void OnClickedSetText(int pos, SortObject obj)
    {
        switch (obj)
        {
            case SortObject.SHIP:
                m_txt_sort_condition[pos].text = SortShip.SortCategoryToKey(m_sortship_condition[pos].category);
                if (m_sortship_condition[pos].category != SortShip.SortShipCategory.NONE)
                {
                    m_txt_sort_condition[pos].text += ":" + Localization.Get(m_sortship_condition[pos].order == SortOrder.ASCEND ? "SORT_SETTING_ORDER_UP" : "SORT_SETTING_ORDER_DOWN");
                }
                break;
            case SortObject.HERO:
                m_txt_sort_condition[pos].text = SortHero.SortCategoryToKey(m_sorthero_condition[pos].category);
                if (m_sorthero_condition[pos].category != SortHero.SortHeroCategory.NONE)
                {
                    m_txt_sort_condition[pos].text += ":" + Localization.Get(m_sorthero_condition[pos].order == SortOrder.ASCEND ? "SORT_SETTING_ORDER_UP" : "SORT_SETTING_ORDER_DOWN");
                }
                break;
            default:
                Debug.Log("<color=red>[!]</color>OnClickedSetTextに変な検索対象(" + obj + ")が渡されました");
                break;
        }
    }

    /// <summary>
    /// Same flow as OnClickedSetCondition, but it changes only the order of rank pos and keeps its
    /// category.
    /// </summary>
    void OnClickedSwithOrder(SortOrder order, int pos, SortObject obj)
    {
        switch (obj)
        {
            case SortObject.SHIP:
                m_sortship_condition[pos].order = order;
                break;
            case SortObject.HERO:
                m_sorthero_condition[pos].order = order;
                break;
            default:
                Debug.Log("<color=red>[!]</color>SetConditionに変な検索対象(" + obj + ")が渡されました");
                break;
        }
        OnClickedSetText(pos, obj);
        ResetSortCategory();

        if (obj == SortObject.SHIP)
        {
            m_sortie_select.m_sort_ship.Sort(m_sortie_select, m_sortship_condition);
        }
        else
        {
            m_sortie_select.m_sort_hero.Sort(m_sortie_select.m_hero_pool, m_sorthero_condition);
            m_sortie_select.UpdatePoolHeroIcon();
        }
    }

    /// <summary>
    /// Rewrites all three condition labels for the current object only; the labels of the other
    /// object are filled in when it is selected.
    /// </summary>
    void ResetSortCondition()
    {
        for (int i = 0; i < SORT_CONDITION_NUM; i++)
        {
            OnClickedSetText(i, m_sortobject);
        }
    }

    /// <summary>
    /// Writes both objects' conditions under per-rank keys, with order stored as 1 for ascending
    /// and 0 otherwise. Save then flushes PlayerPrefs to disk.
    /// </summary>
    public void SaveConditionList()
    {
        for (int i = 0; i < SORT_CONDITION_NUM; i++)
        {
            PlayerPrefs.SetInt("SHIP_SORT_CONDITION" + i, (int)m_sortship_condition[i].category); //カテゴリ
            PlayerPrefs.SetInt("SHIP_SORT_ORDER" + i, m_sortship_condition[i].order == SortOrder.ASCEND ? 1:0);  //オーダー

            PlayerPrefs.SetInt("HERO_SORT_CONDITION" + i, (int)m_sorthero_condition[i].category); //カテゴリ
            PlayerPrefs.SetInt("HERO_SORT_ORDER" + i, m_sorthero_condition[i].order == SortOrder.ASCEND ? 1 : 0);  //オーダー
        }
        PlayerPrefs.Save();
    }

    public void LoadConditionList()
    {
        // Saved values are used only when the rank 0 ship key exists and no tutorial is running.
        // Hero keys are read on the same check, and PlayerPrefs.GetInt returns 0 for any key that
        // is missing.
        if (PlayerPrefs.HasKey("SHIP_SORT_CONDITION0") && !TutorialManager.IsTutorial)
        {
            for (int i = 0; i < SORT_CONDITION_NUM; i++)
            {
                m_sortship_condition[i].category = (SortShip.SortShipCategory)PlayerPrefs.GetInt("SHIP_SORT_CONDITION" + i); //カテゴリ
                // Any stored value other than 1 loads as descending.
                m_sortship_condition[i].order = PlayerPrefs.GetInt("SHIP_SORT_ORDER" + i) == 1 ? SortOrder.ASCEND : SortOrder.DESCEND;  //オーダー

                m_sorthero_condition[i].category = (SortHero.SortHeroCategory)PlayerPrefs.GetInt("HERO_SORT_CONDITION" + i); //カテゴリ
                m_sorthero_condition[i].order = PlayerPrefs.GetInt("HERO_SORT_ORDER" + i) == 1 ? SortOrder.ASCEND : SortOrder.DESCEND;  //オーダー
            }
        }
        else
        {
            // Defaults: rank 0 sorts by GET ascending, and ranks 1 and 2 are NONE descending, for
            // both ships and heroes.
            for (int i = 0; i < SORT_CONDITION_NUM; i++)
            {
                if (i == 0)
                {
                    m_sortship_condition[i].category = SortShip.SortShipCategory.GET;
                    m_sortship_condition[i].order = SortOrder.ASCEND;

                    m_sorthero_condition[i].category = SortHero.SortHeroCategory.GET;
                    m_sorthero_condition[i].order = SortOrder.ASCEND;
                }
                else
                {
                    m_sortship_condition[i].category = SortShip.SortShipCategory.NONE;
                    m_sortship_condition[i].order = SortOrder.DESCEND;

                    m_sorthero_condition[i].category = SortHero.SortHeroCategory.NONE;
                    m_sorthero_condition[i].order = SortOrder.DESCEND;
                }
            }
        }
        ResetSortCondition();
    }
}
