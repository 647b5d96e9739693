/*
 * Draws a highlight circle over a target GameObject and turns taps on it into callbacks, for use
 * in guided tutorials. Create builds one from a prefab in the main UI panel, and SetTarget or
 * SetTarget_3D then binds it to a target, sizes it and fires the static eventSet. While a target
 * is set, OnUpdate moves the circle to the target every frame, in 2D or 3D mode depending on which
 * setter ran last. Clicks call eventTouched with the target. Hover, press and scroll are passed on
 * to the target through SendMessage.
 */
using System;
using UnityEngine;

public class FocusCircle : UIWidget {
	public UITexture circle;

    [SerializeField]
    private BoxCollider tapRegion;

	[SerializeField]
	private UIEventListener tapListner;

	/// <summary>
	/// Stays null until a SetTarget call. While it is null, OnUpdate leaves the circle in place and
	/// the hover, press and scroll relays do nothing.
	/// </summary>
	private GameObject target;
	/// <summary>
	/// In 2D mode this is a local offset in the target's own space. In 3D mode it is added in world
	/// space before projection.
	/// </summary>
	private Vector3 offset;

	/// <summary>
	/// Every SetTarget call replaces this, possibly with null.
	/// </summary>
	public Action<GameObject> eventTouched;

	/// <summary>
	/// Static, so one subscription hears the SetTarget calls of every instance.
	/// </summary>
	public static event Action eventSet;

	// リサイズ対応データ
	private UIPanel m_panel;

	// カメラタイプ 2d/3dの目安
	private bool m_is_3d;

	protected override void Awake() {
		base.Awake();
        // Wired in Awake so taps are routed before any target is bound.
        tapListner.onClick = this._OnClick;
        tapListner.onDrag = this._OnDrag;
        tapListner.onHover = this._OnHover;
        tapListner.onPress = this._OnPress;
        tapListner.onScroll = this._OnScroll;

		// リサイズ対応準備
		m_panel = cachedGameObject.GetComponent<UIPanel>();
	}

	private void OnDestroy() {
		// クローンした物が破棄されるからリソースからは削除しない
		UIManager.DestroyUIObject(this.gameObject);
	}

	protected override void OnUpdate() {
		base.OnUpdate();

		if (target != null) {
			SetPosition(m_is_3d);
		}
	}

	private void SetPosition(bool is_3d) {
		if(is_3d) {
			// Projects the target's world point through Camera.main into screen pixels.
			Vector3 world_point = UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position + offset);
			world_point.z = 1f; // 対象の前に表示させる事で確実にサークルをタップさせる
            // Converts the screen point back through the UI camera, giving a UI-space point that
            // lies over the 3D object.
            var sim_touch_point = UIManager.MainCamera.ScreenToWorldPoint(world_point);
			sim_touch_point.z = 0f; // 定数扱い

			// 3d時は2d表示次元
			circle.transform.position = sim_touch_point;
		}else{
			// TransformPoint applies the target's scale and rotation to offset.
			circle.transform.position = target.transform.TransformPoint(offset);
		}
	}

	/// <summary>
	/// The tap region takes the size of the first BoxCollider on the target or its children,
	/// truncated to int. For example, a collider of 120.7 x 48.2 gives a 120 x 48 region. With no
	/// collider the region is 0 x 0. The sprite size is set separately.
	/// </summary>
	public void SetTarget(GameObject target, int spr_width, int spr_height, Vector3 offset, Action<GameObject> tap_responce = null) {

        this.target = target;
        this.offset = offset;
        m_is_3d = false;

		// Places the circle at once instead of waiting for the next OnUpdate.
		SetPosition(m_is_3d);

        int col_width = 0;
        int col_height = 0;
        var target_col = target.gameObject.GetComponentInChildren<BoxCollider>();
        if(target_col != null) {
            col_width = (int)target_col.size.x;
            col_height = (int)target_col.size.y;
        }

        SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);
		this.eventTouched = tap_responce;

		if (eventSet != null) {
			eventSet();
		}
	}

	/// <summary>
	/// Here the tap size comes from the caller. The circle is also reparented under the main UI
	/// layer on layer 25.
	/// </summary>
	public void SetTarget_3D(GameObject target, int spr_width, int spr_height, Vector3 offset, int col_width, int col_height, Action<GameObject> tap_responce = null) {
		this.target = target;
		this.offset = offset;

		// 3D表示スクロールで表示順がおかしくならないようにパネルだけメイン(非 3D表示スクロール)にする
		var panelMain = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		SetParent(panelMain, 25);
		// One below the drama layer, which is one above the minus-two depth that Create gives.
		m_panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;

		// カメラが違うからポインタの表示先が異なるので変える
		m_is_3d = true;

		SetPosition(m_is_3d);

		SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);
		this.eventTouched = tap_responce;

		if (eventSet != null) {
			eventSet();
		}
	}

	private void SetParent(Transform parent, int layer) {
		NGUITools.SetLayer(gameObject, layer);
		transform.parent = parent;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		// NGUI's ParentHasChanged makes the widget look up its panel again after the move.
		ParentHasChanged();
	}

	private void SetSize(int spr_width, int spr_height) {
		circle.width = spr_width;
		circle.height = spr_height;
		// _Aspect is width divided by height, so 200 x 100 gives 2.0. This is float division, so a
		// zero height gives infinity or NaN rather than throwing.
		circle.material.SetFloat("_Aspect", (float)spr_width / spr_height);
		circle.material.SetFloat("_LineWidth", (float)spr_height);
	}

	/// <summary>
	/// Only the collider's x and y are changed; its z size is kept.
	/// </summary>
	public void SetTapRegion(int col_width, int col_height, Vector3 offset) {
        // 本体のタップイベント
		var temp_size = tapRegion.size;
		temp_size.x = col_width;
		temp_size.y = col_height;
		tapRegion.size = temp_size;
		tapRegion.center = offset;
	}

	private void _OnClick(GameObject go) {
		if (this.eventTouched != null) {
			// Passes the bound target, not the clicked object go.
			this.eventTouched(this.target);
		}
	}

	private void _OnHover(GameObject go, bool isOver) {
		if(target == null) {
			return;
		}
		// DontRequireReceiver lets targets without an OnHover handler ignore the message.
		target.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnPress(GameObject go, bool isPressed) {
		if(target == null) {
			return;
		}
		target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnScroll(GameObject go, float delta) {
		if(target == null) {
			return;
		}
		target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnDrag(GameObject go, Vector2 delta) {
		if(target == null) {
			return;
		}
	}


	/// <summary>
	/// Loads the prefab, places it centred in the main UI panel and sets its depth below the drama
	/// layer.
	/// </summary>
	public static FocusCircle Create() {
		UnityEngine.Object prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_focus_circle.prefab");
		GameObject go = UIManager.Create(prefab, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		var ret = go.GetComponent<FocusCircle>();

		// ドラマ用の背景が3Dだから前に入れ込む
		ret.m_panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 2;
		return ret;
	}
}
