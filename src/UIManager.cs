/*
 * Builds and tracks the UI hierarchy as a singleton whose state is held in static fields.
 * Initialize clears all registries, instantiates the ui_root prefab, and records its non-camera
 * children as layer parents along with its camera; Termination clears everything and destroys the
 * children. Create loads or takes a prefab, instantiates it under an anchor inside a layer parent
 * or under a given transform, keeps its local transform, and passes it to Manage. Manage gives it
 * a depth above other panels on the same layer, tags it with the group set between BeginGroup and
 * EndGroup, and stores it by instance ID. Destroy, Unmanage and ClearGroup remove it again, and
 * touch input is locked through a counter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//**************************************
// UI関連のクラスは、UIManager経由でアクセスしてください.
//
// アクセス法：	UIManager.Create(パス.prefab名)
// 例：			GameObject go = UIManager.Create("Prefabs/ui/system_window");
//
//**************************************
public class UIManager : SingletonBase<UIManager>
{
	[Serializable]
	public class	LayerDepth
	{
		public		PANEL_TYPE	type;
		public		int			depth;
	}

	static string			m_CrntGroup     = null;
	static UIRoot			m_Root			= null;
	static Action           m_InitializedDelegate = null;
	static Camera	        m_MainCamera    = null;
	/// <summary>
	/// Base depth per panel type, found by matching the lowercased enum name to a Unity layer name;
	/// for example "ui_dialog" maps to 700, and any unknown name maps to 0.
	/// </summary>
	static LayerDepth[]		m_LayerDepth	= new LayerDepth[]
	{
		new LayerDepth() {type = PANEL_TYPE.UI_MAIN,	depth = 000 },
		new LayerDepth() {type = PANEL_TYPE.UI_DIALOG,	depth = 700 },
		new LayerDepth() {type = PANEL_TYPE.UI_DRAMA,	depth = 800 },
		new LayerDepth() {type = PANEL_TYPE.UI_SYSTEM,	depth = 900 },
	};

	static List<UIGroup>            m_GroupList     = new List<UIGroup>();
	static List<Transform>          m_LayerParents  = new List<Transform>();
	static List<UIPanelBundle>      m_Panels		= new List<UIPanelBundle>();
	/// <summary>
	/// Managed objects keyed by GetInstanceID, with at most one entry per object.
	/// </summary>
	static Dictionary<int, GameObject>   m_UiList = new Dictionary<int, GameObject>();

	public static UIRoot DefaultUIRoot2D
	{
		get { return m_Root; }
	}

	public static System.Action InitializedDelegate
	{
		get { return m_InitializedDelegate; }
		set { m_InitializedDelegate = value; }
	}

	public static Camera MainCamera { get { return m_MainCamera; } }

    public static void SetParent(Transform child, Transform parent)
	{
		// Local position and scale are saved first because assigning parent keeps the world
		// values; rotation is not restored.
		Vector3 scale = child.localScale;
		Vector3 pos = child.localPosition;
		child.parent = parent;
		child.localPosition = pos;
		child.localScale = scale;
		child.gameObject.SetLayerRecursively(parent.gameObject.layer, true);
	}

	/// <summary>
	/// アニメーションをまとめたい場合に使用.
	/// </summary>
	public static void BeginGroup(string group)
	{
		m_CrntGroup = group;
	}
	
	/// <summary>
	/// EndGroup() と BeginGroup() の間で生成されたUIは、グループ化されます.
	/// </summary>
	public static void EndGroup()
	{
		m_CrntGroup = null;
	}

	/// <summary>
	/// 既にUIが作られているかどうか.
	/// </summary>
	public static bool IsExist(GameObject go)
	{
		// ContainsValue scans the dictionary linearly.
		if (!m_UiList.ContainsValue(go)) return false;
		return true;
	}

	/// <summary>
	/// グループを消す.
	/// </summary>
	public static void ClearGroup(string group)
	{
		// The loop runs backward because matching entries are removed from m_GroupList inside it.
		for (int i = m_GroupList.Count - 1; i >= 0; --i)
		{
			UIGroup uiGroup = m_GroupList[i];
			if(uiGroup == null)			continue;
			if (!uiGroup.IsEqualGroup(group))	continue;

			// GetComponentsInChildren also returns the object itself, hence the skip; nested
			// groups are moved to this object's parent so they survive the Destroy below.
			UIGroup[] childenGroups = uiGroup.GetComponentsInChildren<UIGroup>();
			foreach (UIGroup childenGroup in childenGroups)
			{
				if (childenGroup == uiGroup) continue;
				childenGroup.transform.parent = uiGroup.transform.parent;
			}
			
			m_GroupList.Remove(uiGroup);
			m_UiList.Remove(uiGroup.gameObject.GetInstanceID());
			m_Panels.Remove(uiGroup.gameObject.GetComponent<UIPanelBundle>());
			GameObject.Destroy(uiGroup.gameObject);
		}
	}

	/// <summary>
	/// UI オブジェクトを破棄する.
	/// </summary>
	public static void DestroyUIObject(GameObject go)
	{
		if(go == null) return;
		DestroyUIObject(go.GetInstanceID());
	}

	/// <summary>
	/// UI オブジェクトを破棄する.
	/// </summary>
	public static void DestroyUIObject(int instance_id)
	{
		int id = instance_id;

		// Unknown IDs are ignored, so a second destroy of the same object does nothing.
		if(!m_UiList.ContainsKey(id)){ return; }

		GameObject go = m_UiList[id];

		m_GroupList.Remove(go.gameObject.GetComponent<UIGroup>());
		m_UiList.Remove(id);
		m_Panels.Remove(go.gameObject.GetComponent<UIPanelBundle>());
		
		// In TEST_MODE the object is gone when this returns; otherwise Destroy defers removal to
		// the end of the frame.
		if(TestDefine.TEST_MODE)
			GameObject.DestroyImmediate(go);
		else
			GameObject.Destroy(go);
		
		go = null;
	}

	/// <summary>
	/// パネルタイプを指定して、対応したレイヤーのTransformを返す.
	/// </summary>
	public static Transform GetLayerTransform(PANEL_TYPE layer)
	{
		// If no Unity layer has this lowercased name, NameToLayer returns -1, no parent matches
		// and null is returned.
		string name = layer.ToString().ToLower();
		int layerMask = LayerMask.NameToLayer(name);
		return GetLayerTransform(layerMask);
	}

	/// <summary>
	/// レイヤーを指定して、対応したレイヤーのTransformを返す.
	/// </summary>
	public static Transform GetLayerTransform(int layer)
	{
		foreach (Transform parent in m_LayerParents)
		{
			if (parent.gameObject.layer != layer) continue;
			return parent;
		}
		return null;
	}

	/// <summary>
	/// タッチのマルチタップを許可.
	/// </summary>
	public static void SetMultiTouch(bool enable)
	{
		if (SingletonBase<UIManager>.Instance == null) return;
		// m_MainCamera is assigned in Initialize.
		UICamera cam = m_MainCamera.GetComponent<UICamera>();
		cam.allowMultiTouch = enable;
	}

	/// <summary>
	/// Camera input flags captured in Initialize and restored when the touch lock count returns to
	/// zero.
	/// </summary>
	static bool pre_use_mouse,pre_use_touch;

	/// <summary>
	/// タッチ有効判定.
	/// </summary>
	static void SetTouchEnable(bool enable)
	{
		if ( m_MainCamera == null ) return;
		UICamera cam = m_MainCamera.GetComponent<UICamera>();
		if ( enable )
		{
			cam.useMouse	= pre_use_mouse;
			cam.useTouch	= pre_use_touch;
		}
		else
		{
			cam.useMouse	= false;
			cam.useTouch	= false;
		}
	}

	/// <summary>
	/// Nesting count: input turns off on the step from 0 to 1 and back on at 0; after Lock, Lock,
	/// Unlock touch stays off until a second Unlock.
	/// </summary>
	static int lockTouch = 0;

	/// <summary>
	/// タッチを無効化.
	/// </summary>
	public static void LockTouch()
	{
		if ( lockTouch == 0 )	SetTouchEnable(false);
		++lockTouch;
	}

	/// <summary>
	/// タッチを有効化.
	/// </summary>
	public static void UnlockTouch()
	{
		--lockTouch;
		// Extra unlocks clamp at zero and apply the stored flags again each time.
		if ( lockTouch < 0 )	lockTouch = 0;
		if ( lockTouch == 0 )	SetTouchEnable(true);
	}

	/// <summary>
	/// タッチ数を強制的に0にして、有効化する.
	/// </summary>
	public static void ForceUnlockTouch()
	{
		lockTouch = 0;
		SetTouchEnable(true);
	}


	/// <summary>
	/// 指定したパスにある prefab を読み込む
	/// </summary>
	public static GameObject Create(string path,
									PANEL_TYPE layer = PANEL_TYPE.UI_MAIN,
									UIAnchor.Side anchor = UIAnchor.Side.Center,
									string name = null)
	{
        UnityEngine.Object obj = ResourceLoader.Load(path);
		return Create(obj, layer, anchor, name);
	}

	/// <summary>
	/// 指定したパスにある prefab を読み込む
	/// </summary>
	public static GameObject Create(string path, Transform trs, string name = null)
	{
        UnityEngine.Object obj = ResourceLoader.Load(path);
		return Create(obj, trs, name);
	}

	/// <summary>
	/// オブジェクトから作成
	/// </summary>
	public static GameObject Create(UnityEngine.Object obj,
									PANEL_TYPE layer = PANEL_TYPE.UI_MAIN,
									UIAnchor.Side anchor = UIAnchor.Side.Center,
									string name = null)
	{
		return _Instantiate(obj, layer, anchor, name);
	}

	/// <summary>
	/// オブジェクトから作成
	/// </summary>
	public static GameObject Create(UnityEngine.Object obj, Transform trs, string name = null)
	{
		if(trs != null)
		{
			return _Instantiate(obj, trs, name);
		}
		// A null transform falls back to the UI root and skips the layer and anchor lookup.
		return _Instantiate(obj, m_Root.transform, name);
	}


	/// <summary>
	/// パネルタイプ、アンカーを指定して、該当するTransformを返す.
	/// </summary>
	public static Transform GetAnchorTransform(PANEL_TYPE layer, UIAnchor.Side anchor)
	{
		Transform layerTransform = GetLayerTransform(layer);
		// With no layer parent for this panel type, the root is used directly and no anchor is
		// created.
		if (layerTransform == null)
		{
			return m_Root.transform;
		}

		// Returns the first direct child whose UIAnchor side matches; children without a UIAnchor
		// are skipped.
		foreach (Transform trans in layerTransform.transform)
		{
			UIAnchor anc = trans.gameObject.GetComponent<UIAnchor>();
			if (anc != null)
			{
				if (anc.side != anchor)
				{
					continue;
				}
				else
				{
					return trans;
				}
			}
		}
		
		// When none matches, a new anchor child is created, and later calls for the same side find
		// it in the loop above.
		string name = string.Empty;
		switch (anchor)
		{
			case UIAnchor.Side.BottomLeft:		name = "bottom_left";	break;
			case UIAnchor.Side.Left:			name = "left";			break;
			case UIAnchor.Side.TopLeft:			name = "top_left";		break;
			case UIAnchor.Side.Top:				name = "top";			break;
			case UIAnchor.Side.TopRight:		name = "top_right";		break;
			case UIAnchor.Side.Right:			name = "right";			break;
			case UIAnchor.Side.BottomRight:		name = "bottom_right";	break;
			case UIAnchor.Side.Bottom:			name = "bottom";		break;
			case UIAnchor.Side.Center:			name = "center";		break;
		}
		GameObject anchorGO		= new GameObject("anc_" + name);
		anchorGO.transform.parent = layerTransform;
		anchorGO.layer = layerTransform.gameObject.layer;
		// Scale is reset because assigning parent keeps the world scale.
		anchorGO.transform.localScale = Vector3.one;
		UIAnchor anchorComp		= anchorGO.AddComponent<UIAnchor>();
		anchorComp.uiCamera		= m_MainCamera;
		anchorComp.side			= anchor;
		return anchorComp.transform; 
	}

	/// <summary>
	/// 当たった Collider を返す
	/// </summary>
	public static bool TryGetHit(ref Vector2 screen_pos, out RaycastHit? hit)
	{
		// Raycasts only against the four UI layers; the same mask is repeated in IsHit.
		int mask =	(1 << LayersDefine.UI_MAIN) |
					(1 << LayersDefine.UI_SYSTEM) |
					(1 << LayersDefine.UI_DIALOG) |
					(1 << LayersDefine.UI_DRAMA);

		// Returns the nearest hit at any distance on the four UI layers; hit is null when nothing
		// is hit.
		Ray ray = m_MainCamera.ScreenPointToRay(screen_pos);
		RaycastHit ret;
		if (Physics.Raycast(ray, out ret, Mathf.Infinity, mask))
		{
			hit = ret;
			return true;
		}else
		{
			hit = null;
			return false;
		}
	}

	/// <summary>
	/// レイヤーの規定Depthを取得.
	/// </summary>
	public static int GetLayerDepth(PANEL_TYPE layer)
	{
		// Lowercasing gives the same key form as the string overload.
		return GetLayerDepth( layer.ToString().ToLower() );
	}

	/// <summary>
	/// レイヤーの規定Depthを取得.
	/// </summary>
	public static int GetLayerDepth(string layer_name)
	{
		// Linear scan; a name with no match returns 0, the same as the UI_MAIN base.
		foreach (LayerDepth val in m_LayerDepth)
		{
			if (val.type.ToString().ToLower() == layer_name)
			{
				return val.depth;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// 当たった Collider の有無
	/// </summary>
	public static bool IsHit(ref Vector2 screen_pos)
	{
		int mask =	(1 << LayersDefine.UI_MAIN) |
					(1 << LayersDefine.UI_SYSTEM) |
					(1 << LayersDefine.UI_DIALOG) |
					(1 << LayersDefine.UI_DRAMA);

		Ray ray = m_MainCamera.ScreenPointToRay(screen_pos);
		RaycastHit ret;
		if (Physics.Raycast(ray, out ret, Mathf.Infinity, mask))
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// 生成されているUIを取得する
	/// </summary>
	public static GameObject GetUIObject(GameObject go)
	{
		if(go == null)									return null;
		if(!m_UiList.ContainsKey(go.GetInstanceID()))	return null;

		return m_UiList[go.GetInstanceID()];
	}

	/// <summary>
	/// 生成されているUIを取得する
	/// </summary>
	public static GameObject GetUIObject(string name)
	{
		// Returns the first match in dictionary order; entries whose objects were destroyed
		// compare equal to null and are skipped.
		foreach (var val in m_UiList.Values)
		{
			if (val == null) continue;
			if (val.name == name)
			{
				return val;
			}
		}

		return null;
	}
	
	/// <summary>
	/// UI を管理する
	/// GameObjectにUIPanelをアタッチ,管理リスト（UIManager）への登録を行います.
	/// </summary>
	public static void Manage(GameObject go, bool add_panel = true)
	{
		if (go == null) return;
		// The parent's layer is copied first, so the depth lookup below uses that layer.
		if (go.transform.parent != null)	go.SetLayerRecursively(go.transform.parent.gameObject.layer, true);

		// Removes bundles whose objects were destroyed outside this class, since a destroyed
		// component compares equal to null.
		m_Panels.RemoveAll( (UIPanelBundle i) => { return (i == null); } );

		UIPanel panel = go.GetComponent<UIPanel>();
		// With add_panel false and no existing UIPanel, the object gets no bundle or depth but is
		// still grouped and registered.
		if (panel == null && add_panel)
		{
			panel = go.AddComponent<UIPanel>();
		}

		if (panel != null)
		{
			// A new bundle is added on each call, even if the object already has one.
			UIPanelBundle component = go.AddComponent<UIPanelBundle>();

			string layerName	= LayerMask.LayerToName(go.layer);
			int basis			= GetLayerDepth(layerName);
			int max				= basis;
			// Example on a layer with base 700 and bundles at 700 with thickness 5 and 710 with
			// thickness 3: max becomes 713, so the new panel starts at 713; with no other bundles
			// it starts at 700.
			foreach (UIPanelBundle bundle in m_Panels)
			{
				int layer = go.layer;
				if (layer == bundle.gameObject.layer)
				{
					// 同レイヤーの、子階層の最深部より上にする.
					int depth = bundle.BasisDepth + bundle.Thickness;
					if (max < depth)
					{
						max = depth;
					}
				}
			}

			// Subtracting the base here and adding it back below means Calculate receives max
			// itself.
			max -= basis;
			component.Calculate(basis + max);

			m_Panels.Add( component );
		}

		// A tag is added only while BeginGroup has set a non-empty name.
		if(!string.IsNullOrEmpty(m_CrntGroup))
		{
			UIGroup group = go.AddComponent<UIGroup>();
			group.Group = m_CrntGroup;
			group.enabled = false;

			m_GroupList.Add(group);
		}

		// Registering the same object again overwrites its entry instead of throwing.
		if(m_UiList.ContainsKey(go.GetInstanceID()))	m_UiList[go.GetInstanceID()] = go;
		else											m_UiList.Add(go.GetInstanceID(), go);
	}

	/// <summary>
	/// UI を管理しているリストから削除する
	/// </summary>
	public static void Unmanage(GameObject go)
	{
		// go must not be null; the object is only removed from the registries and is not
		// destroyed.
		int id = go.GetInstanceID();
		if(!m_UiList.ContainsKey(id))	return;

		m_GroupList.Remove( m_UiList[id].GetComponent<UIGroup>() );
		m_Panels.Remove( m_UiList[id].GetComponent<UIPanelBundle>() );

		m_UiList.Remove(id);
	}

	/// <summary>
	/// UI を管理しているリストから削除する
	/// </summary>
	public static void Unmanage(string name)
	{
		// Matches are collected first because Unmanage removes entries from m_UiList, which cannot
		// change while its values are being enumerated.
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject go in m_UiList.Values)
		{
			if (go == null) continue;
			if (go.name == name)
			{
				list.Add(go);
			}
		}
		foreach (GameObject val in list)
		{
			Unmanage(val);
		}
	}

	/// <summary>
	/// 管理下にあるUIをすべてDestroyする
	/// </summary>
	public void Clear()
	{
		// foreach で回しながら Destroy するとエラーが出るのでコピーしてから使う
		int[] keys = new int[m_UiList.Keys.Count];
		m_UiList.Keys.CopyTo(keys, 0);
		foreach (int key in keys)
		{
			DestroyUIObject(key);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		m_CrntGroup = null;

		m_LayerParents.Clear();
		m_Panels.Clear();
		m_UiList.Clear();
		m_GroupList.Clear();

		// The cast requires the loaded asset to be a GameObject prefab.
		GameObject go = (GameObject)GameObject.Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/System/ui_root.prefab"));
		{
			// Every direct child except "_camera" becomes a layer parent; GetLayerTransform later
			// matches them by their layer.
			foreach (Transform child in go.transform)
			{
				if (child.name == "_camera") continue;
				m_LayerParents.Add(child);
			}

			// The first Camera in the hierarchy; its UICamera input flags become the values that
			// unlocking restores.
			m_MainCamera = go.GetComponentInChildren<Camera>();

			UICamera cam = m_MainCamera.GetComponent<UICamera>();
            pre_use_mouse = cam.useMouse;
			pre_use_touch = cam.useTouch;

			// Parenting the root under the singleton lets Termination's child loop destroy it.
			go.transform.parent = this.transform;

			go.name = "ui_root";
			m_Root = go.GetComponent<UIRoot>();
		}

		// These calls run after the root and camera fields are set; InitializedDelegate is invoked
		// last.
		UIInstantMessage.Instantiate();
		UIPlayerParameter.Instantiate();

		ResourceConsumeManager.Initialize();

		Spinner.Create();

		if (m_InitializedDelegate != null) m_InitializedDelegate();
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void Termination()
	{
		m_CrntGroup = null;

		m_LayerParents.Clear();
		m_Panels.Clear();
		m_UiList.Clear();
		m_GroupList.Clear();

		m_Root			= null;
        m_MainCamera	= null;

		// The loop runs backward over the children, and each Destroy is deferred to the end of the
		// frame.
		for (int childIndex = this.transform.childCount - 1 ; childIndex >= 0; childIndex--)
		{
			Transform child = this.transform.GetChild(childIndex);
			GameObject.Destroy(child.gameObject);
		}
	}

	// Use this for initialization
	protected override void OnSingletonAwake()
	{
        
		Initialize();
	}

	// Use this for termination
	protected override void OnSingletonDestroy()
	{
		Termination();
	}

    /// <summary>
    /// 実体化処理
    /// </summary>
    static GameObject _Instantiate(UnityEngine.Object obj,
                                               PANEL_TYPE layer = PANEL_TYPE.UI_MAIN,
                                               UIAnchor.Side anchor = UIAnchor.Side.Center,
                                               string name = null)
    {
        // The anchor lookup may create a new anchor object under the layer parent.
        Transform anc = GetAnchorTransform(layer, anchor);
        return _Instantiate(obj, anc, name);
    }

    /// <summary>
    /// 実体化処理
    /// </summary>
    static GameObject _Instantiate(UnityEngine.Object obj, Transform trs, string name)
    {
        // The cast throws if obj is not a GameObject.
        GameObject go = (GameObject)GameObject.Instantiate(obj);

		if (string.IsNullOrEmpty(name))
        {
            // Unity appends "(Clone)" to instantiated names; removing it lets GetUIObject(name)
            // and Unmanage(name) find objects by prefab name.
            go.name = go.name.Replace("(Clone)", string.Empty);
        }
        else
        {
            go.name = name;
        }

		#region 座標を退避
        // 位置を保存
        Vector3 pos = go.transform.localPosition;
        // Local transform values are saved so the prefab's own local layout is kept under the new
        // parent.
        Vector3 rot = go.transform.localEulerAngles;
        Vector3 scale = go.transform.localScale;

        // 親に配置
        go.transform.parent = trs;

        // 位置を復元
        go.transform.localPosition = pos;
        go.transform.localEulerAngles = rot;
        go.transform.localScale = scale;
		#endregion
		
        // add_panel is true here, so every object made through Create receives a UIPanel and a
        // depth.
        Manage(go, true);

        return go;
	}
}
