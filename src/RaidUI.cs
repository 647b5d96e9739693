/*
 * Controls the raid top screen's buttons and labels from the shared RaidWork.Data. Awake clears
 * and rewires button handlers and, when MapUI2 is enabled, sets up the quest button and event
 * badge. Start reads the raid data to set button states, quest info, the close-time countdown and
 * the empty, many-boss and ranking messages. Click handlers change scenes, open boss, level, item
 * or chat windows, or begin a sortie whose callback starts the quest battle. RaidTopMain calls
 * SetStageEffect, OpenRaidBossSelectWindow and OnClicked_Start from outside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

public class RaidUI : MonoBehaviour
{
    [SerializeField] private UIButton m_button_sim;
    [SerializeField] private UIButton m_button_map;
    [SerializeField] private UIButton m_button_gacha;
    [SerializeField] private UIButton m_button_start;
    [SerializeField] private UIButton m_button_boss;
    [SerializeField] private UIButton m_button_ranking;
    [SerializeField] private UIButton m_button_item;
    /// <summary>
    /// Each listener's onClick is overwritten, not appended to, and the clicked GameObject argument
    /// is ignored.
    /// </summary>
    [SerializeField] private UIEventListener[] m_button_chat;

    [SerializeField] private RaidLvSelectCell m_quest_info;
    [SerializeField] private UILabel m_remain_time;
    [SerializeField] private UILabel m_gacha_point;
    [SerializeField] private ChatOneLineMessage m_chat_message;
    [SerializeField] private RaidItemEffectButton m_item_effect_button;
    [SerializeField] private RaidItemEffectBar m_item_effect_bar;
    [SerializeField] private TravelEventInfo m_travel_info;
    [SerializeField] private Transform m_stage_effect_root;
    /// <summary>
    /// Shown by Start only when there are no enemies; boss and start buttons are hidden then.
    /// </summary>
    [SerializeField] GameObject m_empty_msg;
    /// <summary>
    /// Optional in the prefab; every use checks it for null.
    /// </summary>
    [SerializeField] GameObject m_many_boss_msg;
    [SerializeField] GameObject m_raid_ranking_info;
    [SerializeField] UIHintButton m_raid_hint_event_button;

    // sim_main_ui_2用
    [Header("----- 3.0.0 sim_main_ui_2用 -----")]
    [SerializeField] UIButton m_quest_button;
    [SerializeField] private GameObject m_event_map_info_root;
    [SerializeField] private UILabel m_event_map_info_label;
    [SerializeField] SimQusetEventBadgeManager m_quest_event_badge_manager;

    /// <summary>
    /// Reparents the effect under the stage root and resets its local position, rotation and scale
    /// so it sits exactly at the root at unit scale. The local named transform hides the
    /// component's own property.
    /// </summary>
    public void SetStageEffect(GameObject go)
    {
        Transform transform = go.transform;
        transform.parent = m_stage_effect_root;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns silently unless the data allows the window and has enemies. OnClicked_Boss then
    /// chooses between the boss list and the level window.
    /// </summary>
    public void OpenRaidBossSelectWindow()
    {
        var rwd = RaidWork.Data;

        if (!rwd.IsOpenSelectBossWindow)
        {
            return;
        }
        if (!rwd.ExistEnemies)
        {
            return;
        }

        OnClicked_Boss();
    }

    #region MonoBehaviour

    /// <summary>
    /// Each onClick list is cleared before handlers are added, so no handler is registered twice.
    /// </summary>
    void Awake()
    {
        m_button_sim.onClick.Clear();
        m_button_map.onClick.Clear();
        m_button_gacha.onClick.Clear();
        m_button_start.onClick.Clear();
        m_button_boss.onClick.Clear();
        m_button_ranking.onClick.Clear();
        m_button_item.onClick.Clear();
        m_remain_time.text = string.Empty;
        m_gacha_point.text = string.Empty;

        m_button_sim.onClick.Clear();
        m_button_map.onClick.Clear();
        m_button_gacha.onClick.Clear();
        m_button_start.onClick.Clear();
        m_button_boss.onClick.Clear();
        m_button_ranking.onClick.Clear();

        LoadQuestButton();

        EventDelegate.Add(m_button_sim.onClick, OnClicked_Sim);
        EventDelegate.Add(m_button_map.onClick, OnClicked_Map);
        EventDelegate.Add(m_button_gacha.onClick, OnClicked_Gacha);
        EventDelegate.Add(m_button_start.onClick, OnClicked_Start);
        EventDelegate.Add(m_button_boss.onClick, OnClicked_Boss);
        EventDelegate.Add(m_button_ranking.onClick, OnClicked_Ranking);
        EventDelegate.Add(m_button_item.onClick, OnClicked_Item);
        for (int i = 0; i < m_button_chat.Length; i++)
        {
            m_button_chat[i].onClick = go => {
                OnClicked_Chat();
            };
        }

        // Both start hidden; Start decides whether the empty message appears.
        m_travel_info.gameObject.SetActive(false);
        m_empty_msg.SetActive(false);

        if (m_many_boss_msg != null)
        {
            m_many_boss_msg.SetActive(false);
        }
    }

    /// <summary>
    /// sim_main_ui_2表示時に、クエスト選択ボタンを設定する
    /// </summary>
    private void LoadQuestButton()
    {
        // With MapUI2 off, the quest button, badge manager and event info fields are left
        // untouched.
        if (!MapUI.IsEnableMapUI2){ return; }
        
        m_quest_button.onClick.Clear();
        EventDelegate.Add(m_quest_button.onClick, () => { OnClickEventMapButton(m_quest_button.gameObject); });

        // Reuses the existing badge manager singleton if there is one; otherwise it adds a new
        // component to this GameObject.
        if(SimQusetEventBadgeManager.Instance == null)
        {
            m_quest_event_badge_manager = this.gameObject.AddComponent<SimQusetEventBadgeManager>();
        }
        else
        {
            m_quest_event_badge_manager = SimQusetEventBadgeManager.Instance;
        }
        m_quest_event_badge_manager.SetSimQusetEventBadge(new SimQusetEventBadge(m_event_map_info_root, m_event_map_info_label));
    }
    
    void Start()
    {
        RaidWork data = RaidWork.Data;

        SetEventInfo(data);
        // SetButtonState runs first, and the enemy check below then replaces the start button's
        // state with is_selected_boss alone.
        SetButtonState(data);

        m_item_effect_bar.Init(-1);
        SingletonBase<ChatViewController>.Instance.SetOneLineMessage(m_chat_message);

        // クエストが選択されていればクエスト情報を表示
        bool is_selected_boss = data.IsSelectedBoss;
        if (is_selected_boss)
        {
            m_quest_info.Setup(0, data.SelectedQuestID, null);

            // One WaitForSeconds instance is reused for every tick of the countdown.
            StartCoroutine(UpdateRemainTime(data.SelectedBoss, new WaitForSeconds(1f)));
        }
        m_quest_info.gameObject.SetActive(is_selected_boss);
        if (data.ExistEnemies)
        {
            m_button_start.isEnabled = is_selected_boss;
        }
        else
        {
            m_button_boss.gameObject.SetActive(false);
            m_button_start.gameObject.SetActive(false);
            m_empty_msg.SetActive(true);
        }

        if (m_many_boss_msg != null)
        {
            int discover_boss_count = Raid.Util.GetDiscoverableRaidBossCount();
            // For example, one discoverable boss hides the message and two show it.
            bool is_many = 1 < discover_boss_count;
            m_many_boss_msg.SetActive(is_many);
        }

        // Only IsEvent equal to 1 counts as an event. It controls the ranking info and which hint
        // placement the hint button uses.
        bool is_event = RaidWork.Data.IsEvent == 1;
        m_raid_ranking_info.SetActive(is_event);

        // The placement is set only when the hint button exists and is active and enabled.
        if (m_raid_hint_event_button != null && m_raid_hint_event_button.isActiveAndEnabled)
        { 
            m_raid_hint_event_button.SetPlaceID(is_event ? HintPlacementDef.RAID_EVENT : HintPlacementDef.RAID_TOP);
        }
    }

    void OnDestroy()
    {
        // Ends the countdown coroutine so it stops writing to destroyed labels.
        StopAllCoroutines();
    }

    #endregion

    void SetEventInfo(RaidWork data)
    {
        if (data.IsEvent == 0)
        {
            return;
        }

        m_travel_info.gameObject.SetActive(false);
    }

    void SetButtonState(RaidWork data)
    {
        // The boss button needs a non-null, non-empty enemy list, and the start button needs a
        // positive quest id and a selected boss. Ranking and gacha buttons are always hidden, so
        // their handlers cannot fire from here.
        m_button_boss.isEnabled = data.Enemies != null && data.Enemies.Any();
        m_button_start.isEnabled = data.SelectedQuestID > 0 && data.IsSelectedBoss;        
        m_button_ranking.gameObject.SetActive(false);
        m_button_gacha.gameObject.SetActive(false);
    }
    
    void StartBattle()
    {
        // 交戦
        BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());
    }

    /// <summary>
    /// Each tick subtracts the current time from close_tm and converts the gap from milliseconds to
    /// seconds. For example, a gap of 10000 becomes 10 for RemainTime. A boss id of -1 skips the
    /// label update but keeps counting.
    /// </summary>
    IEnumerator UpdateRemainTime(SvRaidBoss boss, WaitForSeconds wait_sec)
    {
        long end = boss.close_tm;

        while (true)
        {
            long now = TimeManager.CurrentTime;
            if (end > now)
            {
                if (boss.id != -1)
                {
                    string remain_time = Raid.Text.RemainTime((long)TimeUtil.MillisecToSecond(end - now));
                    if (string.IsNullOrEmpty(remain_time))
                    {
                        // Waits one frame, then the loop runs again.
                        yield return null;
                        continue;
                    }
                    m_remain_time.text = remain_time;
                }
            }
            else
            {
                // Once time is up, the boss is removed from the raid data and the boss button
                // stays enabled only if enemies remain. Start is disabled and the coroutine ends.
                m_remain_time.text = Raid.Text.TimeUp();
                RaidWork.Data.ExcludeRaidEnemy(boss);
                m_button_boss.isEnabled = RaidWork.Data.ExistEnemies;
                m_button_start.isEnabled = false;
                break;
            }
            yield return wait_sec;
        }
    }

    int GetLegendPoint()
    {
        int item_type = (int)ShopGift.ITEM_TYPE.ITEM;
        int item_id = 600; // レジェンドポイントのID

        if (UserDataManager.Items.ContainsKey(item_type))
        {
            Dictionary<int, SvItemData> item = UserDataManager.Items[item_type];
            if (item.ContainsKey(item_id))
            {
                return item[item_id].num;
            }
        }

        return 0;
    }

    void OnClicked_Sim()
    {
        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
    }

    void OnClicked_Map()
    {
        const int SERIES_1 = 1;
        const int SERIES_2 = 6;
        const int SERIES_3 = 7;
        const int SERIES_4 = 8;
        const int SERIES_5_1 = 12;
        const int SERIES_5_2 = 13;

        // Reads the saved series from PlayerPrefs with a default of 0. Any value not listed,
        // including 0, falls through to "map"; for example, 7 goes to second_map.
        int MapSeries = UnityEngine.PlayerPrefs.GetInt("MAP_SERIES", 0);
        switch (MapSeries)
        {
        case SERIES_1:
        default:
            SimMain.ChangeSceneFromSim("map");
            break;
        case SERIES_2:
            SimMain.ChangeSceneFromSim("hard_map");
            break;
        case SERIES_3:
            SimMain.ChangeSceneFromSim("second_map");
            break;
        case SERIES_4:
            SimMain.ChangeSceneFromSim("hard_second_map");
            break;
        case SERIES_5_1:
            SimMain.ChangeSceneFromSim("third_map");
            break;
        case SERIES_5_2:
            SimMain.ChangeSceneFromSim("hard_third_map");
            break;

        }
    }

    void OnClicked_Gacha()
    {
        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.gacha));
    }

    public void OnClicked_Start()
    {
        RaidWork data = RaidWork.Data;

        int quest_id = data.SelectedQuestID;

        SvQuestData quest_data_base = QuestUtil.GetBaseQuestByID(quest_id);
        // Nothing is changed when the quest has no base data.
        if (quest_data_base == null)
        {
            return;
        }

        // The last quest is stored before the sortie, because StartBattle reads it and
        // CheckBackFromRTS checks it after the battle.
        QuestUtil.SetLastQuest(quest_id);

        // 出撃処理の初期化
        GameWork.s_map_start_data.m_is_pvp_battle = false;
        GameWork.s_map_start_data.m_is_ga_battle = false;
        GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

        // Copies the raid deck into the user ship data only when a player deck exists; the sortie
        // limit comes from the quest.
        if (data.PlayerDeck.Exist)
        {
            UserDataManager.SetUserShipFromSortieShipData(data.PlayerDeck.Original.deck);
        }
        BtlStart.SortieSelect(quest_data_base.max_sortie, StartBattle);
    }

    void OnClicked_Boss()
    {
        if (!RaidWork.Data.ExistEnemies)
        {
            return;
        }

        SvRaidBoss[] enemies = RaidWork.Data.Enemies;
        // More than one boss opens the selection list; exactly one goes straight to that boss's
        // level window.
        if (enemies.Count() > 1)
        {
            RaidBossSelectWindow.Create(RaidWork.Data.Enemies);
        }
        else
        {
            RaidLvSelectWindow.Create(enemies[0]);
        }
    }

    void OnClicked_Ranking()
    {
    }

    void OnClicked_Chat()
    {
        SingletonBase<ChatViewController>.Instance.OpenChatLogWindow(ChatCategory.Channel);
    }

    void OnClicked_Item()
    {
        SvItemData[] crew_items = RaidWork.Data.SelectedCrewItems;

        // Opens the selected quest's reward list with the crew items excluded, then lists the crew
        // items separately when there are any.
        var new_item_window = QuestItemListWindow.OpenQuestRewardList(RaidWork.Data.SelectedQuestID, Raid.Sort.CreateExcludeItems(crew_items));
        if(crew_items != null)
        {
            new_item_window.Listing(crew_items, false);
        }
        
        UIGrid grid = new_item_window.DropItemGrid;
        // The custom comparer takes effect only when Reposition re-lays out the grid, so it must
        // be set first.
        grid.sorting = UIGrid.Sorting.Custom;
        grid.onCustomSort = Raid.Sort.CompareQuestItemListCell;
        grid.Reposition();
    }

    /// <summary>
    /// イベントエリア選択画面表示
    /// </summary>
    private void OnClickEventMapButton(UnityEngine.GameObject go)
    {
        this.OpenEventAreaWindow(go);
    }

    /// <summary>
    /// イベントエリア選択画面表示
    /// </summary>
    private MapEventAreaSelectWindow OpenEventAreaWindow( UnityEngine.GameObject go)
    {
        MapEventAreaSelectWindow ret = MapEventAreaSelectWindow.Open( null );
        // The PvP regulation battle state decides whether the event info shows.
        this.m_event_map_info_root.SetActive(RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP));
        return ret;
    }
}
