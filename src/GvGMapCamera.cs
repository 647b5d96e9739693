/*
 * A GameCamera for the GvG map. GvGMap calls SetSize, SetManualHeight and the widget methods while
 * building a map; MoveHorizontal and OnDrag then keep the view inside the bounds of those widgets.
 * CalculateCameraBounds gives the XZ area visible for a position and orthographic size.
 */
using UnityEngine;

//--------------------------------------
// GvGマップカメラクラス
//--------------------------------------
[RequireComponent(typeof(Camera))]
public class GvGMapCamera : GameCamera
{
  public GvGMapCamera():base()
  {
  }
  public override void Start()
  {
    base.Start();

    // Set after the base Start, which this code relies on to have prepared m_root.
    m_root.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
  }

  // サイズを直接変更
  public void SetSize( float max_size, float min_size, float init_size )
  {
    m_max_camera_size = max_size;
    m_min_camera_size = min_size;
    m_init_camera_size = init_size;
    // The initial size is applied to the camera immediately; the maximum and minimum are stored
    // for the base class.
    m_camera.orthographicSize = init_size;
  }

  /// <summary>
  /// UIRootのマニュアル高さを幅から決定する
  /// </summary>
  public void SetManualHeight( UIWidget rect )
  {
    // Example: at 1024x768 with a rect 2048 wide, the height is 768*2048/1024 = 1536. The aspect
    // ratio of 1.333 is at most 4/3, so the height becomes 1136, which gives a manual and minimum
    // height of 568 and a maximum of 1136. At 1136x640 the result is 1153 with no reduction.
    int root_h = Screen.height * rect.width / Screen.width;
    if( (float)Screen.width / (float)Screen.height <= 4.0f / 3.0f )
    {
      root_h = (int)( root_h * 0.74f );
    }

    m_root.manualHeight  = root_h / 2;
    m_root.maximumHeight = root_h;
    m_root.minimumHeight = root_h / 2;
  }

  /// <summary>
  /// ワールド空間での座標を指定してモーションつきで移動する
  /// </summary>
  /// @param[in] target_position カメラを移動させるターゲット位置
  /// @param[in] orthographic_size カメラを移動させた後のorthographic_size
  /// @param[in] move_sec 移動の完了にかかる秒数
  public void MoveHorizontal( Vector3 target_position, float orthographic_size, float move_sec )
  {
    Vector3 new_pos = target_position;  // 移動後の位置
    // Zeroing y keeps the move and the bounds check on the horizontal plane.
    new_pos.y = 0.0f;

    Bounds bound_cam = CalculateCameraBounds( new_pos, orthographic_size );
    Bounds bound_widget  = CalculateListWidgetsBounds( m_widgets );

    // Shifts the target so the camera's bounds sit inside the widget bounds on x and z. The min
    // side is checked first, so a view wider than the widgets is aligned to the min edge.
    if( bound_cam.min.x < bound_widget.min.x )
    {
      new_pos.x += bound_widget.min.x - bound_cam.min.x;
    }
    else if( bound_widget.max.x < bound_cam.max.x )
    {
      new_pos.x -= bound_cam.max.x - bound_widget.max.x;
    }

    if( bound_cam.min.z < bound_widget.min.z )
    {
      new_pos.z += bound_widget.min.z - bound_cam.min.z;
    }
    else if( bound_widget.max.z < bound_cam.max.z )
    {
      new_pos.z -= bound_cam.max.z - bound_widget.max.z;
    }

    // The corrected target goes to the base overload with the current rotation.
    MoveHorizontal( new_pos, transform.rotation, orthographic_size, move_sec );
  }


  /// <summary>
  /// 指定した方向の端のワールド座標を取得
  /// </summary>
  /// <param name="side">Side.</param>
  public Vector3 GetWorldPostion( UIAnchor.Side side )
  {
    Vector3 pos                 = Vector3.zero;
    Bounds  bounds              = CalculateCameraBounds( m_transform.position, m_camera.orthographicSize );
    Vector3 horizontal_center_of_camera;

    switch( side )
    {
      case UIAnchor.Side.Left:      //カメラは画面の真ん中に来るように表示される
        //  倍率を変更した時のカメラの幅と高さの差分を算出(真ん中オリジンで、左端を0として扱っている)
        // 現在のカメラ表示範囲の横軸 中心位置算出のため、横軸移動距離を計算
        horizontal_center_of_camera = ( bounds.max - bounds.min ) * 0.5f;
        horizontal_center_of_camera.y = 0; // Y軸座標を0固定で、水平位置の中心座標を計算
                                           // 移動後の、カメラのZ軸横方向の中心座標から水平移動距離を引いた座標が左端の座標
        pos = bounds.center - horizontal_center_of_camera;  
        break;
    }

    // The box position is already in world units. Only the Left side is handled; other sides
    // give zero.
    return pos;
  }

  /// <summary>
  /// カメラのターゲット位置、orthographic_sizeを指定して、カメラの境界を返す
  /// </summary>
  /// @param[in] target_pos カメラのターゲット位置
  /// @param[in] orthographicsSize orthographic_size値
  Bounds CalculateCameraBounds(Vector3 target_pos, float orthographicsSize )
  {
    Bounds camera_bounds;
    float aspectRatio = (float)Screen.width / (float)Screen.height;
    // Example: size 5 on a 16:9 screen gives a box 17.78 wide on x and 10 on z, with no y extent.
    float cameraHeight = orthographicsSize * 2 ;

    camera_bounds = new Bounds(
      target_pos,
      new Vector3(cameraHeight * aspectRatio, 0, cameraHeight )
    );

    return camera_bounds;
  }

  /// <summary>
  /// 拡大縮小時にマップ端のUIが見切れないように制限する処理オーバーライド
  /// </summary>
  /// @param[in] delta 移動量
  public override void OnDrag(Vector2 delta)
  {
    base.OnDrag( delta );
    // After the base drag, any constraint offset larger than a tiny threshold is removed and
    // momentum is cleared, so the view does not keep sliding past the edge.
    Vector3 restraint_offset = CalculateConstrainOffset();
    if( restraint_offset.sqrMagnitude > 0.00001f )
    {
      m_transform.position -= restraint_offset;
      m_momentum = Vector2.zero; // ドラッグを中断
    }
  }
}
