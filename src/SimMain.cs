//======================================================.
// シミュレーションメイン.
//======================================================.

using UnityEngine;
using System.Collections;

// シミュレーションメイン.
public class SimMain : SceneObject {
    // インスタンス.
    static private SimMain s_sim_main = null;

    // シミュレーション用カメラ.
    [SerializeField]
    private SimCamera m_camera = null;

    // グラウンド.
    [SerializeField]
    private SimGround m_ground = null;

    // ビルディング管理.
    [SerializeField]
    private SimBuildingManager m_building_manager = null;

    // キャラクター管理.
    [SerializeField]
    private SimCharaManager m_chara_manager = null;

    // 静的スプライト遊び場.
    [SerializeField]
    private UIPanel m_sprite_panel = null;

    // UI用オブジェクト
    [SerializeField]
    private SimUI m_sim_ui = null;

    /// <summary>
    /// Loaded in LoadCoroutine and updated every frame in ExecCommon, after the buildings.
    /// </summary>
    [SerializeField]
    private SimIconManager m_icon_manager = null;

    // エフェクト管理.
    [SerializeField]
    private BtlEffectManager m_effect_manager = null;

    /// <summary>
    /// Its Load is a coroutine that LoadCoroutine waits on. Its m_ship_list is walked in Init to
    /// start each ship's wake effect, and it is updated every frame in ExecCommon.
    /// </summary>
    [SerializeField]
    private FleetSetManager m_fleet_set_manager = null;

    /// <summary>
    /// Updated last in ExecCommon, after characters, fleet, buildings, icons and effects.
    /// </summary>
    [SerializeField]
    private SimUpgradeBadgeManager m_upgrade_manager = null;

    [SerializeField]
    private SimPerformanceCheck m_sim_performance_check = null;

    /// <summary>
    /// Registered with the camera during loading, after which the camera recalculates its widgets.
    /// </summary>
    [SerializeField]
    private UIWidget m_widget = null;

    //　ローディング完了.
    bool m_load_completed = false;

    // シーケンス.
    SIM_SEQ m_seq = SIM_SEQ.NONE;

    /// <summary>
    /// Taken from this same GameObject near the end of loading and null until then. The
    /// scene-change coroutines and SaveUnitCommunicateDone call through it, so they rely on
    /// LoadCoroutine having reached that point.
    /// </summary>
    public SimCommunication m_sim_com;

    /// <summary>
    /// Filled from the home-base server response only at the end of LoadCoroutine, so it is null
    /// while loading.
    /// </summary>
    public SvRankingRewardInfo[] recieved_ranking_rewards;

    private SpecialQuestTrigger sp_quest_trigger;

    // 初期化プロセス.
    Procedure m_init_proc = new Procedure();

    //　シーケンスを公開する
    public SIM_SEQ CrntSequence
    {
        // Lets other code tell whether the scene is still loading, initialising or already in
        // PLAY.
        get { return m_seq; }
    }

    /// <summary>
    /// カメラ取得.
    /// </summary>
    public SimCamera GetCamera
    {
        get{ return m_camera;}
    }

    /// <summary>
    /// スプライトパネルを取得.
    /// </summary>
    public UIPanel GetSpritePanel
    {
        get{ return m_sprite_panel;}
    }

    /// <summary>
    /// SimIconManagerを取得.
    /// </summary>
    public SimIconManager GetIconManager
    {
        get { return m_icon_manager; }
    }

    /// <summary>
    /// SimUIを取得.
    /// </summary>
    public SimUI GetSimUI
    {
        get { return m_sim_ui; }
    }

    /// <summary>
    /// エフェクト管理を取得.
    /// </summary>
    public BtlEffectManager GetEffectManager
    {
        get { return m_effect_manager; }
    }

    /// <summary>
    /// 艦隊配置管理.
    /// </summary>
    public FleetSetManager GetFleetSetManager
    {
        get{ return m_fleet_set_manager;}
    }

    /// <summary>
    /// ビルディング管理を取得
    /// </summary>
    public SimBuildingManager GetBuildingManager
    {
        get { return m_building_manager; }
    }

    /// <summary>
    /// キャラクター管理を取得
    /// </summary>
    public SimCharaManager GetCharaManager
    {
        get { return m_chara_manager; }
    }

