/*
 * Creates one PathFinder object for each ship of every player, plus extra finders for treasure
 * ships on each player after the first, and keeps each finder together with the agent child found
 * inside it. Load first picks a define-data set from the fort level found on player 1's ships, and
 * writes its limits plus the static m_Add* offsets into the loaded PathFinder prefab's path
 * manager before instantiating, so every copy starts with those limits. GetPathFinder then finds
 * finders by player and ship index, and PathAgentPool reads m_prefab_agent and GetPathFinderCount
 * once Load has run.
 */
using UnityEngine;

/*!
 *  @brief  経路探索を管理するマネージャー
 */
public class PathFindManager : MonoBehaviour
{
    // プレハブへの相対パス.
    private const string PREFAB_PATHFINDER_PATH = "Prefabs/PathFinder";
    /// <summary>
    /// Used as a child path under each instantiated finder with Transform.Find, not as a Resources
    /// path.
    /// </summary>
    private const string PREFAB_PATHAGENT_PATH = "Prefabs/PathAgent";
    //---------------------------------------------------------------------
    // 経路探索の定義データ.
    //---------------------------------------------------------------------
    [System.Serializable]
    public class PathFindDefineData
    {
        /// <summary>
        /// Values index m_define_datas, so the array needs Max entries in this order;
        /// GetPathFindDefineData uses a fort level directly as the index.
        /// </summary>
        public enum Type
        {
            Normal = 0,     // 通常.
            Fort_Lv01,      // 砦Lv01.
            Fort_Lv02,      // 砦Lv02.
            Fort_Lv03,      // 砦Lv03.
            Max
        }
        /// <summary>
        /// These base limits are copied into the path manager with the matching static m_Add*
        /// offset added.
        /// </summary>
        public int maxNumberOfNodesPerPlanner;     // １プランナーあたりの最大ノード配置数.
        public int maxNumberOfPlanners;            // プランナー最大数.
        public int maxNumberOfCyclesPerFrame;      // １フレームあたりの最大プランニング回数.
        public int maxNumberOfCyclesPerPlanner;    // １プランナーあたりの最大プランニング回数.
    }
    [SerializeField]
    private PathFindDefineData[] m_define_datas = null;
    //---------------------------------------------------------------------
    // メンバ変数.
    //---------------------------------------------------------------------
    [HideInInspector]
    public PathFinder[] m_path_finder;      // パスファインダーインスタンス配列.
    [HideInInspector]
    public GameObject[] m_prefab_agent;     // パスファインダーエージェントプレハブインスタンス配列.
    //--------------------------------------

    /*!
     *  @brief  ロード処理.
     */
    public void Load()
    {


        // A wrong array length only logs a warning and pauses the editor; loading continues
        // anyway.
        if (m_define_datas == null || m_define_datas.Length != (int)PathFindDefineData.Type.Max)
        {
            Debug.LogWarning("ルート探索の定義データが正しく設定されていません");
            Debug.Break();
        }
        BtlStartData btl_start_data = BtlMain.GetBtlMain().m_start_data;
        // Must be chosen before the prefab is patched below, since the limits come from it.
        m_use_define_data = GetPathFindDefineData(btl_start_data);


        // The assignments below change the loaded prefab itself, so every finder instantiated
        // afterwards inherits them; e.g. 200 nodes per planner with an offset of 50 gives 250.
        GameObject path_finder_prefab = Resources.Load(PREFAB_PATHFINDER_PATH) as GameObject;
        PathFinder path_finder_comp = path_finder_prefab.GetComponent<PathFinder>();
        path_finder_comp.m_path_manager.m_maxNumberOfNodesPerPlanner = m_use_define_data.maxNumberOfNodesPerPlanner + m_AddMaxNumberOfNodesPerPlanner;
        path_finder_comp.m_path_manager.m_maxNumberOfPlanners = m_use_define_data.maxNumberOfPlanners + m_AddMaxNumberOfPlanners;
        path_finder_comp.m_path_manager.m_maxNumberOfCyclesPerFrame = m_use_define_data.maxNumberOfCyclesPerFrame + m_AddMaxNumberOfCyclesPerFrame;
        path_finder_comp.m_path_manager.m_maxNumberOfCyclesPerPlanner = m_use_define_data.maxNumberOfCyclesPerPlanner + m_AddMaxNumberOfCyclesPerPlanner;

        // This count covers only the normal ships; the treasure-ship count is passed separately
        // and added per player inside LoadPathFinder.
        int path_finder_count = CalcPathFinderCount(btl_start_data);
        int sptreasureship_count = BtlMain.GetBtlMain().GetSPTreasureShipCount();
        LoadPathFinder( btl_start_data, path_finder_count, path_finder_prefab, sptreasureship_count );
    }


