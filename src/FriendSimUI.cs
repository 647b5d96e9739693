/*
 * Sets up the visit screen's UI and tap handling. Load creates the main UI prefab and a ship info
 * window inside the "sim_friend" UI group. It then clears every tap manager callback and installs
 * only OnTap. A tap that misses the UI is raycast into the scene, and a hit on a ship opens
 * OpenWindowFriend with that ship's user id.
 */
using UnityEngine;

/// <summary>
/// フレンド訪問UI
/// </summary>
public class FriendSimUI : MonoBehaviour {
  [SerializeField] private SimTapManager m_tap_manager;       //!< タップ管理

  public FriendSimMainUI m_friend_sim_main_ui;         //!< メインUIクラス
  public ShipInfoWindow m_ship_info_window;            //!< 船情報ウィンドウ

  /// <summary>
  /// ロード
  /// </summary>
  public void Load() {
    UIManager.BeginGroup( "sim_friend" );
    GameObject friend_sim_main_ui_go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/friend_sim_main_ui.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
    m_ship_info_window = ShipInfoWindow.Create();
    UIManager.EndGroup();

    m_friend_sim_main_ui = friend_sim_main_ui_go.GetComponent<FriendSimMainUI>();
    InitTapEvent();
    m_tap_manager.onTapEvent = OnTap;
  }

  /// <summary>
  /// タップイベント初期化
  /// </summary>
  public void InitTapEvent() {
    m_tap_manager.onTapEvent = null;
    m_tap_manager.onDragMoveEvent = null;
    m_tap_manager.onDragEndEvent = null;
    m_tap_manager.onLongPressEvent = null;
    m_tap_manager.onPressEvent = null;
    m_tap_manager.onReleaseEvent = null;
  }

  /// <summary>
  /// 画面タップ
  /// </summary>
  public void OnTap( Vector2 pos ) {
    // Taps on UI elements are ignored so that they do not also select scene objects.
    if( UIManager.IsHit( ref pos ) ) {
      return;
    }

    RaycastHit raycast_hit;
    Ray ray = Camera.main.ScreenPointToRay( pos );
    // Only colliders on the TAP_OBJECT layer are hit.
    LayerMask layer_mask = 1 << LayersDefine.TAP_OBJECT;
    if( Physics.Raycast( ray, out raycast_hit, Mathf.Infinity, layer_mask ) ) {
      GameObject raycast_hit_obj = raycast_hit.collider.gameObject;
      SimTapObject sim_tap_obj = raycast_hit_obj.GetComponent<SimTapObject>();
      TAP_OBJ_TYPE type = sim_tap_obj.m_obj_type;
      // Only SHIP is handled, and other tap object types are ignored.
      switch( type ) {
      case TAP_OBJ_TYPE.SHIP:
        OnShipTap( sim_tap_obj );
        break;
      }
    }
  }

  /// <summary>
  /// 艦船がタップされた時
  /// </summary>
  void OnShipTap( SimTapObject obj ) {
    SimShip sim_ship = obj as SimShip;
    m_ship_info_window.OpenWindowFriend(sim_ship.m_user_ship_id, null);
  }
}