    /// <summary>
    /// アップグレード更新管理を取得
    /// </summary>
    public SimUpgradeBadgeManager GetUpgradeManager
    {
        get { return m_upgrade_manager; }
    }

    //---------------------------------------------------------.

    /// <summary>
    /// 継承用SingletonBase.Awake.
    /// </summary>
    protected override void OnSingletonAwake(){
        // Publishes this instance for the static accessors. The sequence starts at NONE, and the
        // first Update then moves it to LOAD_TBL.
        s_sim_main = this;

        // シーケンス初期化.
        m_seq = SIM_SEQ.NONE;
    }

    // SimMainの取得.
    static public SimMain GetSimMain()
    {
        return s_sim_main;
    }

    // SimGroundの取得.
    static public SimGround GetSimGround()
    {
        // Dereferences the static instance without a check, so it may only be called while a
        // SimMain exists.
        return s_sim_main.m_ground;
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    public static void ChangeSceneFromSim(string scene, SceneManager.Type type = SceneManager.Type.Object, bool user_data = true, bool stack = true, bool use_loading = true, bool fadein = true, bool fadeout = true, params System.Collections.Generic.KeyValuePair<string, object>[] args)
    {
        // When a SimMain exists, the change is routed through its coroutine so that pending ship
        // moves and resource collection finish first; otherwise SceneManager changes the scene at
        // once.
        if (GetSimMain() != null)
        {
            GetSimMain().ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, args);
        }
        else
        {
            SceneManager.ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, args);
        }
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    public static void ChangeSceneFromSim(ChangeSceneParam param)
    {
        // Same routing as the overload above, for a prepared ChangeSceneParam.
        if (GetSimMain() != null)
        {
            GetSimMain().ChangeScene(param);
        }
        else
        {
            SceneManager.ChangeScene(param);
        }
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    public void ChangeScene(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading = true, bool fadein = true, bool fadeout = true, params System.Collections.Generic.KeyValuePair<string, object>[] args)
    {
        // Starts the coroutine on this component and returns at once, so the scene has not changed
        // yet when this call ends.
        StartCoroutine(Change(scene, type, user_data, stack, use_loading, fadein, fadeout, args));
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    public void ChangeScene(ChangeSceneParam param)
    {
        StartCoroutine(Change(param));
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    private IEnumerator Change(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading = true, bool fadein = true, bool fadeout = true, params System.Collections.Generic.KeyValuePair<string, object>[] args)
    {
        //---------------------------------
        // コミュニケーション処理終了を待つ
        //---------------------------------
        yield return StartCoroutine(m_sim_com.MoveAllUserShip());
        // Each yield waits for its coroutine to end, so resource collection starts only after all
        // ships have moved, and the scene change happens only after both.
        yield return StartCoroutine(m_sim_com.CollectResourcesNow());

        SceneManager.ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, args);
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    private IEnumerator Change(ChangeSceneParam param)
    {
        //---------------------------------
        // コミュニケーション処理終了を待つ
        //---------------------------------
        yield return StartCoroutine(m_sim_com.MoveAllUserShip());
        // Same ordering as the other Change: ships are moved first, then resources are collected,
        // and only then is the scene switched.
        yield return StartCoroutine(m_sim_com.CollectResourcesNow());

        SceneManager.ChangeScene(param);
    }

    /// <summary>
    /// ロード完了しているか.
    /// </summary>
    public override bool IsSceneLoadCompleted()
    {
        // True only after LoadCoroutine has loaded every manager and received the server response.
        return m_load_completed;
    }

    /// <summary>
    /// Runs the per-frame step of the current sequence. The normal order is NONE, LOAD_TBL, LOAD,
    /// INIT, PLAY; each step decides when to move on by calling ChangeSeq.
    /// </summary>
    public void Update()
    {
        switch(m_seq)
        {
            case SIM_SEQ.NONE              : Exec_NONE();        break;
            case SIM_SEQ.LOAD_TBL          : Exec_LOAD_TBL();    break;
            case SIM_SEQ.LOAD              : Exec_LOAD();        break;
            case SIM_SEQ.INIT              : Exec_INIT();        break;
            case SIM_SEQ.PLAY              : Exec_PLAY();        break;
        }
    }

    // シーケンス変更.
    private void ChangeSeq(SIM_SEQ next_seq)
    {
        // The field is set before the matching Init_ method runs, so anything that method triggers
        // already sees the new sequence; each Init_ method runs once per change, while Exec_
        // methods run every frame.
        m_seq = next_seq;

        switch(m_seq)
        {
            case SIM_SEQ.NONE       : Init_NONE();      break;
            case SIM_SEQ.LOAD_TBL   : Init_LOAD_TBL();  break;
            case SIM_SEQ.LOAD       : Init_LOAD();      break;
            case SIM_SEQ.INIT       : Init_INIT();      break;
            case SIM_SEQ.PLAY       : Init_PLAY();      break;
        }
    }

    // 初期化処理.
    private void Init_NONE()
    {
    }
    private void Exec_NONE()
    {
        // NONE has nothing to wait for and hands over to LOAD_TBL on the first frame.
        ChangeSeq(SIM_SEQ.LOAD_TBL);
    }

    // データテーブルロード.
    private void Init_LOAD_TBL()
    {
    }

    private void Exec_LOAD_TBL()
    {
        // Both a scene connection in progress and a data-table load keep the scene in LOAD_TBL; it
        // advances only on a frame where both have finished.
        if(SceneManager.IsConnecting)
        {
            return;
        }

        // データテーブルの読み込み終了を待つ.
        if(DataTableManager.IsLoading())
        {
            return;
        }

        ChangeSeq(SIM_SEQ.LOAD);
    }

    /// <summary>
    /// 読込み.
    /// </summary>
    private void Init_LOAD()
    {
        // Touch stays locked from here through loading and initialisation, until CheckBootFade
        // unlocks it once the boot UI is gone.
        UIManager.LockTouch();

        StartCoroutine(LoadCoroutine());
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Exec_LOAD()
    {
        //ローディング完了.
        if(m_load_completed == false)
        {
            // Polled each frame until LoadCoroutine sets the flag.
            return;
        }

        ChangeSeq(SIM_SEQ.INIT);
    }

    private void Init_INIT()
    {
        // Init runs once, while Exec_INIT then drives the init procedure every frame until a step
        // switches to PLAY.
        Init();
    }

    private void Exec_INIT()
    {
        // The init procedure and the common per-frame updates both run here, so the home scene
        // keeps animating while start-up dialogs are shown.
        InitProc();
    }

    /// <summary>
    /// 演出ロード完了.
    /// </summary>
    private void Init_PLAY()
    {
    }

    /// <summary>
    /// 演出中.
    /// </summary>
    private void Exec_PLAY()
    {
        // 共通処理.
        ExecCommon();
    }

    /// <summary>
    /// 継承用SingletonBase.Destroy.
    /// </summary>
    protected override void OnSingletonDestroy(){
        // Clearing the static instance makes GetSimMain return null afterwards, so the static
        // ChangeSceneFromSim falls back to SceneManager directly.
        base.OnSingletonDestroy();

        s_sim_main = null;

        m_effect_manager.Release();
    }

    /// <summary>
    /// AssetBundleのアンロードするリソースのパスリストを取得.
    /// </summary>
    static public System.Collections.Generic.Dictionary<string, object> GetAssetBundleUnloadList()
    {
        // Ground and building bundles are left out of the unload list when the next scene is
        // "gacha", so they stay loaded; character, ship, effect and UI bundles are always listed.
        System.Collections.Generic.Dictionary<string, object> unload_list = new System.Collections.Generic.Dictionary<string, object>();

        if (SceneManager.NextScene.name != "gacha")
        {
            unload_list["ground"] = SimGround.GetAssetBundleLoadTargetPaths();
            unload_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths();
        }
        unload_list["chara"]    = SimCharaManager.GetAssetBundleLoadTargetPaths();
        unload_list["ship"]     = SimShipAssetManager.GetAssetBundleLoadTargetPaths();
        unload_list["effect"]   = BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);
        unload_list["ui"]       = SimMainUI.GetAssetBundleLoadTargetPaths();

        return unload_list;
    }

    static public void DisposeAssetBundleList()
    {
        // Uses the same "gacha" check as the unload list, so the ground and building path lists
        // are kept whenever their bundles are kept.
        if (SceneManager.NextScene.name != "gacha")
        {
            SimGround.DisposeAssetBundleLoadTargetPaths();
            SimBuildingManager.DisposeAssetBundleLoadTargetPaths();
        }
        SimCharaManager.DisposeAssetBundleLoadTargetPaths();
        SimShipAssetManager.DisposeAssetBundleLoadTargetPaths();
        SimMainUI.DisposeAssetBundleLoadTargetPaths();
    }

    /// <summary>
    /// AssetBundleの読み込み対象のパスリストを取得.
    /// </summary>
    static public System.Collections.Generic.Dictionary<string, object> GetAssetBundleLoadList()
    {
        // Keys match those of the unload list, so the same bundle groups are loaded and released.
        System.Collections.Generic.Dictionary<string, object> load_list = new System.Collections.Generic.Dictionary<string, object>();

        // Checks the current scene instead of the next one: when the current scene is "gacha",
        // ground and building paths are neither rebuilt nor requested, matching the unload side,
        // which skips them when leaving for "gacha".
        if (SceneManager.CurrentScene.name != "gacha")
        {
            // Each Make call builds a manager's path list before the matching Get reads it; the
            // effect paths are fetched by load type without a Make call here.
            SimGround.MakeAssetBundleLoadTargetPaths();
            SimBuildingManager.MakeAssetBundleLoadTargetPaths();
            load_list["ground"] = SimGround.GetAssetBundleLoadTargetPaths();
            load_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths();
        }
        SimCharaManager.MakeAssetBundleLoadTargetPaths();
        SimShipAssetManager.MakeAssetBundleLoadTargetPaths();
        SimMainUI.MakeAssetBundleLoadTargetPaths();

        load_list["chara"] = SimCharaManager.GetAssetBundleLoadTargetPaths();
        load_list["ship"] = SimShipAssetManager.GetAssetBundleLoadTargetPaths();
        load_list["effect"] = BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);
        load_list["ui"] = SimMainUI.GetAssetBundleLoadTargetPaths();

        return load_list;
    }

    /// <summary>
    /// ロード.
    /// </summary>
    private IEnumerator LoadCoroutine()
    {
        // The request is sent before any loading so the server round trip overlaps with local
        // asset loading; the callback only stores the response, which the wait loop further down
        // checks.
        GameAgitoResponse agito_data = null;
        ConnectBase connect_base = new ConnectBase();

        connect_base.Request(GameAgitoRequest.Create(), (bool success, ServerWebResponse resp) =>
        {
            agito_data = (GameAgitoResponse)resp;
        }, false, true, null, null);

        // ロード完了フラグを落とす.
        m_load_completed = false;


        //-----------------------------------------------------------------------------.
        // 非同期ロード.
        //-----------------------------------------------------------------------------.
        m_effect_manager.Load();
        // Effects must finish loading before anything else here starts, so this loop yields one
        // frame at a time until the effect manager reports that it is done.
        while( m_effect_manager.m_load_end == false )
        {
            yield return null;
        }
        // These loads are started without waiting; only the fleet load below is awaited.
        m_sim_ui.Load();
        m_icon_manager.Load();
        m_ground.Load();
        m_building_manager.LoadBuilding();

        // The widget is added before CalculateWidgets so the camera's calculation includes it.
        m_camera.AddWidgets(m_widget);
        m_camera.CalculateWidgets();

        m_sim_com = this.GetComponent<SimCommunication>();

        // The fleet must finish loading before characters load; Init later walks its ship list.
        yield return StartCoroutine(m_fleet_set_manager.Load());

        m_chara_manager.Load();


        // チャット
        ChatViewController.Instance.SetOneLineMessage(this.GetSimUI.m_sim_main_ui.ChatOneLineMessage);
        // Hooks the chat one-line display into the main UI and submits the friend-share quest
        // timeline entry.
        ChatViewController.Instance.SubmitTimeLine_FriendShareQuest();

        // The scene counts as loaded only once the server response has also arrived, however
        // quickly the local loads finished.
        while (agito_data == null)
        {
            yield return null;
        }

        recieved_ranking_rewards = agito_data.ranking_rewards;

        // ロード完了フラグをたてる.
        m_load_completed = true;
    }

    //---------------------------------------------------------------------------------.
    // 完了イベント.
    //---------------------------------------------------------------------------------.

    //--------------.
    // ドラマ再生.
    //--------------.
    public void RequestDrama(UnitCommunicate commu)
    {
        // The hero is looked up by its user id, while the drama uses the master hero_id as the
        // character to replace.
        var hero_data = UserDataManager.Heroes[commu.user_hero_id];

        //-------------------------.
        // ドラマデータロード開始.
        //-------------------------.
        DramaDataManager.Instance.SetReplaceChara(hero_data.hero_id);
        // Extra command flags and the replacement character are set before Load so the loaded
        // drama picks them up.
        DramaDataManager.Instance.SetExtCmdState(GetDramaExtCmdState(commu));
        DramaDataManager.Instance.Load(commu.drama_name, true);

        // Playback is watched by a coroutine so this method returns straight away.
        StartCoroutine(DramaPlayCoroutine(commu));
    }

    /// <summary>
    /// ドラマの再生完了.
    /// </summary>
    private IEnumerator DramaPlayCoroutine(UnitCommunicate commu)
    {
        //---------------.
        // ドラマ終了待ち.
        //---------------.
        while (DramaDataManager.IsFinished == false)
        {
            // Checked once per frame; the home-base BGM is restarted only after the drama has
            // finished.
            yield return null;
        }

        // SIM風BGM.
        BgmManager.StartScene("sim");
    }

    private Drama.EXT_CMD_STATE GetDramaExtCmdState(UnitCommunicate commu)
    {
        // Flags are combined with a bitwise OR: a rental always gets RENTAL, plus NORMAL when
        // crnt_progress is -1, so rental with -1 yields RENTAL|NORMAL; every other type yields
        // NONE.
        var state = Drama.EXT_CMD_STATE.NONE;

        if (commu.type == UNIT_COMMU_TYPE.RENTAL)
        {
            state |= Drama.EXT_CMD_STATE.RENTAL;

            if (commu.crnt_progress == -1)
            {
                state |= Drama.EXT_CMD_STATE.NORMAL;
            }
        }

        return state;
    }

    //------------------.
    // ユニット通信終了. ※撃沈・大破からの復活時にも使用する.
    //------------------.
    public void SaveUnitCommunicateDone(UnitCommunicate commu)
    {
        // Chooses the follow-up for a finished unit communication by its type; types not listed
        // here need no follow-up.
        switch (commu.type)
        {
            case UNIT_COMMU_TYPE.AWAKENING:
                {
                    // 覚醒ドラマを見終わってもクエスト一覧に表示されて無い場合は
                    if (commu.quest_id.HasValue)    
                    {
                        // 覚醒クエスト受注UI
                        if (!UserDataManager.Quests.ContainsKey(commu.quest_id.Value))
                        {
                            // そのキャラクターの覚醒クエストが表示されないため, ここで仕方がなく受注させる(仕様書には悪いけど受注させるとあり)
                            m_sim_com.OpenAwakeningQuest(commu.hero_id);
                        }
                        else
                        {
                            // Reached when the quest is already in the user's quest list; it only
                            // logs a warning and opens nothing.
                            Debug.LogWarning("複数キャラに対して同一覚醒クエストを設定しているようだ" + "\n" + "quest_id:" + commu.quest_id.Value);
                        }
                    }
                }
                break;

            case UNIT_COMMU_TYPE.ENCOUNTER:
                {
                    // 新キャラ紹介UI
                    m_sim_com.OpenDramaEncount(commu.hero_id);
                }
                // The encounter UI is opened by master hero_id, while the rental UI below uses
                // user_hero_id.
                break;

            case UNIT_COMMU_TYPE.RENTAL:
                {
                    // 新キャラ紹介UI
                    m_sim_com.OpenDramaRental(commu.user_hero_id);
                }
                break;

            // 通常ユニット通信.
            case UNIT_COMMU_TYPE.HERO_LEVEL:
            case UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL:
            case UNIT_COMMU_TYPE.HERO_ATK:
            case UNIT_COMMU_TYPE.HERO_HP:
                // All four stat-based types share one UI, opened with the user hero and the line
                // id of the communication.
                m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
                break;

            case UNIT_COMMU_TYPE.AGITO_LEVEL:
            case UNIT_COMMU_TYPE.PLAYER_LEVEL:
                {
                    // Storing crnt_progress under the type's key marks this progress value as
                    // already shown.
                    var player_pref_key = SimUnitCommunicationManager.GetPlayerPrefsKey(commu.type);

                    // 表示済みとして前回プレイヤーレベルを保存.
                    UnityEngine.PlayerPrefs.SetInt(player_pref_key, commu.crnt_progress);
                }
                break;

            case UNIT_COMMU_TYPE.RTS_RANDOM:
                // ランダムドラマのロード
                SimUnitCommunicationManager.m_rts_random[commu.user_hero_id] = null;
                // Clears this hero's entry in the random-drama table.
                break;
        }

    }

    //-----------------------------------------------------------------------------------------------------.
    // フロー.
    //-----------------------------------------------------------------------------------------------------.
    private void Init()
    {
        // SIM風BGM.
        BgmManager.StartScene("sim");

        // The UI and effects are initialised before the ships start their wake effects.
        m_sim_ui.Init();
        m_effect_manager.Init();

        foreach (SimShip ship in m_fleet_set_manager.m_ship_list)
        {
            // Started here rather than in loading so it begins once the scene enters INIT.
            ship.PlayWakeEffect();
        }

        // 初期化プロシージャ.
        m_init_proc.Func = CheckBootFade;
    }

    /// <summary>起動フェードが終わっているか</summary>
    void CheckBootFade()
    {
        // The boot UI still being present means the boot fade is running; InitProc calls this
        // again next frame until it is gone.
        if (BootUI.Instance != null)
        {
            return;
        }
        UIManager.UnlockTouch();    //起動フェードが終わっている

        // The League and hero-list scene-start callbacks take priority over the tutorial and
        // start-up dialogs, which are then skipped.
        // SceneStart hands the action out once, so it is read a single time.
        System.Action league_start = League.Event.SceneStart;
        System.Action hero_list_start;
        if( league_start != null )
        {
            league_start();
            // After the league callback the chain ends, so neither the tutorial nor the start-up
            // dialogs run on this entry.
            ChangeSeq(SIM_SEQ.PLAY);
        }
        else if( (hero_list_start = HeroListEvent.Event.SceneStart) != null)
        {
            hero_list_start();
            ChangeSeq(SIM_SEQ.PLAY);
            // Returns straight away, so the hero-list entry also skips the tutorial and dialog
            // checks.
            return;
        }
        //------------------------------------------------------------------------------------.
        // チュートリアル.

        // イベント通知.
        else
        {
            // Asks for the home-base tutorial first; if one starts, the start-up dialogs are
            // skipped and the scene goes straight to PLAY.
            TutorialManager.RequestIngameTutorial_SIM();

            // チュートリアル呼び出された.
            if (TutorialManager.IsTutorial)
            {
                ChangeSeq(SIM_SEQ.PLAY);
            }
            else
            {
                // ストーリーバトル回想の確認
                SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AGITO,
                    new InsertionDialogType[]{
                        InsertionDialogType.ComebackLoginBonus,
                        InsertionDialogType.LoginBonus,
                        InsertionDialogType.HelpedInfo,
                        InsertionDialogType.RegulationBattle,
                        InsertionDialogType.TodaysNews,
                        InsertionDialogType.RankingResults,
                        InsertionDialogType.LeagueResult_PvP,
                        InsertionDialogType.LeagueResult_GA,
                        InsertionDialogType.LeagueResult_Conquest,
                        InsertionDialogType.RentalInfo,
                        InsertionDialogType.CpShopOffer,
                        InsertionDialogType.LoginDrama
                    });

                // なにか起動した
                if( SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive )
                {
                    // 回想終了待ち
                    m_init_proc.Func = WaitForInsertionDialog;
                }
                else
                {
                    // 以下挿入イベント

                    // 特別クエスト受注確認
                    SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AGITO,
                        new InsertionDialogType[] {
                                InsertionDialogType.SpecialQuest
                        }
                        );
                    // なにか起動した
                    if (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive)
                    {
                        // 特別クエスト受注確認終了待ち
                        m_init_proc.Func = WaitForInsertionEvent;

                        // イベント終了イベント
                        SingletonBase<DialogInsertionManager>.Instance.eventFinished -= OnInsertionFinished;
                        // Removing before adding keeps the handler subscribed only once, even if
                        // this path runs more than once on the same manager.
                        SingletonBase<DialogInsertionManager>.Instance.eventFinished += OnInsertionFinished;
                    }
                    else
                    {
                        // 挿入イベントなし
                        ChangeSeq(SIM_SEQ.PLAY);
                    }
                }
            }
        }
    }

