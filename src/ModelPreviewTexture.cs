/*
 * Shows a 3D model inside a UI texture. It spawns a dedicated preview camera and parents the model
 * under it. A short chain of steps runs through m_proc: Update calls Execute every frame while
 * Func names the next step. After Create, CreateShadow only passes on to SetAngle, which applies
 * the starting rotation. Activate then restores the camera's culling mask, and Fade raises alpha
 * to 1. Dragging turns the model about Y within a min and max angle, and OnDestroy removes the
 * camera and unloads a model that was loaded by name.
 */
using System.Collections;
using UnityEngine;

public class ModelPreviewTexture : UITexture
{
	protected Camera m_preview_camera = null;
	protected GameObject m_preview_model = null;
	protected GameObject m_model_root = null;
	protected float m_angle = 0.0f;
	private Vector3 m_default_angle = default(Vector3);
	private string m_model_name = null;
	public float m_angle_y_min = -75;
	public float m_angle_y_max = 75;

	public float m_camera_size;				// カメラのサイズ
	public Vector3 m_model_pos;				// モデルの位置

	private Procedure m_proc = new Procedure();

	public GameObject m_camera_prefab = null;

	private BoxCollider m_box_collider = null;

	/// <summary>
	/// The camera's own mask, saved by Create so that Activate can restore it after it is held at
	/// zero during setup.
	/// </summary>
	private int m_camera_culling_mask = 0;
	
	/*
	 * ユニティイベント
	 */
	
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		// Every enable starts the texture transparent. If a preview already exists and no step is
		// pending, the fade-in is restarted.
		alpha = 0.0f;
		if ( m_preview_camera != null && m_proc.Func == null ) {
			m_proc.Func = this.Fade;
		}
		
