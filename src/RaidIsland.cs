/*
 * Holds transform arrays for player and enemy ships, assigned in the inspector.
 */
using UnityEngine;

public class RaidIsland : MonoBehaviour
{
    public Transform[] m_player_ship_null;
    public Transform[] m_enemy_ship_null;
}
