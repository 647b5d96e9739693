/*
 * Base component for NGUI icons. The static Create instantiates a prefab chosen by IconType. Awake
 * hooks a UIEventListener on the button, or on the icon itself, and caches the child widgets. Each
 * frame, Update times long presses, moves the icon while it is dragged with the mouse, and retries
 * loading a texture that has not arrived yet, fading it in when it does. SetTexture swaps
 * asset-bundle textures and unloads the previous one; OnDestroy unloads the last one.
 * IconExtend_TouchInfoFrame, in the same file, hooks the same listener to show a shared info
 * window on press-and-hold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class IconBase : MonoBehaviour
{
	/// <summary>
	/// hoveringTime grows by Time.fixedDeltaTime on each Update call, not by the frame's own delta.
	/// The real time needed therefore depends on frame rate.
	/// </summary>
	private const float LONG_HOVER_SEC = 0.9f;
		

	//====================================
	//* アイコン状態のフィールド群
	//====================================
	private string m_crnt_pict_path = string.Empty;
	/// <summary>
	/// These sprite names are applied to the background when SetButtonStyle switches between the
	/// button and plain looks.
	/// </summary>
	protected string ButtonIconBG = "icon_bg_02";
	protected string NoButtonIconBG = "icon_bg";
	/// <summary>
	/// Because this starts as true, SetButtonStyle(true) on a fresh icon changes nothing; only a
	/// real change moves widgets.
	/// </summary>
	private bool m_is_button = true;


	#region キー値

	public object Data { get; set; }


	#endregion




	#region タッチ

	float hoveringTime;
	[HideInInspector ]
	public UIEventListener m_touch_listenter;

	public Action<IconBase> eventLongPush;
	public Action<IconBase> eventClicked;
	public Action<IconBase> eventPress;
	public Action<IconBase> eventRelease;
	public Action<IconBase> eventDragStart;
	public Action<IconBase> eventDragEnd;
	public Action<IconBase, Vector3> eventDragging;

	private UIWidget[] m_widgets;	// ※初期化でセットしているので、コード上絶対にnullにはなりません。

	public abstract IconType IconType
	{
		get;
	}

	protected Vector3 ButtonPos
	{
		get{
			return (m_button_root != null) ? m_button_root.localPosition : Vector3.zero;
		}
	}


	/// <summary>
	/// The fixed spot for the plain style. SetButtonStyle shifts widgets by the difference from
	/// ButtonPos.
	/// </summary>
	protected Vector3 NoButtonPos
	{
		get {
			return new Vector3(0f, -4f, 0f);
		}
	}


	#endregion


	#region アイコン生成

	/// <summary>
	/// This is a one-entry cache, so only the last type's prefab is kept. Creating Hero, then Item,
	/// then Hero again loads a prefab three times.
	/// </summary>
	private static IconType	s_type;
	private static GameObject s_prefab;
	[SerializeField]
	protected Transform m_button_root;
	[SerializeField]
	protected UIButton m_ui_button;
	[SerializeField]
	protected UIButtonScale m_ui_button_scale;
	[SerializeField]
	protected UISprite m_button_sprite;
	[SerializeField]
	protected GameObject m_obj_root;

	[SerializeField]
	protected UITexture m_main_texture;

	public UILabel m_state_label;



	public static T Create<T>(IconType type)
		where T : IconBase
	{
		if (s_prefab == null || s_type != type)
		{
			s_type		= type;
			var path	= GetPrefabPath(type);
			s_prefab	= (GameObject)ResourceLoader.Load(path);
		}

		var go = UnityEngine.Object.Instantiate<GameObject>(s_prefab);

		// GetComponent returns null if the prefab root lacks T, while the instantiated object
		// stays in the scene.
		return go.GetComponent<T>();
	}



	[Obsolete("Use Create<T>")]
	public static IconBase Create(IconType type)
	{
		return Create<IconBase>(type);
	}



	private static string GetPrefabPath(IconType type)
	{
		switch (type) {
			case IconType.Hero:		return "Assets/Resources/Prefabs/Interfaces/Icon/hero_icon.prefab";
			case IconType.Crew:		return "Assets/Resources/Prefabs/Interfaces/Icon/crew_icon.prefab";
			case IconType.Item:		return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon.prefab";
			case IconType.Ship:		return "Assets/Resources/Prefabs/Interfaces/Icon/ship_icon.prefab";
			case IconType.SortieShip:		return "Assets/Resources/Prefabs/Interfaces/Common/sortie_ship.prefab";
			case IconType.Obj:		return "Assets/Resources/Prefabs/Interfaces/Icon/obj_icon.prefab";
			case IconType.ItemLoginBonus:		return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_loginbonus.prefab";
			case IconType.ItemRtsResult:		return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_result.prefab";
		}

		// Any type without a case gets the plain item icon prefab.
		return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon.prefab";
	}

	#endregion


	#region MonoBehaviour メッセージ
	protected virtual void Awake()
	{
		// Touches are listened for on the button's object when there is one, so its collider
		// receives them. IconExtend_TouchInfoFrame subscribes to m_touch_listenter in its own
		// Awake, so this must run first.
		var go = (m_ui_button == null) ? gameObject : m_ui_button.gameObject;
		m_touch_listenter				=  UIEventListener.Get(go);
		m_touch_listenter.onClick		+= OnClickButton;
		m_touch_listenter.onDrag		+= OnDragButton;
		m_touch_listenter.onScroll		+= OnScrollButton;
		m_touch_listenter.onPress		+= OnPressButton;

		m_widgets = GetComponentsInChildren<UIWidget>();
	}


	protected virtual void OnDestroy()
	{
		if (!string.IsNullOrEmpty(m_crnt_pict_path)) {
			AssetBundleData.Unload(m_crnt_pict_path, true);
		}
	}


	protected virtual void Update()
	{
		// The long press fires once and clears isPressed. The later release then matches isPressed
		// == false in OnPressButton, so eventRelease is not raised after a long press.
		if (isPressed) {
			hoveringTime += Time.fixedDeltaTime;
			if (LONG_HOVER_SEC < hoveringTime) {
				hoveringTime = 0.0f;
				isPressed = false;

				if (eventLongPush != null) {
					eventLongPush(this);
				}
			}
		}

		DragProcess();

		//読み込めていないならば、読み込む。
		if (m_main_texture != null && m_main_texture.mainTexture == null)
		{
			m_main_texture.mainTexture = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);

			//初回読み込みなら、やる
			if (m_main_texture.mainTexture != null)
			{
				m_main_texture.alpha = 0.0f;
				TweenAlpha tween = TweenAlpha.Begin(m_main_texture.gameObject, 0.2f, 1.0f);
				// The tween starts from the 0 alpha set just above, not from the value it had
				// before.
				tween.SetStartToCurrentValue();
				tween.onFinished.Add(new EventDelegate(ForceUpdateColor));
			}
		}
	}


	#endregion



	#region ドラッグ

	private bool m_is_draggable;
	private Vector3 m_drag_start_pos;
	private Vector3 m_drag_last_pos;
	private Func<Vector3, bool> m_is_drag_start_func;
	protected bool isPressed;
	private bool m_is_dragging;
	
	public void SetDraggable(bool is_draggable, Func<Vector3, bool> is_drag_start_func)
	{
		m_is_drag_start_func = is_drag_start_func;
		m_is_draggable = is_draggable;
		m_is_dragging = false;

		if (is_draggable) {
			// The drag threshold is measured from the pointer position at the moment dragging is
			// enabled, until a new press begins.
			m_drag_start_pos = Input.mousePosition;
		}
	}

	private void DragProcess()
	{
		if (m_is_draggable)
		{	// ドラッグ可能なら
			// Input is global mouse state, not this icon's listener, so the press need not be on
			// the icon.
			if (Input.GetMouseButton(0))
			{	// ボタンを押している場合
				if (!m_is_dragging)
				{	// ドラッグ中じゃない
					if (Input.GetMouseButtonDown(0))
						m_drag_start_pos = Input.mousePosition;
					// The callback gets the offset from the press point. For example, a callback
					// testing sqrMagnitude > 100 starts the drag once the pointer has moved more
					// than 10 pixels.
					if (m_is_drag_start_func == null || m_is_drag_start_func(Input.mousePosition - m_drag_start_pos))
					{	// 開始関数がnullだったらすぐにドラッグ開始。
						// 開始関数がnullでなかったら関数を呼んで判定する。
						DragStart();
					}
				}
			}
			else
			{	// ボタンを押していない場合
				// Runs on every frame the button is up while draggable, also for a press that never
				// became a drag; the end handlers turn dragging off, so it fires once.
				DragEnd();
			}

			if (m_is_dragging)
			{
				Vector3 current_pos = Input.mousePosition;
				// eventDragging is raised only after the pointer moves more than 2 pixels (squared
				// distance above 4) from the last reported point. The icon itself follows the
				// pointer every frame.
				if ((current_pos - m_drag_last_pos).sqrMagnitude > (2 * 2))
				{
					if (eventDragging != null)
						eventDragging(this, current_pos);
					m_drag_last_pos = Input.mousePosition;
				}

				var drag_pos = transform;
				drag_pos.position = UIManager.MainCamera.ScreenToWorldPoint(current_pos);
			}
		}
	}

	#endregion





	#region 外部操作				---------------------------------------------------
	protected void ForceUpdateColor()
	{
		//テクスチャを使っているかどうか調べて、
		var inheritance = GetComponent<NGUIColorInheritance>();
		if (inheritance)
		{
			//使っていたらイベント作って更新	
			inheritance.UpdateChild(m_main_texture);
		}
	}

	/// <summary>
	/// The parent's depth plus one is passed to SetDepth(int), which adds it to each widget's
	/// current depth. A child at depth 2 under a parent at depth 10 ends at 13.
	/// </summary>
	public void SetDepth(UIWidget parent)
	{
		SetDepth(parent.depth + 1);
	}

	public void SetDepth(int depth)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))	//!< 非アクティブコンポーネントも含めて	
		{
			widget.depth += depth;
		}
	}


	/// <summary>
	/// A null path, or the path already shown, does nothing. Otherwise the old bundle is unloaded
	/// only if its texture had loaded. If the new texture is not ready, alpha is set to 0 and
	/// Update keeps retrying.
	/// </summary>
	protected void SetTexture(string path)
	{
		if (path == null)
		{
			return;
		}

		if (!path.Equals(m_crnt_pict_path)) {
			//すでに読み込まれているテクスチャを廃棄
			if (m_main_texture.mainTexture != null && !string.IsNullOrEmpty(m_crnt_pict_path))
			{
				m_main_texture.mainTexture = null;
				AssetBundleData.Unload(m_crnt_pict_path, true);
			}

			//パスを登録し、テクスチャ読みこみ
			m_crnt_pict_path				= path;
			AssetBundleManager.LoadFile(path, true);

			Texture2D mainTexture = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
			if (mainTexture == null) {
				m_main_texture.mainTexture		= null;
				m_main_texture.alpha			= 0;
			}
			else
			{
				m_main_texture.mainTexture		= mainTexture;
				m_main_texture.alpha			= 1;
			}
		}
	}

	public void Dispose() {
		UnityEngine.Object.Destroy( gameObject );
	}


	/// <summary>
	/// Only a real change has any effect. diff is NoButtonPos minus ButtonPos, so with the button
	/// root at (0,6,0) diff is (0,-10,0): widgets move down 10 when switching to plain and up 10
	/// when switching back.
	/// </summary>
	public virtual void SetButtonStyle(bool is_button)
	{
		if (m_is_button != is_button)
		{
			m_is_button = is_button;

			// UIButtonコンポーネント
			if (m_ui_button != null) m_ui_button.normalSprite = (is_button) ? ButtonIconBG : NoButtonIconBG;

			// UISpriteのボタン
			if (m_button_sprite != null)
			{
				m_button_sprite.spriteName = (is_button) ? ButtonIconBG : NoButtonIconBG;
				m_button_sprite.MakePixelPerfect();
			}

			Vector3 diff = NoButtonPos - ButtonPos;
			for (int i = 0; i < m_widgets.Length; i++)
			{
				UIWidget widget = m_widgets[i];
				if (m_obj_root.transform == widget.transform) continue;

				// Widgets nested under another widget move with their parent, so they are skipped
				// to avoid shifting them twice.
				if (widget.transform.parent != m_obj_root.transform)
				{
					UIWidget parent_widget = widget.transform.parent.GetComponent<UIWidget>();
					if (parent_widget != null) continue;
				}

				widget.transform.localPosition += (is_button) ? -diff : diff;
			}

			if (m_ui_button_scale != null)
				m_ui_button_scale.enabled = is_button;

			SetActiveCollider(is_button);

		}
	}


	/// <summary>
	/// アイコンのコライダーとタッチを無効化。
	/// </summary>
	public void SetActiveCollider(bool active)
	{
		// With a UIButton, its collider and the button component are toggled; otherwise the
		// collider on this object is.
		if (m_ui_button != null)
		{
			m_ui_button.GetComponent<Collider>().enabled = active;
			m_ui_button.enabled = active;
		}
		else
		{
			GetComponent<Collider>().enabled = active;
		}
	}

	public void SetDisabledColor()
	{
		// Without a UIButtonScale there is nothing to look up, so the disabled colour is not
		// applied.
		var bt_scale = GetButtonScale();
		if (bt_scale == null) {
			return;
		}

		UIButtonColor col = bt_scale.gameObject.GetComponent<UIButtonColor>();
		if (col != null) {
			col.isEnabled = false;
			col.SetState (UIButtonColor.State.Disabled, true);
		}
	}

	public UIButton GetButton()
	{
		return m_ui_button;
	}

	public UISprite GetButtonSprite()
	{
		return m_button_sprite;
	}

	public UIButtonScale GetButtonScale()
	{
		return m_ui_button_scale;
	}

	#endregion





	#region Touch Events	-------------------------------------------------------
	/** ボタンをタッチしたとき */
	protected virtual void OnClickButton(GameObject go)
	{
		if (this.eventClicked != null) {
			this.eventClicked(this);
		}
	}


	protected virtual void OnPressButton(GameObject go, bool isPressed)
	{
		// The long-press timer is cleared on release only when a long-press handler is set.
		if (this.eventLongPush != null && !isPressed) {
			hoveringTime = 0;
		}

		// Press and release events are raised only on a change of state.
		if (this.isPressed != isPressed) {
			if (isPressed) {
				if (this.eventPress != null) {
					this.eventPress(this);
				}
			} else {
				if (this.eventRelease != null) {
					this.eventRelease(this);
				}
			}

			this.isPressed = isPressed;
		}
	}



	private void DragStart()
	{
		if (m_is_draggable)
		{
			if (eventDragStart != null)
				eventDragStart(this);
			m_is_dragging = true;
		}
	}
	/// <summary>
	/// While the icon is draggable, this raises eventDragEnd on each call, even if no drag had
	/// started.
	/// </summary>
	private void DragEnd()
	{
		if (m_is_draggable)
		{
			if (eventDragEnd != null)
				eventDragEnd(this);
			m_is_dragging = false;
		}
	}

	protected virtual void OnScrollButton(GameObject go, float delta)
	{
		//-1 がダウン 
		// 1 がアップ
		if (0 < delta)
		{
			hoveringTime = 0;
			isPressed = false;
		}
	}

	protected virtual void OnDragButton(GameObject go, Vector2 delta)	//!< ドラッグの方向をもらってくる
	{
		// The magnitude is never negative, so any drag movement cancels the long press the same
		// way a scroll-up does.
		OnScrollButton(go, delta.magnitude);
	}


	#endregion






	#region アイコン変更操作
	/// <summary>
	/// 情報ウィンドウ表示機能拡張。
	/// </summary>
	public void Extend_TouchInfoFrame()
	{
		var extend = gameObject.GetComponent<IconExtend_TouchInfoFrame>();
		if (extend == null)
			extend = gameObject.AddComponent<IconExtend_TouchInfoFrame>();
		// The collider is enabled so that the presses the extension listens for can arrive.
		SetActiveCollider(true);
	}

	public void Extend_Remove<T>() where T : IconExtend
	{
		T extend = gameObject.GetComponent<T>();
		if (extend != null)
			DestroyObject(extend);
	}

	public void Extend_RemoveAll()
	{
		IconExtend[] extends = gameObject.GetComponents<IconExtend>();
		foreach (IconExtend extend in extends)
		{
			DestroyObject(extend);
		}
	}


	#endregion
}




