/*
 * Trigger box that records which SimShip objects are inside it. SimIslandColChecker reads the list
 * through LandShipList.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * @date 2016/12/16
 * @file SimIslandColCheckerChild.cs
 * @brief 母艦島チェック子ボックス
 */

public class SimIslandColCheckerChild : MonoBehaviour
{
    private List<SimShip> m_land_ship_list = new List<SimShip>();

    /// <summary>
    /// 母艦に乗っている船
    /// </summary>
    /// <value>母艦に乗っている船</value>
    public List<SimShip> LandShipList
    {
        get
        {
            return m_land_ship_list;
        }
    }

    //------------------------------------------------------------------
	/** @brief	子ボックスに入った
	*/
	//------------------------------------------------------------------
    public void OnTriggerEnter(Collider col)
    {
        SimShip ship = col.gameObject.GetComponent<SimShip>();
        if (ship != null)
        {
            // Every enter adds the ship, so a ship whose several colliders enter the box appears
            // once per collider.
            m_land_ship_list.Add(ship);
        }
    }

    //------------------------------------------------------------------
	/** @brief	子ボックスから離れた
	*/
	//------------------------------------------------------------------
    public void OnTriggerExit(Collider col)
    {
        SimShip ship = col.gameObject.GetComponent<SimShip>();
        if (ship != null && m_land_ship_list.Contains(ship))
        {
            // Remove drops only one occurrence, which matches the one entry added per enter.
            m_land_ship_list.Remove(ship);
        }
    }
}
