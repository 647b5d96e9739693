/*
 * Runs the scene for visiting a friend's fleet as a state machine. Update calls the Exec step of
 * the current SIM_SEQ every frame, and ChangeSeq switches state and immediately runs that state's
 * Init step. The scene therefore moves through NONE, LOAD_TBL, LOAD, INIT and PLAY in that order.
 * LOAD starts a coroutine that loads effects, UI, ground, buildings, the fleet set and characters
 * in order, then sets m_load_completed, which both moves the sequence on and answers
 * IsSceneLoadCompleted. PLAY then ticks the fleet set and effect managers every frame, while a
 * static instance gives other code access to the managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//==============================================================================
/**
 * フレンド訪問シミュレーションメインスクリプト
 */
//==============================================================================
public class FriendSimMain : SceneObject
{
  /// <summary>
  /// This is set in OnSingletonAwake and cleared in OnSingletonDestroy, so GetFriendSimMain returns
  /// null outside that span.
  /// </summary>
  private static FriendSimMain s_friend_sim_main; //!< インスタンス
  [SerializeField] private SimCamera m_camera;                              //!< カメラ
  [SerializeField] private SimGround m_ground;                              //!< 地面
  [SerializeField] private SimBuildingManager m_building_manager;           //!< 建物管理クラス
  [SerializeField] private SimCharaManager m_chara_manager;                 //!< キャラ管理クラス
  [SerializeField] private BtlEffectManager m_effect_manager;               //!< エフェクト管理クラス
  [SerializeField] private FleetSetManager m_fleet_set_manager;             //!< 艦隊セット管理クラス
  [SerializeField] private FriendSimUI m_friend_sim_ui;                     //!< UI
  [SerializeField] private UIWidget m_widget;                               //!< 背景より前のローダーで暗くなるやつ
  /// <summary>
  /// This stays false until the last step of LoadCoroutine, and Exec_LOAD polls it to leave LOAD.
  /// </summary>
  private bool m_load_completed;                                            //!< バックグラウンドロードが完了したかどうか
  private SIM_SEQ m_seq;                                                    //!< シーケンス

  /// <summary>
  /// インスタンス取得
  /// </summary>
  public static FriendSimMain GetFriendSimMain
  {
    get { return s_friend_sim_main; }
  }

  /// <summary>
  /// カメラ取得
  /// </summary>
  public SimCamera GetCamera
  {
    get { return m_camera; }
  }

  /// <summary>
  /// エフェクト管理クラス取得
  /// </summary>
  public BtlEffectManager GetEffectManager
  {
    get { return m_effect_manager; }
  }

  /// <summary>
  /// 艦隊セット管理クラス取得
  /// </summary>
  public FleetSetManager GetFleetSetManager
  {
    get { return m_fleet_set_manager; }
  }

  /// <summary>
  /// 建物管理クラス取得
  /// </summary>
  public SimBuildingManager GetBuildingManager
  {
    get { return m_building_manager; }
  }

  /// <summary>
  /// キャラ管理クラス取得
  /// </summary>
  public SimCharaManager GetCharaManager
  {
    get { return m_chara_manager; }
  }