/// <summary>
/// Shows an info window while an icon is held. A press schedules OnOpen after 0.25 s; release, or a
/// large enough drag, cancels it or closes the window. One window per icon category is shared
/// through statics across every instance, and s_list counts the live instances so the windows are
/// destroyed when the last one goes.
/// </summary>
[RequireComponent(typeof(IconBase))]
public class IconExtend_TouchInfoFrame : IconExtend
{
	private static SimpleInfoWindow s_hero_ship_info = null;
	private static UIResultGetItemWindow s_item_info = null;
	private static UIResultGetCrewWindow s_crew_info = null;
	private static List<IconExtend_TouchInfoFrame> s_list = new List<IconExtend_TouchInfoFrame>(32);

	private IconBase target_icon;
	private TouchInfoFrameBase target_frame;

	// 指定したピクセル数を超えるドラッグがかかったら、ウィンドウを閉じます。
	// デフォルトは無効。Enemyなどのドラッグ移動が発生しないところに設置推奨。
	public int drag_cancel_threshold = int.MaxValue;




	private void Awake()
	{
		this.target_icon = GetComponent<IconBase>();
		target_icon.m_touch_listenter.onPress += OnPress_Button;
		target_icon.m_touch_listenter.onDrag += OnDrag_Button;

		// Icon types not listed here, such as SortieShip, leave target_frame null.
		if (	(target_icon.IconType == IconType.Hero) || 
				(target_icon.IconType == IconType.Ship) || 
				(target_icon.IconType == IconType.Obj))
		{
			if (s_hero_ship_info == null)
				s_hero_ship_info = SimpleInfoWindow.Create();
			target_frame = s_hero_ship_info;
		}
		else if (	(target_icon.IconType == IconType.Item) || 
					(target_icon.IconType == IconType.ItemRtsResult) || 
					(target_icon.IconType == IconType.ItemLoginBonus))
		{
			if (s_item_info == null)
				s_item_info = UIResultGetItemWindow.Create();
			target_frame = s_item_info;
		}
		else if (target_icon.IconType == IconType.Crew)
		{
			if (s_crew_info == null)
				s_crew_info = UIResultGetCrewWindow.Create();

			target_frame = s_crew_info;
		}

		s_list.Add(this);
	}

