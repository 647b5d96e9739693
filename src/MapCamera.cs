using UnityEngine;

//-----------------------------------------------------------------------------
/**
 *	@file       MapCamera.cs
 *  @brief      マップ用のカメラ
 */
//-----------------------------------------------------------------------------
public class MapCamera : GameCamera {
//-----------------------------------------------------------------------------
// member variables
//-----------------------------------------------------------------------------

	int					m_map_area;					// マップエリア番号
	public MapMain		m_map_main;			// メイン
	private float		m_aspect;


	// アスペクト比
	public float GetAspect() { return m_aspect; }

//-----------------------------------------------------------------------------
// methods
//-----------------------------------------------------------------------------

	// 開始
	public override void Start()
	{
		// Cached once at start; a later screen-size change is not picked up, so anything reading
		// GetAspect sees the startup ratio.
		m_aspect = (float)Screen.width / (float)Screen.height;

		// -1 matches no area, so the first CalcMapBlock always calls ChangeArea and sets the area
		// title.
		m_map_area = -1;

		base.Start();
	}

	// 更新
	public override void Update()
	{
		// Base update runs first so the area check and freeze flags use this frame's camera
		// position and size.
		base.Update();

		// 参照エリア変更を判定する
		CalcMapBlock();

		// Y方向を動かさないようにチェックする
		m_is_freeze_y = m_camera.orthographicSize == m_max_camera_size;

		// With a single area, X is frozen when that area's screen width is narrower than the
		// screen, so it cannot be dragged off-centre.
		if(	m_map_main.m_map_func.GetAreaMax() == 1 &&
			m_bounds_one != null )
		{
			Vector3 position_min = m_camera.WorldToScreenPoint( m_bounds_one[ 0 ].min );
			Vector3 position_max = m_camera.WorldToScreenPoint( m_bounds_one[ 0 ].max );
			m_is_freeze_x = position_max.x - position_min.x < Screen.width;
		}
	}

	// Late更新
	void LateUpdate()
	{
		if( transform.hasChanged == true )
		{
			SpringPosition spring_position = GetComponent<SpringPosition>(); 

			// Only snap back to bounds once momentum has nearly stopped and no finger is down;
			// doing it mid-drag would fight the user.
			if( m_momentum.magnitude < 0.01f &&
				m_pressed == false )
			{
				// A running SpringPosition is already moving the camera, so constraining now would
				// cut its tween short.
				if( spring_position == null ||
					spring_position.enabled == false )
				{
					m_map_main.m_map_camera.ConstrainToBounds( true );
				}
			}

			m_map_main.m_map_func.UpdateHubPosition( false );

			// Cleared after handling so the next LateUpdate reacts only to new movement.
			transform.hasChanged = false;
		}
	}

	// ドラッグ
	public override void OnDrag( Vector2 delta )
	{
		base.OnDrag( delta );

		// フリーズチェック
		if( m_is_freeze_x == false )
		{
			// カメラの限界範囲
			Vector3 cos = CalculateConstrainOffset();

			// マップエリアの１つ目を除く場合
			if(	cos.x > 0.0f &&
				m_map_area < m_map_main.m_map_func.GetAreaMax() - 1 )
			{
				// Lets the camera pass the right edge by up to 0.7 units when another area lies
				// beyond, so dragging can reach the next area; the last area keeps a hard edge.
				// Example: an offset of 0.5 becomes 0 and no correction happens.
				cos.x -= 0.7f;
				if( cos.x < 0.0f )
				{
					cos.x = 0.0f;
				}
			}
			
			// ０か判定
			if( cos.sqrMagnitude > 0.00001f )
			{
				// Pulls the camera back inside bounds and kills momentum so the fling does not
				// push it out again.
				m_transform.position -= cos; 

				// 移動量ゼロ
				m_momentum = Vector2.zero;
			}
		}
	}

	// ピンチ中の導出
	public override void OnPinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta  )
	{
		// カメラのドラッグ処理
		base.OnPinchMove( fingerPos1, fingerPos2, delta  );

		m_map_main.m_map_func.UpdateHubPosition( false );
	}

	// マップを切り替える
	public void SetMapBlock( int map_area, float duraration = 0.2f )
	{
		if( m_map_area != map_area )
		{
			// map_area must be a valid index into m_bounds_one; it is not range-checked.
			MoveHorizontal(
				m_bounds_one[ map_area ].center,
				m_transform.rotation,
				m_camera.orthographicSize,
				duraration,
				UITweener.Method.EaseInOut );

			// Reset to -1 so CalcMapBlock re-runs ChangeArea when the tween lands, even on the
			// same area.
			m_map_area = -1;
		}
	}

	// マップブロック判定
	void CalcMapBlock()
	{
		for( int i = 0; i < m_bounds_one.Length; i++ )
		{
			Vector3 position_min = m_camera.WorldToScreenPoint( m_bounds_one[ i ].min );
			Vector3 position_max = m_camera.WorldToScreenPoint( m_bounds_one[ i ].max );

			// An area wider than the screen counts as current when it covers the whole screen; a
			// narrower one counts when it fits fully on screen. If several match, the last index
			// wins.
			if( position_max.x - position_min.x > Screen.width )
			{
				if( position_min.x <= 0.0f &&
					position_max.x >= Screen.width )
				{
					ChangeArea( i );
				}
			}
			else
			{
				if( position_min.x >= 0.0f &&
					position_max.x <= Screen.width )
				{
					ChangeArea( i );
				}
			}
		}
	}

	// エリアを切り替える
	void ChangeArea( int area )
	{
		if( m_map_area != area )
		{
			m_map_area = area;
			m_map_main.m_map_func.ChangeAreaTitle( m_map_area );
		}
	}

	// プレス中の開始
	public override void OnPress( bool isPressed )
	{
		//基地設定を閉める
		m_map_main.m_map_ui.CloseTab();

		base.OnPress( isPressed );
	}
}
