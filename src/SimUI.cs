/*
 * Builds the simulation screen UI and routes screen taps. Load creates the main UI prefab and the
 * windows inside the "sim" UI group, loads each child UI, and hides the building buttons. The tap
 * manager switches between two handler sets: island tapping (OnTap only) and fleet placement
 * (handlers forwarded to the fleet set manager). Each switch first clears all six handlers, so
 * none from the other mode remain.
 */
using UnityEngine;

/// <summary>
/// シミュレーションのUI
/// </summary>
public class SimUI : MonoBehaviour {
  [SerializeField] private SimTapManager m_tap_manager;       //!< タップ管理

  public SimMainUI m_sim_main_ui;                     //!< メインUIクラス
  public ShipInfoWindow m_ship_info_window;           //!< 船情報ウィンドウ
  public HeroListWindowNew m_hero_list;               //!< ヒーロー一覧
  public HeroListWindowNewRest m_hero_list_new_rest;  //!< 待機所
  public FleetSetUI m_fleet_set_ui;                   //!< 艦隊配置UI
  public SimArrow m_sim_arrow;                        //!< 船位置矢印
  public SimBuildProduct m_sim_build_product;         //!< 建設ゲージ
  public SimBuildingSetUI m_building_set_ui;          //!< 建物のボタン

  private SimTapObject m_tap_object;                  //!< タップ中の建物

  /// <summary>
  /// 新しいメインUIを使うか
  /// </summary>
  public static bool IsEnableSimUI2 => GameFunction.IsEnabled(GameFunction.EnableType.SIM_MAIN_UI2);

  /// <summary>
  /// ロード
  /// </summary>
  public void Load() {
    UIManager.BeginGroup( "sim" );
    // The SIM_MAIN_UI2 function switch decides which main UI prefab is loaded.
    string path = IsEnableSimUI2 ? "Assets/Resources/Prefabs/Interfaces/Sim/sim_main_ui_2.prefab" : "Assets/Resources/Prefabs/Interfaces/Sim/sim_main_ui.prefab";
    GameObject sim_main_ui_go = UIManager.Create( path, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, "sim_main_ui" );
    m_ship_info_window = ShipInfoWindow.Create();
    m_hero_list = HeroListWindowNew.Create();
    m_hero_list_new_rest = HeroListWindowNewRest.Create();
    UIManager.EndGroup();

    m_sim_main_ui = sim_main_ui_go.GetComponent<SimMainUI>();
    m_sim_main_ui.Load();
    m_fleet_set_ui.Load();
    m_sim_arrow.Load();
    m_sim_build_product.Load();
    // Passing null hides the building buttons; landmark id 0 is not read in that case.
    m_building_set_ui.SetActiveButtonObj( null, 0 );

    SetSimUITapEvent();
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void Init() {
    SetSimUITapEvent();
  }

  /// <summary>
  /// タップイベント初期化
  /// </summary>
  void InitTapEvent() {
    // Neither handler set assigns onReleaseEvent, so it stays null after every switch.
    m_tap_manager.onTapEvent = null;
    m_tap_manager.onDragMoveEvent = null;
    m_tap_manager.onDragEndEvent = null;
    m_tap_manager.onLongPressEvent = null;
    m_tap_manager.onPressEvent = null;
    m_tap_manager.onReleaseEvent = null;
  }

  /// <summary>
  /// 島のタップ (船・建物を選ぶ)
  /// </summary>
  public void SetSimUITapEvent() {
    InitTapEvent();
    m_tap_manager.onTapEvent = OnTap;
  }

  /// <summary>
  /// 艦隊配置中のタップ (艦隊配置管理に渡す)
  /// </summary>
  public void SetFleetSetTapEvent() {
    // The manager is fetched once, and all five handlers are bound to that instance.
    FleetSetManager fleet_set = SimMain.GetSimMain().GetFleetSetManager;
    InitTapEvent();
    m_tap_manager.onTapEvent = fleet_set.OnTap;
    m_tap_manager.onDragMoveEvent = fleet_set.OnDragMove;
    m_tap_manager.onDragEndEvent = fleet_set.OnDragEnd;
    m_tap_manager.onLongPressEvent = fleet_set.OnLongPress;
    m_tap_manager.onPressEvent = fleet_set.OnPress;
  }

  /// <summary>
  /// 画面タップ
  /// </summary>
  public void OnTap( Vector2 pos ) {
    // Taps that hit the UI are ignored, so the current selection stays.
    if( UIManager.IsHit( ref pos ) ) {
      return;
    }

    SimTapObject sim_tap_obj = null;
    RaycastHit raycast_hit;
    Ray ray = Camera.main.ScreenPointToRay( pos );
    // Only colliders on the TapObj layer can be hit. A hit object without a SimTapObject counts as
    // tapping nothing.
    LayerMask layer_mask = 1 << (int)GameDef.Layer.TapObj;
    if( Physics.Raycast( ray, out raycast_hit, Mathf.Infinity, layer_mask ) ) {
      sim_tap_obj = raycast_hit.collider.gameObject.GetComponent<SimTapObject>();
    }

    // 前にタップした建物はキャンセル
    if( m_tap_object != null && m_tap_object != sim_tap_obj ) {
      m_tap_object.Cancel();
    }
    m_tap_object = sim_tap_obj;

    if( sim_tap_obj != null ) {
      sim_tap_obj.OnTapEvent();
    }
  }
}
