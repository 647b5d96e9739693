/*
 * Backs a Unity window where the player fills three formation rows (front, center, back) from a
 * pool of ships and heroes, with the matching enemy rows, a friend helper and mode panels shown
 * alongside. The static Open methods build the window from a prefab, run the setup for their mode,
 * hook the close callback, publish the window as the static Instance and then refresh its data and
 * sort label. ChangePoolListType swaps the pool between layouts; m_ship_pool_grid and
 * m_hero_content are re-pointed at the active layout, so later icon updates follow it. The deck
 * index setters save the deck being left before loading the next.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class SortieSelectWindow : WindowContentBase
{
    [SerializeField]
    protected Transform m_friend_icon_root;
    [SerializeField]
    protected UILabel m_friend_name;	//	フレンドのLV含めた名前
    [SerializeField]
    protected UILabel m_friend_level;	//	フレンドのレベル
    [SerializeField]
    protected UISprite m_friend_bg;		// フレンドの背景

    /// <summary>
    /// Player formation slots split into front, center and back rows, in the same three-way split
    /// as the m_selected_* lists.
    /// </summary>
    [SerializeField]
    protected Transform[] m_player_front;
    [SerializeField]
    protected Transform[] m_player_center;
    [SerializeField]
    protected Transform[] m_player_back;

    [SerializeField]
    protected Transform[] m_enemy_front;
    [SerializeField]
    protected Transform[] m_enemy_center;
    [SerializeField]
    protected Transform[] m_enemy_back;

    /// <summary>
    /// ShipPosition arrays per player row, kept apart from the Transform arrays above; the enemy
    /// side repeats the same split below.
    /// </summary>
    [SerializeField]
    protected ShipPosition[] m_player_front_null_pos;
    [SerializeField]
    protected ShipPosition[] m_player_center_null_pos;
    [SerializeField]
    protected ShipPosition[] m_player_back_null_pos;

    [SerializeField]
    protected ShipPosition[] m_enemy_front_null_pos;
    [SerializeField]
    protected ShipPosition[] m_enemy_center_null_pos;
    [SerializeField]
    protected ShipPosition[] m_enemy_back_null_pos;

    [SerializeField]
    protected UILabel m_sortie_max_num;

    [SerializeField]
    protected UILabel m_power;

    [SerializeField]
    protected UILabel m_sortie_num_caption;
    [SerializeField]
    protected UILabel m_power_caption;
    [SerializeField]
    protected UILabel m_start_button_caption;
    [SerializeField]
    protected UICustomLabel m_start_button_stamina;
    [SerializeField]
    protected UILabel m_single_start_button_caption;
    [SerializeField]
    protected UIButton m_start_button_base;
    [SerializeField]
    public UIEventListener m_start_button;

    [SerializeField]
    protected UIScrollView m_sortie_scroll_view;

    [SerializeField]
    protected UIScrollBar m_sortie_scroll;

    [SerializeField]
    protected GameObject m_bg_ocean;
    private const float OCEAN_SCROLL_VALUE = 5.76f;

    [SerializeField]
    protected GameObject m_filter_type;
    [SerializeField]
    protected UIScrollView m_ship_scroll_view;
    [SerializeField]
    protected UIScrollView m_ship_scroll_double_view;
    [SerializeField]
    protected UIScrollBar m_ship_scroll;

    [SerializeField]
    protected GameObject m_defense_menu;
    [SerializeField]
    protected GameObject[] m_enemy_normal_root;
    [SerializeField]
    protected GameObject m_enemy_huge_root;
    [SerializeField]
    protected AsyncTexture m_enemy_huge_texture;
    [SerializeField]
    protected UILabel m_enemy_label;
    [SerializeField]
    protected UIEventListener m_auto_select_button;
    [SerializeField]
    protected UIEventListener m_all_drop_button;
    [SerializeField]
    protected CampaignPartsPercentQuest m_campaign_parts;
    [SerializeField]
    protected GameObject m_diagram;

    [SerializeField]
    protected ScrollArrow m_scroll_arrow;

    [SerializeField]
    protected GameObject m_ga_deck;
    [SerializeField]
    protected UILabel m_ga_deck_label;
    [SerializeField]
    protected GameObject m_pvp_rank_root;
    [SerializeField]
    protected UILabel m_pvp_rank;
    [SerializeField]
    protected UIEventListener m_log_button;

    [SerializeField]
    protected GameObject m_enemy_wave_count;
    [SerializeField]
    protected UILabel m_enemy_wave_count_label;
    [SerializeField]
    public Transform m_enemy_wave_list_root;
    [SerializeField]
    public UIButton m_enemy_wave_list_button;
    [SerializeField]
    public UIEventListener m_enemy_wave_close_button;
    [SerializeField]
    public UIPlayAnimation m_enemy_wave_animation_trigger;

    [SerializeField]
    protected GameObject m_guild_chain_menu;
    [SerializeField]
    protected UIEventListener m_guild_chain_ranking_button;

    [SerializeField]
    protected GameObject m_gvg_menu;
    [SerializeField]
    protected UIEventListener m_gvg_log_button;

    [SerializeField]
    protected GameObject m_enemy_wave_button;

    /// <summary> 一覧リスト親オブジェクト </summary>
    [SerializeField]
    protected GameObject m_ship_pool_obj;
    /// <summary> 一覧リスト親オブジェクト </summary>
    [SerializeField]
    protected GameObject m_hero_pool_obj;

    /// <summary> 艦カラー親オブジェクト </summary>
    [SerializeField]
    protected GameObject m_color_bonus_obj;

    /// <summary> 出撃対象外艦船アイコン親オブジェクト </summary>
    [SerializeField]
    protected GameObject m_exclusion_icon_obj;

    /// <summary> 艦カラーアイコン </summary>
    [SerializeField]
    protected UISprite m_color_bonus_icon;
    /// <summary> 艦カラーボーナスの値（通常時） </summary>
    [SerializeField]
    protected UILabel m_bonus_base;
    /// <summary> 艦カラーボーナスの値（換装時） </summary>
    [SerializeField]
    protected UILabel m_bonus_up;

    [SerializeField]
    protected Transform m_drag_dummy_node;

    [SerializeField]
    protected GameObject m_invisible_icon;


    [SerializeField]
    protected UIGrid m_ship_pool_grid;
    [SerializeField]
    protected UIDynamicContent m_hero_content;

    [SerializeField]
    public UIGrid m_ship_pool_grid_single;
    [SerializeField]
    public UIGrid m_ship_pool_grid_double;
    [SerializeField]
    protected UIDynamicContent m_hero_content_single;
    [SerializeField]
    protected UIDynamicContent m_hero_content_double;

    [SerializeField]
    protected GameObject m_pool_double_root;
    [SerializeField]
    protected GameObject m_pool_ship_root;
    [SerializeField]
    protected GameObject m_pool_hero_root;
    [SerializeField]
    protected GameObject m_pool_ship_double_root;
    [SerializeField]
    protected GameObject m_pool_hero_double_root;
    [SerializeField]
    protected GameObject m_mission_root;
    [SerializeField]
    protected UILabel m_mission_text;

    [SerializeField]
    protected UIEventListener m_sortie_scroll_button_l;
    [SerializeField]
    protected UIEventListener m_sortie_scroll_button_r;

    [SerializeField]
    protected SortieSelectAddOnSetting[] m_addon;

    public List<SvUserHeroData> m_hero_pool = new List<SvUserHeroData>();
    /// <summary>
    /// Ships currently chosen for each row; every pool icon's selected flag is derived from
    /// whichever of these GetSelectedList returns for that ship.
    /// </summary>
    private List<SvShipAllData> m_selected_front = new List<SvShipAllData>();
    private List<SvShipAllData> m_selected_center = new List<SvShipAllData>();
    private List<SvShipAllData> m_selected_back = new List<SvShipAllData>();
    private SvFriendProfileData m_friend_selected;
    /// <summary>
    /// Has no initializer, so it stays null until setup assigns it; both layout rebuilds and
    /// SetShipScrollPosition read it, so it must be set before any of them run.
    /// </summary>
    private List<SvShipAllData> m_ship_pool;
    /// <summary>
    /// One icon per ship in m_ship_pool, in pool order, rebuilt on every layout change; in the
    /// ship-hero and ship-double layouts it also holds the filtered-out icons parked under
    /// m_exclusion_icon_obj.
    /// </summary>
    private List<ShipIcon> m_ship_pool_object_list = new List<ShipIcon>();
    private List<SortieShip> m_selected_object_list = new List<SortieShip>();
    private List<SortieShip> m_enemy_object_list = new List<SortieShip>();

    private SvShipAllData m_selected_ship;
    private List<GameObject> m_enemy_invisible_object_list = new List<GameObject>();
    private SvFriendProfileData[] m_friend;
    private int m_friend_index;
    private HeroIcon m_friend_object;
    /// <summary>
    /// Selection cap for the current deck; both deck index setters reload it from DeckMax whenever
    /// the deck changes.
    /// </summary>
    private int m_max;
    private int m_enemy_power;
    private int m_enemy_power_bonus;

    private SortWorkShip.ShipSortCondition m_ship_sort_condition;
    private SortListHero.HeroSortCondition m_hero_sort_condition;

    private SortWorkShip m_ship_sort_work;
    private SortListHeroSortieSelect m_hero_sort_list;

    public SortShip m_sort_ship = new SortShip();
    public SortHero m_sort_hero = new SortHero();

    private SortieFilterHero m_hero_filter;
    private SortieFilterShip m_ship_filter;

    /// <summary> キープした編成を保存 </summary>
    private Dictionary<long, long> m_backup_ship_heroes = new Dictionary<long, long>();
    /// <summary>
    /// Second half of the kept-formation backup, keyed by the same kind of long key as the hero map
    /// above but storing an int per entry.
    /// </summary>
    private Dictionary<long, int> m_backup_ship_sortie = new Dictionary<long, int>();

    private ConnectBase m_connector = new ConnectBase();

    private int m_current_sortie;
    /// <summary>
    /// While true, CanClick reports false, so click handling that checks it is held off during a
    /// forced scroll of the sortie view.
    /// </summary>
    private bool m_sortie_force_scroll;
    private bool m_sortie_scroll_enabled;

    /// <summary>
    /// Starts false and is only read through IsSortieLoaded.
    /// </summary>
    private bool m_is_sortie_loaded = false;
    /// <summary> 艦　or　艦・提督</summary>
    private POOL_LIST_TYPE m_pool_grid_type;

    private SortieSelectWindowBase m_window_base;

    private Dictionary<int, SvGuildChainRoundData> m_enemy_wave_ship_list = new Dictionary<int, SvGuildChainRoundData>();

    // is_sortie_loaded
    public bool IsSortieLoaded
    {
        get
        {
            return m_is_sortie_loaded;
        }
    }

    public SortieFilterHero HeroFilter
    {
        get { return m_hero_filter; }
    }

    public SortieFilterShip ShipFilter
    {
        get { return m_ship_filter; }
    }

    public UILabel Enemy_label
    {
        get { return m_enemy_label; }
        set { m_enemy_label = value; }
    }

    /// <summary>
    /// Builds a two-line caption: the localized sort title, a newline, then FILTER_ON if either the
    /// ship or the hero filter is active, else FILTER_OFF. The button sprite switches with it. Both
    /// filters must already exist, which is why the Open methods call this only after setup.
    /// </summary>
    public void SetSortButtonLabel()
    {
        m_sort_button_label.text = Localization.Get("SORT_SETTING_SORT") + "\n";
        if (m_ship_filter.IsActiveFilter() || m_hero_filter.IsActiveFilter())
        {
            m_sort_button_label.text += Localization.Get("FILTER_ON");
            m_sort_button.normalSprite = "common_button_28";
        }
        else
        {
            m_sort_button_label.text += Localization.Get("FILTER_OFF");
            m_sort_button.normalSprite = "common_button_27";
        }
    }

    public void test()
    {
        Debug.LogError("chatch");
    }

    [SerializeField]
    public UILabel m_sort_button_label;
    [SerializeField]
    public UIButton m_sort_button;

    /// <summary>
    /// The type is stored before branching. SHIP_HERO and SHIP_DOUBLE rebuild in coroutines that
    /// finish over the next frames, while HERO_DOUBLE rebuilds at once in this call. A value that
    /// matches no case only records the type.
    /// </summary>
    public void ChangePoolListType(POOL_LIST_TYPE list_type)
    {
        m_pool_grid_type = list_type;
        switch (m_pool_grid_type)
        {
            case POOL_LIST_TYPE.SHIP_HERO:
                StartCoroutine(this.ChangePoolListShipHero());
                break;
            case POOL_LIST_TYPE.SHIP_DOUBLE:
                StartCoroutine(this.ChangePoolListShipDouble());
                break;
            case POOL_LIST_TYPE.HERO_DOUBLE:
                m_pool_double_root.SetActive(true);
                m_pool_ship_root.SetActive(false);
                m_pool_hero_root.SetActive(false);
                m_pool_ship_double_root.SetActive(false);
                m_pool_hero_double_root.SetActive(true);

                // Re-pointing m_hero_content makes UpdatePoolHeroIcon, UpdateHeroContent and
                // GetHeroIcon work on the double hero list from here on.
                m_hero_content = m_hero_content_double;

                // The item count given to the dynamic content is the number of heroes that pass
                // the active hero filter, not the full pool size.
                m_hero_content.Reset(m_hero_filter.ScreeningHeroNum(m_hero_pool), 0, false);
                UpdatePoolHeroIcon();
                //SET Ship for hero page
                m_ship_pool_grid = m_ship_pool_grid_single;

                // The single grid is rebuilt here, so the icon list always matches the visible grid
                // whichever layout was shown before.
                for (var i = m_ship_pool_grid_single.transform.childCount - 1; i >= 0; i--)
                {
                    var child = m_ship_pool_grid_single.transform.GetChild(i);
                    // Destroy only takes effect at the end of the frame, so each old icon is
                    // detached first; otherwise it would still count as a grid child when the grid
                    // repositions alongside the new icons.
                    child.parent = null;
                    GameObject.Destroy(child.gameObject);
                }
                {
                    m_ship_pool_object_list.Clear();

                    // A local alias of the same list, so the Clear above also empties it.
                    var pool_ship_object_list = this.m_ship_pool_object_list;   // ローカル化
                    foreach (var ship in m_ship_pool)
                    {
                        // In this layout every pool ship gets an icon placed straight into the
                        // single grid; no filter screening is applied here, unlike the two
                        // coroutine layouts.
                        pool_ship_object_list.Add(CreateShipIcon(ship, GetSelectedList(ship).Contains(ship), m_ship_pool_grid_single.transform, OnClickPoolShipIcon, OnPressPoolShipIcon));
                    }
                    // Asks the grid to lay out its children on its next update rather than
                    // immediately.
                    m_ship_pool_grid_single.repositionNow = true;
                }
                UpdateHeroContent();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the ship pool as the double grid. Old icons are destroyed without detaching, so the
    /// first yield lets those deferred destroys finish before the grid repositions. The second
    /// yield lets the layout settle before the scroll bars are measured and the view is reset to
    /// its start.
    /// </summary>
    private IEnumerator ChangePoolListShipDouble()
    {
        m_pool_ship_double_root.SetActive(true);
        m_pool_double_root.SetActive(true);

        m_ship_pool_grid = m_ship_pool_grid_double;

        //DESTORY GRID
        if (m_ship_pool_grid_double.transform.childCount > 0)
        {
            for (var i = m_ship_pool_grid_double.transform.childCount - 1; i >= 0; i--)
            {
                var child = m_ship_pool_grid_double.transform.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
        }
        //DESTORY EXCEPTION
        if (m_exclusion_icon_obj.transform.childCount > 0)
        {
            for (var i = m_exclusion_icon_obj.transform.childCount - 1; i >= 0; i--)
            {
                var child = m_exclusion_icon_obj.transform.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
        }
        //REINIT
        m_ship_pool_object_list.Clear();

        foreach (var ship in m_ship_pool)
        {
            // Each icon is made without a parent and placed only after screening, so filtered-out
            // ships still get an icon in the list but never enter the grid.
            var icon = CreateShipIcon(ship, GetSelectedList(ship).Contains(ship), null, OnClickPoolShipIcon, OnPressPoolShipIcon);
            m_ship_pool_object_list.Add(icon);

            if (m_ship_filter.ScreeningShip(ship))
            {
                // SetParent with worldPositionStays false keeps the icon's local layout values, so
                // the grid positions it from its own local coordinates.
                icon.transform.SetParent(m_ship_pool_grid_double.transform, false);
            }
            else
            {
		        // Hidden icons are deactivated and moved under the exclusion object, which keeps
		        // them out of the grid layout while keeping them alive for a later rebuild.
		        icon.gameObject.SetActive(false);
		        icon.transform.parent = m_exclusion_icon_obj.transform;
            }
        }

        // The other roots are hidden only after the icons exist, leaving just the double roots
        // shown.
        m_pool_ship_root.SetActive(false);
        m_pool_hero_root.SetActive(false);
        m_pool_hero_double_root.SetActive(false);
        SetExpeditionShipIcon();
        UpdatePoolShipIcon();
        yield return null;

        m_ship_pool_grid.repositionNow = true;
        yield return null;
        m_ship_scroll_double_view.UpdateScrollbars();
        m_ship_scroll_double_view.ResetPosition();
    }

    /// <summary>
    /// Same two-frame rebuild as the double layout, using the single ship grid and single hero
    /// content. It also refreshes the hero list and hides the double root, so ships and heroes are
    /// shown side by side.
    /// </summary>
    private IEnumerator ChangePoolListShipHero()
    {
        m_pool_ship_root.SetActive(true);
        m_pool_hero_root.SetActive(true);

        m_ship_pool_grid = m_ship_pool_grid_single;
        m_hero_content = m_hero_content_single;
        //DESTORY GRID
        if (m_ship_pool_grid_single.transform.childCount > 0)
        {
            for (var i = m_ship_pool_grid_single.transform.childCount - 1; i >= 0; i--)
            {
                var child = m_ship_pool_grid_single.transform.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
        }
        //DESTORY EXCEPTION
        if (m_exclusion_icon_obj.transform.childCount > 0)
        {
            for (var i = m_exclusion_icon_obj.transform.childCount - 1; i >= 0; i--)
            {
                var child = m_exclusion_icon_obj.transform.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
        }
        //REINIT
        m_ship_pool_object_list.Clear();

        foreach (var ship in m_ship_pool)
        {
            var icon = CreateShipIcon(ship, GetSelectedList(ship).Contains(ship), null, OnClickPoolShipIcon, OnPressPoolShipIcon);
            m_ship_pool_object_list.Add(icon);
            if (m_ship_filter.ScreeningShip(ship))
            {
                icon.transform.SetParent(m_ship_pool_grid_single.transform, false);
            }
            else
            {
                icon.gameObject.SetActive(false);
                icon.transform.parent = m_exclusion_icon_obj.transform;
            }
        }

        // Only the double root is hidden here; the ship and hero roots were turned on at the start
        // of this method.
        m_pool_double_root.SetActive(false);
	
        SetExpeditionShipIcon();
        UpdateHeroContent();
        UpdatePoolHeroIcon();
        UpdatePoolShipIcon();
        yield return null;

        m_ship_pool_grid.repositionNow = true;
        yield return null;
        m_ship_scroll_view.UpdateScrollbars();
        m_ship_scroll_view.ResetPosition();
    }

    public UnityEngine.Transform DragDummyNode
    {
        get { return m_drag_dummy_node; }
        set { m_drag_dummy_node = value; }
    }

    public static bool SELECTED_CURSOR_MOVE = true;
    public static bool SELECTED_ICON_BG_DRAGGABLE = false;

    /// <summary>
    /// Both GvG values start at -1 and are passed unchanged to GvGUtil when looking up the ships
    /// and heroes used by other GvG decks.
    /// </summary>
    private int m_gvg_location = -1;
    private int m_gvg_deck_index = -1;
    /// <summary>
    /// Static and overwritten by every Open method, so it always refers to the window opened last;
    /// CloseWindow does nothing while it is null.
    /// </summary>
    public static SortieSelectWindow Instance;
    public static void CloseWindow()
    {
        if (Instance != null)
        {
            Instance.Close();
        }
    }

    /// <summary>
    /// Reads through Instance with no null check, so it only works while a window has been opened
    /// and Instance is set.
    /// </summary>
    public static UILabel GetSortieMaxLabelBase()
    {
        return Instance.m_sortie_max_num;
    }

    public static GameObject GetAutoSelectButton()
    {
        return Instance.m_auto_select_button.gameObject;
    }
    /// <summary>
    /// Returns the stored auto-select dialog, or null when none is set; like the other static
    /// getters it needs Instance to be set.
    /// </summary>
    public static DialogBase GetAutoSelectDialog()
    {
        if (Instance.m_auto_select_dialog != null)
            return Instance.m_auto_select_dialog;
        return null;
    }
    public static DialogBase GetNotFullDialog()
    {
        if (Instance.m_not_full_dialog != null)
            return Instance.m_not_full_dialog;
        return null;
    }

    private DialogBase m_auto_select_dialog;
    private DialogBase m_not_full_dialog;
    /// <summary>
    /// The Open methods assign the callback with =, so a non-null callback replaces any handler
    /// already attached.
    /// </summary>
    public event Action<WindowResponse.Reply> eventWindowResponse;
    private bool m_is_defence;
    private bool m_is_expedition;
    private bool m_is_grandareana;  // Arena Or Regulation

    /// <summary>
    /// Returns false in grand arena or regulation mode and in PvP battles, true in every other
    /// case; for example, a PvP battle outside grand arena gives false at the second check.
    /// </summary>
    private bool IsTravelPoint()
    {
        if (m_is_grandareana)
        {
            return false;
        }
        if (GameWork.s_map_start_data.m_is_pvp_battle)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps six names to zero-based indices: "null01" gives 0 and "null06" gives 5. A name missing
    /// from the map makes the dictionary indexer throw KeyNotFoundException, so lookups with other
    /// names need TryGetValue.
    /// </summary>
    private Dictionary<string,int> null_to_int = new Dictionary<string,int>()
    {
        {"null01",0},
        {"null02",1},
        {"null03",2},
        {"null04",3},
        {"null05",4},
        {"null06",5}
    };
    /// <summary>
    /// Shares m_ga_deck_index with GaDeckIndex. Setting the current value does nothing. Otherwise
    /// the current deck is saved while the field still holds the old index, then the deck switches
    /// for the current sortie type, the cap is reloaded and the selection is refreshed. Example:
    /// moving from deck 0 to 1 saves deck 0 and then sets m_max to DeckMax[1].
    /// </summary>
    public int RegulationGaDeckIndex
    {
        get
        {
            return m_ga_deck_index;
        }
        set
        {
            if (m_ga_deck_index != value)
            {
                this.SaveRegulationDeck();
                m_ga_deck_index = value;
                RegulationBattleSelect.ChangeDeck(m_ga_deck_index, SortieSelectType.current_type);
                m_max = RegulationBattleSelect.DeckMax[m_ga_deck_index];
                this.UpdateAllSelected(RegulationBattleSelect.Selected);
            }
        }
    }

    /// <summary>
    /// Grand arena counterpart of RegulationGaDeckIndex: it saves with SaveGADeck while the old
    /// index is still set, then switches the deck using the defence flag, reloads the cap from
    /// GrandArenaSelect.DeckMax and refreshes the selection.
    /// </summary>
    public int GaDeckIndex
    {
        get
        {
            return m_ga_deck_index;
        }
        set
        {
            if (m_ga_deck_index != value)
            {
                this.SaveGADeck();
                m_ga_deck_index = value;
                GrandArenaSelect.ChangeDeck(m_ga_deck_index, m_is_defence);
                m_max = GrandArenaSelect.DeckMax[m_ga_deck_index];
                this.UpdateAllSelected(GrandArenaSelect.Selected);
            }
        }
    }

    /// <summary>
    /// Works out whether the last quest is a glory quest, then passes that together with this
    /// window's defence, PvP, grand arena and GvG flags to the shared rental-hero rule.
    /// </summary>
    public bool IsUnableSelectRentalHero(SvUserHeroData hero)
    {
        int last_quest_id = QuestUtil.GetLastQuestId();
        bool is_glory_quest = QuestUtil.IsGrolyQuest(last_quest_id);
        return SortieSelect.IsUnableSelectRentalHero(hero, m_is_defence, GameWork.s_map_start_data.m_is_pvp_battle
                            , m_is_grandareana, m_is_gvg, is_glory_quest);
    }

    /// <summary>
    /// Uses the stored GvG location and deck index, so the result depends on what setup put into
    /// them.
    /// </summary>
    public HashSet<long> GetOtherGvgDeckShipIdList()
    {
        return GvGUtil.OtherGvgDeckShipIdList(m_gvg_location, m_gvg_deck_index);
    }

    public HashSet<long> GetOtherGvgDeckHeroIdList()
    {
        return GvGUtil.OtherGvgDeckHeroIdList(m_gvg_location, m_gvg_deck_index);
    }
    bool m_is_gvg;

    /// <summary>
    /// Picks a PlayerPrefs key in a fixed order: PvP battles use SORTIE_PVP, then expedition quests
    /// use SORTIE_EXPEDITION, and any other case uses SORTIE_QUEST_ followed by the last quest id.
    /// A PvP battle never reaches the quest lookups.
    /// </summary>
    private void SaveShips(SvShipAllData[] ships)
    {
        var key = string.Empty;
        if (GameWork.s_map_start_data.m_is_pvp_battle)
        {
            key = "SORTIE_PVP";
        }
        else if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == GameDef.QUEST_EXPEDITION)
        {
            key = "SORTIE_EXPEDITION";
        }
        else
        {
            key = "SORTIE_QUEST_" + QuestUtil.GetLastQuestId();
        }

        var value = string.Empty;
        // Each ship adds key_index_hero_ to the value. Example: ship 10 at index 0 with hero 55,
        // then ship 12 at index 1 with no hero, gives "10_0_55_12_1_0_", including the trailing
        // underscore. An empty array stores an empty string.
        foreach (var data in ships)
        {
            // soldiers[0] is only read when IsHeroSet passes for the ship; otherwise 0 is written
            // in the hero position.
            value += data.key + "_" + data.sortie_index + "_" + (IsHeroSet(data) ? data.soldiers[0].hero.user_hero_id : 0) + "_";
        }
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Clears sortie_index to -1 on every owned ship before sorting the selection, so a ship keeps
    /// no index from an earlier sortie unless later code sets it again. The sorted selection is
    /// then written into player slot 0, using the user name with a localized suffix as the display
    /// name.
    /// </summary>
    public static void SetSortiePlayerData(List<SvShipAllData> selected_ships,
                                            SvFriendProfileData helper_data = null)
    {
        foreach (var ship in UserDataManager.Ships.Values)
        {
            ship.sortie_index = -1;
        }
        SortSelectedShips(selected_ships);
        var ships = selected_ships.ToArray();
        var name = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");
        BtlStart.SetPlayerData(out GameWork.s_btl_start_data.player_data[0], ships, name, Vector3.zero, 0, helper_data);
    }


    public List<ShipIcon> GetPoolShipIcon()
    {
        return m_ship_pool_object_list;
    }

    public List<SvUserHeroData> GetPoolHero()
    {
        return m_hero_pool;
    }

    int m_ga_deck_index = 0;
    int m_chain_count = 0;
    int m_chain_first_count = 0;

    /// <summary>
    /// Dragging is allowed only when the sortie view is neither pressed nor dragging, no object
    /// drag is running, no tutorial is active and the scroll bar is near its start. For example, a
    /// value of 0.05 allows a drag and 0.5 blocks it.
    /// </summary>
    private bool CanDragging()
    {
        return !m_sortie_scroll_view.isPressed && !m_is_obj_dragging && !m_sortie_scroll_view.isDragging && m_sortie_scroll.value < 0.1f && !TutorialManager.IsTutorial;
    }

    private bool CanClick()
    {
        return !m_sortie_force_scroll;
    }

    /// <summary>
    /// A linear search over the children of whichever hero content is active, matched by
    /// user_hero_id; it returns null when no child matches.
    /// </summary>
    public HeroIcon GetHeroIcon(SvUserHeroData hero)
    {
        foreach (var child in m_hero_content.GetChildren())
        {
            var icon = child.transform.GetComponent<HeroIcon>();
            if (icon.UserData.user_hero_id == hero.user_hero_id) return icon;
        }
        return null;
    }

    /// <summary>
    /// 敵出現リストボタン
    /// </summary>
    /// <returns></returns>
    public UIButton GetEnemyWaveButton()
    {
        return m_enemy_wave_list_button;
    }

    /// <summary>
    /// 艦一覧スクロールされた場合。引数のインデックスが枠位置になるようスクロールする
    /// </summary>
    /// <param name="index"></param>
    public void SetShipScrollPosition(int index)
    {
        // The scroll bars are refreshed first so alpha and barSize reflect the current content;
        // when the bar is hidden (alpha 0), nothing is moved.
        m_ship_scroll_view.UpdateScrollbars();
        if (m_ship_scroll.alpha > 0)
        {
            // Position is index / (count × (1 − barSize)). With 20 ships and a barSize of 0.5 the
            // divisor is 10, so index 4 gives 0.4, and index 12 gives 1.2, which is clamped to 1
            // below.
            var percent = 1f / (m_ship_pool.Count * (1 - m_ship_scroll.barSize)) * index;
            // 最下部のためそれ以上押せない識値は消しておく
            if (percent > 1f)
            {
                percent = 1;
            }
            m_ship_scroll.value = percent;
        }
    }

	bool m_is_editable = true;	//編集可能か、できないか

    /// <summary>
    /// The order matters here. Setup runs before anything reads the window, Instance is set before
    /// Open so static getters work during opening, battle-ready data is fetched only once the intro
    /// tutorial is done, and the sort label comes last because it reads the filters that setup
    /// creates.
    /// </summary>
    public static SortieSelectWindow Open(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, Action<WindowResponse.Reply> closed, bool is_defence, bool is_grandareana = false, int deck_index = 0, bool is_guild_chain = false, bool is_gvg = false, int gvg_location = -1, int gvg_deck_index = -1, SortieSelectType.TYPE type = SortieSelectType.TYPE.LEGACY)
    {
        var window = SortieSelectWindowBase.Create<SortieSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window.prefab", PANEL_TYPE.UI_DIALOG, null);
        window.SetupInfo(pool, selected, max_sortie, is_defence, is_grandareana, deck_index, is_guild_chain, is_gvg, gvg_location, gvg_deck_index, type);
        if (closed != null) window.eventWindowResponse = closed;
        Instance = window;
        window.Open();
        if (TutorialManager.IsIntroDone)
        {
            window.GetBattleReadyData();
        }
        window.SetSortButtonLabel();
        return window;
    }

    /// <summary> 艦娘選択画面作成（制圧戦） </summary>
    public static SortieSelectWindow OpenForConquestAttack(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, Action<WindowResponse.Reply> closed, bool is_defence, bool is_grandareana = false, int deck_index = 0, bool is_guild_chain = false, bool is_gvg = false, int gvg_location = -1, int gvg_deck_index = -1, SortieSelectType.TYPE type = SortieSelectType.TYPE.LEGACY)
    {
        // Same sequence as Open, but with the conquest attack setup, and battle-ready data is
        // still fetched only after the intro tutorial.
        var window = SortieSelectWindowBase.Create<SortieSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window.prefab", PANEL_TYPE.UI_DIALOG, null);
        window.SetupInfoForConquestAttack(pool, selected, max_sortie, is_defence, is_grandareana, deck_index, is_guild_chain, is_gvg, gvg_location, gvg_deck_index, type);
        if (closed != null) window.eventWindowResponse = closed;
        Instance = window;
        window.Open();
        if (TutorialManager.IsIntroDone)
        {
            window.GetBattleReadyData();
        }
        window.SetSortButtonLabel();
        return window;
    }

    /// <summary> 艦娘選択画面作成（制圧本部強化） </summary>
    public static SortieSelectWindow OpenForConquest(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, Action<WindowResponse.Reply> closed, bool isDefense, Action<List<SvShipAllData>> setDeckAction, Action<int, int, int> gradeUpHubAction, int requiredGoldForLevelUp, int requiredMaterialForLevelUp, int currentHubLevel, SortieSelectType.TYPE type = SortieSelectType.TYPE.LEGACY)
    {
        // Unlike the other two Open methods, this one fetches battle-ready data without checking
        // the intro tutorial; the deck-set and hub grade-up callbacks are handed to setup.
        var window = SortieSelectWindowBase.Create<SortieSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window.prefab", PANEL_TYPE.UI_DIALOG, null);
        window.SetupInfoForConquest(pool, selected, max_sortie, isDefense, setDeckAction, gradeUpHubAction, requiredGoldForLevelUp, requiredMaterialForLevelUp, currentHubLevel, type);
        if (closed != null)
            window.eventWindowResponse = closed;

        Instance = window;
        window.Open();

        window.GetBattleReadyData();
        window.SetSortButtonLabel();
        return window;
    }

    bool m_is_event;
    bool m_is_guild_chain;
    bool m_is_enemy_wave_visible;

    /// <summary>
    /// Read by CanDragging; while true, a new drag is refused.
    /// </summary>
    bool m_is_obj_dragging = false;

    [SerializeField]
    private UIButton m_conquest_button;
    [SerializeField]
    private UILabel m_conquest_button_label;

    [SerializeField]
    private UILabel m_conquest_skill_explanation_label;
    [SerializeField]
    private UILabel m_conquest_skill_explanation_enemy_label;
    /// <summary>
    /// Defaults to false; the conquest callbacks below sit beside it and stay null until something
    /// assigns them.
    /// </summary>
    bool m_is_conquest = false; //制圧戦か
        System.Action<List<SvShipAllData>> onActionForConquestSetDeck;
        Action<int, int, int> onActionForConquestGradeUpHub;
        System.Action<int> onActionForBattleSkip;
}
