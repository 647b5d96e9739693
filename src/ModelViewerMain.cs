/*
 * Runs a debug viewer scene. Start resets the selection state, builds the name arrays for the
 * on-screen pickers, instantiates one ocean per OceanType under this object, shows the selected
 * one, and then initialises the camera. OnGUI only writes the player's choices into
 * m_select_ocean, m_select_mdl_id and m_show_list. Update compares each choice with its m_prev_
 * value and rebuilds the ocean, or the model under m_model_root, when they differ. Both callbacks
 * do nothing until m_started is set at the end of Start, so the GUI never reads the arrays before
 * they exist.
 */
using UnityEngine;

public class ModelViewerMain : MonoBehaviour
{
	public GameObject m_model_root;
	public EditCamera m_camera;

	bool m_started = false;

	int m_select_mdl_id = 0;
	int m_prev_mdl_id = 0;

	/// <summary>
	/// The values double as array indices. m_ocean and m_ocean_list are both sized Max, so None is
	/// slot 0, Day is 1 and Night is 2, while Max is only a count.
	/// </summary>
	private enum OceanType
	{
		None = 0,
		Day,
		Night,
		Max
	}
	OceanType m_select_ocean = OceanType.Day;
	OceanType m_prev_ocean = OceanType.Day;

	/// <summary>
	/// Indexed by OceanType. Slot 0 (None) stays null because CreateOcean builds no object for it.
	/// </summary>
	GameObject[] m_ocean;

	string[] m_ocean_list;
	string[] m_model_list;

	//表示領域
	public int m_scroll_area_w = 100;
	public int m_scroll_area_h = 100;

	Vector2 m_ocean_scroll_pos;
	Vector2 m_modle_scroll_pos;

	// リスト表示するかどうか.
	bool m_show_list = false;
	/// <summary>
	/// Set when StaticManager was present and Awake deactivated it. The Back button is drawn only
	/// in that case, so it can re-enable the manager.
	/// </summary>
	bool m_from_title;

