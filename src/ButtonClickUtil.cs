/*
 * Drives the game's UI from code by reproducing what a player's tap would set off, with one static
 * method per button, tab or dialog answer. Each method first finds its target through a scene
 * singleton or manager (MapMain, BtlUI, BtlMain, SimMain, GachaMain), an object name or hierarchy
 * path, or FindObjectOfType. It then fires that target by calling a handler by name through
 * TestUtil with a GameObject as the sender, by firing a UIEventListener's onClick delegate, by
 * sending an OnClick message, or by calling a method such as Close or SelectToggle directly. The
 * methods share no state beyond the SIM_MAIN_UI name, so the caller must order the calls to follow
 * the screen flow and call each one only while its screen is up. The bool-returning methods report
 * whether their target was present, some void methods quietly do nothing when it is missing, and
 * the rest assume it exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ButtonClickUtil
{
    /// <summary>
    /// Name of the home-screen UI root that every left-tab helper looks up with GameObject.Find;
    /// GameObject.Find only returns active objects, so those helpers need this root active.
    /// </summary>
    private const string SIM_MAIN_UI = "sim_main_ui";

    /**
     * マップ画面で海域をダブルクリックしているのと同じ動き
     */
    public static void OnClickQuestOpen(int area_index, int hub_id)
    {
        // Goes straight to the map's own button handler with the area and hub ids, so no on-screen
        // button has to be found first.
        SingletonBase<MapMain>.Instance.m_map_func.OnClickMapButton(area_index, hub_id, false);
    }

    /**
     * 出撃選択画面で、海域詳細部分で詳細を見るボタンをクリックするのと同じ動き
     */
    public static void OnClickQuestDetailOpen(int index)
    {
        // index addresses a cell in the quest list window's QuestCells and must name an existing
        // cell, or the lookup fails before Open is reached.
        SingletonBase<MapMain>.Instance.m_map_quest_list.m_quest_list_window.QuestCells[index].Open();
    }

    /**
     * 出撃選択画面で、海域選択で詳細ボタンクリック後に「出撃する」のと同じ動き
     */
    public static void OnClickQuestDetailStart(int index)
    {
        // The cell is fetched only for its StartButton; the handler that runs belongs to the
        // shared map_quest_info, so index decides only which cell's button is passed to it as the
        // sender.
        var q_cell = SingletonBase<MapMain>.Instance.m_map_quest_list.m_quest_list_window.QuestCells[index];
        TestUtil.Invoke<MapQuestListWindow.MapQuestInfo>(SingletonBase<MapMain>.Instance.m_map_quest_list.m_quest_list_window.map_quest_info, "OnClicked", new object []{q_cell.StartButton});
    }

    /**
     * 出撃選択画面で、選択可能な艦隊の中から艦隊をクリックするのと同じ動き
     */
    public static void OnClickSortieSelectPoolShipList(int index)
    {
        // The pooled icon list is read from the window's m_ship_pool_object_list field and cast;
        // index counts positions in that list, so 0 is the first pooled icon, and
        // SortieSelect.m_window must already hold an open sortie-select window.
        List<ShipIcon> ship_pool_object_list = (List<ShipIcon>) TestUtil.GetValue<SortieSelectWindow>(SortieSelect.m_window, "m_ship_pool_object_list");
        ShipIcon ship_icon = ship_pool_object_list[index];
        TestUtil.Invoke<SortieSelectWindow>(SortieSelect.m_window, "OnClickPoolShipIcon", new object[]{ship_icon});
    }

    /**
     * 出撃選択画面で「出撃する」ボタンを押下するのと同じ動き
     */
    public static void OnClickSortieSelectStart()
    {
        // gameObject.gameObject resolves to the window's own GameObject, so the start handler gets
        // the window object as its sender rather than the start button.
        TestUtil.Invoke<SortieSelectWindow>(SortieSelect.m_window, "OnClickStartBtn", new object[] { SortieSelect.m_window.gameObject.gameObject });
    }

    public static void OnClickSortieSelectFriend()
    {
        // Targets the instantiated helper cell by its clone name; if several cells share that name
        // GameObject.Find returns only one of them, and if none is active it returns null and the
        // next line throws.
        GameObject cell = GameObject.Find("sortie_helper_button_cell(Clone)");
        cell.gameObject.SendMessage("OnClick");
    }

    /**
     * DramaMainにおけるスキップボタンを押下したかのようにして動く
     */
    public static bool OnClickDramaSkip()
    {
        // The null check turns this into a probe: it returns false while no active object named
        // skip exists, so a caller can repeat the call until a drama offers a skip.
        GameObject skip = GameObject.Find("skip");
        if(skip != null) {
            // GetComponentInChildren checks the skip object itself first and then its children,
            // and the first listener found has its onClick delegate fired with its own GameObject
            // as the sender.
            UIEventListener eventListener = skip.GetComponentInChildren<UIEventListener>();
            eventListener.onClick.Invoke(eventListener.gameObject);
            return true;
        }
        return false;
    }

    /**
     * BtlUIにおける開始ボタンを押下したかのように動く
     */
    public static void OnClickBattleStart()
    {
        // Fires the start button's onClick delegate directly, which needs BtlUI.Instance to refer
        // to an existing battle UI.
        BtlUI.Instance.m_start_btn.onClick.Invoke(BtlUI.Instance.m_start_btn.gameObject);
    }

    /**
     * BtlUIにおける終了ボタンを押下したかのように動く
     */
    public static void OnClickBattleEnd()
    {
        BtlUI.Instance.m_battle_end_btn.onClick.Invoke(BtlUI.Instance.m_battle_end_btn.gameObject);
    }

    /**
     * BtlUIにおける終了ダイアログを表示後に使う
     */
    public static void OnClickBattleEndOK()
    {
        // The dialog is read from BtlUI at call time, so the button clicked is the confirm button
        // of whatever dialog BtlUI holds open at that moment.
        BtlUI.Instance.currentOpenDialog.m_confirm.m_button_confirm.onClick.Invoke(BtlUI.Instance.currentOpenDialog.m_confirm.m_button_confirm.gameObject);
    }

    /**
     * BtlUIにおける戦闘結果画面の次へボタンを使う
     */
    public static void OnClickBattleResultNext()
    {
        BtlMain m_btl_main = BtlMain.GetBtlMain();
        // m_ui_result is read by field name from the battle main object and cast, and then its
        // next button's onClick delegate is fired with that button's GameObject as the sender.
        UIResult m_ui_result = (UIResult)TestUtil.GetValue<BtlMain>(m_btl_main, "m_ui_result");
        m_ui_result.m_next_button.onClick.Invoke(m_ui_result.m_next_button.gameObject);
    }

    /**
     * 戦闘後のフレンド申請画面にいる際に、フレンド申請するを押下したかのように動く
     */
    public static void OnClickBattleResultFriendYes()
    {
        BtlMain m_btl_main = BtlMain.GetBtlMain();
        // Both the result-friend panel and its request button are read by field name, and the
        // button's GameObject becomes the sender passed to OnClicked_Request.
        UIResultFriend m_ui_result_friend = (UIResultFriend)TestUtil.GetValue<BtlMain>(m_btl_main, "m_ui_result_friend");
        UIEventListener m_request_button = (UIEventListener)TestUtil.GetValue<UIResultFriend>(m_ui_result_friend, "m_request_button");
        TestUtil.Invoke<UIResultFriend>(m_ui_result_friend, "OnClicked_Request", new object[]{m_request_button.gameObject});
    }

    /**
     * 戦闘後のフレンド申請画面にいる際に、キャンセルを押下したかのように動く
     */
    public static void OnClickBattleResultFriendNo()
    {
        // Mirrors OnClickBattleResultFriendYes step for step; only the button field
        // (m_cancel_button) and the handler name (OnClicked_Cancel) differ.
        BtlMain m_btl_main = BtlMain.GetBtlMain();
        UIResultFriend m_ui_result_friend = (UIResultFriend)TestUtil.GetValue<BtlMain>(m_btl_main, "m_ui_result_friend");
        UIEventListener m_cancel_button = (UIEventListener)TestUtil.GetValue<UIResultFriend>(m_ui_result_friend, "m_cancel_button");
        TestUtil.Invoke<UIResultFriend>(m_ui_result_friend, "OnClicked_Cancel", new object[]{m_cancel_button.gameObject});
    }

    /**
     * はい、いいえのダイアログ(探索の決定画面、建造等) のはいを押下
     */
    public static bool OnClickYesNoDialogYes()
    {
        // FindObjectOfType returns a single active DialogBase, so when several dialogs are open
        // this code does not fix which one is answered; the method returns false when none is
        // open, so it can be polled until the dialog appears.
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            // Accept and deny go through the same OnClicked handler of m_noYes; the button
            // GameObject passed in is the only thing that differs from OnClickYesNoDialogNo.
            TestUtil.Invoke<DialogBase.NoYesDialog>(dialog.m_noYes, "OnClicked", new object[]{dialog.m_noYes.m_button_accept.gameObject});
            return true;
        }
        return false;
    }

    /**
     * はい、いいえのダイアログ(探索の決定画面、建造等) のいいえを押下
     */
    public static bool OnClickYesNoDialogNo()
    {
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            TestUtil.Invoke<DialogBase.NoYesDialog>(dialog.m_noYes, "OnClicked", new object[] { dialog.m_noYes.m_button_deny.gameObject });
            return true;
        }
        return false;
    }

    public static bool OnClickConfirmDialogOK()
    {
        // Same lookup and true/false result as the yes/no helpers, aimed at the dialog's m_confirm
        // part and its confirm button.
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            TestUtil.Invoke<DialogBase.ConfirmDialog>(dialog.m_confirm, "OnClicked", new object[]{dialog.m_confirm.m_button_confirm.gameObject});
            return true;
        }
        return false;
    }

    public static bool OnClickSystemDialogOK()
    {
        // Uses the m_system part of the dialog and its confirm button, and otherwise works like
        // OnClickConfirmDialogOK.
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            TestUtil.Invoke<DialogBase.SystemDialog>(dialog.m_system, "OnClicked", new object[]{ dialog.m_system.m_button_confirm.gameObject});
            return true;
        }
        return false;
    }

    /**
     * ダイアログの背景押下
     */
    public static bool OnClickDialogClose()
    {
        // Finds a content component, steps up to its owning m_window, and reads the collider
        // stored in m_ColliderButton there; that collider's GameObject goes to OnClickClose as the
        // sender, standing in for a tap on it.
        WindowContentBase window = GameObject.FindObjectOfType<WindowContentBase>();
        if (window != null)
        {
            Collider ColliderButton = (Collider)TestUtil.GetValue<WindowBase>(window.m_window, "m_ColliderButton");
            TestUtil.Invoke<WindowBase>(window.m_window, "OnClickClose", new object[]{ColliderButton.gameObject});
            return true;
        }
        return false;
    }

    /**
     * SIM2画面の母港から遠征選択に
     */
    public static void OnClickSim2Map()
    {
        // Reaches the home UI through the SimMain chain, reads the private map button listener and
        // passes its GameObject to OnClickMapButton; OnClickSim2Mission and OnClickBuildButton
        // repeat these three steps with other field and handler names.
        SimMainUI m_sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        UIEventListener m_map_button = (UIEventListener)TestUtil.GetValue<SimMainUI>(m_sim_main_ui, "m_map_button");
        TestUtil.Invoke<SimMainUI>(m_sim_main_ui, "OnClickMapButton", new object[]{m_map_button.gameObject});
    }

    /**
     * SIM2画面から対人に
     */
    public static void OnClickSim2PvP()
    {
        // Needs an active object named pvp_button that carries a PvPButton component; that object
        // itself is passed as the sender.
        GameObject cell = GameObject.Find("pvp_button");
        PvPButton pvpButton = cell.GetComponent<PvPButton>();
        TestUtil.Invoke<PvPButton>(pvpButton, "OnClickPvPButton", new object[] { cell });
    }

    /**
     * SIM2画面から任務選択に
     */
    public static void OnClickSim2Mission()
    {
        SimMainUI m_sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        UIEventListener m_mission_button = (UIEventListener)TestUtil.GetValue<SimMainUI>(m_sim_main_ui, "m_mission_button");
        TestUtil.Invoke<SimMainUI>(m_sim_main_ui, "OnClickMissionButton", new object[]{m_mission_button.gameObject});
    }

    /**
     * 左メニューからボックスを開く
     */
    public static bool OnClickSimUI2ItemBox()
    {
        // Returns false when no active root_item_box exists; otherwise SendMessage calls OnClick
        // on each component of that object that defines it.
        GameObject root_item_box = GameObject.Find("root_item_box");
        if(root_item_box != null) {
            root_item_box.SendMessage("OnClick");
            return true;
        }
        return false;
    }

    /**
     * ボックス内
     */
    public enum ToggleItemBox {
        /// <summary>
        /// The int cast in OnClickItemBoxToggle turns these members into tab indices 0, 1 and 2, so
        /// their order must match the box window's tab order; MAX equals 3, the number of members
        /// before it.
        /// </summary>
        TEHAISHO,
        SEKKEIZU,
        ITEM,
        MAX,
    }

    /**
     * ボックスを開いて各ボタンを選択するのと同じ動き
     */
    public static void OnClickItemBoxToggle(ToggleItemBox toggle)
    {
        // Acts on whichever ScrollListWithTabWindow FindObjectOfType returns, so the box window
        // should be the only such window open; for example, ITEM selects tab index 2.
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    /**
     * SIM2画面から造船所に
     */
    public static void OnClickBuildButton()
    {
        SimMainUI m_sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        UIEventListener m_build_button = (UIEventListener) TestUtil.GetValue<SimMainUI>(m_sim_main_ui, "m_build_button");
        TestUtil.Invoke<SimMainUI>(m_sim_main_ui, "OnClickBuildButton", new object[] { m_build_button.gameObject });
    }

    /// <summary>
    /// Clicks entry select_item_idx of the side tab menu by reading m_select_tab_menu from the home
    /// UI and then the private m_items list of its menu list.
    /// </summary>
    public static void OnSelectTabItem(int select_item_idx)
    {
        SimMainUI m_sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        SelectTabMenu select_tab_menu = (SelectTabMenu) TestUtil.GetValue<SimMainUI>(m_sim_main_ui, "m_select_tab_menu");
        SelectTabMenuList list = select_tab_menu.m_list;
        List<SelectTabMenuListItem> list_items = (List<SelectTabMenuListItem>)TestUtil.GetValue<SelectTabMenuList>(list, "m_items");
        // Returns without doing anything when the list is missing or the index is past the end:
        // with 3 items, index 3 does nothing and index 2 clicks the last item.
        if(list_items == null || list_items.Count <= select_item_idx) { return; }
        // The item's icon, a SelectTabItemPart, gets OnClickItem with its own GameObject as the
        // sender.
        TestUtil.Invoke<SelectTabItemPart>(list_items[select_item_idx].icon, "OnClickItem", new object[]{list_items[select_item_idx].icon.gameObject});
    }

    public static void OnClickShipUpgrade()
    {
        FleetSetUI fleet_set_ui = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui;
        // OnUpgradeButton gets the fleet UI's own GameObject as its sender, not a specific button.
        TestUtil.Invoke<FleetSetUI>(fleet_set_ui, "OnUpgradeButton", new object[] { fleet_set_ui.gameObject} );
    }

    public static void OnClickShipUpgrade_ShipUpgradeInfoWindow()
    {
        // Goes through the ShipUpgradeInfoWindow singleton, so the upgrade info window must be
        // open; its UpgradeButton is passed as it is, without taking its gameObject.
        TestUtil.Invoke<ShipUpgradeInfoWindow>(ShipUpgradeInfoWindow.Instance, "OnUpgrade", new object[]{ ShipUpgradeInfoWindow.Instance.UpgradeButton});
    }

    public static void OnSelectSimShip(long user_ship_id)
    {
        FleetSetManager m_fleet_set_manager = SimMain.GetSimMain().GetFleetSetManager;
        // Selects the ship by its user ship id through the fleet manager directly, skipping any
        // on-screen list or click handler.
        m_fleet_set_manager.SelectShip(user_ship_id);
    }

    public enum ToggleMission {
        /// <summary>
        /// DAILY_MISSION and ACHIEVMENT become tab indices 0 and 1 in OnClickMissionToggle.
        /// </summary>
        DAILY_MISSION,
        ACHIEVMENT,
        MAX, 
    }

    public static void OnClickMissionToggle(ToggleMission toggle)
    {
        // Same single-window lookup as OnClickItemBoxToggle; the mission window has to be the
        // ScrollListWithTabWindow that is found.
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    public static void OnClickTabOpen()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        // Transform.Find follows the slash-separated path under the home UI root; if any object on
        // anc_left/tab/tab_bg is renamed or moved it returns null, and the .gameObject access
        // throws.
        GameObject tab_bg = sim_main_ui.transform.Find("anc_left/tab/tab_bg").gameObject;
        tab_bg.gameObject.SendMessage("OnClick");
    }

    /**
     * 左側Tabから酒場を開く
     */
    public static void OnClickSimUI2Sakaba()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        // Same pattern as OnClickTabOpen, with the target one level deeper under the tab grid; the
        // option, shop, hero list, friend and mailbox helpers below differ only in the grid entry
        // name.
        GameObject db_link_gacha = sim_main_ui.transform.Find("anc_left/tab/grid/root_gacha").gameObject;
        db_link_gacha.gameObject.SendMessage("OnClick");
    }

    public static void OnClickLeftTab2Shop()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_link_shop = sim_main_ui.transform.Find("anc_left/tab/grid/root_shop").gameObject;
        db_link_shop.gameObject.SendMessage("OnClick");
    }

    public static void OnClickLeftTab2Option()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_link_option = sim_main_ui.transform.Find("anc_left/tab/grid/root_option").gameObject;
        db_link_option.gameObject.SendMessage("OnClick");
    }

    /**
     * オプション画面内の個別項目
     */
    public enum ToggleOption {
        /// <summary>
        /// PROFILE, SETTING and OTHER become tab indices 0, 1 and 2 through the int cast in
        /// OnClickOptionToggle.
        /// </summary>
        PROFILE,
        SETTING,
        OTHER,
        MAX, 
    }

    /**
     * オプション画面で各ボタンを選択するのと同じ動き
     */
    public static void OnClickOptionToggle(ToggleOption toggle)
    {
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    public static void OnClickLeftTab2Compose()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        // Unlike most grid entries, compose is clicked on its btn child rather than on
        // root_compose itself; scout below follows the same shape.
        GameObject db_link_compose = sim_main_ui.transform.Find("anc_left/tab/grid/root_compose/btn").gameObject;
        db_link_compose.gameObject.SendMessage("OnClick");
    }

    public static void OnClickLeftTab2HeroList()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_hero_list = sim_main_ui.transform.Find("anc_left/tab/grid/root_hero_list").gameObject;
        db_hero_list.gameObject.SendMessage("OnClick");
    }

    public static void OnClickLeftTab2Friend()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_link_friend = sim_main_ui.transform.Find("anc_left/tab/grid/root_friend").gameObject;
        db_link_friend.gameObject.SendMessage("OnClick");
    }

    /**
     * フレンド画面内の個別項目
     */
    public enum ToggleFriend {
        /// <summary>
        /// MANAGE_FRIEND, WAITING_APPROVAL and SEARCH_FRIEND become tab indices 0, 1 and 2 through
        /// the int cast in OnClickFriendToggle.
        /// </summary>
        MANAGE_FRIEND,
        WAITING_APPROVAL,
        SEARCH_FRIEND,
        MAX, 
    }

    /**
     * フレンド
     */
    public static void OnClickFriendToggle(ToggleFriend toggle)
    {
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    public static void OnClickLeftTab2Scout()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_link_scout = sim_main_ui.transform.Find("anc_left/tab/grid/root_scout/btn").gameObject;
        db_link_scout.gameObject.SendMessage("OnClick");
    }

    public static void OnClickLeftTab2Mailbox()
    {
        GameObject sim_main_ui = GameObject.Find(ButtonClickUtil.SIM_MAIN_UI);
        GameObject db_link_mailbox = sim_main_ui.transform.Find("anc_left/tab/grid/root_mailbox").gameObject;
        db_link_mailbox.gameObject.SendMessage("OnClick");
    }

    public static void OnClickPvP2Ranking()
    {
        // pvp_menu is found by name and its ranking button by a relative path; OnClickPvP2Log and
        // OnClickPvP2PointExchange do the same lookup with root_log/button and
        // root_item_point/button.
        GameObject sim_main_pvp = GameObject.Find("pvp_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_ranking/root_button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    /**
     * ランキング画面内の個別項目
     */
    public enum ToggleRanking {
        /// <summary>
        /// ALL_RANKING, MY_RANKING and RANKING_HOUSYU become tab indices 0, 1 and 2 in
        /// OnClickRankingToggle.
        /// </summary>
        ALL_RANKING,
        MY_RANKING,
        RANKING_HOUSYU,
        MAX, 
    }
    /**
     * ランキング
     */
    public static void OnClickRankingToggle(ToggleRanking toggle)
    {
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    public static void OnClickExchangePoint()
    {
        // Needs an open RankingTabListWindow; OnClick is invoked on its m_point_shop_button
        // listener with an empty argument array.
        RankingTabListWindow window = GameObject.FindObjectOfType<RankingTabListWindow>();
        TestUtil.Invoke<UIEventListener>(window.m_point_shop_button, "OnClick", new object[] { });
    }

    public static void OnClickPvP2Log()
    {
        GameObject sim_main_pvp = GameObject.Find("pvp_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_log/button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    /**
     * 戦歴画面内の個別項目
     */
    public enum ToggleLog {
        /// <summary>
        /// DEFENSE_LOG and ATTACK_LOG become tab indices 0 and 1 in OnClickLogToggle.
        /// </summary>
        DEFENSE_LOG,
        ATTACK_LOG,
        MAX, 
    }

    /**
     * 戦歴
     */
    public static void OnClickLogToggle(ToggleLog toggle)
    {
        ScrollListWithTabWindow window = GameObject.FindObjectOfType<ScrollListWithTabWindow>();
        window.SelectToggle((int) toggle);
    }

    public static void OnClickPvP2PointExchange()
    {
        GameObject sim_main_pvp = GameObject.Find("pvp_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_item_point/button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    public static void OnClickPvP2DefenseSetting()
    {
        GameObject defense_setting_button = GameObject.Find("root_defense_setting");
        // The listener may sit on root_defense_setting itself or on a child;
        // GetComponentInChildren checks the object first and returns the first listener it finds.
        UIEventListener uiEventListener = defense_setting_button.GetComponentInChildren<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(uiEventListener, "OnClick", new object[] { });
    }

    public static void OnClickDefenseSetting2PointExchange()
    {
        // defense_setting_menu holds the same root_item_point, root_log and root_ranking child
        // paths as pvp_menu, so these helpers mirror the PvP menu ones on a different root, and
        // root_pvp/root_button leads back to PvP.
        GameObject sim_main_pvp = GameObject.Find("defense_setting_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_item_point/button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    public static void OnClickDefenseSetting2Log()
    {
        GameObject sim_main_pvp = GameObject.Find("defense_setting_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_log/button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    public static void OnClickDefenseSetting2Ranking()
    {
        GameObject sim_main_pvp = GameObject.Find("defense_setting_menu");
        GameObject db_lank = sim_main_pvp.transform.Find("root_ranking/root_button").gameObject;
        db_lank.gameObject.SendMessage("OnClick");
    }

    public static void OnClickDefenseSetting2PvP()
    {
        GameObject sim_main_pvp = GameObject.Find("defense_setting_menu");
        GameObject db_link_defense = sim_main_pvp.transform.Find("root_pvp/root_button").gameObject;
        db_link_defense.gameObject.SendMessage("OnClick");
    }

    public static void OnClickButtonDefenseSettingClose()
    {
        // The root searched for is the instantiated sortie select window, and the OnClick message
        // goes to its close button at window_bg/close_button.
        GameObject defense_setting_menu = GameObject.Find("window_sortie_select_window(Clone)");
        GameObject close_button = defense_setting_menu.transform.Find("window_bg/close_button").gameObject;
        close_button.gameObject.SendMessage("OnClick");
    }

    /**
     * marineとSim2画面を入れ替えるボタンを押下
     */
    public static void OnClickMap2Sim()
    {
        // Calls MapUI's OnClickSimButton with the sim button's object as the sender; it depends on
        // the MapMain singleton, so it is for use from the map screen.
        TestUtil.Invoke<MapUI>(SingletonBase<MapMain>.Instance.m_map_ui, "OnClickSimButton",
                        new object[]{SingletonBase<MapMain>.Instance.m_map_ui.m_obj_sim_button.gameObject});
    }

    public static void OnClickMap2PvP()
    { 
        TestUtil.Invoke<MapUI>(SingletonBase<MapMain>.Instance.m_map_ui, "OnClickPvPButton",
                        new object[]{SingletonBase<MapMain>.Instance.m_map_ui.m_obj_pvp_button.gameObject});
    }

    public static void OnClickMap2ModeChang()
    {
        // Same listener lookup as OnClickPvP2DefenseSetting, applied to the active
        // mode_change_button object.
        GameObject change_button = GameObject.Find("mode_change_button");
        UIEventListener uiEventListener = change_button.GetComponentInChildren<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(uiEventListener, "OnClick", new object[]{});
    }

    /**
     * 母港から居酒屋を開く
     */
    public static void OnClickSim2Sakaba()
    {
        // Gets the home-port icon of type PUB from the icon manager and invokes its OnClick with
        // no arguments; the Yadoya and Kunrenjo helpers differ only in the icon type, HERO_LIST
        // and TRAINING.
        SimIcon simIcon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.PUB);
        TestUtil.Invoke<SimIcon>(simIcon, "OnClick");
    }

    /**
     * 母港から宿屋を開く
     */
    public static void OnClickSim2Yadoya()
    {
        SimIcon simIcon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);
        TestUtil.Invoke<SimIcon>(simIcon, "OnClick");
    }

    /**
     * 母港の訓練場ボタンから訓練場を開くを押下
     */
    public static void OnClickSim2Kunrenjo()
    {
        SimIcon simIcon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.TRAINING);
        TestUtil.Invoke<SimIcon>(simIcon, "OnClick");
    }

    public static void OnClickSimPlParam2LeaderSelect()
    {
        // Targets the instantiated player parameter header; the three helpers on it differ only in
        // the child path: root_prof, root_resource_stamina/button and root_resource_gem/button.
        GameObject param_me = GameObject.Find("common_pl_parameter(Clone)");
        GameObject nickname_part = param_me.transform.Find("anc_top_left/root_prof").gameObject;
        nickname_part.gameObject.SendMessage("OnClick");
    }

    public static void OnClickSimPlParam2StaminaWindow()
    {
        GameObject param_me = GameObject.Find("common_pl_parameter(Clone)");
        GameObject nickname_part = param_me.transform.Find("anc_top_left/root_resource_stamina/button").gameObject;
        nickname_part.gameObject.SendMessage("OnClick");
    }

    public static void OnClickSimPlParam2ShopWindow()
    {
        GameObject param_me = GameObject.Find("common_pl_parameter(Clone)");
        GameObject nickname_part = param_me.transform.Find("anc_top_left/root_resource_gem/button").gameObject;
        nickname_part.gameObject.SendMessage("OnClick");
    }

    public static void OnClickGacha2Scout()
    {
        GachaUI gachaUi = GameObject.FindObjectOfType<GachaUI>();
        if(gachaUi != null) {
            // Does nothing when no GachaUI is present; otherwise the scout button's object is
            // passed to OnClicked_GoScout as the sender.
            TestUtil.Invoke<GachaUI>(gachaUi, "OnClicked_GoScout", new object[] { gachaUi.m_btn_scout.gameObject });
        }
    }

    public static void OnClickGacha2Shop()
    {
        GachaUI gachaUi = GameObject.FindObjectOfType<GachaUI>();
        if(gachaUi != null) {
            // m_btn_shop is read by field name, whereas m_btn_scout is reached as a member
            // directly.
            UIEventListener eventListener = (UIEventListener)TestUtil.GetValue<GachaUI>(gachaUi, "m_btn_shop");
            TestUtil.Invoke<GachaUI>(gachaUi, "OnClicked_Shop", new object[]{eventListener.gameObject});
        }
    }

    public static void OnClickSim2Chat()
    {
        GameObject chat = GameObject.Find("root_chat");
        UIEventListener uiEventListener = chat.GetComponentInChildren<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(uiEventListener, "OnClick", new object[]{});
    }

    public static void OnClickChatClose()
    {
        // Closes whichever WindowBase FindObjectOfType returns, which need not be the chat window
        // when several windows are open.
        WindowBase windowBase = GameObject.FindObjectOfType<WindowBase>();
        if(windowBase != null) {
            windowBase.Close();
        }
    }

    /**
     * 資源ボタンの閉じるを押した動作
     */
    public static void OnClickResourceBackButton()
    {
        FullWindow fullWindow = GameObject.FindObjectOfType<FullWindow>();
        if(fullWindow != null) {
            // Calls the window's close handler by name with the close button as the sender, while
            // OnClickFullWindowClose fires that same button's onClick delegate; both do nothing
            // when no FullWindow exists.
            TestUtil.Invoke<FullWindow>(fullWindow, "OnClickCloseButton", new object[]{fullWindow.m_close_button.gameObject});
        }
    }

    /**
     * 表示中のフルウィンドウを閉じる
     */
    public static void OnClickFullWindowClose()
    {
        FullWindow fullWindow = GameObject.FindObjectOfType<FullWindow>();
        if(fullWindow != null) {
            fullWindow.m_close_button.onClick.Invoke(fullWindow.m_close_button.gameObject);
        }
    }

    /**
     * ログインボーナスのOKボタン
     */
    public static void OnClickLoginBonusGotWindowOKButton()
    {
        GameObject login_bonus_got_window = GameObject.Find("login_bonus_got_window(Clone)");
        if(login_bonus_got_window != null) {
            // The OK button is the direct child named button; nothing happens unless an active
            // instantiated login bonus window is found.
            GameObject ok_button = login_bonus_got_window.transform.Find("button").gameObject;
            ok_button.SendMessage("OnClick");
            
        }
    }

    public static void OnClickLoginBonusWindowBackButton()
    {
        LoginBonusWindow loginBonusWindow =
                        GameObject.FindObjectOfType<LoginBonusWindow>();
        if(loginBonusWindow != null) {
            // Closes through the window's Close method rather than through a button handler, as
            // the event login bonus and shop offer helpers below also do.
            loginBonusWindow.Close();
        }
    }

    public static void OnClickInfoWindowBackButton()
    {
        InfoWindow infoWindow = GameObject.FindObjectOfType<InfoWindow>();
        if(infoWindow != null) {
            // Destroys the whole info window object instead of calling a close method; Unity
            // removes it at the end of the current frame, so it can still be found within the same
            // frame.
            GameObject.Destroy(infoWindow.gameObject);
        }
    }

    public static void OnClickEventLoginBonusWindowBackButton()
    {
        EventLoginBonusWindow eventLoginBonusWindow =
                        GameObject.FindObjectOfType<EventLoginBonusWindow>();
        if(eventLoginBonusWindow != null) {
            eventLoginBonusWindow.Close();
        }
    }

    public static void OnClickShopOfferWindowClose()
    {
        ShopOfferWindow offerWindow = GameObject.FindObjectOfType<ShopOfferWindow>();
        if(offerWindow != null) {
            offerWindow.Close();
        }
    }

    public static void OnTapClearDirection()
    {
        // Needs the active questclear_animation object with a MapQuestClearDirection; its private
        // m_wall listener gets OnClick with a null argument list.
        GameObject questcleat_animation = GameObject.Find("questclear_animation");
        MapQuestClearDirection clearDirection =
                        questcleat_animation.GetComponent<MapQuestClearDirection>();
        UIEventListener eventListener =
                        (UIEventListener)TestUtil.GetValue<MapQuestClearDirection>(clearDirection, "m_wall");
        TestUtil.Invoke<UIEventListener>(eventListener, "OnClick", null);
    }

    /**
     * 戦果詳細画面から艦隊結果を表示
     */
    public static void OnClickQuestClearShipWindow()
    {
        GameObject questclear_ship_window = GameObject.Find("questclear_ship_window(Clone)");
        // Uses the same tap pattern on the instantiated clear ship window; GetComponent looks only
        // at the root/button object itself, not at its children.
        GameObject tap_area = questclear_ship_window.transform.Find("root/button").gameObject;

        UIEventListener eventListener = tap_area.GetComponent<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(eventListener, "OnClick", null);
    }

    /// <summary>
    /// Chooses which private button field OnClickGachaRareMulti reads: SINGLE maps to
    /// m_button_ticket, MULTI_01 to m_button_1 and MULTI_10 to m_button_10.
    /// </summary>
    public enum GachaBtnType
    {
		SINGLE, 
		MULTI_01,
		MULTI_10
    };

    public static void OnClickGachaRareSingle(int priority)
    {
        // Casts the scene singleton to GachaMain, so it must run on the gacha scene; any other
        // scene object makes the cast throw InvalidCastException.
        GachaMain gacha_main = ((GachaMain) SingletonBase<SceneObject>.Instance);
        GachaUI gacha_ui = gacha_main.m_ui_main;
        GachaPage_Premium gachaPremium = (GachaPage_Premium) TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_premium");
        // Each GachaContent_Rare under the premium page is checked, and every one whose first pack
        // has the given priority is clicked, since the loop does not stop at the first match; each
        // content needs at least one pack because GachaPack[0] is read.
        GachaContent_Rare[] gachaRares = gachaPremium.GetComponentsInChildren<GachaContent_Rare>();
        foreach(GachaContent_Rare rare in gachaRares) {
            if(priority == rare.GachaPack[0].priority) {
                // The field holds a GachaButton wrapper, read the same way as in
                // OnClickGachaRareMulti, so the listener to click is its inner m_button.
                object obj = TestUtil.GetValue<GachaContent_Rare>(rare, "m_button_1");
                UIEventListener eventListener = (UIEventListener) TestUtil.GetValue<GachaContentBase.GachaButton>(obj, "m_button");
                TestUtil.Invoke<UIEventListener>(eventListener, "OnClick", null);
            }
        }
    }

    /// <summary>
    /// Uses the same search and matching as OnClickGachaRareSingle; btn_type only chooses which
    /// button field of a matched content gets clicked.
    /// </summary>
    public static void OnClickGachaRareMulti(int priority, GachaBtnType btn_type)
    {
        GachaMain gacha_main = ((GachaMain) SingletonBase<SceneObject>.Instance);
        GachaUI gacha_ui = gacha_main.m_ui_main;
        GachaPage_Premium gachaPremium = (GachaPage_Premium) TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_premium");
        GachaContent_Rare[] gachaRares = gachaPremium.GetComponentsInChildren<GachaContent_Rare>();
        foreach(GachaContent_Rare rare in gachaRares) {
            if(priority == rare.GachaPack[0].priority) {
                string field_name;
                switch(btn_type) {
                    case GachaBtnType.SINGLE:
                        field_name = "m_button_ticket";
                        break;
                    case GachaBtnType.MULTI_01:
                        field_name = "m_button_1";
                        break;
                    case GachaBtnType.MULTI_10:
                        field_name = "m_button_10";
                        break;
                    // Values outside the three members fall back to the ticket button, the same as
                    // SINGLE.
                    default:
                        field_name = "m_button_ticket";
                        break;
                }
                // For priority 5 with MULTI_10, each content whose GachaPack[0].priority is 5 has
                // the wrapper in m_button_10 read, and that wrapper's m_button listener gets
                // OnClick.
                object obj = TestUtil.GetValue<GachaContent_Rare>(rare, field_name);
                UIEventListener eventListener = (UIEventListener) TestUtil.GetValue<GachaContentBase.GachaButton>(obj, "m_button");
                TestUtil.Invoke<UIEventListener>(eventListener, "OnClick", null);
            }
        }
    }

}
