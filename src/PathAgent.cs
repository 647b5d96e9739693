/*
 * Holds a player and ship index plus references to one agent's navigation components.
 */
using UnityEngine;

public class PathAgent : MonoBehaviour
{
    public int m_pl_idx;
    public int m_ship_idx;
    public PathAgentComponent m_path_agent;
    public SteeringAgentComponent m_steering_agent;
    public NavigationAgentComponent m_navigation_agent;
    public Interaction_PathFinder m_path_finder;
}