		base.OnEnable();
	}
	
	//--------------------------------------------- Create
	// 簡易生成
	public void Create(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y = 0, float angle_y_min = -180, float angle_y_max = +180, float camera_size = 0)
	{
		m_model_name = model_name;
		m_proc.Func = null;
		StartCoroutine( this.LoadModel( model_name, default_angle, model_pos, angle_y, angle_y_min, angle_y_max, camera_size ) );
	}

	IEnumerator LoadModel(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y, float angle_y_min, float angle_y_max, float camera_size)
	{
		// Advances the loader one frame at a time. If its final Current is null, no preview is
		// created and the object's active state is left unchanged.
		var itr = AssetBundleManager.LoadAsset<GameObject>( model_name, false );
		while( itr.MoveNext() ) {
			yield return null;
		}
		if( itr.Current != null ) {
			this.Create(	itr.Current,
								default_angle,
								model_pos,
								angle_y, angle_y_min, angle_y_max,
								camera_size );
			this.gameObject.SetActive( true );
		}
	}

	// 生成
	public void Create(GameObject preview_model, Vector3 default_angle, Vector3 model_pos, float angle_y = 0, float angle_y_min = -180, float angle_y_max = +180, float camera_size = 0)
	{
		// The model root and model hang under the camera, so removing it removes the earlier preview.
		if ( m_preview_camera != null ) {
			UnityEngine.Object.Destroy( m_preview_camera.gameObject );
		}
		if (m_camera_prefab) {
			m_preview_camera = ((GameObject)SceneManager.Instantiate( m_camera_prefab )).GetComponent<Camera>();
		} else {
			UnityEngine.Object prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera1.prefab");
			m_preview_camera = ((GameObject)SceneManager.Instantiate( prefab )).GetComponent<Camera>();
		}



		GameObject obj = (GameObject)SceneManager.Instantiate ( preview_model );
		// Every child transform gets the same layer, so the whole instance sits on model_preview.
		obj.layer = LayerMask.NameToLayer( "model_preview" );
		Transform[] trs = obj.GetComponentsInChildren<Transform>();
		
		foreach ( Transform t in trs )
		{
			t.gameObject.layer = obj.layer ;
		}

		if(camera_size == 0) {
			// Collider のサイズからモデルの位置とカメラサイズを自動計算
			BoxCollider collider = obj.GetComponent<BoxCollider>();
			// In this branch the model_pos argument is ignored and the model's BoxCollider decides
			// framing. For example, a collider of size (2, 4) with center (0.5, 1) gives a camera
			// size of max(2, 6) / 2 = 3 and a model position of (-0.5, -1, 100).
			m_camera_size = Mathf.Max(collider.size.x, collider.size.y * 1.5f) / 2;
			m_model_pos = new Vector3(-collider.center.x, -collider.center.y, 100);
		}
		else {
			m_camera_size = camera_size;
			m_model_pos = model_pos;
		}

		// カメラ
		m_preview_camera.orthographicSize = m_camera_size;
		
		// モデルの親
		GameObject model_root = new GameObject( "model_root" );
		model_root.transform.parent = m_preview_camera.transform;
		model_root.transform.localPosition = m_model_pos;
		model_root.transform.localRotation = Quaternion.identity;
		model_root.transform.localScale = Vector3.one;
		
		obj.transform.parent = model_root.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		
		m_default_angle = default_angle;
		m_angle = angle_y;
		m_angle_y_min = angle_y_min;
		m_angle_y_max = angle_y_max;
		m_preview_model = obj;
		m_model_root = model_root;
		
		m_camera_culling_mask = m_preview_camera.cullingMask;
		// The camera renders nothing until Activate, so the model is not seen before SetAngle has
		// turned it.
		m_preview_camera.cullingMask = 0;

		if( m_box_collider == null ) {
			// The collider is added only once and reused by later Create calls.
			m_box_collider = this.gameObject.AddComponent<BoxCollider>();
		}
		ResizeCollider();
		m_proc.Func = CreateShadow;
	}

	private void CreateShadow()
	{
		m_proc.Func = SetAngle;
	}

	public void Update()
	{
		base.Update();

		m_proc.Execute();

		if ( m_preview_camera != null ) {
			// Reapplied every frame, so changes to the public size and position fields show at
			// once.
			m_preview_camera.orthographicSize = m_camera_size;
			m_model_root.transform.localPosition = m_model_pos;
		}
	}

	private void SetAngle()
	{
		if ( m_preview_model == null )
		{
			return;
		}

		// Rotate works in local space by default, so the order X, Y, Z and then m_angle is what
		// sets the final pose.
		m_preview_model.transform.Rotate( m_default_angle.x, 0, 0 );
		m_preview_model.transform.Rotate( 0, m_default_angle.y, 0 );
		m_preview_model.transform.Rotate(0, 0, m_default_angle.z);
		m_preview_model.transform.Rotate(0, m_angle, 0);
		m_proc.Func = Activate;
	}

	private void Activate()
	{
		if ( m_preview_camera == null )
		{
			return;
		}

		m_preview_camera.cullingMask = m_camera_culling_mask;

		m_proc.Func = this.Fade;
	}

	private void Fade()
	{
		// At 8 per second, a fade from 0 reaches 1 in about 0.125 seconds.
		this.alpha += Time.deltaTime * 8.0f;
		if ( this.alpha >= 1.0f )
		{
			this.alpha = 1.0f;
			m_proc.Func = null;
		}
	}

	protected virtual void OnDrag( Vector2 delta )
	{
		// The drag is scaled by the allowed range over the screen width. With -75 to 75 on a
		// 1000-pixel screen, a 100-pixel drag gives 15 degrees, and the angle drops by that
		// amount.
		float rate = delta.x * ( m_angle_y_max - m_angle_y_min ) / Screen.width;
		
		float next_angle = m_angle - rate;

		// 角度補正
		if(next_angle < -180) next_angle += 360;
		else if(next_angle > 180) next_angle -= 360;

		// Wrapping into -180..180 happens first and clamping second. The model is then turned only
		// by the difference, because Rotate is relative.
		next_angle = Mathf.Clamp( next_angle, m_angle_y_min, m_angle_y_max );

		m_preview_model.transform.Rotate( 0, next_angle - m_angle, 0 );
		m_angle = next_angle;
	}

	protected virtual void OnClick()
	{

	}

	protected virtual void OnDestroy()
	{
		if ( m_preview_camera != null )
		{
			UnityEngine.Object.Destroy( m_preview_camera.gameObject );
		}

		if( m_model_name != null )
		{
			// Only previews created from a model name are unloaded.
			AssetBundleData.Unload( m_model_name, true );
		}
	}
}
