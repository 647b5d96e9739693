/*
 * Turns each path-finder agent object created by PathFindManager into a separate single-prefab
 * pool entry, then hands out pooled agents by player and ship. LoadPoolObject reads the agent
 * objects and the finder count from PathFindManager, so its Load must have run first, and the
 * loops walk players and ships in the same order as PathFindManager.LoadPathFinder so that entry i
 * uses m_prefab_agent[i]. Callers use the static Load, GetPathAgent and Release, which do nothing
 * or return null when no Instance exists.
 */
using UnityEngine;

public class PathAgentPool : ObjectPoolBase<PathAgentPool>
{
    //<---- Serialize メンバ ------------------------------------------

    // インクルードした側のPoolの数を指定するので、-1をしない
    [SerializeField]
    private int m_agent_pool_count = 20;

    //---------------------------------------------------------------------
    /*!
     *  @brief  プールオブジェクトの作成
     */
    public override void LoadPoolObject()
    {
        // The finder count already includes the extra treasure-ship finders, and the table below
        // is sized from it.
        int pool_count = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinderCount();
        PoolData[] pool_data = new PoolData[pool_count];
        
        int sptreasure_ship_count = BtlMain.GetBtlMain().GetSPTreasureShipCount();

        int array_count = 0;
        for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
        {
            int ship_count = BtlMain.GetBtlMain().m_start_data.player_data[pl_idx].ship_data.Length;
            for (int ship_idx = 0; ship_idx < ship_count; ++ship_idx)
            {
                GameObject m_prefab_agent = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[array_count];
                PathAgent pathAgentComponent = m_prefab_agent.GetComponent<PathAgent>(); //PathAgent 取得用
                // The indices are written onto the PathAgent of the manager's agent object, so
                // every copy instantiated from it carries them.
                pathAgentComponent.m_pl_idx = pl_idx;
                pathAgentComponent.m_ship_idx = ship_idx;
                PoolData data = new PoolData();
                data.prefab = m_prefab_agent;
                // Entries start empty (prepare_count 0) and grow on demand up to
                // m_agent_pool_count agents each.
                data.max_count = m_agent_pool_count; //決め打ちの空数
                data.prepare_count = 0;
                pool_data[array_count] = data;
                array_count++;
            }

            //領地戦前提
            if (pl_idx > 0 && sptreasure_ship_count > 0)
            {
                // For players other than 0, treasure ships take the ship indices right after the
                // normal ones; e.g. 5 ships and 2 treasure ships give indices 5 and 6.
                int start_count = ship_count;
                int end_count = ship_count + sptreasure_ship_count;
                for (int ship_idx = start_count; ship_idx < end_count; ++ship_idx)
                {
                    GameObject m_prefab_agent = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[array_count];
                    PathAgent pathAgentComponent = m_prefab_agent.GetComponent<PathAgent>(); //PathAgent 取得用
                    pathAgentComponent.m_pl_idx = pl_idx;
                    pathAgentComponent.m_ship_idx = ship_idx;
                    PoolData data = new PoolData();
                    data.prefab = m_prefab_agent;
                    data.max_count = m_agent_pool_count; //決め打ちの空数
                    data.prepare_count = 0;
                    pool_data[array_count] = data;
                    array_count++;
                }
            }




        }
        // The generated table replaces any serialized m_pool_data before the base class builds the
        // pools from it.
        m_pool_data = pool_data;
        base.LoadPoolObject(); //呼び出し元のコンポーネントのLoadPoolObject用の実行（こうすると、おなじことを書かなくていい）
    }

    public static void Load()
    {
        if (Instance)
        {
            Instance.LoadPoolObject();
        }
    }

    //---------------------------------------------------------------------

    /*!
     *  @brief  プールからPathAgentを取得
     *  @param  pl_idx              [in]プレイヤーID
     *  @param  ship_idx            [in]船インデックス
     */
    public static PathAgent GetPathAgent(int pl_idx, int ship_idx)
    {
        PathAgent pooled_agent = null;
        if (Instance)
        {
            // GetPoolIndex turns the player and ship into the entry index; each successful call
            // activates an agent and re-initialises its path finder for that player and ship.
            GameObject pooled_obj = Instance.GetPooledObject(GetPoolIndex(pl_idx, ship_idx));
            // A null object means the entry already holds m_agent_pool_count active agents; the
            // method then logs a warning and returns null.
            if (pooled_obj)
            {
                pooled_agent = pooled_obj.GetComponent<PathAgent>();
                pooled_agent.m_path_finder.Init(pl_idx, ship_idx);
            }
            else
            {
                //足りないと無限ループを生じます.
                BtlFunc.DEBUG_WARNING("PathAgentの数がたりません. pl_idx : " + pl_idx + "  ship_idx : " + ship_idx);
            }
        }
        return pooled_agent;
    }

    public static void Release(ref PathAgent agent)
    {
        if (Instance)
        {
            // Release only deactivates the agent, so it goes back to its entry for reuse, and it
            // clears the caller's variable through ref; with no Instance the variable is left as
            // it was.
            agent.gameObject.SetActive(false);
            agent = null;
        }
    }
}
