/*
 * Runs the result screen shown after a battle and reports the battle's outcome to the server.
 * Start picks one coroutine by battle kind: Grand Arena, PvP, guild chain, GvG, raid or normal
 * quest. Each coroutine sends the end-of-battle request through RequestEndBattle, then polls
 * m_is_connect_end until the matching callback sets it. It then builds the matching result panel,
 * plays a win or lose jingle, waits for Next to set m_next_mode, and sets m_end. The quest and
 * raid flows also refresh user data, compare friend-share quests before and after, and may swap
 * the level panel for an item panel. PvP and Grand Arena results can offer a Tapjoy video reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using LinqWrapper;
/// <summary>
/// One flag, m_is_connect_end, is shared by every server round trip in a flow, so requests here run
/// one at a time. RequestRaidMap and RequestGetUserData set the flag to false before they send.
/// RequestEndBattle relies on Start having cleared it. Each wait loop then blocks until some
/// callback, or a shortcut branch, sets it back to true.
/// </summary>
public class UIResult : MonoBehaviour
{

    /// <summary>
    /// Taken from BtlMain in Start. IsWin, RequestEndBattle and the tower score read the timers,
    /// ship HP and defeat lists from it.
    /// </summary>
    public GameParam m_game_param;
    /// <summary>
    /// The battle's local result from m_game_param.GetResult(). Index 0 of m_got_resouce is read as
    /// gold and index 1 as food, both here and in SetResourceOverText.
    /// </summary>
    public GameResultData m_result_data;
    /// <summary>
    /// Each prefab field pairs with the instance field below it. The matching Create or Open method
    /// instantiates the prefab and stores the component it finds on the clone.
    /// </summary>
    public GameObject m_contents01_prefab;
    public UIResultLevel m_contents01;
    public GameObject m_contents02_prefab;
    public UIResultItem m_contents02;
    public GameObject m_pvp_contents_prefab;
    public UIResultPvP m_pvp_contents;
    public GameObject m_ga_contents_prefab;
    public UIResultGrandArena m_ga_contents;
    public GameObject m_conquest_contents_prefab;
    public UIResultConquest m_conquest_contents;
    public GameObject m_window_l;
    public GameObject m_window_r;
    public UISprite m_window_obj;
    public UILabel m_next_button_label;
    public UILabel m_exploit_button_label;
    public GameObject m_simulation_result_prefab;
    public UIResultSimulation m_simulation_contents;
    public GameObject m_contents_exploit_prefab;
    public UIResultExploit m_contents_exploit;
    public UIEventListener m_next_button;
    public UIEventListener m_exploit_button;
    /// <summary>
    /// Hidden by SetPlacementId. The PvP and Grand Arena callbacks show it only when the server's
    /// is_tapjoy_btn_enable flag is 1, and VideoComplete hides it again.
    /// </summary>
    [SerializeField] UIEventListener m_movie_reward_button;
    [SerializeField] UILabel m_movie_reward_text;

    public GameObject m_contents_root;
    /// <summary>
    /// Filled by CopyItemData and keyed by the index of the reward in the rewards array, not by
    /// item id. A reward the user does not already own leaves a gap in the keys.
    /// </summary>
    public Dictionary<int, SvItemData> m_old_items = null;

    /// <summary>
    /// Every request in this class goes through this one connector. The same instance is handed to
    /// the PvP, simulation and conquest panels.
    /// </summary>
    ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// Set true by the success branch of each callback and by the shortcut branches. A failed
    /// request leaves it false, and the waiting coroutine keeps polling.
    /// </summary>
    bool m_is_connect_end;
    /// <summary>
    /// Set only by Next. The quest and raid flows clear it again before their second wait, so the
    /// item panel needs a second press.
    /// </summary>
    bool m_next_mode;

    /// <summary>
    /// Set true as the last step of every Start* coroutine. Nothing in this class reads it.
    /// </summary>
    public bool m_end;
    SvPvPResultData m_pvp_result_data;
    SvGAResultData m_ga_result_data;
    SvGuildChainQuestResultData m_guild_chain_result_data;
    SvGuildChainQuestResultData m_gvg_result_data;
    public SvLevelupData m_sv_levelup_data;
    /// <summary>
    /// Static, and assigned from UserDataManager.Param by CopyUserParam before the end-battle
    /// request. SetResourceOverText compares the gained gold and food against its gold and food
    /// limits.
    /// </summary>
    public static SvUserParam s_old_user_param = new SvUserParam();

    /// <summary>
    /// The friend-share quests captured before the server round trips. GetFriendShareQuests_New
    /// diffs against it, so CopyOldFriendShareQuest must run first.
    /// </summary>
    SvQuestAllData[] m_old_share_quests;

    /// <summary>
    /// Worked out in EndGvGChainBattle from destroyed treasure objects before the request is sent.
    /// StartGvGBattle reads it once the connection ends.
    /// </summary>
    int m_gvg_got_point;

    //Tapjoy動画報酬
    private TJPlacement movieRewardPlacement;
    /// <summary>
    /// Taken from the is_active column of the matching Tapjoy settings row. Both ShowContent and
    /// the BGM mute in OnClickMovieReward require it to be true.
    /// </summary>
    private bool hasTapjoyMovieReward;
    private int movieRewardValue;
    /// <summary>
    /// Saved just before the video plays and muted BGM, so that VideoComplete can restore the
    /// volume.
    /// </summary>
    private float currentBGMVolume;

    void Start()
    {
        // These flags are reset before any coroutine starts. RequestEndBattle does not clear
        // m_is_connect_end itself.
        m_is_connect_end = false;
        m_next_mode = false;
        m_end = false;
        m_result_data = BtlMain.GetBtlMain().m_game_param.GetResult();
        m_game_param = BtlMain.GetBtlMain().m_game_param;
        m_pvp_result_data = null;
        m_ga_result_data = null;
        m_sv_levelup_data = null;
        // The exploit button is wired immediately. The next button gets its handler only once a
        // result panel is ready.
        m_exploit_button.onClick = OnClickExploit;

        // Simulation and conquest results hide both side windows, both buttons with their labels
        // and sprites, and the frame sprite. Their own panels take over.
        if (GameWork.s_map_start_data.IsSimulationBattle || ConquestUtil.IsConquestBattle())
        {
            m_window_l.SetActive(false);
            m_window_r.SetActive(false);
            m_next_button.GetComponent<UIButton>().isEnabled = false;
            m_next_button_label.enabled = false;
            m_exploit_button.GetComponent<UIButton>().isEnabled = false;
            m_exploit_button_label.enabled = false;
            m_next_button.GetComponent<UISprite>().enabled = false;
            m_exploit_button.GetComponent<UISprite>().enabled = false;
            m_window_obj.enabled = false;
        }

        // Battle kinds are tested in this order, so a Grand Arena battle never reaches the PvP
        // branch. Raid is recognised only by the type of the last base quest. Anything unmatched
        // runs the normal quest flow.
        if (BtlMain.GetBtlMain().IsGABattle())
        {
            // The exploit button is removed for Grand Arena results only.
            m_exploit_button.gameObject.SetActive(false);
            StartCoroutine(StartGrandArena());
        }
        else if (BtlMain.GetBtlMain().IsPvPBattle())
        {
            StartCoroutine(StartPvP());
        }
        else if (BtlMain.GetBtlMain().IsGuildChainBattle())
        {
            StartCoroutine(StartGuildChainBattle());
        }
        else if (BtlMain.GetBtlMain().IsGvGChainBattle())
        {
            StartCoroutine(StartGvGBattle());
        }
        else if (QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_RAID || QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_RAID_EVNET)
        {
            StartCoroutine(StartRaid());
        }
        else
        {
            StartCoroutine(StartQuest());
        }
    }

    /// <summary>
    /// Only PvP and Grand Arena results set up a Tapjoy placement. The settings type chosen here
    /// decides which row SetPlacementId reads.
    /// </summary>
    void OnEnable()
    {
        if (BtlMain.GetBtlMain().IsPvPBattle() || BtlMain.GetBtlMain().IsGABattle())
        {
            ///Tapjoy表示位置が決まっている。(VectoryScreenとResult)
            SetPlacementId((BtlMain.GetBtlMain().IsGABattle()) ? TAPJOY_SETTINGS_TYPE.GA_RESULT : TAPJOY_SETTINGS_TYPE.PVP_RESULT);
        }
    }

    /// <summary>
    /// Hides the reward button, subscribes VideoComplete to the static video event, and finds the
    /// first TapjoySettingsData row whose tapjoy_type matches. That row supplies the active flag
    /// and the reward value.
    /// </summary>
    void SetPlacementId(TAPJOY_SETTINGS_TYPE type)
    {
        m_movie_reward_button.gameObject.SetActive(false);
        TJPlacement.OnVideoComplete += VideoComplete;
        hasTapjoyMovieReward = false;
        string placementId = string.Empty;
        Dictionary<IPrimaryKey, object> dataList = DataTableManager.GetDatas<TapjoySettingsData>();
        // Each key is cast to IdKey by the foreach. Rows come in the dictionary's key order, and
        // the break stops at the first row of the requested type.
        foreach (IdKey key in dataList.Keys)
        {
            int tapjoyID = key.id;
            if (DataTableManager.GetData<TapjoySettingsData>(tapjoyID).tapjoy_type != type) continue;
            TapjoySettingsData data = DataTableManager.GetData<TapjoySettingsData>(tapjoyID);
            hasTapjoyMovieReward = data.is_active;
            movieRewardValue = data.value;
            // A placement id is read only on Android. On any other platform placementId stays
            // empty and no placement is requested.
            if (Application.platform == RuntimePlatform.Android)
            {
                placementId = data.placement_id_android;
            }
            break;
        }

        //報酬あり
        if (!placementId.Equals(string.Empty))
        {
            // The placement is created and its content requested up front, so it can be shown as
            // soon as the user accepts the offer in OnClickMovieReward.
            movieRewardPlacement = TJPlacement.CreatePlacement(placementId);
            movieRewardPlacement.RequestContent();
        }
    }

    //動画見終わったら、ダイアログ表示
    void VideoComplete(TJPlacement placement)
    {
        // The BGM volume is restored only when the BGM function is on. This matches the condition
        // under which OnClickMovieReward muted it.
        if (GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON)) BgmManager.SetVolume(currentBGMVolume);
        // Hiding the button after a completed video stops the offer from being started again from
        // this screen.
        m_movie_reward_button.gameObject.SetActive(false);
        // The completion text is filled with the reward label (the DP text for Grand Arena, the BP
        // text otherwise) and with movieRewardValue from the settings row. Here the dialog only
        // informs; the reply handler below does nothing for any answer.
        UIDialogData dialog = new UIDialogData(string.Empty,
           string.Format(Localization.Get("TAPJOY_MOVIE_COMPLETE_TEXT"),
           (BtlMain.GetBtlMain().IsGABattle()) ? Localization.Get("TAPJOY_MOVIE_REWARD_DP_TEXT") : Localization.Get("TAPJOY_MOVIE_REWARD_BP_TEXT"),
                movieRewardValue),
            DialogBase.Type.NoCancel, Localization.Get("TAPJOY_MOVIE_COMPLETE_DIALOG_YES_TEXT"), string.Empty);
        DialogMessage.Open(dialog
        , null
        , delegate (WindowResponse.Reply rep)
        {
            switch (rep)
            {
                case WindowResponse.Reply.Yes:
                    break;
                case WindowResponse.Reply.Cancel:
                    break;
                case WindowResponse.Reply.Deny:
                    break;
            }
        }
        , false
        , UIAnchor.Side.Center //pos_x ,pos_y  数値指定された場合はサイド位置設定は違う
        , PANEL_TYPE.UI_DIALOG
        , true
    );
    }
    void OnDestory()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Normal quest flow. It captures state before any server data changes, plays the level panel's
    /// intro, and sends the end-battle report. It then refreshes user data, runs level-up, and
    /// waits for Next. Reward and crew-drop tutorials follow, then optional insertion dialogs.
    /// </summary>
    IEnumerator StartQuest()
    {
        m_result_type = ResultType.QUEST;
        // Both snapshots must be taken before RequestEndBattle and RequestGetUserData. They let
        // SetResourceOverText and SetNewFriendShareQuest compare against the state before the
        // battle.
        CopyUserParam();
        CopyOldFriendShareQuest();
        // Waits for CreateContents01, which includes its intro animation. The bare yield after it
        // lets the new panel run one frame before its display objects are set.
        yield return StartCoroutine(CreateContents01());
        yield return null;
        m_contents01.SetDispObjs(m_result_type);
        m_contents01.SetScale();
        //各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();
        //サーバーと通信
        while (!m_is_connect_end)
        { yield return null; }
        // Waits half a second after the server answer before the jingle and the next request.
        yield return new WaitForSeconds(0.5f);
        //報酬の有無問わず、クエスト終了
        //全画面表示を消し、終了
        SetResultBGM(IsWin());
        // Item counts are copied before RequestGetUserData, so m_old_items still holds what the
        // user had before the refresh.
        CopyItemData();
        // This call clears m_is_connect_end, so the loop below waits for the user-data response
        // and not the earlier end-battle one.
        RequestGetUserData();
        while (!m_is_connect_end) { yield return null; }
        SetNewFriendShareQuest();
        yield return StartCoroutine(RequestTutorial_Lose());
        // Uses the gold and food limits captured at the start, so the warning reflects the state
        // before the battle.
        SetResourceOverText();
        ///レベルアップ
        m_contents01.StartLevelUp();
        while (!m_next_mode) { yield return null; }

        //バトルハイライト01終了　次の状態を見て次の階層へ進む
        //不参加日捕虜救助で報酬画面へ進む
        bool exist_reward = ExistRewardItem();
        bool exist_drop_crew = ExistDropCrew();
        // With nothing to show, the level panel stays and the flow goes straight to the insertion
        // dialogs. Otherwise m_next_mode is cleared so that a second Next press is needed on the
        // new item panel.
        if (exist_reward || exist_drop_crew)
        {
            //結果報酬、ドロップクルーがある場合は最初に戻り
            m_next_mode = false;
            DestroyContents01();
            CreateContents02();
            //ドロップクルーある場合は先に表示
            if (exist_drop_crew)
            {
                //クルードロップダイアログ
                TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_CrewDrop);
                // Each tutorial request is followed by a wait, so the crew-drop, wanted-poster and
                // design-drawing tutorials play one after another and never overlap.
                while (TutorialManager.IsTutorial) { yield return null; }
            }
            //報酬ある場合は見せる
            if (exist_reward)
            {
                bool get_wanted_poster = false;
                bool get_desing_drowing = false;
                // A wanted poster sets the wanted poster flag; any of the three design drawings sets
                // the design drawing flag. Several rewards of one kind still trigger their tutorial
                // only once.
                foreach (SvQuestRewardData reward in GameWork.s_btl_result_data.result_data.rewards)
                {
                    switch (reward.reward_data.category)
                    {
                        case ItemDef.HERO_WANTED_POSTER:
                            get_wanted_poster = true;
                            break;
                        case ItemDef.SHIP_DESIGN_DRAWING:
                        case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING:
                        case ItemDef.SHIP_SUPER_DESIGN_DRAWING:
                            get_desing_drowing = true;
                            break;
                    }
                }
                //指名手配書が手に入った報酬がある場合
                if (get_wanted_poster)
                {
                    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_WantedPoster);
                    while (TutorialManager.IsTutorial) { yield return null; }
                }
                //設計図が手に入った報酬がある場合
                if (get_desing_drowing)
                {
                    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_ShipDesignDrawing);
                    while (TutorialManager.IsTutorial) { yield return null; }
                }
            }
            // The exploit handler is bound again once the item panel has replaced the level panel.
            m_exploit_button.onClick = OnClickExploit;
            while (!m_next_mode) { yield return null; }
            // The item panel's dialog is closed only after the second Next press.
            m_contents02.CloseDlialog();
        }

        //選択肢挿入
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_NORMAL_QUEST, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) { yield return null; }

        m_end = true;
        // The shared RTS random list is cleared at the end of the quest, guild chain and raid
        // flows. The PvP, Grand Arena and GvG flows do not clear it.
        SimUnitCommunicationManager.m_rts_random.Clear();

    }

    /// <summary>
    /// PvP-type flow. It has no level panel: it sends the report first and builds the panel only
    /// after the response, because the panels are given the response data.
    /// </summary>
    IEnumerator StartPvP()
    {
        ////各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();

        //サーバーと通信	
        while (!m_is_connect_end) { yield return null; }

        // The panel kind is chosen after the response: a conquest battle gets the conquest panel,
        // a simulation gets the simulation panel, and everything else gets the PvP panel.
        if ( ConquestUtil.IsConquestBattle() )
        {
            OpenConquestBattelContents();
        }
        else if ( GameWork.s_map_start_data.IsSimulationBattle )
        {
            OpenPvPSimulationContents();
        }
        else
        {
            OpenPvPContents();
        }
        SetResultBGM(IsWin());
        yield return StartCoroutine(RequestTutorial_Lose());
        while (!m_next_mode) { yield return null; }

        //選択肢挿入
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_PVP, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) { yield return null; }

        m_end = true;
    }

    /// <summary>
    /// Grand Arena flow. Here the jingle follows the IsWin of the opened panel, not this class's
    /// IsWin.
    /// </summary>
    IEnumerator StartGrandArena()
    {
        ////各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();

        //サーバーと通信
        while (!m_is_connect_end) { yield return null; }
        if (GameWork.s_map_start_data.IsSimulationBattle)
        {
            OpenGASimulationContents();
            SetResultBGM(m_simulation_contents.IsWin);
        }
        else
        {
            OpenGrandArenaContents();
            SetResultBGM(m_ga_contents.IsWin);
        }

        yield return StartCoroutine(RequestTutorial_Lose());
        while (!m_next_mode) { yield return null; }

        //選択肢挿入
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_GA, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) { yield return null; }

        m_end = true;
    }

    /// <summary>
    /// Guild chain flow. It uses the normal level panel and adds the guild chain result data after
    /// the server responds. There is no friend-share diff, level-up or item panel.
    /// </summary>
    IEnumerator StartGuildChainBattle()
    {
        m_result_type = ResultType.GUILD;
        CopyUserParam();
        yield return StartCoroutine(CreateContents01());
        yield return null;
        m_contents01.SetDispObjs(m_result_type);
        m_contents01.SetScale();
        //各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();
        //サーバーと通信
        while (!m_is_connect_end)
        { yield return null; }
        // m_guild_chain_result_data is set by CallbackEndGuildChainBattle, so it must be read only
        // after the wait loop above.
        m_contents01.SetGuildChainQuestResultData(m_guild_chain_result_data);
        yield return new WaitForSeconds(0.5f);
        //報酬の有無問わず、クエスト終了
        //全画面表示を消し、終了
        SetResultBGM(IsWin());
        RequestGetUserData();
        while (!m_is_connect_end) { yield return null; }
        yield return StartCoroutine(RequestTutorial_Lose());
        SetResourceOverText();
        while (!m_next_mode) { yield return null; }

        //選択肢挿入
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_NORMAL_QUEST, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) { yield return null; }

        m_end = true;
        SimUnitCommunicationManager.m_rts_random.Clear();

    }

    /// <summary>
    /// GvG flow. It is like the guild chain flow, but it shows the treasure point count and skips
    /// the lose tutorial, the resource warning and the insertion dialogs.
    /// </summary>
    IEnumerator StartGvGBattle()
    {
        m_result_type = ResultType.GUILD;
        CopyUserParam();
        yield return StartCoroutine(CreateContents01());
        yield return null;
        m_contents01.SetDispObjs(m_result_type);
        m_contents01.SetScale();
        //各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();
        //サーバーと通信
        while (!m_is_connect_end)
        { yield return null; }
        // The point value was stored in EndGvGChainBattle when the request was built. It is shown
        // only after the response arrives.
        int point = m_gvg_got_point;
        m_contents01.SetGvGChainResultData(point);
        yield return new WaitForSeconds(0.5f);
        //報酬の有無問わず、クエスト終了
        //全画面表示を消し、終了
        SetResultBGM(IsWin());
        RequestGetUserData();
        while (!m_is_connect_end) { yield return null; }
        while (!m_next_mode) { yield return null; }

        m_end = true;
    }

    /// <summary>
    /// Raid flow. It matches the normal quest flow, with the raid layout of the level panel and an
    /// extra raid-map request between the end-battle report and the user-data refresh.
    /// </summary>
    IEnumerator StartRaid()
    {
        m_result_type = ResultType.RAID;
        CopyUserParam();
        CopyOldFriendShareQuest();
        yield return StartCoroutine(CreateContents01());
        yield return null;
        m_contents01.SetDispObjs(m_result_type);
        m_contents01.SetScale();
        //各画面が開かれるのと同時にサーバーにリクエストを送り、レスポンスを待つ
        RequestEndBattle();
        //サーバーと通信
        while (!m_is_connect_end)
        { yield return null; }
        yield return new WaitForSeconds(0.5f);

        // Clears m_is_connect_end and fetches the raid map. The loop below then waits for that
        // second response before continuing.
        RequestRaidMap();

        while (!m_is_connect_end) { yield return null; }
        //報酬の有無問わず、クエスト終了
        //全画面表示を消し、終了
        SetResultBGM(IsWin());
        CopyItemData();
        RequestGetUserData();
        while (!m_is_connect_end) { yield return null; }
        SetNewFriendShareQuest();
        yield return StartCoroutine(RequestTutorial_Lose());
        SetResourceOverText();
        ///レベルアップ
        m_contents01.StartLevelUp();
        while (!m_next_mode) { yield return null; }

        //バトルハイライト01終了　次の状態を見て次の階層へ進む
        //不参加日捕虜救助で報酬画面へ進む
        bool exist_reward = ExistRewardItem();
        bool exist_drop_crew = ExistDropCrew();
        if (exist_reward || exist_drop_crew)
        {
            //結果報酬、ドロップクルーがある場合は最初に戻り
            m_next_mode = false;
            DestroyContents01();
            CreateContents02();
            //ドロップクルーある場合は先に表示
            if (exist_drop_crew)
            {
                //クルードロップダイアログ
                TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_CrewDrop);
                while (TutorialManager.IsTutorial) { yield return null; }
            }
            //報酬ある場合は見せる
            if (exist_reward)
            {
                bool get_wanted_poster = false;
                bool get_desing_drowing = false;
                foreach (SvQuestRewardData reward in GameWork.s_btl_result_data.result_data.rewards)
                {
                    switch (reward.reward_data.category)
                    {
                        case ItemDef.HERO_WANTED_POSTER:
                            get_wanted_poster = true;
                            break;
                        case ItemDef.SHIP_DESIGN_DRAWING:
                        case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING:
                        case ItemDef.SHIP_SUPER_DESIGN_DRAWING:
                            get_desing_drowing = true;
                            break;
                    }
                }
                //指名手配書が手に入った報酬がある場合
                if (get_wanted_poster)
                {
                    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_WantedPoster);
                    while (TutorialManager.IsTutorial) { yield return null; }
                }
                //設計図が手に入った報酬がある場合
                if (get_desing_drowing)
                {
                    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_ShipDesignDrawing);
                    while (TutorialManager.IsTutorial) { yield return null; }
                }
            }
            m_exploit_button.onClick = OnClickExploit;
            while (!m_next_mode) { yield return null; }
            m_contents02.CloseDlialog();
        }

        //選択肢挿入
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_NORMAL_QUEST, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) { yield return null; }

        m_end = true;
        SimUnitCommunicationManager.m_rts_random.Clear();

    }

    /// <summary>
    /// Assigns UserDataManager.Param to the static field. Callers run it before any request that
    /// changes user data.
    /// </summary>
    void CopyUserParam()
    {
        s_old_user_param = UserDataManager.Param;
    }

    void CopyOldFriendShareQuest()
    {
        m_old_share_quests = GetFriendShareQuests();
    }

    /// <summary>
    /// Works out which friend-share quests are new since CopyOldFriendShareQuest. It posts them to
    /// the chat timeline and stores them in the battle result data.
    /// </summary>
    void SetNewFriendShareQuest()
    {
        SvQuestAllData[] new_quests = GetFriendShareQuests_New();
        // クエストシェアの新規リストをチャット表示
        ChatUtil.SubmitTimeLine_FriendShareQuest(new_quests);
        GameWork.s_btl_result_data.open_friend_share_quests = new_quests;
    }

    /// <summary>
    /// Returns the current friend-share quests whose quest_id is not in the earlier list. For
    /// example, old {10, 20} and now {10, 20, 30} gives {30}. An empty old list returns the whole
    /// current list.
    /// </summary>
    SvQuestAllData[] GetFriendShareQuests_New()
    {
        SvQuestAllData[] now_quests = GetFriendShareQuests();
        // m_old_share_quests must already be set by CopyOldFriendShareQuest. The guild and GvG
        // flows never call it, and they never reach this method.
        if (m_old_share_quests.Any() == false)
        {
            // 過去のリストがない場合は、全て新規とする
            return now_quests;
        }
        else
        {
            // 過去のリストにあるクエストクエストでなくなっているクエストを新規として取得
            return now_quests.Where(new_q => !m_old_share_quests.Any(old_q => old_q.quest_id == new_q.quest_id)).ToArray();
        }
    }

    SvQuestAllData[] GetFriendShareQuests()
    {
        // Keeps quests from UserDataManager.Quests that pass three tests: friend-sharing is open,
        // the base quest's is_rare equals SPECIAL_QUEST_TYPE.RARE, and open_user_id is the current
        // user.
        return UserDataManager.Quests.Values.Where(q => QuestUtil.IsFriendShareOpened(q.quest_id) && QuestUtil.GetBaseQuestByID(q.quest_id).is_rare == CommonQuestType.SPECIAL_QUEST_TYPE.RARE && q.open_user_id == UserDataManager.UserID).ToArray();
    }

    /// <summary>
    /// Records the user's current item data for each reward before user data is refreshed. It does
    /// nothing when the result or its rewards array is null.
    /// </summary>
    void CopyItemData()
    {
        if (GameWork.s_btl_result_data.result_data == null)
            return;
        SvQuestRewardData[] reward_datas = GameWork.s_btl_result_data.result_data.rewards;
        if (reward_datas != null)
        {
            //報酬で配られたカウントのアイテム数をコピー
            m_old_items = new Dictionary<int, SvItemData>();
            for (int reward = 0; reward < reward_datas.Length; reward++)
            {
                // Looks up by the reward's category and id. A null lookup means the user had no
                // such item, and that index gets no entry. For example, with three rewards and the
                // second not owned, the keys are 0 and 2.
                SvItemData item = UserDataManager.GetItemData(reward_datas[reward].reward_data.category, reward_datas[reward].reward_data.id);
                if (item != null)
                {
                    // The entry ends up holding the object returned by GetItemData, because the
                    // second assignment replaces the first.
                    m_old_items[reward] = new SvItemData();
                    m_old_items[reward] = item;
                }
            }
        }


    }

    public void OnClickNext(GameObject go)
    {
        SeManager.PlaySelect();
        Next();
    }

    public void OnClickExploit(GameObject go)
    {
        SeManager.PlaySelect();
        OpenContentsExploit();
    }

    /// <summary>
    /// Explains the offer with the DP or BP label and movieRewardValue. On Yes it plays the video
    /// and mutes the BGM, but only when the settings row was active and a placement was created.
    /// </summary>
    void OnClickMovieReward(GameObject go)
    {
        UIDialogData dialog = new UIDialogData(string.Empty, string.Format(Localization.Get("TAPJOY_MOVIE_REWARD_EXPLANATION_TEXT"),
            (BtlMain.GetBtlMain().IsGABattle()) ? Localization.Get("TAPJOY_MOVIE_REWARD_DP_TEXT") : Localization.Get("TAPJOY_MOVIE_REWARD_BP_TEXT")
            , movieRewardValue),
            DialogBase.Type.NoYes,
            Localization.Get("TAPJOY_MOVIE_REWARD_EXPLANATION_YES"),
            Localization.Get("TAPJOY_MOVIE_REWARD_EXPLANATION_NO"));
        DialogMessage.Open(dialog
        , null
        , delegate (WindowResponse.Reply rep)
        {
            switch (rep)
            {
                case WindowResponse.Reply.Yes:
                    // The video is shown only when a reward is active and a placement exists. The
                    // BGM is muted only then.
                    if (hasTapjoyMovieReward && movieRewardPlacement != null)
                    {
                        movieRewardPlacement.ShowContent();
                    }

                    // The volume is saved before it is muted, and only under the same conditions
                    // as ShowContent. This lets VideoComplete restore the right level.
                    if (hasTapjoyMovieReward && movieRewardPlacement != null && GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON))
                    {
                        currentBGMVolume = BgmManager.GetVolume();
                        BgmManager.SetVolume(0);
                    }
                    break;
                case WindowResponse.Reply.Cancel:
                    break;
                case WindowResponse.Reply.Deny:
                    break;
            }
        }
        , false
        , UIAnchor.Side.Center //pos_x ,pos_y  数値指定された場合はサイド位置設定は違う
        , PANEL_TYPE.UI_DIALOG	,true
    );
    }

    /// <summary>
    /// Called by the next button and usable by the result panels that receive this component. Every
    /// Start* coroutine polls the flag it sets.
    /// </summary>
    public void Next()
    {
        m_next_mode = true;
    }

    /// <summary>
    /// Instantiates the level panel under m_contents_root, builds it for the current m_result_type,
    /// plays its intro animation to the end, fills in resources, and only then binds the next
    /// button.
    /// </summary>
    IEnumerator CreateContents01()
    {
        GameObject go = SceneManager.Instantiate(m_contents01_prefab) as GameObject;
        m_contents01 = go.GetComponent<UIResultLevel>();
        // Assigning transform.parent keeps the world transform. The local scale and position are
        // then reset so the panel sits at the root's origin at unit scale.
        m_contents01.gameObject.transform.parent = m_contents_root.transform;
        m_contents01.gameObject.transform.localScale = Vector3.one;
        m_contents01.gameObject.transform.localPosition = Vector3.zero;
        m_contents01.gameObject.transform.localScale = Vector3.one;
        m_contents01.m_owner = this;

        // QUEST and GUILD share the normal layout and RAID uses the raid layout, so m_result_type
        // must be set before this coroutine starts.
        switch (m_result_type)
        {
            case ResultType.QUEST:
            case ResultType.GUILD:
                m_contents01.CreateNormal();
                break;
            case ResultType.RAID:
                m_contents01.CreateRaid();
                break;
        }

        m_contents01.GetComponent<Animation>().Play();
        while (m_contents01.GetComponent<Animation>().isPlaying) yield return null;

        //リザルトの準備物設置
        switch (m_result_type)
        {
            case ResultType.QUEST:
            case ResultType.GUILD:
                m_contents01.SetResouce();
                m_contents01.SetDamageRate();
                break;
            case ResultType.RAID:
                m_contents01.SetResouce();
                break;
        }
        // The next button is bound only after the animation, so a press during the intro does not
        // call Next from this class.
        m_next_button.onClick = OnClickNext;
    }

    void DestroyContents01()
    {
        Destroy(m_contents01.gameObject);
    }

    /// <summary>
    /// Unlike the other panels, the item panel is parented to this object's own transform, not to
    /// m_contents_root.
    /// </summary>
    void CreateContents02()
    {
        GameObject go = SceneManager.Instantiate(m_contents02_prefab) as GameObject;
        m_contents02 = go.GetComponent<UIResultItem>();
        m_contents02.gameObject.transform.parent = this.transform;
        m_contents02.gameObject.transform.localScale = Vector3.one;
        m_contents02.gameObject.transform.localPosition = Vector3.zero;
        m_contents02.m_owner = this;
    }

    /// <summary>
    /// A win needs both the game parameter's win state and the quest battle having ended. A win
    /// flag without IsQuestBattleEnd counts as a loss.
    /// </summary>
    public bool IsWin()
    {
        if (m_game_param.IsWin())
        {
            if (m_game_param.IsQuestBattleEnd())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the one end-of-battle report for this battle. Prototype and edit-mode battles only
    /// mark the connection as ended, and edit mode also calls EditMain.EndBattle. Every other
    /// battle goes to the End* method for its kind, whose callback later sets m_is_connect_end.
    /// </summary>
    void RequestEndBattle()
    {
        if (PrototypeTitle.s_btl_start_data != null)
        {
            m_is_connect_end = true;
        }
        else if (EditMain.s_btl_start_data != null)
        {
            EditMain.Instance.EndBattle();
            m_is_connect_end = true;
        }
        else
        {
            bool is_win = IsWin();
            bool is_pvp = GameWork.s_map_start_data.m_is_pvp_battle;
            bool is_ga = GameWork.s_map_start_data.m_is_ga_battle;
            bool is_guild = GameWork.s_map_start_data.m_is_guild_chain_battle;
            bool is_gvg = GameWork.s_map_start_data.m_is_gvg_chain_battle;
            bool is_simu = GameWork.s_map_start_data.IsSimulationBattle;
            bool is_reg = GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle;

            bool is_raid = false;
            bool is_tower = false;
            SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
            if (quest_data != null)
            {
                switch (quest_data.type)
                {
                    case GameDef.QUEST_RAID:
                    case GameDef.QUEST_RAID_EVNET:
                        is_raid = true;
                        break;
                    case GameDef.QUEST_TOWER:
                        is_tower = true;
                        break;
                }
            }

            //リソースは前回のリザルト画面で表示不整合がないように加算したリソースを送信
            int got_gold = m_result_data.m_got_resouce[0];
            int got_food = m_result_data.m_got_resouce[1];
            // Time used is m_time_limit minus m_timer, truncated toward zero. For example, 180 and
            // 42.7 give 137.
            int battle_time = (int)(m_game_param.m_time_limit - m_game_param.m_timer);
            long[] result_user_ship_id = m_result_data.m_user_ship_id;
            float[] result_atk_pos_x = m_result_data.m_atk_pos_x;
            float[] result_atk_pos_y = m_result_data.m_atk_pos_y;
            // Item counts are sent only on a win; a loss reports 0 for both.
            int item_num = is_win ? m_result_data.m_got_item_count : 0;
            int sp_item_num = is_win ? m_result_data.m_sp_item_count : 0;

            long quest_battle_id = GameWork.s_map_start_data.m_quest_battle_id;

            // The cleared flag is written to the map start data before any request is sent.
            GameWork.s_map_start_data.m_is_battle_cleared = is_win;
            // Routing order is conquest, Grand Arena, PvP, guild chain, GvG, raid, tower, then
            // normal quest. Within Grand Arena and PvP, a simulation is checked before a
            // regulation battle.
            if (ConquestUtil.IsConquestBattle())
            {
                EndConquestBattle(GameWork.s_btl_start_data.conquest_base_id,
                    (is_win ? 1 : 0), battle_time);
            }
            else if (is_ga)
            {
                if (is_simu)
                {
                    EndGASimulationBattle(quest_battle_id, got_gold, got_food, battle_time);
                }
                else
                {
                    EndGABattle(quest_battle_id, got_gold, got_food, battle_time);
                }
            }
            else if (is_pvp)
            {
                if (is_simu)
                {
                    EndPvPSimulationBattle(quest_battle_id,
                        (is_win ? 1 : 0),
                        m_result_data.m_got_star_count,
                        got_gold, got_food, battle_time);
                }
                else if (is_reg)
                {
                    EndRegulationPvPBattle(quest_battle_id,
                        (is_win ? 1 : 0),
                        m_result_data.m_got_star_count,
                        got_gold, got_food, battle_time);
                }
                else
                {
                    EndPvPBattle(quest_battle_id,
                        (is_win ? 1 : 0),
                        m_result_data.m_got_star_count,
                        got_gold, got_food, battle_time);
                }
            }
            else if (is_guild)
            {
                EndGuildChainBattle((is_win ? 1 : 0), battle_time);
            }
            else if (is_gvg)
            {
                EndGvGChainBattle((is_win ? 1 : 0), battle_time);
            }
            else if (is_raid)
            {
                // A raid is sent through EndQuestBattle with the selected boss id and eid. A
                // non-zero id makes it take the raid request branch.
                EndQuestBattle(
                    quest_battle_id,
                    (is_win ? 1 : 0),
                    m_result_data.m_got_star_count,
                    got_gold,
                    got_food,
                    result_user_ship_id,
                    result_atk_pos_x,
                    result_atk_pos_y,
                    item_num,
                    sp_item_num,
                    battle_time,
                    RaidWork.Data.SelectedBoss.id,
                    RaidWork.Data.SelectedBoss.eid
                );
            }
            else if (is_tower)
            {
                // Damage score is the percentage of the player's ship HP lost, truncated and
                // floored at 0. For example, an HP ratio of 0.25 gives (1 − 0.25) × 100 = 75.
                int score_damage = Mathf.Max(0, (int)((1.0f - m_game_param.m_ship_hps[(int)PLAYER_TYPE.PLAYER].GetRatio()) * 100));
                // The same difference as battle_time, but kept as a float and floored at 0.
                float score_time = Mathf.Max(0, m_game_param.m_time_limit - m_game_param.m_timer);
                EndTowerQuestBattle(quest_battle_id,
                    (is_win ? 1 : 0),
                    m_result_data.m_got_star_count,
                    got_gold,
                    got_food,
                    result_user_ship_id,
                    result_atk_pos_x,
                    result_atk_pos_y,
                    item_num,
                    sp_item_num,
                    battle_time,
                    score_damage,
                    score_time);
            }
            else
            {
                EndQuestBattle(quest_battle_id,
                    (is_win ? 1 : 0),
                    m_result_data.m_got_star_count,
                    got_gold,
                    got_food,
                    result_user_ship_id,
                    result_atk_pos_x,
                    result_atk_pos_y,
                    item_num,
                    sp_item_num,
                    battle_time,
                    0,
                    0);
            }
        }

        // When the test flag is on, dummy rewards and crews are written into the battle result
        // after the request has been issued.
        if (BtlDef.TEST_RESULT)
        {
            SetDummyData();
            return;
        }
    }


    /// <summary>
    /// Picks one of three requests. An expedition quest, judged by the last quest's base type,
    /// sends saved ship and hero states. A non-zero raid_boss_id sends the raid request. Anything
    /// else sends the normal quest request. A normal quest passes raid id 0.
    /// </summary>
    void EndQuestBattle(long quest_battle_id, int is_success, int point, int gold, int food,
        long[] user_ship_id, float[] atk_pos_x, float[] atk_pos_y, int item_num, int sp_item_num, int battle_time,
        long raid_boss_id, int raid_boss_eid)
    {
        if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == GameDef.QUEST_EXPEDITION)
        {
            // A give-up counts only when the battle was not won. On a give-up the saved states are
            // not updated, and the strings below are built from whatever the dictionaries already
            // hold.
            bool is_givup = m_game_param.m_is_give_up_end_menu && is_success != 1;
            //結果を保存
            if (!is_givup)
            {
                // The player's ships are saved with mother_suvive set, so a fully destroyed mother
                // ship keeps 1 HP on one facility.
                SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_my_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship, true);
                SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_my_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero, false);
            }

            string exped_result_ship_my;
            string exped_result_ship_facility_my;
            string exped_result_hero_my;
            GetShipFacilityString(BtlMain.GetBtlMain().m_start_data.save_my_ship, out exped_result_ship_my, out exped_result_ship_facility_my);
            GetHeroString(BtlMain.GetBtlMain().m_start_data.save_my_hero, out exped_result_hero_my);

            string exped_result_ship_enemy;
            string exped_result_ship_facility_enemy;
            string exped_result_hero_enemy;
            // On a win the enemy fields are sent as empty strings. On a loss the enemy's state is
            // saved (unless the user gave up) and then serialised.
            if (is_success == 1)
            {
                exped_result_ship_enemy = string.Empty;
                exped_result_ship_facility_enemy = string.Empty;
                exped_result_hero_enemy = string.Empty;
            }
            else
            {
                if (!is_givup)
                {
                    SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, BtlMain.GetBtlMain().m_player[(int)PLAYER_TYPE.ENEMY].m_ship, false);
                    SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, BtlMain.GetBtlMain().m_player[(int)PLAYER_TYPE.ENEMY].m_hero, false);
                }
                GetShipFacilityString(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, out exped_result_ship_enemy, out exped_result_ship_facility_enemy);
                GetHeroString(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, out exped_result_hero_enemy);
            }

            m_Connector.Request(GameEndExpeditionBattleRequest.Create(quest_battle_id, is_success, point,
                exped_result_ship_my, exped_result_ship_facility_my, exped_result_hero_my,
                exped_result_ship_enemy, exped_result_ship_facility_enemy, exped_result_hero_enemy
            ), CallbackEndExpeditionBattle);
        }
        else if (raid_boss_id != 0)
        {
            string damage_map_string = string.Empty;
            string damage_string = string.Empty;
            string fightin_power_string = string.Empty;
            // The three extra strings are built only when SEND_CHEAT_DATA_QUEST is enabled.
            // Otherwise empty strings are sent in their place.
            if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_QUEST))
            {
                damage_map_string = GetResultObjectParamString();
                damage_string = GetResultDamageString();
                fightin_power_string = GetResultFightingPowerString();
            }
            // The success value is handed to StaticWorkGlory before the request, so it is set even
            // if the request fails.
            GameWork.GetWork<StaticWorkGlory>().SetSuccess(is_success);
            m_Connector.Request(
                GameEndRaidQuestBattleRequest.Create(
                    quest_battle_id,
                    raid_boss_id,
                    is_success,
                    point,
                    gold,
                    food,
                    m_Connector.GetUnderScoreString(user_ship_id),
                    m_Connector.GetUnderScoreString(atk_pos_x),
                    m_Connector.GetUnderScoreString(atk_pos_y),
                    m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_id.ToArray()),
                    m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_lv.ToArray()),
                    m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_id.ToArray()),
                    m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_lv.ToArray()),
                    item_num,
                    sp_item_num,
                    battle_time,
                    damage_map_string,
                    damage_string,
                    fightin_power_string,
                    raid_boss_eid
                ),
                CallbackEndRaidQuestBattle
            );
        }
        else
        {
            string damage_map_string = string.Empty;
            string damage_string = string.Empty;
            string fightin_power_string = string.Empty;
            if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_QUEST))
            {
                damage_map_string = GetResultObjectParamString();
                damage_string = GetResultDamageString();
                fightin_power_string = GetResultFightingPowerString();
            }
            GameWork.GetWork<StaticWorkGlory>().SetSuccess(is_success);
            //バトル終了報告
            m_Connector.Request(GameEndQuestBattleRequest.Create(quest_battle_id,
                is_success,
                point,
                gold,
                food,
                m_Connector.GetUnderScoreString(user_ship_id),
                m_Connector.GetUnderScoreString(atk_pos_x),
                m_Connector.GetUnderScoreString(atk_pos_y),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_lv.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_lv.ToArray()),
                item_num, sp_item_num, battle_time, damage_map_string, damage_string, fightin_power_string
            ), CallbackEndQuestBattle);
        }
    }

    /// <summary>
    /// Same payload as the normal quest request, plus the damage score and time score worked out in
    /// RequestEndBattle. The reply goes to CallbackEndTowerQuestBattle.
    /// </summary>
    void EndTowerQuestBattle(long quest_battle_id, int is_success, int point, int gold, int food,
        long[] user_ship_id, float[] atk_pos_x, float[] atk_pos_y, int item_num, int sp_item_num, int battle_time,
        int score_damage, float score_time)
    {
        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_QUEST))
        {
            damage_map_string = GetResultObjectParamString();
            damage_string = GetResultDamageString();
            fightin_power_string = GetResultFightingPowerString();
        }
        GameWork.GetWork<StaticWorkGlory>().SetSuccess(is_success);
        m_Connector.Request(
            GameEndTowerQuestBattleRequest.Create(
                quest_battle_id,
                is_success,
                point,
                gold,
                food,
                m_Connector.GetUnderScoreString(user_ship_id),
                m_Connector.GetUnderScoreString(atk_pos_x),
                m_Connector.GetUnderScoreString(atk_pos_y),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_lv.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_lv.ToArray()),
                item_num,
                sp_item_num,
                battle_time,
                damage_map_string,
                damage_string,
                fightin_power_string,
                score_damage,
                score_time
            ),
            CallbackEndTowerQuestBattle
        );
    }

    /// <summary>
    /// Writes one SvSaveShip per ship into ships_org, keyed by user ship id. Existing entries for
    /// those ids are replaced, and entries for other ids are kept.
    /// </summary>
    public static void SaveSvExpeditionSaveShip(Dictionary<long, SvSaveShip> ships_org, Ship[] ships, bool mother_suvive, bool all_recover = false)
    {
        foreach (Ship ship in ships)
        {
            SvSaveShip save_ship = new SvSaveShip();
            int basic_facility_num = 0;
            int add_facility_num = 0;

            //設置数取得
            foreach (ShipObject shipObject in ship.GetShipObject())
            {
                if (shipObject.IsBasicFacility) basic_facility_num++;
                else add_facility_num++;
            }

            //確保
            save_ship.user_ship_id = ship.m_ship_all_data.key;
            save_ship.basic_facility_hp = new int[basic_facility_num];
            save_ship.add_facility_hp = new int[add_facility_num];

            //保存
            int basic_cnt = 0;
            int add_cnt = 0;
            int all_hp = 0;
            foreach (ShipObject shipObject in ship.GetShipObject())
            {
                if (shipObject.IsBasicFacility)
                {
                    // With all_recover each slot gets the facility's max HP, otherwise its current
                    // HP. The values are truncated to int.
                    if (all_recover)
                    {
                        save_ship.basic_facility_hp[basic_cnt++] = (int)shipObject.GetMaxHP();
                    }
                    else
                    {
                        save_ship.basic_facility_hp[basic_cnt++] = (int)shipObject.GetHP();
                    }
                }
                else
                {
                    if (all_recover)
                    {
                        save_ship.add_facility_hp[add_cnt++] = (int)shipObject.GetMaxHP();
                    }
                    else
                    {
                         save_ship.add_facility_hp[add_cnt++] = (int)shipObject.GetHP();
                     }
                }
                // The total uses current HP even when all_recover writes max HP, so the
                // mother-ship check below sees the real battle state.
                all_hp += (int)shipObject.GetHP();
            }

            //　母艦生存必須の場合、完全撃破回避不当ロジック
            if (mother_suvive)
            {
                ClShipData src_ship = DataTableManager.GetData<ClShipData>(ship.m_ship_id);
                // Applies only when every facility is at 0 HP and the master data says the ship
                // type is MOTHER. Slot 0 of the basic array is then set to 1, which needs at least
                // one basic facility.
                if (all_hp == 0 && src_ship.ship_type == BTL_SHIP_TYPE.MOTHER)
                {
                    save_ship.basic_facility_hp[0] = 1;
                }
            }

            ships_org[save_ship.user_ship_id] = save_ship;
        }
    }

    /// <summary>
    /// Builds two underscore-joined strings from the saved ships, one for basic and one for
    /// additional facilities. Each ship adds its id, its facility count and then each HP. For
    /// example, ship 5 with basic HP [100, 0] followed by ship 7 with none gives "5_2_100_0_7_0".
    /// </summary>
    public static void GetShipFacilityString(Dictionary<long, SvSaveShip> ships_org, out string basic, out string add)
    {
        basic = string.Empty;
        add = string.Empty;
        foreach (SvSaveShip one in ships_org.Values)
        {
            if (basic != string.Empty) basic += "_";
            if (add != string.Empty) add += "_";

            basic += one.user_ship_id.ToString() + "_" + one.basic_facility_hp.Length;
            if (one.basic_facility_hp.Length > 0)
            {
                foreach (int hp in one.basic_facility_hp)
                {
                    basic += "_" + hp;
                }
            }

            add += one.user_ship_id.ToString() + "_" + one.add_facility_hp.Length;
            if (one.add_facility_hp.Length > 0)
            {
                foreach (int aa in one.add_facility_hp)
                {
                    add += "_" + aa;
                }
            }
        }
    }

    /// <summary>
    /// Saves each hero's state into heroes_org by user hero id. Heroes whose team index is not 0
    /// are skipped unless is_fort is true.
    /// </summary>
    public static void SaveSvExpeditionSaveHero(Dictionary<long, SvSaveHero> heroes_org, CharaHero[] heroes, bool is_fort, bool all_recover = false)
    {
        foreach (CharaHero hero in heroes)
        {
            if ((hero.m_team_idx != 0) && (!is_fort)) continue;

            SvSaveHero save_hero = new SvSaveHero();
            save_hero.user_hero_id = hero.m_user_hero_id;
            if (all_recover)
            {
                save_hero.hp = 1000;
            }
            else
            {
                // HP is stored per thousand of max HP, truncated. For example, 350 of 1000 gives
                // 350. With all_recover it is set to 1000.
                save_hero.hp = (int)((float)hero.m_param.hp / (float)hero.m_param.max_hp * (float)1000);
            }
            //　少数の関係があるので生き残り回避
            if ((save_hero.hp == 0) && (hero.m_param.hp > 0)) save_hero.hp = 1;
            // Both skill timers are multiplied by 1000 and truncated to int.
            save_hero.skill = (int)(hero.m_skill_controller.m_skill_timer * 1000.0f);
            save_hero.skill_wait = (int)(hero.m_skill_controller.m_wait_timer * 1000.0f);
            heroes_org[save_hero.user_hero_id] = save_hero;
        }
    }

    /// <summary>
    /// Joins each saved hero as id, hp, skill and skill_wait with underscores, and joins the heroes
    /// with underscores too. For example, (3, 500, 1200, 0) and (4, 0, 0, 0) give
    /// "3_500_1200_0_4_0_0_0".
    /// </summary>
    public static void GetHeroString(Dictionary<long, SvSaveHero> heroes_org, out string hero_str)
    {
        hero_str = string.Empty;
        foreach (SvSaveHero one in heroes_org.Values)
        {
            if (hero_str != string.Empty) hero_str += "_";
            hero_str += one.user_hero_id + "_" + one.hp + "_" + one.skill + "_" + one.skill_wait;
        }
    }

    /// <summary>
    /// On success it stores the server result, user data, level-up data, unlocked quest id,
    /// discovered enemy and the Tapjoy flag. It marks the return to the map, ends the connection
    /// and hides the video reward button. If the cast fails, only the last three steps run. On
    /// failure nothing changes and the flow keeps waiting.
    /// </summary>
    void CallbackEndQuestBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndQuestBattleResponse ret = response as GameEndQuestBattleResponse;
            if (ret != null)
            {
                GameWork.s_btl_result_data.result_data = ret.result;
                GameWork.s_btl_result_data.user_data = ret.user_data;
                m_sv_levelup_data = ret.levelup;
                GameWork.s_btl_result_data.open_locked_quest_id = ret.open_quest_id;
                GameWork.s_btl_result_data.discovered_enemy = ret.discovered_enemy;
                GameWork.s_btl_result_data.is_tapjoy_btn_enable = ret.is_tapjoy_btn_enable == 1;
            }
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;

            //Tapjoy無効
            m_movie_reward_button.gameObject.SetActive(false);
        }
    }

    void CallbackEndRaidQuestBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndRaidQuestBattleResponse ret = response as GameEndRaidQuestBattleResponse;
            if (ret != null)
            {
                GameWork.s_btl_result_data.result_data = ret.result;
                GameWork.s_btl_result_data.user_data = ret.user_data;
                m_sv_levelup_data = ret.levelup;
                GameWork.s_btl_result_data.open_locked_quest_id = ret.open_quest_id;
                GameWork.s_btl_result_data.discovered_enemy = ret.discovered_enemy;
            }
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Casts without a null check and stores only the result, so the response must be a
    /// GameEndExpeditionBattleResponse.
    /// </summary>
    void CallbackEndExpeditionBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndExpeditionBattleResponse ret = response as GameEndExpeditionBattleResponse;
            GameWork.s_btl_result_data.result_data = ret.result;
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    void CallbackEndTowerQuestBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndTowerQuestBattleResponse ret = response as GameEndTowerQuestBattleResponse;
            if (ret != null)
            {
                GameWork.s_btl_result_data.result_data = ret.result;
                GameWork.s_btl_result_data.user_data = ret.user_data;
                m_sv_levelup_data = ret.levelup;
                GameWork.s_btl_result_data.open_locked_quest_id = ret.open_quest_id;
                GameWork.s_btl_result_data.discovered_enemy = ret.discovered_enemy;

                // Only the tower callback also keeps the whole response in
                // GameWork.BattleEndResponse.
                GameWork.BattleEndResponse = ret;
            }
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    //テスト用　結果報酬を大量に生成
    void SetDummyData()
    {
        //テスト用配布物
        int max = 10 + 10;
        if (GameWork.s_btl_result_data.result_data == null)
            GameWork.s_btl_result_data.result_data = new SvQuestResultData();
        GameWork.s_btl_result_data.result_data.rewards = new SvQuestRewardData[max];
        for (int r = 0; r < max; r++)
        {
            GameWork.s_btl_result_data.result_data.rewards[r] = new SvQuestRewardData();
            GameWork.s_btl_result_data.result_data.rewards[r].reward_data = new SvItemData();
            GameWork.s_btl_result_data.result_data.rewards[r].reward_data.category = r;
            GameWork.s_btl_result_data.result_data.rewards[r].reward_data.id = 1;
            GameWork.s_btl_result_data.result_data.rewards[r].reward_data.num = r;
        }
        //クルードロップ
        GameWork.s_btl_result_data.result_data.crews = new SvQuestRewardCrewData[10];
        for (int r = 0; r < GameWork.s_btl_result_data.result_data.crews.Length; r++)
        {
            GameWork.s_btl_result_data.result_data.crews[r] = new SvQuestRewardCrewData();
        }

    }

    /// <summary>
    /// Sends nothing when the common URL is empty. In that case no callback runs and
    /// m_is_connect_end stays false. Regulation battles get the shorter regulation request, and the
    /// others send defeat lists and all three extra strings. Both include the replay command
    /// string.
    /// </summary>
    void EndPvPBattle(long quest_battle_id, int is_success, int point, int gold, int food, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;
        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_PVP))
        {
            damage_map_string = GetResultObjectParamString(true);
            damage_string = GetResultDamageString();
            fightin_power_string = GetResultFightingPowerString();
        }

        if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
        {
            m_Connector.Request(GameEndRegulationPvPBattleRequest.Create(quest_battle_id, is_success, point, gold, food, battle_time,
                BtlMain.GetBtlMain().m_replay_controller.CreateReplayCommandString(), damage_map_string
            ), CallbackEndRegulationPvPBattle);
        }
        else
        {
            m_Connector.Request(GameEndPvPBattleRequest.Create(quest_battle_id, is_success, point, gold, food, battle_time,
                BtlMain.GetBtlMain().m_replay_controller.CreateReplayCommandString(),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_ship_lv.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_id.ToArray()),
                m_Connector.GetUnderScoreString(m_game_param.m_defeat_hero_lv.ToArray()),
                damage_map_string, damage_string, fightin_power_string
            ), CallbackEndPvPBattle);
        }
    }

    /// <summary>
    /// Stores the PvP result and copies open state, rank and rank point into the cached league data
    /// when it exists. While the league is aggregating, the cached league_id is reset to 0. The
    /// reward button is shown only if the server allows it.
    /// </summary>
    void CallbackEndPvPBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndPvPBattleResponse ret = (GameEndPvPBattleResponse)response;
            m_pvp_result_data = ret.result;
            bool isTapjoyAvailable = ret.is_tapjoy_btn_enable == 1;

            if (UserDataManager.LeaguePvP != null)
            {
                UserDataManager.LeaguePvP.open_state = m_pvp_result_data.open_state;
                UserDataManager.LeaguePvP.rank = m_pvp_result_data.my_rank;
                UserDataManager.LeaguePvP.point = m_pvp_result_data.my_rank_point;
                if ( LeagueUtil.IsAggregating( UserDataManager.LeaguePvP.open_state ) )
                {
                    UserDataManager.LeaguePvP.league_id = 0;
                }
            }
            m_sv_levelup_data = ret.levelup;
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;

            if (isTapjoyAvailable)
            {
                m_movie_reward_button.gameObject.SetActive(true);
                m_movie_reward_button.onClick = OnClickMovieReward;
                m_movie_reward_text.text = Localization.Get("TAPJOY_MOVIE_REWARD_BUTTON_BP_TEXT");
            }
        }
    }


    /// <summary>
    /// A simulation sends no request. The callback is called at once with success, so the
    /// connection is marked ended before RequestEndBattle returns.
    /// </summary>
    void EndPvPSimulationBattle(long quest_battle_id, int is_success, int point, int gold, int food, int battle_time)
    {
        CallbackEndPvPSimulationBattle(true, null);
    }

    void CallbackEndPvPSimulationBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Sends the regulation result with the replay command string and, when enabled, the encrypted
    /// object-parameter string. The damage and fighting-power strings are built but not sent.
    /// </summary>
    void EndRegulationPvPBattle(long quest_battle_id, int is_success, int point, int gold, int food, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;
        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_PVP))
        {
            damage_map_string = GetResultObjectParamString(true);
            damage_string = GetResultDamageString();
            fightin_power_string = GetResultFightingPowerString();
        }
        m_Connector.Request(GameEndRegulationPvPBattleRequest.Create(quest_battle_id, is_success, point, gold, food, battle_time,
            BtlMain.GetBtlMain().m_replay_controller.CreateReplayCommandString(), damage_map_string
        ), CallbackEndRegulationPvPBattle);
    }

    /// <summary>
    /// Stores only the result and ends the connection. League data and the Tapjoy button are not
    /// touched here.
    /// </summary>
    void CallbackEndRegulationPvPBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndRegulationPvPBattleResponse ret = (GameEndRegulationPvPBattleResponse)response;
            m_pvp_result_data = ret.result;
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// The extra strings come from values kept in the battle start data, and the object parameters
    /// are encrypted. The request needs at least three ga_win entries and the replay start and end
    /// frame arrays.
    /// </summary>
    void EndGABattle(long quest_battle_id, int gold, int food, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;

        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_GA))
        {
            damage_map_string = ServerParamsUtil.Encrypt(GameWork.s_btl_start_data.ga_object_param.ToString(), true);
            damage_string = GameWork.s_btl_start_data.ga_damage.ToString();
            fightin_power_string = GameWork.s_btl_start_data.ga_fighting_power.ToString();
        }
        BtlStartData start = GameWork.s_btl_start_data;
        m_Connector.Request(GameEndGABattleRequest.Create(quest_battle_id, start.ga_win[0], start.ga_win[1], start.ga_win[2], gold, food, battle_time, m_Connector.GetUnderScoreString(start.replay_start_frame), m_Connector.GetUnderScoreString(start.replay_end_frame), damage_map_string, damage_string, fightin_power_string), CallbackEndGABattle);
    }

    /// <summary>
    /// Mirrors the PvP callback for the Grand Arena league cache and shows the button with the DP
    /// label when the server allows it.
    /// </summary>
    void CallbackEndGABattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndGABattleResponse ret = (GameEndGABattleResponse)response;
            m_ga_result_data = ret.result;
            bool isTapjoyAvailable = ret.is_tapjoy_btn_enable == 1;

            if (UserDataManager.LeagueGA != null)
            {
                UserDataManager.LeagueGA.open_state = m_ga_result_data.open_state;
                UserDataManager.LeagueGA.rank = m_ga_result_data.my_rank;
                UserDataManager.LeagueGA.point = m_ga_result_data.my_rank_point;
                if ( LeagueUtil.IsAggregating( UserDataManager.LeagueGA.open_state ) )
                {
                    UserDataManager.LeagueGA.league_id = 0;
                }
            }
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;

            if (isTapjoyAvailable)
            {
                m_movie_reward_button.gameObject.SetActive(true);
                m_movie_reward_button.onClick = OnClickMovieReward;
                m_movie_reward_text.text = Localization.Get("TAPJOY_MOVIE_REWARD_BUTTON_DP_TEXT");
            }
        }
    }

    void EndGASimulationBattle(long quest_battle_id, int gold, int food, int battle_time)
    {
        CallbackEndGASimulationBattle(true, null);
    }

    void CallbackEndGASimulationBattle(bool success, ServerWebResponse response)
    {
        Debug.Log("CallbackEndGASimulationBattle!!!");
        if (success)
        {
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Saves both sides' ship and hero states but sends only the enemy's strings. In a fort battle,
    /// enemy heroes outside team 0 are included as well.
    /// </summary>
    void EndGuildChainBattle(int is_success, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;

        string exped_result_ship_enemy;
        string exped_result_ship_facility_enemy;
        string exped_result_hero_enemy;

        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_QUEST))
        {
            damage_map_string = GetResultObjectParamString();
            damage_string = GetResultDamageString();
            fightin_power_string = GetResultFightingPowerString();
        }

        bool is_fort = BtlMain.GetBtlMain().IsFortBattle();

        //結果を保存
        SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_my_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship, false);
        SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_my_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero, false);
        SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship, false);
        SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero, is_fort);
        GetShipFacilityString(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, out exped_result_ship_enemy, out exped_result_ship_facility_enemy);
        GetHeroString(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, out exped_result_hero_enemy);


        m_Connector.Request(GameGuildChainEndQuestBattleRequest.Create(QuestUtil.GetLastQuestId(), UserDataManager.GuildID,
                                                                    GameWork.s_btl_start_data.guild_chain_attack_id,
                                                                    is_success,
                                                                    exped_result_ship_enemy,
                                                                    exped_result_ship_facility_enemy,
                                                                    exped_result_hero_enemy,
                                                                    battle_time,
                                                                    damage_map_string,
                                                                    damage_string,
                                                                    fightin_power_string)
                            , CallbackEndGuildChainBattle, false, true, Guild.GuildErrorHandler);


        // 通信受け取ると、リザルトが返ってくるので、その関数へ処理を飛ばす

    }
    /// <summary>
    /// Clears the battle result data, so later checks of result_data see no rewards or crews from
    /// this battle.
    /// </summary>
    void CallbackEndGuildChainBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGuildChainEndQuestBattleResponse ret = (GameGuildChainEndQuestBattleResponse)response;
            m_guild_chain_result_data = ret.result;
            // ギルドチェインバトルの試合終了サーバーからの返事を受け取ったとき
            GameWork.s_btl_result_data.result_data = null;

            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Counts the enemy's destroyed objects whose recover type is GVG_TREASURE_RECOVER and
    /// subtracts the count from before the battle. For example, 5 destroyed now with 2 at the start
    /// gives 3 points.
    /// </summary>
    void EndGvGChainBattle(int is_success, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;

        string exped_result_ship_enemy;
        string exped_result_ship_facility_enemy;
        string exped_result_hero_enemy;
        string damage_map_string = string.Empty;
        string damage_string = string.Empty;
        string fightin_power_string = string.Empty;

        int my_got_count = 0;
        foreach (Ship org_ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship)
        {
            foreach (ShipObject org_so in org_ship.GetShipObject())
            {
                if (org_so.m_cl_ship_obj_data.recover_data == RECOVER_DATA.GVG_TREASURE_RECOVER && !org_so.IsLive())
                {
                    my_got_count++;
                }
            }
        }

        m_gvg_got_point = my_got_count - BtlMain.GetBtlMain().m_start_data.gvg_box_got;

        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_QUEST))
        {
            damage_map_string = GetResultObjectParamString();
            damage_string = GetResultDamageString();
            fightin_power_string = GetResultFightingPowerString();
        }

        //結果を保存
        SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_my_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship, false);
        SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_my_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero, false);
        SaveSvExpeditionSaveShip(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship, false);
        SaveSvExpeditionSaveHero(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero, false);
        GetShipFacilityString(BtlMain.GetBtlMain().m_start_data.save_enemy_ship, out exped_result_ship_enemy, out exped_result_ship_facility_enemy);
        GetHeroString(BtlMain.GetBtlMain().m_start_data.save_enemy_hero, out exped_result_hero_enemy);

        // Along with the enemy state strings, the request carries the GvG location, the attack id,
        // the gained points and the replay command string.
        m_Connector.Request(GameGvgEndBattleRequest.Create(GameWork.s_map_start_data.m_gvg_location,
                                                                    GameWork.s_btl_start_data.gvg_chain_attack_id,
                                                                    is_success,
                                                                    exped_result_ship_enemy,
                                                                    exped_result_ship_facility_enemy,
                                                                    exped_result_hero_enemy,
                                                                    battle_time,
                                                                    damage_map_string,
                                                                    damage_string,
                                                                    fightin_power_string,
                                                                    m_gvg_got_point,
                                                                    BtlMain.GetBtlMain().m_replay_controller.CreateReplayCommandString()
                                                                    )
                            , CallbackEndGvGChainBattle, false, true, Guild.GuildErrorHandler);

        // 通信受け取ると、リザルトが返ってくるので、その関数へ処理を飛ばす

    }
    void CallbackEndGvGChainBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGvgEndBattleResponse ret = (GameGvgEndBattleResponse)response;
            m_gvg_result_data = ret.result;
            GameWork.s_btl_result_data.result_data = null;

            // Unlike every other callback here, this one sets the battle-return flag to false.
            GameWork.s_map_start_data.m_is_battle_return = false;
            m_is_connect_end = true;
        }
    }


    /// <summary>
    /// Sends only the base id, success, battle time and, when SEND_CHEAT_DATA_PVP is enabled, the
    /// encrypted object-parameter string.
    /// </summary>
    void EndConquestBattle(int base_id, int is_success, int battle_time)
    {
        if (NetworkContext.commonURL == string.Empty)
            return;
        string damage_map_string = string.Empty;
        if (GameFunction.IsEnabled(GameFunction.EnableType.SEND_CHEAT_DATA_PVP))
        {
            damage_map_string = GetResultObjectParamString(true);
        }

        m_Connector.Request(GameEndConquestBattleRequest.Create(base_id, is_success
            , damage_map_string
            , battle_time
        ), CallbackEndConquestBattle);
    }

    void CallbackEndConquestBattle(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameEndConquestBattleResponse ret = (GameEndConquestBattleResponse)response;
            GameWork.s_map_start_data.m_is_battle_return = true;
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Clears the shared flag, reads the selected raid quest id before the request, rebuilds the
    /// raid work data from the response, and then applies the resources of that earlier quest.
    /// </summary>
    void RequestRaidMap()
    {
        m_is_connect_end = false;
        int last_quest_id = RaidWork.Data.SelectedQuestID;
        m_Connector.Request(GameGetRaidMapRequest.Create(0, 0, 0), (success, response) =>
        {
            if (success)
            {
                //データを保存
                GameGetRaidMapResponse data = (GameGetRaidMapResponse)response;
                RaidWork.Create(data, false);

                //日替わりボスボーナスの為、元データを渡す
                RaidWork.Data.SetResouceByLastQuest(last_quest_id);
                m_is_connect_end = true;
            }
        });
    }

    /// <summary>
    /// Clears the shared flag before sending. Prototype and edit-mode battles end at once, and a
    /// battle that never started needs no refresh. An empty common URL returns with the flag still
    /// false.
    /// </summary>
    void RequestGetUserData()
    {
        m_is_connect_end = false;
        if (PrototypeTitle.s_btl_start_data != null)
        {
            m_is_connect_end = true;
            return;
        }

        if (EditMain.s_btl_start_data != null)
        {
            EditMain.Instance.EndBattle();
            m_is_connect_end = true;
            return;
        }

        if (BtlMain.GetBtlMain().m_is_battle_started)
        {
            if (NetworkContext.commonURL == string.Empty)
                return;
            m_Connector.Request(GameGetUserDataRequest.Create()
                                    , CallbackUserData
                                    , true
                                    );
        }
        else
        {
            m_is_connect_end = true;
        }
    }

    /// <summary>
    /// Applies the user data, the guild data, the function flags and the server time in that order,
    /// then ends the connection.
    /// </summary>
    void CallbackUserData(bool success, ServerWebResponse response)
    {
        //通信中断
        if (!success) return;

        GameGetUserDataResponse ret = response as GameGetUserDataResponse;
        UserDataManager.SetUserData(ret.user_data);
        UserDataManager.SetUserGuildData(ret.user_guild_data, ret.guild_name, ret.last_guild_invite_time);
        GameFunction.SetGameFunctionData(ret.functions);
        //サーバー時間同期
        TimeManager.ServerTime = ret.server_time;
        m_is_connect_end = true;
    }

    /// <summary>
    /// Returns true as soon as any reward's item master data, looked up by category, has a result
    /// item type other than OTHER. It returns false when the result or its rewards array is null.
    /// </summary>
    bool ExistRewardItem()
    {
        if (GameWork.s_btl_result_data.result_data == null)
            return false;

        SvQuestRewardData[] reward_datas = GameWork.s_btl_result_data.result_data.rewards;
        if (reward_datas != null)
        {
            for (int reward = 0; reward < reward_datas.Length; reward++)
            {
                ClItemData item = DataTableManager.GetData<ClItemData>(reward_datas[reward].reward_data.category);
                if (item.result_item_type != RESULT_ITEM_TYPE.OTHER)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only when the result exists and has at least one crew entry.
    /// </summary>
    bool ExistDropCrew()
    {
        if (GameWork.s_btl_result_data.result_data == null)
            return false;

        if (GameWork.s_btl_result_data.result_data.crews != null &&
            GameWork.s_btl_result_data.result_data.crews.Length > 0
        )
        {
            return true;
        }
        return false;
    }

    #region BGM
    /// <summary>
    /// Stops any playing sound effects before starting the win or lose jingle.
    /// </summary>
    void SetResultBGM(bool is_win)
    {
        SeManager.StopSE();
        if (is_win)
        {
            SeManager.PlayJingle("ME_01", true);
        }
        else
        {
            SeManager.PlayJingle("ME_02", true);
        }
    }
    #endregion

    /// <summary>
    /// Parents the PvP panel under the content root and opens it with the stored PvP result, the
    /// opponent parameters and the regulation flag. Then it binds the next button.
    /// </summary>
    void OpenPvPContents()
    {
        GameObject go = SceneManager.Instantiate(m_pvp_contents_prefab) as GameObject;
        m_pvp_contents = go.GetComponent<UIResultPvP>();
        m_pvp_contents.transform.parent = m_contents_root.transform;
        m_pvp_contents.transform.localScale = Vector3.one;
        m_pvp_contents.transform.localPosition = Vector3.zero;
        m_pvp_contents.transform.localScale = Vector3.one;
        m_pvp_contents.Open(this, m_Connector, m_pvp_result_data, GameWork.s_btl_start_data.pvp_oponent_param, GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle);
        m_next_button.onClick = OnClickNext;
    }

    void OpenGrandArenaContents()
    {
        GameObject go = SceneManager.Instantiate(m_ga_contents_prefab) as GameObject;
        m_ga_contents = go.GetComponent<UIResultGrandArena>();
        m_ga_contents.transform.parent = m_contents_root.transform;
        m_ga_contents.transform.localScale = Vector3.one;
        m_ga_contents.transform.localPosition = Vector3.zero;
        m_ga_contents.transform.localScale = Vector3.one;
        m_ga_contents.Open(m_ga_result_data);
        m_next_button.onClick = OnClickNext;
    }

    /// <summary>
    /// The simulation panels get this component and the connector through Open. The next button is
    /// not bound here.
    /// </summary>
    void OpenPvPSimulationContents()
    {
        OpenSimulationContents();
        m_simulation_contents.Open(this, m_Connector, new UIResultSimulation.UIResultSimulationPvPParam(this, GameWork.s_btl_start_data.pvp_oponent_param));
    }

    void OpenGASimulationContents()
    {
        OpenSimulationContents();
        m_simulation_contents.Open(this, m_Connector, new UIResultSimulation.UIResultSimulationGAParam(this, GameWork.s_btl_start_data.pvp_oponent_param));
    }

    void OpenSimulationContents()
    {
        GameObject go = SceneManager.Instantiate(m_simulation_result_prefab) as GameObject;
        m_simulation_contents = go.GetComponent<UIResultSimulation>();
        m_simulation_contents.transform.parent = m_contents_root.transform;
        m_simulation_contents.transform.localScale = Vector3.one;
        m_simulation_contents.transform.localPosition = Vector3.zero;
        m_simulation_contents.transform.localScale = Vector3.one;
    }

    void OpenConquestBattelContents()
    {
        GameObject go = SceneManager.Instantiate(m_conquest_contents_prefab) as GameObject;
        m_conquest_contents = go.GetComponent<UIResultConquest>();
        m_conquest_contents.transform.parent = m_contents_root.transform;
        m_conquest_contents.transform.localScale = Vector3.one;
        m_conquest_contents.transform.localPosition = Vector3.zero;
        m_conquest_contents.transform.localScale = Vector3.one;
        m_conquest_contents.Open(this, m_Connector, new UIResultConquest.UIResultConquestBattleParam(this, GameWork.s_btl_start_data.pvp_oponent_param));
        m_next_button.onClick = OnClickNext;
    }

    /// <summary>
    /// Warns separately for gold and food when the old amount plus this battle's gain is over the
    /// old limit. For example, 900 gold plus 200 with a limit of 1000 gives 1100, which shows the
    /// gold message.
    /// </summary>
    void SetResourceOverText()
    {
        int got_gold = m_result_data.m_got_resouce[0];
        int got_food = m_result_data.m_got_resouce[1];

        long gold = s_old_user_param.gold + got_gold;
        long food = s_old_user_param.food + got_food;
        // エラーメッセージ表示
        if (gold > s_old_user_param.gold_max || food > s_old_user_param.food_max)
        {
            if (gold > s_old_user_param.gold_max)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_GOLD"));
            }
            if (food > s_old_user_param.food_max)
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_FOOD"));
            }
        }
    }

    void OpenContentsExploit()
    {
        m_contents_exploit = UIResultExploit.CreateAndOpen(m_game_param);
    }

    /// <summary>
    /// Plays the lose tutorial only for a loss that did not come from the battle-end button, and
    /// waits until it finishes.
    /// </summary>
    System.Collections.IEnumerator RequestTutorial_Lose()
    {
        if (!IsWin() && !BtlMain.GetBtlMain().m_game_param.m_clicked_btl_end_btn) {
            TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.RTS_Lose);
            while (TutorialManager.IsTutorial) { yield return null; }
        }
    }

    /// <summary>
    /// Chosen at the start of each level-panel flow. It selects the layout and setup steps in
    /// CreateContents01 and what SetDispObjs shows.
    /// </summary>
    public enum ResultType
    {
        QUEST,
        GUILD,
        RAID,
    }
    ResultType m_result_type;

    /// <summary>
    /// リザルトでの戦艦とヒーローのパラメータを報告する文字列を返す
    /// 他人から見たら、バトル開始時でなくバトル終了時の情報を見えるので
    /// </summary>
    /// <returns></returns>
    public static string GetResultObjectParamString(bool encrypt = true)
    {
        // Builds one block per player, separated by commas. A block lists its heroes joined by
        // underscores, each as id, hp, atk, cannon skill and cannon interval, then "^", then each
        // ship as key and level. Base-object stats and objects follow, each section closed by "#".
        // The player's heroes use the user hero id and other players use the personal id.
        string binary = string.Empty;
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(i);
            if (i != 0) binary += ",";
            for (int j = 0; j < player.m_hero.Length; j++)
            {
                CharaHero hero = player.m_hero[j];
                if (hero == null) continue;
                if (j != 0) binary += "_";
                if (i == (int)PLAYER_TYPE.PLAYER)
                    binary += hero.m_user_hero_id;
                else
                    binary += hero.m_sv_hero_data.personal_id;
                binary += "_";
                binary += hero.m_user_hero_data.hp;
                binary += "_";
                binary += hero.m_user_hero_data.atk;
                binary += "_";
                binary += hero.m_user_hero_data.cannon_skill;
                binary += "_";
                binary += hero.m_user_hero_data.cannon_interval;
            }
            binary += "^";
            for (int j = 0; j < player.m_ship.Length; j++)
            {
                Ship ship = player.m_ship[j];
                binary += ship.m_ship_all_data.key;
                binary += "_";
                binary += ship.m_ship_all_data.level;
                binary += "#";

                int bb = 0;
                // Base ids of zero or less, and levels with no data, are skipped. bb counts only
                // the written entries, so separators fall only between values that were actually
                // written.
                foreach (int base_id in ship.m_cl_level_data.base_obj)
                {
                    if (base_id <= 0) continue;
                    SvShipObjectLevelData level_data = BaseDataManager.GetSvShipObjectLevelData(base_id, ship.m_ship_all_data.level);
                    if (level_data == null) continue;
                    if (bb != 0) binary += "_";
                    binary += level_data.hp;
                    binary += "_";
                    binary += level_data.atk;
                    bb++;
                }

                binary += "#";
                if (ship.m_ship_all_data.objdata != null)
                {
                    for (int k = 0; k < ship.m_ship_all_data.objdata.Length; k++)
                    {
                        SvShipObjectOne obj = ship.m_ship_all_data.objdata[k];
                        if (k != 0) binary += "_";
                        binary += obj.user_ship_obj_id;
                        binary += "_";
                        binary += obj.level;
                        binary += "_";
                        binary += obj.level;
                        binary += "_";
                        binary += obj.level;
                    }
                }
                binary += "#";
            }
        }
        // Encryption is on by default, and every caller here leaves it on.
        if (encrypt) binary = ServerParamsUtil.Encrypt(binary, true);
        return binary;
    }

    /// <summary>
    /// For each player, writes the per-hero totals, then "^", then the per-ship totals, each total
    /// being the sum of two slots. For example, hero totals 10+5 and 0+0 with one ship at 100+20
    /// give "15_0^120". Players are separated by commas.
    /// </summary>
    public static string GetResultDamageString()
    {
        string binary = string.Empty;
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(i);
            if (i != 0 && i != 0) binary += ",";
            for (int j = 0; j < player.m_hero.Length; j++)
            {
                if (j != 0) binary += "_";
                binary += (GameWork.s_btl_start_data.total_hero_attack_damage[i][j][0] + GameWork.s_btl_start_data.total_hero_attack_damage[i][j][1]).ToString();
            }
            binary += "^";
            for (int j = 0; j < player.m_ship.Length; j++)
            {
                if (j != 0) binary += "_";
                binary += (GameWork.s_btl_start_data.total_ship_attack_damage[i][j][0] + GameWork.s_btl_start_data.total_ship_attack_damage[i][j][1]).ToString();
            }
        }
        return binary;
    }

    /// <summary>
    /// Joins each player's fighting power with underscores in player index order, for example
    /// "5200_4800".
    /// </summary>
    public static string GetResultFightingPowerString()
    {
        string binary = string.Empty;
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            int power = BtlMain.GetBtlMain().GetBtlPlayer((PLAYER_TYPE)i).GetFightingPower();
            if (i != 0) binary += "_";
            binary += power.ToString();
        }
        return binary;
    }

    /// <summary>
    /// Removes the static video-complete handler added in SetPlacementId, so the event no longer
    /// points at a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        TJPlacement.OnVideoComplete -= VideoComplete;
    }
}
