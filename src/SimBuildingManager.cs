/*
 * Builds one object per landmark in UserDataManager.Landmarks, places it under its node on the
 * ground, and keeps them all in a static array. The array survives OnDestroy when
 * m_dont_destroy_object is set. The model path lists follow a cycle: Make fills a list from the
 * landmarks, Get hands it out, Add appends paths loaded later, and Dispose clears it. LoadBuilding
 * must run before Exec, GetSimBuilding or LevelUp, which index the array directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シムの建物(ランドマーク)管理. 建物はグラウンドのランドマークのノードに置く.
/// </summary>
public class SimBuildingManager : MonoBehaviour
{
	// 建物 (グラウンドと一緒にシーンをまたいで保持される)
	public static SimBuilding[] m_sim_building;

	// 建物の保持フラグ
	public static bool m_dont_destroy_object = false;

	// 動的に読み込むPrefab
	static List<string> m_asset_list;
	/// <summary>
	/// A second list with the same make, get, add and dispose cycle, kept apart from m_asset_list
	/// so the two never share entries.
	/// </summary>
	static List<string> m_friend_asset_list;

	//------------------------------------------------------------------
	// アセットのパス
	//------------------------------------------------------------------
	static string GetMdlPath(int landmark_id, int level)
	{
		// A level of 0 or below reads the level 1 data.
		ClLandmarkLevelData level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(landmark_id, Mathf.Max(level, 1));
		// A null path means no model: MakeBuildingAssetPaths skips it, and CreateBuilding makes an
		// empty object instead.
		if (level_data == null || string.IsNullOrEmpty(level_data.model_name))
		{
			return null;
		}
		return BtlDef.SIM_MDL_PATH + level_data.model_name + ".prefab";
	}

	static List<string> MakeBuildingAssetPaths()
	{
		List<string> list = new List<string>();
		foreach (SvLandmarkAllData land_data in UserDataManager.Landmarks.Values)
		{
			string path = GetMdlPath(land_data.landmark_id, land_data.level);
			// Landmarks that resolve to the same model path add it only once.
			if (path != null && !list.Contains(path))
			{
				list.Add(path);
			}
		}
		list.TrimExcess();
		return list;
	}

	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_asset_list = MakeBuildingAssetPaths();
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths()
	{
		// Make must run before Dispose or Add, because on a null list these calls throw.
		m_asset_list.Clear();
		m_asset_list = null;
	}

	public static void AddAssetBundleLoadTargetPaths(string path)
	{
		if (!m_asset_list.Contains(path))
		{
			m_asset_list.Add(path);
		}
	}

	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list = MakeBuildingAssetPaths();
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	public static void AddAssetBundleLoadTargetPaths_Friend(string path)
	{
		if (!m_friend_asset_list.Contains(path))
		{
			m_friend_asset_list.Add(path);
		}
	}

	//------------------------------------------------------------------
	// 建物
	//------------------------------------------------------------------

	void OnDestroy()
	{
		// 保持しない建物はシーンと一緒に消える
		if (!m_dont_destroy_object)
		{
			// Without the keep flag, the static array is dropped so the next scene builds anew.
			m_sim_building = null;
		}
	}

	/// <summary>
	/// 建物をロードする. 前のシーンから保持している建物はロードしなおすだけ.
	/// </summary>
	public void LoadBuilding()
	{
		List<SvLandmarkAllData> land_list = new List<SvLandmarkAllData>(UserDataManager.Landmarks.Values);

		// The kept array is reused only when its length matches the landmark count; any other
		// count builds a new array.
		if (m_sim_building != null && m_sim_building.Length == land_list.Count)
		{
			for (int i = 0; i < m_sim_building.Length; i++)
			{
				// Each kept building finds its data by its own user landmark id, so the order of
				// Landmarks.Values does not matter when reusing.
				SvLandmarkAllData land_data = UserDataManager.Landmarks[m_sim_building[i].m_landmark_user_id];
				m_sim_building[i].Load(i, GetBuildingType(land_data), land_data.landmark_id, land_data.user_landmark_id, this);
			}
			return;
		}

		m_sim_building = new SimBuilding[land_list.Count];
		for (int i = 0; i < land_list.Count; i++)
		{
			m_sim_building[i] = CreateBuilding(i, land_list[i], GetNode(land_list[i].landmark_id));
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Exec()
	{
		foreach (SimBuilding building in m_sim_building)
		{
			if (building != null)
			{
				building.Exec();
			}
		}
	}

	/// <summary>
	/// 種類から建物を取得. なければnull.
	/// </summary>
	public SimBuilding GetSimBuilding(int sim_building_type)
	{
		// Returns the first building of that type in array order.
		foreach (SimBuilding building in m_sim_building)
		{
			if (building != null && building.m_sim_building_type == sim_building_type)
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// 建設完了. 上がったレベルのモデルに置きかえる.
	/// </summary>
	public IEnumerator LevelUp(int index, long user_landmark_id)
	{
		// Reads the landmark's current level, so the landmark data must already hold the raised
		// level.
		SvLandmarkAllData land_data = UserDataManager.Landmarks[user_landmark_id];
		string path = GetMdlPath(land_data.landmark_id, land_data.level);
		if (path != null)
		{
			IEnumerator itr = AssetBundleManager.WaitForLoad(new string[] { path }, true);
			// Steps the loader one frame at a time until it ends, then records the path so the
			// list matches what has been loaded.
			while (itr.MoveNext()) { yield return null; }
			AddAssetBundleLoadTargetPaths(path);
		}

		SimBuilding old_building = m_sim_building[index];
		// The new building goes under the old building's parent node, at the same spot.
		Transform node = old_building.transform.parent;
		// The icon is reset and the building cancelled before its object is destroyed.
		SimMain.GetSimMain().GetIconManager.ResetIcon(old_building.gameObject);
		old_building.Cancel();
		Destroy(old_building.gameObject);

		// The same index keeps the array slot and the building's own index in step.
		m_sim_building[index] = CreateBuilding(index, land_data, node);
	}

	static int GetBuildingType(SvLandmarkAllData land_data)
	{
		return BaseDataManager.GetBaseData().landmarkList[land_data.landmark_id].type;
	}

	// 建物を置くノード (グラウンドのランドマークのノード). 木があればどける.
	Transform GetNode(int landmark_id)
	{
		// Without a ground or a landmark root, buildings hang under this manager's transform.
		Transform root = (SimGround.Instance != null) ? SimGround.Instance.GetLandmarkRoot() : null;
		if (root == null)
		{
			root = transform;
		}

		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(landmark_id);
		if (landmark_data == null || string.IsNullOrEmpty(landmark_data.parent_object))
		{
			return root;
		}

		// A tree named for this landmark is hidden so it does not overlap the building.
		if (!string.IsNullOrEmpty(landmark_data.tree_object) && SimGround.Instance != null && SimGround.Instance.GetTreeRoot() != null)
		{
			Transform tree = SimGround.Instance.GetTreeRoot().Find(landmark_data.tree_object);
			if (tree != null)
			{
				tree.gameObject.SetActive(false);
			}
		}

		Transform node = root.Find(landmark_data.parent_object);
		if (node == null)
		{
			// グラウンドにないノードはタップアニメーションなしで作る
			node = new GameObject(landmark_data.parent_object, typeof(Animation)).transform;
			node.parent = root;
			node.localPosition = Vector3.zero;
		}
		return node;
	}

	SimBuilding CreateBuilding(int index, SvLandmarkAllData land_data, Transform node)
	{
		string path = GetMdlPath(land_data.landmark_id, land_data.level);
		// A missing prefab, or a loaded asset that is not a GameObject, gives null and so an empty
		// building.
		GameObject prefab = (path != null) ? ResourceLoader.Load(path) as GameObject : null;
		GameObject go;
		if (prefab != null)
		{
			go = SceneManager.Instantiate(prefab) as GameObject;
		}
		else
		{
			// モデルがないときは空の建物
			go = new GameObject("landmark_" + land_data.landmark_id, typeof(Animation), typeof(BoxCollider));
		}

		// The local transform is reset so the model sits at the node's origin.
		Transform tf = go.transform;
		tf.parent = node;
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;

		if (SimBuildingNameTagManager3D.Instance != null)
		{
			SimBuildingNameTagManager3D.Instance.Add(land_data.landmark_id, go);
		}

		// A SimBuilding component already on the prefab is reused; otherwise one is added.
		SimBuilding building = go.GetComponent<SimBuilding>();
		if (building == null)
		{
			building = go.AddComponent<SimBuilding>();
		}
		building.Load(index, GetBuildingType(land_data), land_data.landmark_id, land_data.user_landmark_id, this);
		// The tap effect is set after Load, once the building's index and type are in place.
		building.SetTapEffect();
		return building;
	}
}