    // 挿入ダイアログ終了待ち
    void WaitForInsertionDialog()
    {
        // まだダイアログが終わってない
        if (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive )
        {
            // Polled every frame through InitProc; the special-quest check runs only after every
            // earlier dialog has closed.
            return;
        }

        // 以下挿入イベント

        // 特別クエスト受注確認
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AGITO,
            new InsertionDialogType[] {
                    InsertionDialogType.SpecialQuest
            }
            );

        // なにか起動した
        if (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive)
        {
            // 特別クエスト受注確認終了待ち
            m_init_proc.Func = WaitForInsertionEvent;

            // イベント終了イベント
            SingletonBase<DialogInsertionManager>.Instance.eventFinished -= OnInsertionFinished;
            // Same remove-then-add pattern as in CheckBootFade, so the handler is never registered
            // twice.
            SingletonBase<DialogInsertionManager>.Instance.eventFinished += OnInsertionFinished;
        }
        else
        {
            // 挿入イベントなし
            ChangeSeq(SIM_SEQ.PLAY);
        }

    }

    /// <summary>
    /// Receives the end of any insertion dialog, including ones raised later from other places,
    /// since it stays subscribed.
    /// </summary>
    void OnInsertionFinished(InsertionDialogType type, object arg)
    {
        // A home destroyed since it subscribed removes its handler here.
        if (this == null)
        {
            // Unity's overloaded == reports a destroyed component as null, so the handler
            // unsubscribes itself instead of using a dead scene.
            SingletonBase<DialogInsertionManager>.Instance.eventFinished -= OnInsertionFinished;
            return;
        }
        // Only a special quest hands its trigger; other insertions finish without one.
        if (type != InsertionDialogType.SpecialQuest) return;
        // The cast relies on special-quest insertions always passing a SpecialQuestTrigger as arg.
        var trigger = (SpecialQuestTrigger)arg;

        // 特別クエスト受注
        m_sim_com.OpenSpecialQuest(trigger.QuestData.id);
    }

    // 挿入イベント終了待ち
    void WaitForInsertionEvent()
    {
        // まだダイアログが終わってない
        if (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive)
        {
            // Once the special-quest dialog closes, the scene enters PLAY; the quest itself is
            // opened by OnInsertionFinished.
            return;
        }

        // From PLAY onward, Update runs only the common updates.
        ChangeSeq(SIM_SEQ.PLAY);
    }

    /// <summary>
    /// 演出中.
    /// </summary>
    private void InitProc()
    {
        // Runs whichever step m_init_proc.Func currently points to; a step may swap Func or end
        // INIT through ChangeSeq.
        m_init_proc.Execute();

        // 共通処理.
        ExecCommon();
    }

    /// <summary>
    /// 共通処理
    /// </summary>
    private void ExecCommon()
    {
        // キャラアクション.
        m_chara_manager.Exec();
        // 艦隊更新.
        m_fleet_set_manager.Exec();
        // アイテム更新.
        m_building_manager.Exec();
        // Order per frame: characters, fleet, buildings, icons, effects, then upgrade badges.
        m_icon_manager.Exec();
        // エフェクト更新.
        m_effect_manager.Exec();

        // アップグレード表示管理更新.
        m_upgrade_manager.Exec();
    }

    private void SendMessageBack()
    {
        // Shows the confirmation dialog for quitting the application.
        ApplicationQuitConfirmDialog.Open();
    }
}