	private void OnDestroy()
	{
		if (target_icon != null && target_icon.m_touch_listenter != null) {
			target_icon.m_touch_listenter.onPress -= OnPress_Button;
			target_icon.m_touch_listenter.onDrag -= OnDrag_Button;
		}
		s_list.Remove(this);
		if (s_list.Count == 0) {
			if (s_hero_ship_info != null) {
				Destroy(s_hero_ship_info.gameObject);
				s_hero_ship_info = null;
			}
			if (s_item_info != null) {
				Destroy(s_item_info.gameObject);
				s_item_info = null;
			}
			if (s_crew_info != null) {
				Destroy(s_crew_info.gameObject);
				s_crew_info = null;
			}
		}
	}

	private void OnOpen()
	{
		target_frame.Open(target_icon);
		target_frame.gameObject.SetActive(true);
	}

	private void Close()
	{
		// Releasing within 0.25 s cancels the pending open, so a short tap never shows the window.
		CancelInvoke("OnOpen");

		// オブジェクトがアクティブな時は閉じる。
		var target_object = target_frame.gameObject;
		if (target_object.activeSelf) {
			target_frame.Close();
			target_object.SetActive(false);
		}
	}


	private void OnPress_Button(GameObject go, bool press)
	{
		// Open
		if (press) {
			Invoke("OnOpen", 0.25f);
		}

		// Close
		else {
			Close();
		}
	}

	private void OnDrag_Button(GameObject go, Vector2 delta)
	{
		// Only a single drag delta longer than the threshold closes the window. The int.MaxValue
		// default means this never happens unless the field is lowered.
		if (drag_cancel_threshold < delta.magnitude) {
			Close();
		}
	}

	/// <summary>
	/// Only the hero/ship window is affected; the item and crew windows are left as they are.
	/// </summary>
	public static void SetPanelDepth(int depth)
	{
		if (s_hero_ship_info != null) {
			s_hero_ship_info.SetPanelDepth(depth);
		}
	}
}