	private void Awake()
	{
		// 最初のシーンから直接始める場合
		if (SingletonBase<StaticManager>.Instance != null)
		{
			SingletonBase<StaticManager>.Instance.gameObject.SetActive(false);
			m_from_title = true;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Init();
		CreateDispList();
		CreateOcean();
		ChanageOcean();

		SetupCamera();

		m_started = true;
	}

	void Update()
	{
		if (m_started == false)
		{
			return;
		}

		m_camera.Exec(false);

		if(m_prev_ocean != m_select_ocean)
		{
			ChanageOcean();
		}

		// Clear runs first, so the old model is destroyed before the new one is parented under
		// m_model_root.
		if (m_prev_mdl_id != m_select_mdl_id)
		{
			Clear();
			CreateModel();
		}
	}

	void OnGUI()
	{
		if (m_started == false)
		{
			return;
		}

		//--------------

		//上左詰め
		int start_x = 10;
		int start_y = 10;

		//最小オフセット
		int offset_x = 60;
		int offset_y = 30;

		//追加オフセット
		int add_offset_x = 0;
		int add_offset_y = 30;

		int name_offset_x = 70;
		int name_offset_y = 20;

		GUI.color = Color.yellow;
		GUI.Label(new Rect(start_x, start_y, offset_x, offset_y), "OCEAN : ");
		GUI.color = Color.white;
		// The grid is 60 pixels wide per ocean name, so with three names it spans 180 pixels
		// starting at x = 80.
		GUILayout.BeginArea(new Rect(start_x + name_offset_x,start_y, offset_x * m_ocean_list.Length, offset_y));
		// The grid returns the clicked index, which maps straight to the enum because m_ocean_list
		// is filled in enum order. Picking the third entry gives 2, which is Night, and Update
		// then calls ChanageOcean.
		m_select_ocean = (OceanType)GUILayout.SelectionGrid((int)m_select_ocean, m_ocean_list, m_ocean_list.Length,"Toggle");
		GUILayout.EndArea();

		start_x += add_offset_x;
		start_y += add_offset_y;


		if (m_show_list)
		{
			//最小オフセット
			int list_offset_x = 120;
			int list_offset_y = 60;

			GUI.color = Color.yellow;
			GUI.Label(new Rect(start_x, start_y, list_offset_x, list_offset_y), "MDL_LIST");
			GUI.color = Color.white;
			GUILayout.BeginArea(new Rect(start_x, start_y + name_offset_y, m_scroll_area_w, list_offset_y * m_model_list.Length));
			m_modle_scroll_pos = GUILayout.BeginScrollView(m_modle_scroll_pos, false, false, GUILayout.Width(m_scroll_area_w), GUILayout.Height(m_scroll_area_h));
			m_select_mdl_id = GUILayout.SelectionGrid(m_select_mdl_id, m_model_list, 1, "Toggle");
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}


		//クリアボタン
		if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 100, offset_x * 2, offset_y * 2), "Clear"))
		{
			Clear(); 
		}

		//戻るボタン
		if( m_from_title )
		{
			if (GUI.Button(new Rect( Screen.width - 150, 50, offset_x * 2, offset_y * 2), "Back"))
			{
				// Reactivates the manager hidden in Awake before leaving. Destroying this
				// component triggers OnDestroy, which also removes the model root and this
				// viewer's GameObject.
				SingletonBase<StaticManager>.Instance.gameObject.SetActive(true);
				GameObject.Destroy(this);
			}
        }

		//リスト表示
		m_show_list = GUI.Toggle(new Rect(10, Screen.height - 50, 200, 50), m_show_list, "SHOW_MDL_LIST");
	}

	void OnDestroy()
	{
		GameObject.Destroy(m_model_root.gameObject);
		GameObject.Destroy(this.gameObject);
	}

	void Init()
	{
		m_started = false;
		m_select_mdl_id = 0; 
		m_select_ocean = OceanType.Day;
		m_prev_mdl_id = m_select_mdl_id; 
		m_prev_ocean = m_select_ocean;

		m_show_list = false;
	}

	void Clear()
	{
		// Iterating a Transform yields its direct children as object, hence the cast below.
		// Destroy is deferred to the end of the frame, so removing children here does not disturb
		// the loop.
		foreach(var model in m_model_root.transform)
		{
			var mdl = model as Transform;
			if (mdl == null)
			{
				continue;
			}

			GameObject.Destroy(mdl.gameObject);
		}
	}

	void CreateModel()
	{
		//none case
		if (m_select_mdl_id == 0)
		{
			return;
		}

		string fullpath = string.Empty;

		var obj_temp = ResourceLoader.Load(fullpath) as GameObject;
		if (obj_temp != null)
		{
			var mdl_obj = GameObject.Instantiate(obj_temp);
			if (mdl_obj != null)
			{
				mdl_obj.transform.parent = m_model_root.transform;
				mdl_obj.transform.position = Vector3.zero;
			}
		}

		m_prev_mdl_id = m_select_mdl_id;
	}

	void CreateDispList()
	{
		m_model_list = new string[1];	//none case
		for (int i = 0; i < m_model_list.Length; i++)
		{
			int id = i ;
			m_model_list[i] = id.ToString();
		}

		// The names come from the enum itself, so the picker reads None, Day, Night in index
		// order.
		m_ocean_list = new string[(int)OceanType.Max];
		for (int i = 0; i < m_ocean_list.Length; i++)
		{
			OceanType ocean = (OceanType)i; 
			m_ocean_list[i] = ocean.ToString();
		}
	}

	void CreateOcean()
	{
		m_ocean = new GameObject[(int)OceanType.Max];
		for (int i = 0; i < m_ocean.Length; i++)
		{
			OceanType ocean = (OceanType)i;
			string fullpath = null;
			// None has no prefab, so its slot keeps a null path and no load is tried.
			switch (ocean)
			{
				case OceanType.Day:
					fullpath = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_01_.prefab";
				break;
				case OceanType.Night:
					fullpath = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_02_.prefab";
				break;
				default:
				break;
			}

			if (string.IsNullOrEmpty(fullpath) == false)
			{
				var obj_temp = ResourceLoader.Load(fullpath) as GameObject;
				if (obj_temp != null)
				{
					var mdl_obj = GameObject.Instantiate(obj_temp);
					mdl_obj.transform.parent = this.transform;
					if (mdl_obj != null)
					{
						m_ocean[i] = mdl_obj;
					}
				}
				else
				{
					 Debug.LogError("プレハブのロードに失敗しました. " + fullpath);
					 Debug.LogError("「AssetBundleを使用しない」で再度試してください.");
					// Debug.Break pauses the editor so the load error is seen before the scene
					// keeps running.
					Debug.Break();
				}
			}
		}
	}

	void SetupCamera()
	{
		m_camera.Init();
	}


	void ChanageOcean()
	{
		// Hides every ocean first. The implicit bool check on a Unity object skips the null None
		// slot.
		foreach (var ocean in m_ocean)
		{
			if (ocean)
			{
				ocean.SetActive(false);
			}
		}

		// None leaves all oceans hidden. Any other value enables exactly the instance at its
		// index.
		if (m_select_ocean != OceanType.None)
		{
			m_ocean[(int)m_select_ocean].SetActive(true);
		}

		m_prev_ocean = m_select_ocean;
	}
}
