/*
 * Pooled world-space icon that follows a target object and shrinks as the main camera zooms in. It
 * forwards taps to the target's SimTapObject and forwards presses and drags to SimCamera.
 * SimIconManager assigns the sprite and target and calls Exec on active icons. Exec does nothing
 * until Start has captured the initial scale.
 */
using UnityEngine;

//アイコンを動的生成するのに必要
//アイコンにクリックイベント、プレスイベント、ドラッグイベント、コライダーをつける

public class SimIcon : MonoBehaviour
{
	/// <summary>
	/// Sprite name prefixes. Plain icons append the type number padded to two digits, so type 3
	/// gives "obj_icon_03". Resource icons append the lower-cased enum name.
	/// </summary>
	private	const	string	path = "obj_icon_";
	private const string resource_path = "obj_resource_icon_";

	public	SIM_ICON_TYPE			m_icon_type;
	public SIM_RESOURCE_ICON_TYPE	m_resource_icon_type;

	public	UISprite	m_ui_sprite;

	public	GameObject m_target_obj;

	private float m_icon_height_offset = 0f;
	private float m_icon_left_offset = 0f;

	// メインカメラ
	private SimCamera m_camera;

	private Transform cachedTransform = null;
	/// <summary>
	/// A zero value means Start has not run yet, and Exec uses it as a guard.
	/// </summary>
	private Vector3 initScale = Vector3.zero;
	
	//-----------------------------------------------------------------
	/** @brief	初期化されてシーンが終わるまで保持
	*/
	//-----------------------------------------------------------------
	void Awake()
	{
		// Transformを初期化
		cachedTransform = this.transform;
		
		// アイコン自体のLayerは18 (＝HomePortBig>SimObject>Icon)
		gameObject.layer = LayersDefine.UI_3D;

		// Camera.main must exist and carry a SimCamera. Exec uses m_camera without a null check,
		// while OnPress and OnDrag check it.
		m_camera =  Camera.main.gameObject.GetComponent<SimCamera>();
	}
	
	//------------------------------------------------------------------
	/** @brief	一番はじめに処理される（スクリプトが有効になっていないと有効にならない）
	*/
	//------------------------------------------------------------------
	void Start()
	{
		initScale = cachedTransform.localScale;
		// The z component is fixed at 1 so that zoom scaling never flattens or stretches depth.
		initScale.z = 1.0f;
	}
	
	//------------------------------------------------------------------
	/** @brief	アイコンのスプライトのセット
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void SetSprite( SIM_ICON_TYPE type )
	{
		m_icon_type = type;
		m_ui_sprite.spriteName = path + ( (int)type ).ToString("00");
	}

	//------------------------------------------------------------------
	/** @brief	リソース専用のアイコンセット
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void SetSprite( SIM_RESOURCE_ICON_TYPE type )
	{
		m_resource_icon_type = type;
		m_ui_sprite.spriteName = resource_path + type.ToString().ToLower();
	}

	//------------------------------------------------------------------
	/** @brief	アイコンのターゲットの指定
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void SetTarget( GameObject obj, float height_offset, float left_offset )
	{
		// A null target is ignored, and the previous target and offsets stay in place.
		if( obj == null )
		{
			return;
		}

		m_target_obj = obj;
		m_icon_height_offset = height_offset;
		m_icon_left_offset = left_offset;
	}

	//------------------------------------------------------------------
	/** @brief	それぞれのアイコンがターゲット情報にあわせて追随
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void Exec()
	{
		if( !enabled ){
			return;
		}
		
		// ターゲットがあれば追随する
		if( m_target_obj != null &&
			initScale != Vector3.zero )
		{
			//カメラの距離に合わせてアイコンの大きさ調整
			float limit_value = 60.0f;
			// Below an orthographic size of 60 the scale works out to size/60. For example, size
			// 30 gives div 30, rate 0.5 and Lerp(1, 0, 0.5) = 0.5, which is half the initial
			// scale. At 60 or above the initial scale is used.
			if( m_camera.m_camera.orthographicSize < limit_value ){
				var div_value = limit_value - m_camera.m_camera.orthographicSize;
				var rate = div_value / limit_value;
				rate = Mathf.Lerp( 1.0f, 0.0f, rate );
				var targetScale = initScale * rate;
				targetScale.z = 1.0f;
				cachedTransform.localScale = targetScale;
			}
			else
			{
				cachedTransform.localScale = initScale;
			}
			
			// Offsets are applied along the world left and up axes, not relative to the camera.
			cachedTransform.position = m_target_obj.transform.position + Vector3.left * m_icon_left_offset + Vector3.up * m_icon_height_offset;
		}
	}

	//------------------------------------------------------------------
	/** @brief	アイコンのクリックイベント
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	void OnClick()
	{
		// OnClick assumes a target has been assigned, since it reads the target's component
		// directly.
		SimTapObject tap_object = m_target_obj.GetComponent<SimTapObject>();

		if( tap_object != null )
		{
			tap_object.OnIconTapEvent();
		}
	}

	//------------------------------------------------------------------
	/** @brief	アイコンのプレスイベント
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	void OnPress( bool isPressed)
	{
		if(m_camera != null){
			m_camera.OnPress(isPressed);
		}
	}

	//------------------------------------------------------------------
	/** @brief	アイコンのドラッグイベント
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	void OnDrag( Vector2 delta )
	{
		if(m_camera != null){
			m_camera.OnDrag(delta);
		}
	}
	
}
