/*
 * Builds the ground and ocean for an island from asset paths chosen by the current time zone. It
 * keeps them in static fields so they can outlive this singleton's scene object. A caller first
 * builds a path list: ocean, ground and collision for the player's own island, or only ocean and
 * ground for a friend's island. Load then instantiates the objects, or re-parents kept ones, using
 * the own list if present and the friend list otherwise. UnmanageObject detaches the objects and
 * sets keep flags so OnSingletonDestroy leaves the statics alone. EnableDestoryWhenChangeScene
 * drops them, so the next Load builds fresh objects.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *アイランドごとの地面、海をRootをつくってインスタンス化。
 *SimManagerが持たなくていいようにした。
*/
public class SimGround : SingletonBase<SimGround>
{
	
	// 動的に読み込むPrefab

	private static string SIM_ISLAND_COLLISION_PATH = "_sim_homeport_islandbase_01_col_.prefab";
	
	/// ベースとなる地形
	private static List<string>		m_asset_list;

	// 動的に読み込むPrefab
	private static List<string> m_friend_asset_list;

	// 動的に生成するオブジェクト
	public static GameObject 	s_ground;
	/// <summary>
	/// The ocean and ground are static so that a kept instance can be reused by the next
	/// SimGround's Load. They are also read by SetActive_GachaDirection without an instance.
	/// </summary>
	public static GameObject 	s_ocean;
	/// <summary>
	/// Found by name under the ground in LoadGround. SetActive_GachaDirection sets it to the
	/// opposite of the ground's state.
	/// </summary>
	private static Transform	s_night_light_root;
	/// <summary>
	/// Collision instance parented under the ground. Of the two reset paths, only
	/// EnableDestoryWhenChangeScene clears this reference.
	/// </summary>
	private static GameObject	s_col;

	// オブジェクトの保持フラグ
	public static bool	s_dont_destroy_object = false;

	/// <summary>
	/// Per-instance lookups under the ground, refreshed on every Load, including when a kept ground
	/// is reused. They stay null if the named child is not found.
	/// </summary>
	private Transform m_landmark_root = null;
	private Transform m_tree_root = null;

	//-----------------------------------------------------------------
	/** @brief	シーン開始
	 *  @date	2016/11/24
	*/
	//-----------------------------------------------------------------
	protected override void OnSingletonAwake()
	{
		// Resets both keep flags at awake, so a new scene destroys these objects by default unless
		// UnmanageObject is called again.
		s_dont_destroy_object = false;
		SimBuildingManager.m_dont_destroy_object = false;
	}

