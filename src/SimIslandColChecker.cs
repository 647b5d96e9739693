/*
 * Scene-wide single instance that answers whether a ship is on the island by querying its child
 * boxes. IsOnIsland relies on the ships each child's trigger events have recorded, while
 * IsContainChildrenBounds compares collider bounds directly. The first instance to Awake becomes
 * Instance, and any later one destroys its own GameObject.
 */
using UnityEngine;

/**
 * @date 2016/12/16
 * @file SimIslandColChecker.cs
 * @brief 母艦島チェック
 */

public class SimIslandColChecker : MonoBehaviour
{
    [SerializeField]
    private SimIslandColCheckerChild[] col_children;

    private static SimIslandColChecker instance;

    /// <summary>
    /// 実体
    /// </summary>
    /// <value>The instance.</value>
    public static SimIslandColChecker Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 母艦島に乗っているか
    /// </summary>
    /// <param name="ship">船クラス</param>
    /// <returns></returns>
    public bool IsOnIsland(SimShip ship)
    {
        // A ship recorded by any one child box counts as on the island.
        for (int i = 0; i < col_children.Length; i++)
        {
            if (col_children[i].LandShipList.Contains(ship))
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// 母艦島の子ボックスと重なっているか
    /// </summary>
    /// <param name="ship">船クラス</param>
    /// <returns></returns>
    public bool IsContainChildrenBounds(SimShip ship)
    {
        for (int i = 0; i < col_children.Length; i++)
        {
            // This is an axis-aligned bounds overlap, independent of trigger events. Each child
            // needs a Collider and the ship needs m_ship_box_colli.
            if (col_children[i].GetComponent<Collider>().bounds.Intersects(ship.m_ship_box_colli.bounds))
            {
                return true;
            }

        }
        return false;
    }
}
