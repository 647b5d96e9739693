/*
 * Drives an orthographic camera that pans by drag, zooms by pinch, and keeps a set of registered
 * UI widgets covering the screen. It makes itself NGUI's fall-through object, so presses and drags
 * that hit no widget reach OnPress and OnDrag. It takes pinch events from the Camera slot of
 * FingerGestureHandler. Drags move the camera in screen space through OnDragSub and build
 * momentum. Update decays that momentum while the finger is up and keeps the camera moving with
 * it. ConstrainToBounds then pulls the view back, either immediately or through a SpringPosition.
 * MoveHorizontal tweens position, size and rotation to a target, and RepositPosition tweens back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {

	/// <summary>
	/// Pinch zoom clamps the orthographic size between m_min_camera_size and this value. Start
	/// applies m_init_camera_size.
	/// </summary>
	public float m_max_camera_size = 2.0f;
	public float m_min_camera_size = 1.0f;
	public float m_init_camera_size = 2.0f;
	/// <summary>
	/// CalcPosition uses this distance to place the camera behind the target point along its
	/// forward axis.
	/// </summary>
	public float m_camera_distanse = 500.0f;
	public UIRoot m_root;
	public Camera m_camera;

	/// <summary>
	/// Scales how much of each drag delta feeds momentum. At 35, the factor is 0.005 * 35 = 0.175
	/// per pixel before the lerp in OnDrag.
	/// </summary>
	public float m_momentum_amount = 35f;
	protected List<UIWidget> m_widgets = new List<UIWidget>();
	protected Transform m_transform;
	protected Bounds m_bounds;
	/// <summary>
	/// World bounds for each widget, one per m_widgets entry in the same order. CalculateWidgets
	/// rebuilds them.
	/// </summary>
	protected Bounds[] m_bounds_one;
	
	/// <summary>
	/// m_size_org, m_position_org and m_rotation_org are captured by MoveHorizontal, and
	/// RepositPosition returns to them.
	/// </summary>
	protected float m_size_org;
	protected Vector3 m_position_org;
	protected Quaternion m_rotation_org;
	protected float m_duraration;
	
	protected bool m_drag_started;
	protected bool m_pressed;
	/// <summary>
	/// Set from pinch begin to pinch end. While set, OnDrag ignores drags so a two-finger gesture
	/// does not also pan.
	/// </summary>
	protected bool m_pinch_lock = false;
	protected bool m_is_freeze_x=false;
	protected bool m_is_freeze_y=false;
	protected float m_drag_scale;

	protected Vector2 m_momentum = Vector2.zero;

	private SpringPosition sp;
	private TweenPosition tp;
	private TweenOrthoSize to;
	private TweenRotation tr;

	void Awake(){
		// Routes NGUI touch events that hit no widget to this object's OnPress and OnDrag.
		UICamera.fallThrough = gameObject;
		m_transform = transform;
		
	}

	void OnDestroy(){
		UICamera.fallThrough = null;
	}
	
	public virtual void Start(){
		m_is_freeze_x = false;
		m_is_freeze_y = false;

		m_camera = GetComponent<Camera>();
		m_camera.orthographicSize = m_init_camera_size;
	}

	public virtual void Update(){
		InterpolatePosition();
	}

	void OnEnable(){
		// The pinch handlers are attached only if the gesture singleton already exists at enable
		// time. Nothing in this class retries later.
		if( SingletonBase<FingerGestureHandler>.Instance != null ){
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchMove += OnPinchMove;
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchBegin += OnPinchBegin;
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchEnd += OnPinchEnd;
		}
	}

	void OnDisable(){
		if( SingletonBase<FingerGestureHandler>.Instance != null ){
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchMove -= OnPinchMove;
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchBegin -= OnPinchBegin;
			FingerGestureHandler.Events[ (int)FingerGestureHandler.Event.Type.Camera ].OnPinchEnd -= OnPinchEnd;
		}
	}

	public  void AddWidgets( UIWidget widget ){
		// A widget added twice is kept once.
		if( !m_widgets.Contains( widget ) ){
			m_widgets.Add( widget );
		}
	}
	
	public void ClearWidgets(){
		m_widgets.Clear();
	}
	
	public void CalculateWidgets(){
		m_bounds = CalculateListWidgetsBounds( m_widgets );
		int Count = m_widgets.Count;
		// Rebuilt on every call, so it always matches the current widget count.
		m_bounds_one = new Bounds[Count];
		for(int i=0;i<Count;i++){
			m_bounds_one[i] = CalculateWidgetBounds( m_widgets[i] );
		}
	}
	
	protected Bounds CalculateListWidgetsBounds(List<UIWidget> widgets){
		// An empty list gives zero-size bounds at the origin. Disabled widgets are skipped below.
		if( widgets.Count == 0 ) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 vForMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vForMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		
		for (int i = 0, imax = widgets.Count; i < imax; ++i){
			UIWidget widget = widgets[i];
			
			if (!widget.enabled)continue;
			Vector3[] cornersTemp = widget.worldCorners;

			for(int ii = 0;ii < 4;ii++){
				vForMax = Vector3.Max(cornersTemp[ii], vForMax);
				vForMin = Vector3.Min(cornersTemp[ii], vForMin);
			}
		}
		// A zero-size box at min, encapsulating max, gives the exact axis-aligned box of all
		// corners.
		Bounds bounds = new Bounds(vForMin, Vector3.zero);
		bounds.Encapsulate(vForMax);
		return bounds;
	}

	protected Bounds CalculateListWidgetsScreenBounds(List<UIWidget> widgets){
		if( widgets.Count == 0 ) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 vForMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vForMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		
		for (int i = 0, imax = widgets.Count; i < imax; ++i){
			UIWidget widget = widgets[i];
			
			if (!widget.enabled)
				continue;
			
			Vector3[] cornersTemp = widget.worldCorners;
			for(int ii = 0;ii < 4;ii++){
				// Works in screen pixels so the result can be compared with Screen.width and
				// Screen.height in CalculateConstrainOffset.
				Vector3 tmp = m_camera.WorldToScreenPoint(cornersTemp[ii]);
				vForMax = Vector3.Max(tmp, vForMax);
				vForMin = Vector3.Min(tmp, vForMin);
			}
		}
		Bounds bounds = new Bounds(vForMin, Vector3.zero);
		bounds.Encapsulate(vForMax);
		return bounds;
	}
	
	private Bounds CalculateWidgetBounds(UIWidget w){
		Vector3 vForMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vForMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		Vector3[] cornersTemp = w.worldCorners;
		for(int i = 0;i < 4;i++){
			vForMax = Vector3.Max(cornersTemp[i], vForMax);
			vForMin = Vector3.Min(cornersTemp[i], vForMin);
		}
		Bounds bounds = new Bounds(vForMin, Vector3.zero);
		bounds.Encapsulate(vForMax);
		return bounds;
	}

	public void SetPosition( Vector3 pos ){
		m_transform.position = CalcPosition( pos );
	}

	/// <summary>
	/// The product's translation column is the camera rotation applied to pos.
	/// </summary>
	private Vector3 GetOffsetPos( Vector3 pos ){
		Matrix4x4 target_matrix = Matrix4x4.identity;
		target_matrix.SetTRS(pos, Quaternion.identity, Vector3.one);
		Matrix4x4 camera_matrix = Matrix4x4.identity;
		camera_matrix.SetTRS(Vector3.zero, m_transform.rotation, Vector3.one);
		Matrix4x4 offset_matrix = Matrix4x4.identity;
		offset_matrix = camera_matrix * target_matrix;
		return (Vector3)offset_matrix.GetColumn(3);
	}

	/// <summary>
	/// The inverse rotation here and the rotation in GetOffsetPos cancel, so the result is pos
	/// stepped back along forward. For example, forward (0,0,1), distance 500 and pos (10,0,0) give
	/// (10,0,-500).
	/// </summary>
	private Vector3 CalcPosition( Vector3 pos ){
		Vector3 res = Quaternion.Inverse( m_transform.rotation ) * pos;
		Vector3 offset_pos = GetOffsetPos( res );
		Vector3 own_pos = offset_pos - m_transform.forward * m_camera_distanse;
		return own_pos;
	}
	
	public void MoveHorizontal(Vector3 target_position, Quaternion target_rotation, float cam_size, float duraration = 0.2f, UITweener.Method method = UITweener.Method.EaseInOut) {
		// Saves the current state so RepositPosition can tween back. Before the first call, these
		// hold default values.
		m_size_org =m_camera.orthographicSize;
		m_position_org = m_transform.position;
		m_rotation_org = m_transform.rotation;
		m_duraration = duraration;
		// The target is a look-at point, and CalcPosition turns it into a camera position behind
		// it.
		tp = TweenPosition.Begin(gameObject, m_duraration, CalcPosition( target_position ));
		tp.worldSpace = true;//これ必要～
		tp.SetStartToCurrentValue();
		tp.method = method;
		to = TweenOrthoSize.Begin(gameObject, m_duraration, cam_size);
		to.SetStartToCurrentValue();
		to.method = method;
		tr = TweenRotation.Begin(gameObject, m_duraration, target_rotation );
		tr.SetStartToCurrentValue();
		tr.method = method;
	}

	/// <summary>
	/// Affects the next RepositPosition, but the next MoveHorizontal overwrites it.
	/// </summary>
	public void SetCamMoveDuration( float duration ){
		m_duraration = duration;
	}

	public void RepositPosition() {
		tp = TweenPosition.Begin(gameObject, m_duraration, m_position_org);
		tp.worldSpace = true;//これ必要～
		tp.SetStartToCurrentValue();
		to = TweenOrthoSize.Begin(gameObject, m_duraration, m_size_org);
		to.SetStartToCurrentValue();
		tr = TweenRotation.Begin(gameObject, m_duraration, m_rotation_org);
		tr.SetStartToCurrentValue();
	}
	
	/// <summary>
	/// Returns world units per screen pixel. Without a root, it divides world width by the widgets'
	/// on-screen width. With a root, it uses the root's pixel adjustment.
	/// </summary>
	private float CalculateDragScale(){
		if( m_root == null ){
			Bounds scBounds = CalculateListWidgetsScreenBounds( m_widgets );
			return m_bounds.size.x / scBounds.size.x;
		} else {
			return m_root.pixelSizeAdjustment;
		}
	}
	
	private void OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2){
		m_pinch_lock = true;
	}
	
	private void OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2){
		m_pinch_lock = false;
	}
	
	public virtual void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
		
		float old_camera = m_camera.orthographicSize;
		float new_camera = old_camera;
		// Zoom is proportional to the pinch delta as a fraction of screen height. For example,
		// height 1000, delta 100 and size 2 give 2 - 0.1 * 2 = 1.8, then the clamp to [1,2].
		new_camera -= ( delta / (float)Screen.height ) * old_camera;
		new_camera = Mathf.Clamp( new_camera, m_min_camera_size, m_max_camera_size ); 
		
		float vol = (old_camera - new_camera);
		
		m_camera.orthographicSize = new_camera;
		
		Vector2 vol_pos = (fingerPos1 + fingerPos2)/2.0f;
		
		Vector2 camera_gamen_pos = new Vector2( Screen.width/2, Screen.height/2 );
		
		// Offsets the camera so the zoom centres on the finger midpoint. With center (500,500),
		// midpoint (700,500), vol 0.2 and new size 1.8, the shift is (-200,0) * 0.111 = (-22.2,0).
		// OnDragSub then moves the camera 22.2 px toward the fingers.
		vol_pos = camera_gamen_pos - vol_pos;
		vol_pos *= vol / new_camera;
		
		OnDragSub(vol_pos);
		// Zooming out can expose area beyond the widgets, so the view is pulled back at once.
		ConstrainToBounds(true);
	}

	public bool IsMoving(){
		if(sp!=null && sp.enabled)return true;
		if(tp!=null && tp.enabled)return true;
		if(m_momentum.magnitude > 0.01f)return true;
		if(m_drag_started)return true;
		if(m_pinch_lock)return true;
		return false;
	}

	public virtual void OnPress (bool isPressed){
		// Clearing the flag on press means the first OnDrag after it only arms the drag.
		if (isPressed) m_drag_started = false;
		m_pressed = isPressed;

		if (isPressed){
			// Pressing kills momentum and stops any spring so the camera stays under the finger.
			m_momentum = Vector2.zero;
			if(sp!=null)sp.enabled = false;
		}else if (m_drag_started){
			// Releasing after a drag springs back into bounds instead of snapping.
			ConstrainToBounds(false);
			m_drag_started = false;
		}
		
	}

	public virtual void OnDrag(Vector2 delta){ 
		if(m_pinch_lock==true) return;
		if (!m_drag_started){
			m_drag_started = true;
			return;
		}
		if(m_is_freeze_x)delta.x = 0;
		if(m_is_freeze_y)delta.y = 0;

		// Lets NGUI decide from the drag distance whether this release still counts as a click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		
		OnDragSub(delta);
		
		// Effectively subtracts 0.67 * 0.175 ≈ 0.117 of the delta from momentum. A delta of (10,0)
		// from rest gives momentum (-1.17,0). InterpolatePosition negates it again, so the glide
		// continues in the drag direction.
		m_momentum = Vector2.Lerp(m_momentum, m_momentum - delta * ( 0.005f * m_momentum_amount ), 0.67f);

	}

	void OnDragSub(Vector2 delta) {
		// The freeze is reapplied because OnPinchMove calls this method directly.
		if(m_is_freeze_x)delta.x = 0;
		if(m_is_freeze_y)delta.y = 0;
		// Moves the camera opposite to the finger in screen pixels and converts back at the same
		// depth, so the content follows the finger.
		Vector3 own_screen_position = m_camera.WorldToScreenPoint( m_transform.position );
		Vector3 axis = new Vector3( delta.x, delta.y, 0 );
		own_screen_position -= axis;
		m_transform.position = m_camera.ScreenToWorldPoint( own_screen_position );
	}
	void InterpolatePosition(){
		float delta = RealTime.deltaTime;
		if(m_pressed){
			// Prevent the spring from working
			if(sp!=null)sp.enabled = false;
		}else if (m_momentum.magnitude > 0.01f){
			// Strength 9 decays the momentum and returns this frame's share of the movement.
			Vector2 offset = NGUIMath.SpringDampen(ref m_momentum, 9f, delta);
			OnDragSub(-offset);
			
			// Constrain the UIPanel to always be within bounds
			if (sp==null || !sp.enabled)ConstrainToBounds(true);
			return;
		}
		// Momentum keeps decaying toward zero when the finger is down or the momentum is below the
		// threshold.
		NGUIMath.SpringDampen(ref m_momentum, 9f, delta);
	}

	protected Vector3 CalculateConstrainOffset (){

		Bounds scBounds = CalculateListWidgetsScreenBounds( m_widgets );
		Vector3 min = scBounds.min;
		Vector3 max = scBounds.max;
		Vector3 offset = Vector3.zero;
		
		// Starts from the world origin in screen space, so a zero gap converts back to the origin
		// and gives no correction.
		offset = m_camera.WorldToScreenPoint( offset );
		// If the widgets' left edge is inside the screen, the camera shifts so that edge meets x
		// 0. For example, min.x 30 gives -30 px. Otherwise, the right edge is checked.
		if(min.x>0)
		{
			offset.x -= min.x;
		}
		else if(max.x<Screen.width)
		{
			offset.x += Screen.width-max.x;
		}

		// On y, the top edge is checked first. When the widgets are smaller than the screen, x
		// aligns the left edge and y aligns the top edge.
		if(max.y<Screen.height)
		{
			offset.y += Screen.height-max.y;
		}
		else if(min.y>0)
		{
			offset.y -= min.y;
		}

		return m_camera.ScreenToWorldPoint( offset );
	}
	
	public bool ConstrainToBounds (bool immediate){
	
		Vector3 offset = CalculateConstrainOffset();

		// Offsets with a squared length of 0.00001 or less are treated as already in bounds.
		if (offset.sqrMagnitude > 0.00001f){

			if (immediate){
				m_transform.position -= offset;
			}else{
				// Spring strength 13 animates to the corrected position. OnPress and
				// InterpolatePosition disable it while pressed.
				sp = SpringPosition.Begin(gameObject, m_transform.position - offset, 13);
				sp.worldSpace = true;
			}
			return true;
		}
		return false;
	}
	
	
}