  /// <summary>
  /// 地面取得
  /// </summary>
  public SimGround GetSimGround
  {
    get { return m_ground; }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void OnSingletonAwake()
  {
    s_friend_sim_main = this;
    // Starting at NONE makes the first Update move straight on to LOAD_TBL.
    m_seq = SIM_SEQ.NONE;
  }

  /// <summary>
  /// 破棄
  /// </summary>
  protected override void OnSingletonDestroy()
  {
    base.OnSingletonDestroy();

    s_friend_sim_main = null;

    // The effect manager is released only after the static instance has been cleared.
    m_effect_manager.Release();
  }

	/// <summary>
  /// シーン読込が完了したか
  /// </summary>
  public override bool IsSceneLoadCompleted()
  {
    return m_load_completed;
  }

  public void Update()
  {
    switch( m_seq ) {
    case SIM_SEQ.NONE:     Exec_NONE();		break;
    case SIM_SEQ.LOAD_TBL: Exec_LOAD_TBL();	break;
    case SIM_SEQ.LOAD:		 Exec_LOAD();			break;
    case SIM_SEQ.INIT:		 Exec_INIT();			break;
    case SIM_SEQ.PLAY:		 Exec_PLAY();			break;
    }
  }

  // 次のシーケンスへ行く時に呼ばれる
  void ChangeSeq( SIM_SEQ next_seq ) {
    // The state is stored before its Init step runs, so an Init step that calls ChangeSeq itself,
    // as INIT does through Init, leaves the newer state in place.
    m_seq = next_seq;

    switch( m_seq ) {
    case SIM_SEQ.NONE:			Init_NONE();		break;
    case SIM_SEQ.LOAD_TBL:	Init_LOAD_TBL();break;
    case SIM_SEQ.LOAD:			Init_LOAD();		break;
    case SIM_SEQ.INIT:			Init_INIT();		break;
    case SIM_SEQ.PLAY:			Init_PLAY();		break;
    }
  }

  private void Init_NONE()
  {
  }

  private void Exec_NONE()
  {
    // NONE and LOAD_TBL each last one frame and only move the sequence on.
    ChangeSeq( SIM_SEQ.LOAD_TBL );
  }

  private void Init_LOAD_TBL()
  {
  }

  private void Exec_LOAD_TBL()
  {
    ChangeSeq( SIM_SEQ.LOAD );
  }

  private void Init_LOAD()
  {
    // The coroutine runs across frames while Exec_LOAD waits for its completion flag.
    StartCoroutine( LoadCoroutine() );
  }

  private void Exec_LOAD()
  {
    if( m_load_completed == false ) {
      return;
    }
    ChangeSeq( SIM_SEQ.INIT );
  }

  private void Init_INIT()
  {
    // Init ends with ChangeSeq(PLAY), so Exec_INIT never runs.
    Init();
  }

  private void Exec_INIT()
  {
  }

  private void Init_PLAY()
  {
  }

  private void Exec_PLAY()
  {
    ExecCommon();
  }

  /// <summary>
  /// アンロードリストを取得
  /// </summary>
  public static Dictionary<string, object> GetAssetBundleUnloadList()
  {
    Dictionary<string, object> loadList = new Dictionary<string, object>();
    // The unload list reuses, under the same four keys, the path lists last built by
    // GetAssetBundleLoadList without building them again.
    loadList[ "ground" ] = SimGround.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "building" ] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "chara" ] = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "ship" ] = SimShipAssetManager.GetAssetBundleLoadTargetPaths_Friend();
    return loadList;
  }

  /// <summary>
  /// アンロードリストのリストを破棄も含めて破棄する
  /// 破棄してはいけないAssetBundleを持つなら、ここでRemoveする
  /// </summary>
  public static void DisposeAssetBundleList()
  {
    SimGround.DisposeAssetBundleLoadTargetPaths_Friend();
    SimBuildingManager.DisposeAssetBundleLoadTargetPaths_Friend();
    SimCharaManager.DisposeAssetBundleLoadTargetPaths_Friend();
    SimShipAssetManager.DisposeAssetBundleLoadTargetPaths_Friend();
  }

  /// <summary>
  /// ロードリストを取得
  /// </summary>
  public static Dictionary<string, object> GetAssetBundleLoadList()
  {
    Dictionary<string, object> loadList = new Dictionary<string, object>();

    // Each Make call comes before its matching Get call so that the returned lists hold the paths
    // for the friend visit.
    SimGround.MakeAssetBundleLoadTargetPaths_Friend();
    SimBuildingManager.MakeAssetBundleLoadTargetPaths_Friend();
    SimCharaManager.MakeAssetBundleLoadTargetPaths_Friend();
    SimShipAssetManager.MakeAssetBundleLoadTargetPaths_Friend();
    
    loadList[ "ground" ] = SimGround.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "building" ] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "chara" ] = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();
    loadList[ "ship" ] = SimShipAssetManager.GetAssetBundleLoadTargetPaths_Friend();
    
    return loadList;
  }

  /// <summary>
  /// ロードコルーチン
  /// </summary>
  private IEnumerator LoadCoroutine()
  {
    m_load_completed = false;

    m_effect_manager.Load();
    // The loop waits one frame at a time until the effect manager reports that its load has ended,
    // and the rest of the loading starts only after that.
    while( m_effect_manager.m_load_end == false ) {
      yield return null;
    }

    m_friend_sim_ui.Load();
    m_ground.Load();
    m_building_manager.LoadBuilding();
    m_camera.AddWidgets( m_widget );
    m_camera.CalculateWidgets();

    // 艦隊セットの室内、エフェクトのロード
    yield return StartCoroutine( m_fleet_set_manager.Load() );

    // キャラクター(艦隊を出す、艦隊入庫の時のモデルも)
    m_chara_manager.Load();

    // This is set last, so completion is reported only after every step above, including the
    // awaited fleet set coroutine.
    m_load_completed = true;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  private void Init()
  {
    // BGM
    BgmManager.StartScene( "sim_friend" );

    // エフェクト管理初期化
    m_effect_manager.Init();

    // 艦艇起動エフェクト
    foreach( SimShip ship in m_fleet_set_manager.m_ship_list ) {
      ship.PlayWakeEffect();
    }

    // PLAYへ
    ChangeSeq( SIM_SEQ.PLAY );
  }

  /// <summary>
  /// 共通更新
  /// </summary>
  private void ExecCommon()
  {
    m_fleet_set_manager.Exec();
    m_effect_manager.Exec();
  }

  // コールバック/////////////////////////////////////////////

  /// <summary>
  /// ボタンが押された時の処理
  /// </summary>
  private void SendMessageBack()
  {
    // This invokes the home button's UIEventListener onClick directly with the button object,
    // which is the same handler a tap reaches through FriendSimMainUI.OnClickAgito.
    GameObject agito_button = m_friend_sim_ui.m_friend_sim_main_ui.AgitoButton;
    UIEventListener.Get(agito_button).onClick( agito_button );
  }
}