	//-----------------------------------------------------------------
	/** @brief	シーン終了
	 *  @date	2016/11/24
	*/
	//-----------------------------------------------------------------
	protected override void OnSingletonDestroy()
	{
		// References are dropped only when the objects were not kept. When they were kept, the
		// next Load finds them non-null and reattaches them instead of loading again.
		if( s_dont_destroy_object == false )
		{
			s_ocean = null;
			s_ground = null;
			s_night_light_root = null;
		}
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列に保持する（自分の島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static void MakeAssetBundleLoadTargetPaths ()
	{
		// Capacity 3 matches the fixed order the loaders index into: 0 ocean, 1 ground, 2
		// collision.
		m_asset_list = new List<string>(3);

		SvAgitoModel agito_data = SimTimeZone.GetCurrentAgito();

		// Only Night picks the night assets; every other time zone uses the day assets.
		if( SimTimeZone.Current == SimTimeZone.Type.Night )
		{
			// 海
			m_asset_list.Add(BtlDef.OTHER_MDL_PATH + SimTimeZone.GetOcean(agito_data, SimTimeZone.Type.Night));
			// 地面
			m_asset_list.Add(BtlDef.SIM_MDL_PATH + SimTimeZone.GetIsland(agito_data, SimTimeZone.Type.Night));
			// 当たり判定
			m_asset_list.Add( BtlDef.SIM_MDL_PATH + SIM_ISLAND_COLLISION_PATH );
		}
		else
		{
			// 海
			m_asset_list.Add(BtlDef.OTHER_MDL_PATH + SimTimeZone.GetOcean(agito_data, SimTimeZone.Type.Day));
			// 地面
			m_asset_list.Add(BtlDef.SIM_MDL_PATH + SimTimeZone.GetIsland(agito_data, SimTimeZone.Type.Day));
			// 当たり判定
			m_asset_list.Add( BtlDef.SIM_MDL_PATH + SIM_ISLAND_COLLISION_PATH );
		}

		// 余分なバッファのメモリを解放
		m_asset_list.TrimExcess();
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列に保持する（フレンドの島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static void MakeAssetBundleLoadTargetPaths_Friend ()
	{
		// Two entries, ocean then ground, with no collision. LoadGround sees a Count of 2 and
		// skips the collision prefab.
		m_friend_asset_list = new List<string>(2);

		SvAgitoModel agito_data = SimTimeZone.GetCurrentAgito();

		if( SimTimeZone.Current == SimTimeZone.Type.Night )
		{
			// 海
			m_friend_asset_list.Add(BtlDef.OTHER_MDL_PATH + SimTimeZone.GetOcean(agito_data, SimTimeZone.Type.Night));
			// 地面
			m_friend_asset_list.Add(BtlDef.SIM_MDL_PATH + SimTimeZone.GetIsland(agito_data, SimTimeZone.Type.Night));
		}
		else
		{
			// 海
			m_friend_asset_list.Add(BtlDef.OTHER_MDL_PATH + SimTimeZone.GetOcean(agito_data, SimTimeZone.Type.Day));
			// 地面
			m_friend_asset_list.Add(BtlDef.SIM_MDL_PATH + SimTimeZone.GetIsland(agito_data, SimTimeZone.Type.Day));
		}
		// 余分なバッファのメモリを解放
		m_friend_asset_list.TrimExcess();
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列を取得（自分の島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static List<string> GetAssetBundleLoadTargetPaths ()
	{
		return m_asset_list;
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列を解放（自分の島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static void DisposeAssetBundleLoadTargetPaths ()
	{
		// The list is nulled after clearing. LoadList then falls through to the friend list, and
		// calling this again before rebuilding fails on the null list.
		m_asset_list.Clear();
		m_asset_list = null;
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列をを取得（フレンドの島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static List<string> GetAssetBundleLoadTargetPaths_Friend ()
	{
		return m_friend_asset_list;
	}

	//------------------------------------------------------------------
	/** @brief	DLの必要なアセットのパスを配列を解放（フレンドの島用）
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	public static void DisposeAssetBundleLoadTargetPaths_Friend ()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	//------------------------------------------------------------------
	/** @brief	動的ロードリストを取得する
	 *  @date	2016/11/24
	*/
	//------------------------------------------------------------------
	private List<string> LoadList()
	{
		// The own-island list takes priority when both lists exist. One of the Make methods must
		// run before Load, because Load indexes the result directly.
		if(m_asset_list != null)
		{
			return m_asset_list;
		}
		else if( m_friend_asset_list != null )
		{
			return m_friend_asset_list;
		}

		return null;
	}

	//------------------------------------------------------------------
	/** @brief	最初にロードする必要があるもの、海と地面
	 *  @date	2016/8/7
	*/
	//------------------------------------------------------------------
	public void Load()
	{
		// A kept ocean from an earlier scene is re-parented under this object and reactivated
		// instead of being loaded again.
		if( s_ocean == null )
		{
			// Index 0 is the ocean in both path lists.
			Object res = ResourceLoader.Load(LoadList()[0]);
			s_ocean = SceneManager.Instantiate(res) as GameObject ;
		}
		else
		{
			s_ocean.transform.parent = gameObject.transform;
			s_ocean.SetActive(true);
		}

		LoadGround();
	}

	//------------------------------------------------------------------
	/** @brief	地面読み込み
	 *  @date	2016/8/7
	*/
	//------------------------------------------------------------------
	private void LoadGround()
	{
		if( s_ground == null )
		{
			// Index 1 is the ground in both path lists.
			Object res = ResourceLoader.Load(LoadList()[1]);
			s_ground = SceneManager.Instantiate(res) as GameObject ;

			// 当たり判定があるとき
			if(LoadList().Count > 2){
				// Only the own-island list has a third entry, so friend islands get no collision
				// object.
				Object res2 = ResourceLoader.Load(LoadList()[2]);
				s_col = Instantiate(res2) as GameObject;
				// As a child of the ground, the collision object moves with it when the ground is
				// detached or re-parented.
				s_col.transform.parent = s_ground.transform;
			}
		}
		else
		{
			s_ground.transform.parent = gameObject.transform;
			s_ground.SetActive(true);
		}

		// Transform.Find returns null for a missing child name, so GetLandmarkRoot and GetTreeRoot
		// can return null.
		m_landmark_root = s_ground.transform.Find("null:null");
		m_tree_root = s_ground.transform.Find("tree:tree");
		s_night_light_root = s_ground.transform.Find("_light_");
	}

	//------------------------------------------------------------------
	/** @brief	地面海を持たせない
	 *  @date	2016/8/12
	*/
	//------------------------------------------------------------------
	public static void UnmanageObject()
	{
		// Detaching the objects means destroying this singleton's hierarchy no longer destroys
		// them as children. The flags then tell OnSingletonDestroy and SimBuildingManager to keep
		// their references.
		if(s_ground != null)
		{
			s_ground.transform.parent = null;
		}
		if(s_ocean != null)
		{
			s_ocean.transform.parent = null;
		}

		s_dont_destroy_object = true;
		SimBuildingManager.m_dont_destroy_object = true;
	}

	//------------------------------------------------------------------
	/** @brief	シーンが変わるときにDestroyできるように
	 *  @date	2016/8/12
	*/
	//------------------------------------------------------------------
	public static void EnableDestoryWhenChangeScene()
	{
		// Only references and the keep flag are reset here; no object is destroyed. The next Load
		// will instantiate new ones.
		SimBuildingManager.m_sim_building = null;
		s_ground = null;
		s_ocean = null;
		s_night_light_root = null;
		s_col = null;
		s_dont_destroy_object = false;
	}

	//------------------------------------------------------------------
	/** @brief	ガチャ演出に入るときグラウンドを消す
	 *  @date	2016/8/12
	*/
	//------------------------------------------------------------------
	public static void SetActive_GachaDirection( bool enable )
	{
		// Only the ground is null-checked; the ocean is assumed to exist whenever the ground does.
		// Hiding the ground for the gacha (enable false) turns the night-light root on, and
		// showing it turns the root off.
		if(s_ground != null){
			s_ground.SetActive(enable);
			s_ocean.SetActive(enable);
			if( s_night_light_root != null ){
				s_night_light_root.gameObject.SetActive(!enable);
			}
		}
	}

	//------------------------------------------------------------------
	/** @brief	ランドマークのRootを取得
	 *  @date	2016/10/3
	*/
	//------------------------------------------------------------------
	public Transform GetLandmarkRoot()
	{
		// Valid only after Load, and null if the ground has no child with that name.
		return m_landmark_root;
	}

	//------------------------------------------------------------------
	/** @brief	ツリーのRootを取得
	 *  @date	2016/10/3
	*/
	//------------------------------------------------------------------
	public Transform GetTreeRoot()
	{
		return m_tree_root;
	}
}
