/*
 * Finds a scene-assigned PathAgent by player and ship index with a linear scan, and passes Load
 * and Init to every agent's path finder; it is marked obsolete in favour of PathAgentPool.
 */
using UnityEngine;

[System.Obsolete("PathAgentPoolを使用するため不要になるクラスです.")]
public class PathAgentManager : MonoBehaviour
{
    public PathAgent[] m_agent;

    public PathAgent GetPathAgent(int pl_idx, int ship_idx)
    {
        for (int i = 0; i < m_agent.Length; ++i)
        {
            PathAgent data = m_agent[i];
            if (data.m_pl_idx == pl_idx && data.m_ship_idx == ship_idx)
            {
                return data;
            }
        }
        // Reached only when no agent matches; after logging and breaking it returns null.
        BtlFunc.DEBUG_LOG("PathAgentManager.GetPathAgent is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx);
        BtlFunc.DEBUG_BREAK();
        return null;
    }

    public void Load()
    {
        for (int i = 0; i < m_agent.Length; ++i)
        {
            m_agent[i].m_path_finder.Load();
        }
    }

    public void Init(int pl_idx, int index)
    {
        for (int i = 0; i < m_agent.Length; ++i)
        {
            // Every agent receives the same pl_idx and index arguments.
            m_agent[i].m_path_finder.Init(pl_idx, index);
        }
    }
}