    /*!
     *  @brief  パスファインダーを取得.
     *  @param[in] pl_idx    プレイヤーインデックス.
     *  @param[in] ship_idx  船インデックス.
     *   @return 対象のパスファインダー.
     *    @note  エラー時はnull.
     */
    public PathFinder GetPathFinder(int pl_idx, int ship_idx)
    {
        // Linear search that returns the first finder whose indices match; with no match it logs,
        // breaks and returns null.
        for (int i = 0; i < m_path_finder.Length; ++i)
        {
            PathFinder data = m_path_finder[i];
            if (data.m_pl_idx == pl_idx && data.m_ship_idx == ship_idx)
            {
                return data;
            }
        }
        BtlFunc.DEBUG_LOG("PathFindManager.GetPathFinder is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx);
        BtlFunc.DEBUG_BREAK();
        return null;
    }

    /// <summary>
    /// The count includes the treasure-ship finders.
    /// </summary>
    public int GetPathFinderCount() { return m_path_finder.Length; }



    /*!
     *  @brief  経路探索定義パラメータ取得.
     *  @param[in] btl_start_data   戦闘開始データ.
     *  @return 経路探索定義データ.
     */
    private PathFindDefineData GetPathFindDefineData(BtlStartData btl_start_data)
    {
        // Only player 1's ships are checked; the first one with a positive fort level picks
        // m_define_datas[lv], e.g. level 2 picks the Fort_Lv02 set.
        foreach (var ship in btl_start_data.player_data[1].ship_data)
        {
            int ship_id = ship.ship_all_data.ship_id;
            int lv = ShipUtil.GetFortHeightLv(ship_id);
            if (lv > 0) return m_define_datas[lv];
        }
        // 砦のデータ検索に失敗した場合は通常の経路探索を返す.
        return m_define_datas[0];
    }

    /*!
     *  @brief  パスファインダー配置数の計算.
     *  @param[in] start_data   戦闘開始データ.
     *   @return パスファインダー配置数.
     */
    private int CalcPathFinderCount( BtlStartData start_data )
    {
        int finder_count = 0;
        // Adds up the normal ship counts of players 0 through PLAYER_MAX - 1; treasure ships are
        // not included.
        for ( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx )
        {
            finder_count += start_data.player_data[pl_idx].ship_data.Length;
        }
        return finder_count;
    }

    /*!
     *  @brief  パスファインダーの作成.
     */
    private void LoadPathFinder( BtlStartData start_data, int finder_count, GameObject prefab, int sp_ship_count )
    {
        // パスファインダーとエージェントの作成.
        m_path_finder = new PathFinder[finder_count + sp_ship_count];
        // Both arrays share indices, so slot i holds a finder and that finder's agent child; they
        // are sized for the normal ships plus sp_ship_count once, while the loop adds
        // sp_ship_count slots for each player whose pl_idx is above 0.
        m_prefab_agent = new GameObject[finder_count + sp_ship_count];
        int array_count = 0;
        for ( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx )
        {
            BtlStartPlayerData player = start_data.player_data[pl_idx];

            for (int ship_idx = 0; ship_idx < player.ship_data.Length; ++ship_idx)
            {
                // Each finder is parented under the manager and tagged with its player and ship
                // index, which GetPathFinder searches on.
                GameObject obj = SceneManager.Instantiate( prefab ) as GameObject;
                obj.transform.parent = transform;
                m_path_finder[array_count] = obj.GetComponent<PathFinder>();
                m_path_finder[array_count].m_pl_idx = pl_idx;
                m_path_finder[array_count].m_ship_idx = ship_idx;
                // The agent child is kept by reference, and PathAgentPool later uses it as a pool
                // prefab.
                m_prefab_agent[array_count] = obj.transform.Find( PREFAB_PATHAGENT_PATH ).gameObject;
                ++array_count;
            }

            if (pl_idx > 0 && sp_ship_count > 0)
            {
                // Treasure-ship finders continue the ship numbering after the player's normal
                // ships, the same indices PathAgentPool gives its entries.
                int start_count = player.ship_data.Length;
                int end_count = player.ship_data.Length + sp_ship_count;
                for (int ship_idx = start_count; ship_idx < end_count; ++ship_idx)
                {
                    GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
                    obj.transform.parent = transform;
                    m_path_finder[array_count] = obj.GetComponent<PathFinder>();
                    m_path_finder[array_count].m_pl_idx = pl_idx;
                    m_path_finder[array_count].m_ship_idx = ship_idx;
                    m_prefab_agent[array_count] = obj.transform.Find(PREFAB_PATHAGENT_PATH).gameObject;
                    ++array_count;
                }
            }







        }
    }

    [SerializeField]
    private PathFindDefineData m_use_define_data;
    /// <summary>
    /// Static offsets added to each define-data limit on every Load; all managers share them and
    /// they default to zero.
    /// </summary>
    public static int m_AddMaxNumberOfNodesPerPlanner; 
    public static int m_AddMaxNumberOfPlanners;        
    public static int m_AddMaxNumberOfCyclesPerFrame;  
    public static int m_AddMaxNumberOfCyclesPerPlanner;


}
