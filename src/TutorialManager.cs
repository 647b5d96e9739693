/*
 * Runs the game's tutorials: one scripted intro sequence and two sets of in-game tutorials that
 * start when game state meets their conditions. BeginTutorial_Intro chooses the first intro phase
 * and either starts it in place or changes scene. In the second case, SceneChanged starts the
 * phase once the new scene has loaded. When a phase finishes, SaveProgress reports it to the
 * server and, for the intro, Advance_Intro picks and stages the next phase. In-game tutorials are
 * chosen by RequestTutorial_Ingame and RequestTutorial_Ingame2, which test each candidate's
 * condition against two bitmasks of completed tutorials. Only one phase runs at a time, held in
 * m_current_phase and gated by the static isTutorial flag.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A singleton: every static member goes through Instance, so all callers share one current phase,
/// one pair of progress masks and one connection.
/// </summary>
public class TutorialManager : SingletonBase<TutorialManager> {
  public const long INGAME_COMPLETE = 1152921504606846974L;
  public const long INGAME_INVALID_BIT = 1L;
  public const long INGAME2_COMPLETE = 31L;

  /// <summary>
  /// Static flag that is true while a tutorial phase owns the game. BeginPhase and
  /// BeginTutorial_Intro set it. It is cleared when an in-game phase completes, when the intro
  /// reaches End, when ForceSuspendTutorial runs, or when BeginPhase gets an unknown name.
  /// RequestTutorial_Ingame and RequestTutorial_Ingame2 refuse to start anything while it is set.
  /// </summary>
  private static bool isTutorial = false;
  /// <summary>
  /// The running phase, or null. Update, fade callbacks, DummyCommunication and the Is*Playing
  /// queries all forward to it or read it.
  /// </summary>
  private TutorialPhaseBase m_current_phase = null;
  /// <summary>
  /// Bitmask of finished in-game tutorials: bit n is set when the TutorialIngameDef with value n is
  /// done. SetProgress_Ingame overwrites it and SaveProgress ORs bits into it.
  /// </summary>
  private long ingame_progress = 0;
  /// <summary>
  /// The same kind of bitmask for TutorialIngame2Def values, kept separately so the two enums can
  /// reuse the same bit numbers.
  /// </summary>
  private long ingame2_progress = 0;
  /// <summary>
  /// Hero passed to BeginTutorial_Intro with its id forced to -1. LoadUserData inserts it into user
  /// data for the later intro phases.
  /// </summary>
  private SvUserHeroData m_tutorial_hero_data = null;
  /// <summary>
  /// Maps an enum member's name to the phase class that BeginPhase creates with Activator, so each
  /// class needs a parameterless constructor. Intro, in-game and in-game2 names all share this
  /// table, so the three enums must not reuse a member name. Ingame2 phases are reached only
  /// through these string keys.
  /// </summary>
  private Dictionary<string, Type> m_phase_def = new Dictionary<string, Type>() {
    // 初期チュートリアル
    { TutorialIntroDef.TutorialDownload.ToString(), typeof(TutorialTutorialDownload) },
    { TutorialIntroDef.DataTransferConfirmation.ToString(), typeof(TutorialDataTransfer) },
    { TutorialIntroDef.MAP_1.ToString(), typeof(TutorialMap1) },
    { TutorialIntroDef.MAP_2.ToString(), typeof(TutorialMap2) },
    { TutorialIntroDef.RTS_0.ToString(), typeof(TutorialRTS0) },
    { TutorialIntroDef.RTS_1.ToString(), typeof(TutorialRTS1) },
    { TutorialIntroDef.RTS_2.ToString(), typeof(TutorialRTS2) },
    { TutorialIntroDef.Drama_1_1a.ToString(), typeof(TutorialDrama_1_1a) },
    { TutorialIntroDef.Drama_1_1b.ToString(), typeof(TutorialDrama_1_1b) },
    { TutorialIntroDef.Drama_1_2a.ToString(), typeof(TutorialDrama_1_2a) },
    { TutorialIntroDef.Drama_1_2b.ToString(), typeof(TutorialDrama_1_2b) },
    { TutorialIntroDef.SIM_1.ToString(), typeof(TutorialSim1) },
    { TutorialIntroDef.OpMovie.ToString(), typeof(TutorialOpening) },
    { TutorialIntroDef.InputName.ToString(), typeof(TutorialInputName) },
    { TutorialIntroDef.WaitDownload.ToString(), typeof(TutorialFirstDownload) },
    { TutorialIntroDef.GameSummary.ToString(), typeof(TutorialGameSummary) },
    // イベントチュートリアル
    { TutorialIngameDef.MAP_EarnResource.ToString(), typeof(TutorialEarnResourceMap) },
    { TutorialIngameDef.SIM_EarnResource.ToString(), typeof(TutorialEarnResourceSim) },
    { TutorialIngameDef.SIM_TreatCrew.ToString(), typeof(TutorialTreatCrew1) },
    { TutorialIngameDef.SIM_Training.ToString(), typeof(TutorialTraining) },
    { TutorialIngameDef.SIM_ShipObj.ToString(), typeof(TutorialShipObj) },
    { TutorialIngameDef.MAP_Scout.ToString(), typeof(TutorialScoutMap) },
    { TutorialIngameDef.SIM_Scout.ToString(), typeof(TutorialScoutSim) },
    { TutorialIngameDef.SIM_Scout2.ToString(), typeof(TutorialScoutSim2) },
    { TutorialIngameDef.SIM_RaiseResource.ToString(), typeof(TutorialRaiseResourceLimit) },
    { TutorialIngameDef.MAP_PvP.ToString(), typeof(TutorialPvP) },
    { TutorialIngameDef.RTS_CrewDrop.ToString(), typeof(TutorialCrew) },
    { TutorialIngameDef.SIM_Awakening.ToString(), typeof(TutorialSimAwakening) },
    { TutorialIngameDef.SIM_HeroType.ToString(), typeof(TutorialSimHeroType) },
    { TutorialIngameDef.SIM_Landmark.ToString(), typeof(TutorialSimLandmark) },
    { TutorialIngameDef.SIM_DailyMission.ToString(), typeof(TutorialDaylyMission) },
    { TutorialIngameDef.SIM_Chat.ToString(), typeof(TutorialChat) },
    { TutorialIngameDef.RTS_WantedPoster.ToString(), typeof(TutorialWantedPoster) },
    { TutorialIngameDef.RTS_ShipDesignDrawing.ToString(), typeof(TutorialShipDesignDrawing) },
    { TutorialIngameDef.MAP_SortieSelect.ToString(), typeof(TutorialSortieSelect1) },
    { TutorialIngameDef.MAP_SortieSelect2.ToString(), typeof(TutorialSortieSelect2) },
    { TutorialIngameDef.MAP_SortieSelect3.ToString(), typeof(TutorialSortieSelect3) },
    { TutorialIngameDef.SIM_DefenseSetting.ToString(), typeof(TutorialDefenseSetting) },
    { TutorialIngameDef.RTS_Fort.ToString(), typeof(TutorialFort) },
    { TutorialIngameDef.RTS_Monster.ToString(), typeof(TutorialMonster) },
    { TutorialIngameDef.RTS_TreasureShip.ToString(), typeof(TutorialTreasureShip) },
    { TutorialIngameDef.MAP_EventArea.ToString(), typeof(TutorialEventArea) },
    { TutorialIngameDef.MAP_ShareQuest.ToString(), typeof(TutorialShareQuest) },
    { TutorialIngameDef.MAP_Expedition.ToString(), typeof(TutorialExpedition) },
    { TutorialIngameDef.MAP_Resource.ToString(), typeof(TutorialResource) },
    { TutorialIngameDef.SIM_ShipDesignDrawing.ToString(), typeof(TutorialSimShipDesignDrawing) },
    { TutorialIngameDef.MAP_ResourceShip.ToString(), typeof(TutorialMapResourceShip) },
    { TutorialIngameDef.SIM_ResourceShip.ToString(), typeof(TutorialSimResourceShip) },
    { TutorialIngameDef.RTS_Lose.ToString(), typeof(TutorialLose) },
    { TutorialIngameDef.SIM_CanEvolve.ToString(), typeof(TutorialCanEvolve) },
    { TutorialIngameDef.SIM_Evolution.ToString(), typeof(TutorialEvolve) },
    { TutorialIngameDef.SIM_TreatCrew2.ToString(), typeof(TutorialTreatCrew2) },
    { TutorialIngameDef.SIM_ResourceShip2.ToString(), typeof(TutorialSimResourceShip2) },
    { TutorialIngameDef.MAP_WeeklyQuest.ToString(), typeof(TutorialWeeklyQuest) },
    { TutorialIngameDef.RTS_BossArea01.ToString(), typeof(TutorialRTSBossArea01) },
    { TutorialIngameDef.RTS_Color.ToString(), typeof(TutorialRTSColor) },
    { TutorialIngameDef.MAP_Hard.ToString(), typeof(TutorialMapHard) },
    { TutorialIngameDef.SIM_GADefenseSetting.ToString(), typeof(TutorialSimGADefenseSetting) },
    { TutorialIngameDef.GUILD_Top.ToString(), typeof(TutorialGuildTop) },
    { TutorialIngameDef.GUILD_Info.ToString(), typeof(TutorialGuildInfo) },
    { TutorialIngameDef.GUILD_ItemShop.ToString(), typeof(TutorialGuildItemShop) },
    { TutorialIngameDef.GUILD_CommandShop.ToString(), typeof(TutorialGuildCommandShop) },
    { TutorialIngameDef.GUILD_Join.ToString(), typeof(TutorialGuildJoin) },
    { TutorialIngameDef.SIM_JobChange.ToString(), typeof(TutorialJobChange) },
    { TutorialIngameDef.GUILD_CHAIN_Info.ToString(), typeof(TutorialGuildChainInfo) },
    { TutorialIngameDef.GUILD_CHAIN_Sortie.ToString(), typeof(TutorialGuildChainSortie) },
    { TutorialIngameDef.DOCKYARD.ToString(), typeof(TutorialDockyard) },
    { TutorialIngameDef.RENTAL.ToString(), typeof(TutorialRental) },
    { TutorialIngameDef.LEAGUE.ToString(), typeof(TutorialLeague) },
    { TutorialIngameDef.GUILD_GvgInfo.ToString(), typeof(TutorialGvgInfo) },
    { TutorialIngameDef.GUILD_GvgMap_Provision.ToString(), typeof(TutorialGvgMapProvision) },
    { TutorialIngameDef.GUILD_GvgMap_Battle.ToString(), typeof(TutorialGvgMapBattle) },
    { TutorialIngameDef.GUILD_GvgMap_Result.ToString(), typeof(TutorialGvgMapResult) },
    { TutorialIngameDef.MAP_Expedition2.ToString(), typeof(TutorialExpedition2) },
    { TutorialIngame2Def.SIM_GloryLine.ToString(), typeof(TutorialGloryLine) },
    { TutorialIngame2Def.SIM_Raid.ToString(), typeof(TutorialRaid) },
    { TutorialIngame2Def.CONQUEST.ToString(), typeof(TutorialConquest) }
  };
  /// <summary>
  /// Intro phase to the tutorial user-data asset loaded before it starts. A drama phase shares its
  /// asset with the battle or map phase paired with it. Phases not listed here keep whatever user
  /// data is already loaded.
  /// </summary>
  private Dictionary<TutorialIntroDef, string> m_json = new Dictionary<TutorialIntroDef, string>() {
    { TutorialIntroDef.RTS_0, "UserData_RTS0" },
    { TutorialIntroDef.Drama_1_1a, "UserData_RTS1" },
    { TutorialIntroDef.RTS_1, "UserData_RTS1" },

    { TutorialIntroDef.Drama_1_1b, "UserData_Map1" },
    { TutorialIntroDef.MAP_1, "UserData_Map1" },

    { TutorialIntroDef.Drama_1_2a, "UserData_RTS2" },
    { TutorialIntroDef.RTS_2, "UserData_RTS2" },

    { TutorialIntroDef.Drama_1_2b, "UserData_Map2" },
    { TutorialIntroDef.MAP_2, "UserData_Map2" },

    { TutorialIntroDef.SIM_1, "UserData_Sim1" },

    { TutorialIntroDef.OpMovie, "UserData_Sim2" },
    { TutorialIntroDef.InputName, "UserData_Sim2" }
  };
  /// <summary>
  /// Intro phase to the scene it must start in. ChangeSceneThenStartPhase sends any phase missing
  /// from this table to "sim" with a warning. Advance_Intro treats a missing phase (other than End)
  /// as undefined and starts nothing.
  /// </summary>
  private Dictionary<TutorialIntroDef, string> m_start_scene = new Dictionary<TutorialIntroDef, string>() {
    { TutorialIntroDef.None, string.Empty },
    { TutorialIntroDef.MAP_1, "map" },
    { TutorialIntroDef.MAP_2, "map" },
    { TutorialIntroDef.RTS_0, "battle" },
    { TutorialIntroDef.RTS_1, "battle" },
    { TutorialIntroDef.RTS_2, "battle" },
    { TutorialIntroDef.SIM_1, "sim" },
    { TutorialIntroDef.OpMovie, "opening" },
    { TutorialIntroDef.InputName, "user_name_input" },
    { TutorialIntroDef.WaitDownload, "boot" },
    { TutorialIntroDef.GameSummary, "map" }
  };
  /// <summary>
  /// Intro phases that begin in whatever scene is current, without a scene change. Advance_Intro
  /// checks this list before m_start_scene.
  /// </summary>
  private List<TutorialIntroDef> m_no_need_scene_change = new List<TutorialIntroDef>() {
    TutorialIntroDef.Drama_1_1a,
    TutorialIntroDef.Drama_1_1b,
    TutorialIntroDef.Drama_1_2a,
    TutorialIntroDef.Drama_1_2b,

    TutorialIntroDef.DataTransferConfirmation,
    TutorialIntroDef.TutorialDownload
  };

  /// <summary>
  /// True outside the intro. BeginTutorial_Intro clears it, and reaching End or
  /// ForceSuspendTutorial sets it again.
  /// </summary>
  private static bool isIntroDone = true;
  /// <summary>
  /// Intro phase waiting for the scene change requested by ChangeSceneThenStartPhase. SceneChanged
  /// consumes it and resets it to None.
  /// </summary>
  private static TutorialIntroDef s_reqNextPhase = TutorialIntroDef.None;
  /// <summary>
  /// Phase to jump to after TutorialDownload when the intro resumes partway through. While it is
  /// set, SaveProgress sends no intro progress to the server, and GetNextIntro returns it once and
  /// then clears it.
  /// </summary>
  private static TutorialIntroDef s_waitPhase = TutorialIntroDef.None;

  /// <summary>
  /// Connection used for every progress notification. SceneChangeFadeOutDone aborts it after a
  /// reboot.
  /// </summary>
  private ConnectBase m_connect = new ConnectBase();

  public static bool IsTutorial {
    get { return isTutorial; }
  }
  public static bool IsIntroDone {
    get { return isIntroDone; }
  }

  public SvUserHeroData GachaHero {
    get { return m_tutorial_hero_data; }
  }

  protected override void OnSingletonAwake()
  {
    base.OnSingletonAwake();
  }

  /// <summary>
  /// Set by OnReboot and consumed by the next SceneChangeFadeOutDone, so teardown happens only
  /// after the fade-out finishes.
  /// </summary>
  bool is_reboot = false;

  /// <summary>
  /// Reboot teardown. If OnReboot was called, the current phase gets OnReboot and is dropped, and
  /// any in-flight progress request is aborted. Without the flag this callback does nothing.
  /// </summary>
  public static void SceneChangeFadeOutDone() {
    if (Instance.is_reboot) {
      if (Instance.m_current_phase != null) {
        Instance.m_current_phase.OnReboot();
        Instance.m_current_phase = null;
      }

      if (Instance.m_connect.IsConnecting) {
        Instance.m_connect.Abort();
      }
      Instance.is_reboot = false;
    }
  }

  /// <summary>
  /// Runs after a scene has loaded. If a phase was queued by ChangeSceneThenStartPhase, it reloads
  /// that phase's user data and starts it here. The queue is cleared either way, so a later
  /// unrelated scene change does not restart it.
  /// </summary>
  public static void SceneChanged(string scene_name) {
    if (s_reqNextPhase != TutorialIntroDef.None) {
      Instance.LoadUserData(s_reqNextPhase);
      Instance.Process_Intro(s_reqNextPhase);
    }
    s_reqNextPhase = TutorialIntroDef.None;
  }

  /// <summary>
  /// Passes the fade-in signal to the running phase. Process_Intro sets SetWaitForFadein(true) for
  /// intro phases, and this callback is how such a phase learns the fade has ended.
  /// </summary>
  public static void SceneChangeFadeInDone() {
    if (Instance.m_current_phase != null) {
      Instance.m_current_phase.SceneChangeFadeInDone();
    }
  }

  public static void OnReboot() {
    Instance.is_reboot = true;
  }

  /// <summary>
  /// Lets the running phase answer a server request in place of the network, keyed by the runtime
  /// type of func. The result is whatever the phase returns; with no phase it is false, meaning the
  /// request was not handled here.
  /// </summary>
  public static bool DummyCommunication(ServerWebRequestFunctions func, Action<bool, ServerWebResponse> callback) {
    if (Instance.m_current_phase != null) {
      return Instance.m_current_phase.DummyCommunication(func.GetType(), callback);
    }

    return false;
  }

  /// <summary>
  /// Replaces the user's data with the asset mapped to this intro phase in m_json and does nothing
  /// for unmapped phases. The parsed data gets the localized tutorial user name, then goes to
  /// UserDataManager.
  /// </summary>
  public void LoadUserData(TutorialIntroDef progress)
  {
    if (m_json.ContainsKey(progress))
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();

      UserData data = new UserData();
      UnityEngine.TextAsset json = TutorialJSONLoader.Load(m_json[progress]);
      // JSON文字列をパース
      ServerSimpleJSON simple_json = new ServerSimpleJSON(json.text, true);
      // ユーザーデータの更新
      ServerResponseParseHelper.ParseStruct_UserData(
         simple_json.parse(),
          "user_data",
          ref data,
          ref builder
      );
      // ユーザー名
      data.param.name = Localization.Get("TUTORIAL_USER_NAME");
      UserDataManager.SetUserData(data, true);

      // ガチャで出てくる分は区別
      if (11 < (int)progress)
      {
        UserDataManager.InsertHero(m_tutorial_hero_data, null);
      }
    }
  }

  /// <summary>
  /// 進行状態の保存
  /// 
  /// intro の場合 、次が始まる。
  /// </summary>
  public void SaveProgress(TutorialType type, int phase) {
    // Intro completion. It sends phase+1 to the server, unless a resume target is pending in
    // s_waitPhase, and always advances to the next intro phase. With the debug intro option on, it
    // advances without any request.
    if (type == TutorialType.Intro) {
      if (DebugTutorial.Instance != null && DebugTutorial.Instance.intro.do_debug) {
        // 通信しないようにしたい
        Advance_Intro();
        return;
      }

      if (s_waitPhase == TutorialIntroDef.None) {
        m_connect.Request(GameNotifyTutorialPhaseRequest.Create(phase + 1),
            (bool is_success, ServerWebResponse resp) => {
              if (is_success) {
                int num = phase + 1;
                // When phase is 1, num is 2 and the start-of-tutorial tracking event fires, but
                // only after a successful response.
                if (num == 2) {
                  //チュートリアル開始計測
                  AdjustHelper.TrackEvent(AdjustHelper.TOKEN_KEY.TUTORIAL_START);
                }
              }
            }
          );
      }

      Advance_Intro();
    } else if (type == TutorialType.Ingame) {
      if (DebugTutorial.Instance != null && DebugTutorial.Instance.ingame.do_debug) {
        // 通信しないようにしたい
        DebugTutorial.Instance.ingame.selected_index = 0;
      } else {
        //現在の進捗を送信、完了報酬が返却
        int ingame = phase;
        m_connect.Request(GameNotifyIngameTutorialRequest.Create(ingame, 0), null, false, m_current_phase.IsSyncConnection);

        // phase & 63 keeps the shift within a long's 64 bits. For example, phase 5 ORs in 32, the
        // same bit IsIngameTutorialDone tests for value 5.
        ingame_progress |= (1L << (phase & 63));
      }

      m_current_phase.OnDestroy();
      m_current_phase = null;
      isTutorial = false;
    } else if (type == TutorialType.Ingame2) {
      if (DebugTutorial.Instance != null && DebugTutorial.Instance.ingame.do_debug) {
        // 通信しないようにしたい
        DebugTutorial.Instance.ingame.selected_index = 0;
      } else {
        //現在の進捗を送信、完了報酬が返却
        int ingame2 = phase;
        m_connect.Request(GameNotifyIngameTutorialRequest.Create(0, ingame2), null, false, m_current_phase.IsSyncConnection);

        ingame2_progress |= (1L << (phase & 63));
      }

      m_current_phase.OnDestroy();
      m_current_phase = null;
      isTutorial = false;
    }
  }

  /// <summary>
  /// Drives the running phase once per frame. With no phase it does nothing.
  /// </summary>
  void Update() {
    if (m_current_phase != null)
      m_current_phase.Update();
  }

  /// <summary>
  /// Creates and starts the phase class registered for this name. OnPhaseFinished is the completion
  /// callback. An unknown name starts nothing and clears isTutorial, but any phase already in
  /// m_current_phase stays in place.
  /// </summary>
  private void BeginPhase(string phase) {
    if(m_phase_def.ContainsKey(phase)) {
      isTutorial = true;
      m_current_phase = (TutorialPhaseBase)Activator.CreateInstance(m_phase_def[phase]);
      m_current_phase.Begin(OnPhaseFinished);
    }
    else {
      isTutorial = false;
    }
  }

  /// <summary>
  /// Reads type and number from the finishing phase, so SaveProgress must run while m_current_phase
  /// is still set. SaveProgress then destroys it.
  /// </summary>
  private void OnPhaseFinished() {
    SaveProgress(m_current_phase.TutorialType, m_current_phase.PhaseNumber);
  }

  /// <summary>
  /// Entry point of the intro. from picks the phase to start at and user_hero_data, if given,
  /// becomes the tutorial gacha hero.
  /// </summary>
  public static void BeginTutorial_Intro(int from, SvUserHeroData user_hero_data) {

    if (user_hero_data != null) {
      // チュートリアル用の武将はマイナスIDで
      user_hero_data.user_hero_id = -1;
      Instance.m_tutorial_hero_data = user_hero_data;
    }

    isIntroDone = false;
    isTutorial = true;

    TutorialIntroDef current;
    // from 14 or higher starts that phase directly. from 2 to 13 first runs TutorialDownload and
    // remembers from in s_waitPhase. For example, from = 5 runs TutorialDownload, and its
    // completion then resumes at phase 5 instead of phase+1. from of 1 or less starts at from
    // itself.
    if (14 <= from) {
      current = (TutorialIntroDef)from;
    } else if (1 < from) {
      s_waitPhase = (TutorialIntroDef)from;
      current = TutorialIntroDef.TutorialDownload;
    } else {
      current = (TutorialIntroDef)from;
    }

    // Loads data for whatever phase is queued in s_reqNextPhase. Phases that change scene load
    // their own data again in SceneChanged.
    Instance.LoadUserData(s_reqNextPhase);
    if (Instance.m_no_need_scene_change.Contains(current)) {
      Instance.Process_Intro(current);
    } else {
      Instance.ChangeSceneThenStartPhase(current);
    }
  }

  /// <summary>
  /// Queues the phase in s_reqNextPhase only when its scene is known, then changes scene. For
  /// example, RTS_1 loads "battle", and SceneChanged starts RTS_1 once loading ends. An unknown
  /// phase loads "sim" but queues nothing, so no phase starts there.
  /// </summary>
  public void ChangeSceneThenStartPhase(TutorialIntroDef from) {
    // シーン遷移
    string scene_name;
    if (m_start_scene.ContainsKey(from)) {
      // シーンの読み込み完了後に、チュートリアルの内容を当てる
      s_reqNextPhase = from;

      scene_name = m_start_scene[from];
    } else {
      scene_name = "sim";
      UnityEngine.Debug.LogWarning("シーン遷移先を定義してください:" + from.ToString());
    }

    SceneManager.ChangeScene(scene_name, SceneManager.Type.Object);
  }

  /// <summary>
  /// A pending resume target takes priority once. Otherwise the next phase is the current phase
  /// number plus one, which relies on the intro enum values being consecutive.
  /// </summary>
  private TutorialIntroDef GetNextIntro() {
    if (s_waitPhase != TutorialIntroDef.None) {
      TutorialIntroDef next = s_waitPhase;
      s_waitPhase = TutorialIntroDef.None;
      return next;
    }

    return (TutorialIntroDef)(m_current_phase.PhaseNumber + 1);
  }
  /// <summary>
  /// Moves from the finished intro phase to the next one. It reads the next phase before destroying
  /// the current one, because GetNextIntro needs the current PhaseNumber.
  /// </summary>
  private void Advance_Intro() {
    TutorialIntroDef next = GetNextIntro();

    m_current_phase.OnDestroy();
    m_current_phase = null;

    // 次の下準備はここで整えましょう。
    LoadUserData(next);

    // シーン遷移有無
    if (m_no_need_scene_change.Contains(next)) {
      // Phases in m_no_need_scene_change start at once in the current scene. Scene-bound phases
      // start later, from SceneChanged.
      Process_Intro(next);
    } else if (m_start_scene.ContainsKey(next)) {
      ChangeSceneThenStartPhase(next);
    } else if (next == TutorialIntroDef.End) {
      isTutorial = false;
      isIntroDone = true;

      //チュートリアル完了計測
      AdjustHelper.TrackEvent(AdjustHelper.TOKEN_KEY.TUTORIAL_END);

      AssetBundleManager.Unload("tutorial", null);
      TutorialTextLoad text_load = DataTableManager.Instance.GetComponent<TutorialTextLoad>();
      if (text_load) {
        DataTableManager.Remove(text_load);
      }
    } else {
      UnityEngine.Debug.LogWarning("シーン遷移必要か不必要か定義してください:" + next.ToString());
    }
  }

  /// <summary>
  /// Only sets the two flags, so the game behaves as outside any tutorial. It does not touch
  /// m_current_phase or the progress masks.
  /// </summary>
  public void ForceSuspendTutorial() {
    isTutorial = false;
    isIntroDone = true;
  }

  /// <summary>
  /// Starts an intro phase in its waiting-for-fade-in state, so it stays idle until
  /// SceneChangeFadeInDone reaches it.
  /// </summary>
  private void Process_Intro(TutorialIntroDef phase) {
    BeginPhase(phase.ToString());

    m_current_phase.SetWaitForFadein(true);
  }

  /// <summary>
  /// ミッションを発行したらTrue。
  /// </summary>
  public static bool RequestIngameTutorial_SIM() {

    // Priority order: the first in-game tutorial in this list that is not done and whose condition
    // holds is started. In-game2 tutorials are tried only when none of these started.
    if (RequestTutorial_Ingame(
      TutorialIngameDef.SIM_ResourceShip,
      TutorialIngameDef.SIM_ResourceShip2,
      TutorialIngameDef.SIM_Training,
      TutorialIngameDef.SIM_TreatCrew,
      TutorialIngameDef.SIM_TreatCrew2,
      TutorialIngameDef.SIM_Awakening,
      TutorialIngameDef.SIM_Landmark,
      TutorialIngameDef.LEAGUE,
      TutorialIngameDef.MAP_PvP,
      TutorialIngameDef.SIM_DefenseSetting,
      TutorialIngameDef.SIM_EarnResource,
      TutorialIngameDef.SIM_Scout,
      TutorialIngameDef.SIM_Scout2,
      TutorialIngameDef.SIM_CanEvolve,
      TutorialIngameDef.SIM_GADefenseSetting,
      TutorialIngameDef.SIM_JobChange,
      TutorialIngameDef.DOCKYARD,
      TutorialIngameDef.RENTAL,
      TutorialIngameDef.MAP_ShareQuest,
      TutorialIngameDef.MAP_Expedition2
    )) {
      return true;
    }

    return RequestTutorial_Ingame2(
     TutorialIngame2Def.SIM_GloryLine,
     TutorialIngame2Def.SIM_Raid,
     TutorialIngame2Def.CONQUEST
     );
  }

  /// <summary>
  /// ミッションを発行したらTrue。
  /// </summary>
  public static bool RequestIngameTutorial_MAP() {

    // Map screen candidates, in priority order. Only the TutorialIngameDef set is checked here.
    return RequestTutorial_Ingame(
     TutorialIngameDef.LEAGUE,
     TutorialIngameDef.MAP_PvP,
     TutorialIngameDef.MAP_ShareQuest,
     TutorialIngameDef.MAP_ResourceShip,
     TutorialIngameDef.MAP_Hard,
     TutorialIngameDef.MAP_Expedition2
   );
  }

  /// <summary>
  /// ミッションを発行したらTrue。
  /// </summary>
  public static bool RequestIngameTutorial_QuestEnd() {

    // Checked at quest end. Its only candidate is the weekly quest tutorial, gated on quest 207
    // being cleared.
    return RequestTutorial_Ingame(
      TutorialIngameDef.MAP_WeeklyQuest
    );
  }

  public static bool RequestIngameTutorial_RTS() {

    // Battle candidates. Several of their conditions read the current battle, through
    // GameWork.s_btl_start_data or BtlMain, so this must be called while battle data exists.
    return RequestTutorial_Ingame(
      TutorialIngameDef.RTS_Fort,
      TutorialIngameDef.RTS_Monster,
      TutorialIngameDef.RTS_TreasureShip,
      TutorialIngameDef.RTS_BossArea01,
      TutorialIngameDef.RTS_Color
    );
  }
  /// ギルド
  public static bool RequestIngameTutorial_Guild() {

    // Guild screen candidates, in priority order.
    return RequestTutorial_Ingame(
      TutorialIngameDef.GUILD_Top,
      TutorialIngameDef.GUILD_CHAIN_Info,
      TutorialIngameDef.GUILD_GvgInfo
    );
  }

  /// <summary>
  /// Each id in the array sets the bit at its enum value, and the result is stored as the progress
  /// bitmask. This matches the bit-index test in IsIngameTutorialDone.
  /// </summary>
  public static void SetProgress_Ingame(TutorialIngameDef[] phase) {
    long flags = 0;
    foreach (TutorialIngameDef log in phase) {
      flags |= (1L << (int)log);
    }

    SetProgress_Ingame(flags);
  }

  /// <summary>
  /// Replaces the whole in-game mask, so any bit not in the new value is forgotten. For example, a
  /// progress of 40 marks values 3 and 5 as done and nothing else.
  /// </summary>
  public static void SetProgress_Ingame(long progress) {
    Instance.ingame_progress = progress;
  }

  /// <summary>
  /// Builds the in-game2 mask the same way as SetProgress_Ingame. An empty array clears all
  /// progress.
  /// </summary>
  public static void SetProgress_Ingame2(TutorialIngame2Def[] phase) {
    long flags = 0;
    foreach (TutorialIngame2Def log in phase) {
      flags |= (1L << (int)log);
    }

    SetProgress_Ingame2(flags);
  }

  public static void SetProgress_Ingame2(long progress) {
    Instance.ingame2_progress = progress;
  }

  /// <summary>
  /// ミッションを発行したらTrue。
  /// </summary>
  public static bool RequestTutorial_Ingame(params TutorialIngameDef[] phase) {
    // デバッグ用チュートリアル番号指定
    if (DebugTutorial.Instance != null && 0 < DebugTutorial.Instance.IngameNumber) {

      TutorialIngameDef try_progress = TutorialIngameDef.None;
      foreach (TutorialIngameDef p in phase) {
        if ((int)p == DebugTutorial.Instance.IngameNumber) {
          try_progress = p;
          break;
        }
      }

      if (try_progress != TutorialIngameDef.None) {
        Instance.Process_Ingame(try_progress);

        return true;
      }
    }

    if (IsTutorial) {
      return false;
    }

    TutorialIngameDef needed_progress = TutorialIngameDef.None;
    // Candidates are scanned in argument order and the scan stops at the first match, so earlier
    // arguments take priority. Cases with no branch in the switch, or an empty one, leave check
    // false and never start here.
    foreach (TutorialIngameDef p in phase) {
      // 対象のチュートリアルがすでに実行済みか？
      if ((Instance.ingame_progress & (1L << (int)p)) != 0) {
        continue;
      }

      bool check = false;
      switch (p) {
      case TutorialIngameDef.SIM_TreatCrew:
        check = false;
        // Starts only if some crew has user_hero_id 0.
        foreach (SvUserCrewData crew in UserDataManager.Crews.Values) {
          if (crew.user_hero_id == 0) {
            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.SIM_TreatCrew2:
        // Needs the first crew tutorial done and at least one crew.
        if (IsIngameTutorialDone(TutorialIngameDef.SIM_TreatCrew) && 0 < UserDataManager.Crews.Count) {
          // チュートリアルが終わっていたら、クルーがいるか？
          check = true;
        }
        break;

      case TutorialIngameDef.SIM_Scout:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(104)) {
          check = 0 < UserDataManager.Quests[104].is_cleared;
        }
        break;

      case TutorialIngameDef.MAP_Scout:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(104)) {
          check = 0 < UserDataManager.Quests[104].is_cleared;
        }
        break;

      case TutorialIngameDef.SIM_Scout2:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(104)) {
          check = 0 < UserDataManager.Quests[104].is_cleared;
        }
        break;

      case TutorialIngameDef.MAP_EarnResource:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(202)) {
          check = 0 < UserDataManager.Quests[202].is_cleared;
        }
        break;

      case TutorialIngameDef.SIM_EarnResource:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(202) &&
            0 < SimFunc.UpdateUserResource(SimFunc.GOLD_RESOURCE)) {
          check = 0 < UserDataManager.Quests[202].is_cleared;
        }
        break;

      case TutorialIngameDef.SIM_RaiseResource:
        break;

      case TutorialIngameDef.SIM_ShipObj:
        check = true;
        break;

      case TutorialIngameDef.SIM_HeroType:
        break;

      case TutorialIngameDef.SIM_Awakening:
        // 一定レベルに達した武将がいたら
        foreach (SvUserHeroData h in UserDataManager.Heroes.Values) {
          // Rental heroes are skipped, so a rental hero at level 10 does not count.
          if (h.level >= 10) {
            if (HeroUtil.IsRental(h)) {
              continue;
            }

            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.SIM_Training:
        // クエストをクリアしたか？
        if (UserDataManager.Quests.ContainsKey(106)) {
          check = 0 < UserDataManager.Quests[106].is_cleared;
        }
        break;

      case TutorialIngameDef.SIM_CanEvolve:
        foreach (SvUserHeroData h in UserDataManager.Heroes.Values) {
          // Compares each hero's level with the level cap of its rarity. A hero at or above that
          // cap, and not rental, qualifies.
          SvHeroRarityData data = BaseDataManager.GetBaseData().heroRarityList[h.rarity];
          if (h.level >= data.levelcap) {
            if (HeroUtil.IsRental(h)) {
              continue;
            }

            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.SIM_Evolution:
        // どんな時でもOK
        check = true;
        break;

      case TutorialIngameDef.MAP_PvP:
        if (!GameFunction.IsEnabled(GameFunction.EnableType.PVP)) {
          break;
        }

        // 途中でリーグが開催期間外となった場合は、ミッション出さない
        if (LeagueUtil.IsAggregating(UserDataManager.LeaguePvP)) {
          break;
        }

        // クエストをクリアしたか？
        int leaguePvpQuestId = 207;
        if (UserDataManager.Quests.ContainsKey(leaguePvpQuestId)) {
          check = 0 < UserDataManager.Quests[leaguePvpQuestId].is_cleared;
        }
        break;

      case TutorialIngameDef.RTS_CrewDrop:
        ReadonlyDictionary<SvUserCrewData> crews = UserDataManager.Crews;
        check = (crews != null && crews.Count > 0);
        break;

      case TutorialIngameDef.SIM_Landmark:
        break;

      case TutorialIngameDef.SIM_DailyMission:
        check = true;
        break;

      case TutorialIngameDef.SIM_Chat:
        check = true;
        break;

      case TutorialIngameDef.SIM_DefenseSetting:
        if (!GameFunction.IsEnabled(GameFunction.EnableType.PVP)) {
          break;
        }

        if (IsIngameTutorialDone(TutorialIngameDef.MAP_PvP) &&
           (UserDataManager.Param.pvp_cost > 0)) {
          check = true;
        }
        break;

      case TutorialIngameDef.RTS_ShipDesignDrawing:
        Dictionary<int, SvItemData> ShipDesignDrawing1 = UserDataManager.GetItemDatas(17);
        Dictionary<int, SvItemData> ShipDesignDrawing2 = UserDataManager.GetItemDatas(46);
        Dictionary<int, SvItemData> ShipDesignDrawing3 = UserDataManager.GetItemDatas(54);
        check = (ShipDesignDrawing1 != null && ShipDesignDrawing1.Count > 0) ||
                (ShipDesignDrawing2 != null && ShipDesignDrawing2.Count > 0) ||
                (ShipDesignDrawing3 != null && ShipDesignDrawing3.Count > 0);
        break;

      case TutorialIngameDef.RTS_WantedPoster:
        Dictionary<int, SvItemData> wantedPosterItem = UserDataManager.GetItemDatas(18);
        check = (wantedPosterItem != null && wantedPosterItem.Count > 0);
        break;

      case TutorialIngameDef.MAP_SortieSelect:
        // Looks for the first ship that has a level and a MIDDLE sortie line, and only that ship
        // is examined. If the player owns a non-rental cannoneer hero, the check also changes
        // data: it resets the ship's sortie_index to -1 and removes the first soldier's hero from
        // the ship when one is set.
        foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
          if (ship.level == 0) {
            continue;
          }

          ClShipData shipData = DataTableManager.GetData<ClShipData>(ship.ship_id);
          if (shipData.sortie_line_type != BTL_SORTIE_LINE_TYPE.MIDDLE) {
            continue;
          }

          foreach (SvUserHeroData hero in UserDataManager.Heroes.Values) {
            SvHeroData heroData = BaseDataManager.GetBaseData().heroList[hero.hero_id];
            ClUnitTypeData unitTypeData = DataTableManager.GetData<ClUnitTypeData>(heroData.unit_type);
            if (unitTypeData.unit_type != UNIT_TYPE.CANNONEER) {
              continue;
            } else if (HeroUtil.IsRental(hero)) {
              continue;
            }

            ship.sortie_index = -1;
            if (ship.soldiers != null && ship.soldiers.Length > 0 && ship.soldiers[0].hero.hero_id != 0) {
              UserDataManager.RemoveHeroFromShip(ship.soldiers[0].hero.user_ship_id, ship.soldiers[0].hero);
            }

            check = true;
            break;
          }
          // Ends the ship loop after the first qualifying ship, whether or not a cannoneer was
          // found.
          break;
        }
        break;

      case TutorialIngameDef.MAP_SortieSelect2:
        if (IsIngameTutorialDone(TutorialIngameDef.SIM_Scout)) {
          check = true;
        }
        break;

      case TutorialIngameDef.MAP_SortieSelect3:
        if (UserDataManager.Quests.ContainsKey(107) &&
            0 < UserDataManager.Quests[107].is_cleared) {
          check = true;
        }
        break;

      case TutorialIngameDef.RTS_Fort:
        if (GameWork.s_btl_start_data != null) {
          // Reads the ship list of player_data[1] and matches if any ship there is a fort. The
          // monster case below does the same for monsters.
          foreach (BtlStartShipData ship in GameWork.s_btl_start_data.player_data[1].ship_data) {
            BTL_SHIP_TYPE type = ShipUtil.GetShipType(ship.ship_all_data.ship_id);
            if (type == BTL_SHIP_TYPE.FORT) {
              check = true;
              break;
            }
          }
        }
        break;

      case TutorialIngameDef.RTS_Monster:
        if (GameWork.s_btl_start_data != null) {
          foreach (BtlStartShipData ship in GameWork.s_btl_start_data.player_data[1].ship_data) {
            BTL_SHIP_TYPE type = ShipUtil.GetShipType(ship.ship_all_data.ship_id);
            if (type == BTL_SHIP_TYPE.MONSTER) {
              check = true;
              break;
            }
          }
        }
        break;

      case TutorialIngameDef.RTS_TreasureShip:
        // Uses the current battle's special treasure ship count, and only when a battle is
        // running.
        if (BtlMain.GetBtlMain() != null) {
          check = (BtlMain.GetBtlMain().GetSPTreasureShipCount() > 0);
        }
        break;

      case TutorialIngameDef.RTS_BossArea01:
        if (BtlMain.GetBtlMain() != null) {
          SvQuestData baseQuest = QuestUtil.GetLastBaseQuest();
          // Matches only when the last base quest has id 110 during a battle. The colour case
          // below uses id 307.
          if (baseQuest != null && baseQuest.id == 110) {
            check = true;
          }
        }
        break;

      case TutorialIngameDef.RTS_Color:
        if (BtlMain.GetBtlMain() != null) {
          SvQuestData baseQuest = QuestUtil.GetLastBaseQuest();
          if (baseQuest != null && baseQuest.id == 307) {
            check = true;
          }
        }
        break;

      case TutorialIngameDef.MAP_EventArea:
        check = true;
        break;

      case TutorialIngameDef.MAP_ShareQuest:
        // クエストが入っているか
        if (QuestUtil.GetUserQuestsByKind(GameDef.QUEST_FRIEND_SHARE) .Count != 0) {
          check = true;
        }
        break;

      case TutorialIngameDef.MAP_Expedition2:
        // 遠征が開催されているか
        int expeditionId = 304;
        // Needs a running expedition event and a cleared quest 304.
        if (EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_EXPEDITION).Count > 0 &&
            UserDataManager.Quests.ContainsKey(expeditionId) &&
            0 < UserDataManager.Quests[expeditionId].is_cleared) {
          check = true;
        }
        break;

      case TutorialIngameDef.MAP_Resource:
        check = true;
        break;

      case TutorialIngameDef.SIM_ShipDesignDrawing:
        check = true;
        break;

      case TutorialIngameDef.MAP_ResourceShip:
        // Matches if the player owns a gold resource ship still at level 0. Unlike the two later
        // resource-ship cases, it tolerates missing ship table data.
        foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
          ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
          if (data != null && data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD && ship.level == 0) {
            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.SIM_ResourceShip:
        if (IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip)) {
          foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
            ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
            if (data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD) {
              check = true;
            }
          }
        }
        break;

      case TutorialIngameDef.SIM_ResourceShip2:
        if (IsIngameTutorialDone(TutorialIngameDef.SIM_ResourceShip)) {
          foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
            ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
            // Like the case above, but only a gold resource ship at level 1 qualifies, and the map
            // resource-ship tutorial must be done.
            if (data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD && ship.level == 1) {
              check = true;
            }
          }
        }
        break;

      case TutorialIngameDef.MAP_WeeklyQuest:
        if (UserDataManager.Quests.ContainsKey(207) &&
            0 < UserDataManager.Quests[207].is_cleared) {
          check = true;
        }
        break;

      case TutorialIngameDef.RTS_Lose:
        check = true;
        break;

      case TutorialIngameDef.MAP_Hard:
        // When a map is open and its series is not 1, the tutorial does not start. With no map
        // open this gate is skipped.
        if (SingletonBase<MapMain>.Instance != null &&
           (SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries() != 1)) {
          // メインストーリーマップ以外のときは発動しない
          break;
        }

        // The first map of the hard series counts as the hard map. It must be enabled and unlocked.
        int hardMapId = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds()[0];
        // Needs the hard map to be enabled in base data and flagged true in the user's areas.
        if (BaseDataManager.GetMapEnable(hardMapId) &&
            UserDataManager.Areas.ContainsKey(hardMapId) &&
            UserDataManager.Areas[hardMapId]) {
          check = true;
        }
        break;

      case TutorialIngameDef.SIM_GADefenseSetting:
        if (!GameFunction.IsEnabled(GameFunction.EnableType.GA)) {
          break;
        }

        // Needs the PvP map tutorial done, at least 10 levelled ships that are not gold or food
        // resource ships, and at least 10 non-rental heroes. The hero count stops at 10, since
        // more never changes the result.
        if (IsIngameTutorialDone(TutorialIngameDef.MAP_PvP)) {
          int shipCount = 0;
          foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
            if (ship.level > 0) {
              ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
              if (data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD &&
                  data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD) {
                shipCount++;
              }
            }
          }
          int heroCount = 0;
          foreach (SvUserHeroData hero in UserDataManager.Heroes.Values) {
            if (HeroUtil.IsRental(hero)) {
              continue;
            }
            heroCount++;
            if (heroCount >= 10) {
              break;
            }
          }

          if (shipCount >= 10 &&
              heroCount >= 10) {
            check = true;
          }
        }
        break;

      case TutorialIngameDef.GUILD_Top:
      case TutorialIngameDef.GUILD_Info:
      case TutorialIngameDef.GUILD_ItemShop:
      case TutorialIngameDef.GUILD_CommandShop:
      case TutorialIngameDef.GUILD_Join:
        check = true;
        break;

      case TutorialIngameDef.SIM_JobChange:
        // The quest that unlocks job change comes from define data rather than a fixed id.
        int questId = (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_OPEN_QUEST_ID);
        if (UserDataManager.Quests.ContainsKey(questId) &&
            UserDataManager.Quests[questId].is_cleared > 0) {
          check = true;
        }
        break;

      case TutorialIngameDef.GUILD_CHAIN_Info:
      case TutorialIngameDef.GUILD_CHAIN_Sortie:
        if (CampaignUtil.IsCampaignValid(CampaignTypeDef.GUILD_CHAIN)) {
          check = true;
        }
        break;

      case TutorialIngameDef.DOCKYARD:
        // 造船所が開放されていれば
        foreach (SvLandmarkAllData landmarkData in UserDataManager.Landmarks.Values) {
          if (GameDef.LANDMARKTYPE_DOCKYARD == BaseDataManager.GetBaseData().landmarkList[landmarkData.landmark_id].type && landmarkData.level > 0) {
            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.RENTAL:
        // 傭兵を所持しているか
        foreach (SvUserHeroData hero in UserDataManager.Heroes.Values) {
          if (HeroUtil.IsRental(hero)) {
            check = true;
            break;
          }
        }
        break;

      case TutorialIngameDef.LEAGUE:
        // Once the PvP map tutorial is done, the league tutorial is always eligible. Otherwise it
        // uses the PvP rules for aggregation and quest 207, without the PvP feature gate.
        if (IsIngameTutorialDone(TutorialIngameDef.MAP_PvP)) {
          check = true;

        } else {
          // 途中でリーグが開催期間外となった場合は、ミッション出さない
          if (LeagueUtil.IsAggregating(UserDataManager.LeaguePvP)) {
            break;
          }

          // クエストをクリアしたか？
          int leagueQuestId = 207;
          if (UserDataManager.Quests.ContainsKey(leagueQuestId)) {
            check = 0 < UserDataManager.Quests[leagueQuestId].is_cleared;
          }
        }
        break;

      case TutorialIngameDef.GUILD_GvgInfo:
      case TutorialIngameDef.GUILD_GvgMap_Provision:
      case TutorialIngameDef.GUILD_GvgMap_Battle:
      case TutorialIngameDef.GUILD_GvgMap_Result:
        // Eligible while guild GvG is in the preparation, entry or battle phase.
        if (Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.PREPARATION ||
            Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.ENTRY ||
            Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.BATTLE) {
          check = true;
        }
        break;
      }

      if (check) {
        needed_progress = p;
        break;
      }
    }

    if (needed_progress == TutorialIngameDef.None) {
      return false;
    }

    // Only one tutorial starts per call, and it also locks the UI.
    Instance.Process_Ingame(needed_progress);

    return true;
  }

  /// <summary>
  /// ミッションを発行したらTrue。
  /// </summary>
  public static bool RequestTutorial_Ingame2(params TutorialIngame2Def[] phase) {
    // デバッグ用チュートリアル番号指定
    if (DebugTutorial.Instance != null && 0 < DebugTutorial.Instance.Ingame2Number) {

      TutorialIngame2Def try_progress = TutorialIngame2Def.None;
      foreach (TutorialIngame2Def p in phase) {
        if ((int)p == DebugTutorial.Instance.Ingame2Number) {
          try_progress = p;
          break;
        }
      }

      if (try_progress != TutorialIngame2Def.None) {
        Instance.Process_Ingame2(try_progress);

        return true;
      }
    }

    if (IsTutorial) {
      return false;
    }

    TutorialIngame2Def needed_progress = TutorialIngame2Def.None;
    foreach (TutorialIngame2Def p in phase) {
      // 対象のチュートリアルがすでに実行済みか？
      if ((Instance.ingame2_progress & (1L << (int)p)) != 0) {
        continue;
      }

      bool check = false;
      switch (p) {
      case TutorialIngame2Def.SIM_GloryLine:
        // グローリーラインが開催されているか
        int glorylineId = 304;
        if (EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_GLORY_LINE).Count > 0 &&
            UserDataManager.Quests.ContainsKey(glorylineId) &&
            0 < UserDataManager.Quests[glorylineId].is_cleared) {
          check = true;
        }
        break;

      case TutorialIngame2Def.SIM_Raid:
        if (Raid.Util.IsRaidPeriod()) {
          check = true;
        }
        break;

      case TutorialIngame2Def.CONQUEST:
        if (!GameFunction.IsEnabled(GameFunction.EnableType.CONQUEST)) {
          break;
        }

        // 開催中判定
        if (LeagueUtil.IsAggregating(UserDataManager.LeagueConquest)) {
          break;
        }

        // モブ撃破済み
        if (UserDataManager.Param.level < (int)BaseDataManager.GetDefineData(DefineDataType.CONQUEST_LOCK_LEVEL)) {
          break;
        }
        int mobClear = 2001620;
        if (!UserDataManager.Quests.ContainsKey(mobClear)) {
          break;
        }

        if (UserDataManager.Quests[mobClear].is_cleared != 1) {
          break;
        }

        // 武将保持数
        int activeHeroCount = 0;
        int criteriaHeroCount = (int)BaseDataManager.GetDefineData(DefineDataType.CONQUEST_LOCK_HERO_COUNT);
        // Counting stops at the threshold. For example, with a threshold of 5 and 8 non-rental
        // heroes, the loop breaks at 5, and 5 is not less than 5, so check becomes true.
        foreach (SvUserHeroData hero in UserDataManager.Heroes.Values) {
          if (HeroUtil.IsRental(hero)) {
            continue;
          }
          activeHeroCount++;
          if (activeHeroCount >= criteriaHeroCount) {
            break;
          }
        }

        if (activeHeroCount < criteriaHeroCount) {
          break;
        }

        check = true;

        break;
      }

      if (check) {
        needed_progress = p;
        break;
      }
    }

    if (needed_progress == TutorialIngame2Def.None) {
      return false;
    }

    Instance.Process_Ingame2(needed_progress);

    return true;
  }

  /// <summary>
  /// Starts the phase and then applies the in-game UI button locks. The locks are applied even when
  /// the name has no registered phase.
  /// </summary>
  private void Process_Ingame(TutorialIngameDef phase) {
    BeginPhase(phase.ToString());

    // 全てのUIにチュートリアル制限を付ける
    UIButtonLock_Tutorial.ApplyAllLocks();
  }

  /// <summary>
  /// Same as Process_Ingame, but applies the locks for in-game2 tutorials.
  /// </summary>
  private void Process_Ingame2(TutorialIngame2Def phase) {
    BeginPhase(phase.ToString());

    // 全てのUIにチュートリアル制限を付ける
    UIButtonLock_Tutorial2.ApplyAllLocks();
  }

  /// <summary>
  /// Tests the bit at the enum's value. It has no masking, unlike SaveProgress, so it expects enum
  /// values from 0 to 63.
  /// </summary>
  public static bool IsIngameTutorialDone(TutorialIngameDef phase) {
    return ((Instance.ingame_progress & (1L << (int)phase)) != 0);
  }

  public static bool IsIngameTutorialDone(TutorialIngame2Def phase) {
    return ((Instance.ingame2_progress & (1L << (int)phase)) != 0);
  }

  /// <summary>
  /// True only while an in-game phase is running and its number equals this enum value. A running
  /// intro phase with the same number does not match.
  /// </summary>
  public static bool IsIngameTutorialPlaying(TutorialIngameDef phase) {
    if (isTutorial && Instance.m_current_phase != null &&
       (Instance.m_current_phase.TutorialType == TutorialType.Ingame)) {
      return (Instance.m_current_phase.PhaseNumber == (int)phase);
    }
    return false;

  }

  public static bool IsIngameTutorialPlaying(TutorialIngame2Def phase) {
    if (isTutorial && Instance.m_current_phase != null &&
       (Instance.m_current_phase.TutorialType == TutorialType.Ingame2)) {
      return (Instance.m_current_phase.PhaseNumber == (int)phase);
    }
    return false;

  }

  /// <summary>
  /// Same test for intro phases. It returns false after the intro ends, because the phase is
  /// destroyed and isTutorial is cleared.
  /// </summary>
  public static bool IsIntroTutorialPlaying(TutorialIntroDef phase) {
    if (isTutorial && Instance.m_current_phase != null &&
       (Instance.m_current_phase.TutorialType == TutorialType.Intro)) {
      return (Instance.m_current_phase.PhaseNumber == (int)phase);
    }
    return false;
  }
}
