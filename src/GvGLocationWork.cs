/*
 * Holds per-location map state: the server location record, its symbol, the slot transforms where
 * ship icons go, and the icons created. AddShipNode must run before GetNextShipNode, which hands
 * out slots in child order and returns null once all are used. ClearShip destroys the icons and
 * rewinds to the first slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GvGLocationWork
{

    Transform root;
    List<Transform> ship_nodes;
    List<GvGShipIcon> ships;
    IEnumerator<Transform> next_ship_node;
    SvGvGLocation location_data;
    GvGSymbol symbol;

    public GvGLocationWork(Transform root, SvGvGLocation location_data, GvGSymbol symbol)
    {
        this.root = root;
        this.location_data = location_data;
        this.symbol = symbol;

        ship_nodes = new List<Transform>();
        ships = new List<GvGShipIcon>();
    }

    public int LocationId { get { return location_data.location_id; } }
    public SvGvGLocation LocationData { get { return location_data; } }
    public GvGSymbol Symbol { get { return symbol; } }
    /// <summary>
    /// Clamped at zero: ship_max 5 with clear_round 7 gives 0.
    /// </summary>
    public int ShipLeftNum { get { return Mathf.Max(0, location_data.ship_max - location_data.clear_round); } }
    public List<GvGShipIcon> ShipIcon { get { return ships; } }

    /// <summary>
    /// Appends to any earlier slots and rewinds the enumerator, so two calls hand out both sets in
    /// order.
    /// </summary>
    public void AddShipNode(Transform parent_node)
    {
        foreach (Transform ship_node in parent_node)
        {
            ship_nodes.Add(ship_node);
        }

        next_ship_node = ship_nodes.GetEnumerator();
    }

    public void AddShipIcon(GvGShipIcon icon)
    {
        ships.Add(icon);
    }

    public Transform GetNextShipNode()
    {
        if (next_ship_node.MoveNext())
        {
            return next_ship_node.Current;
        }

        return null;
    }

    public void ClearShip()
    {
        foreach (GvGShipIcon ship in ships)
        {
            GameObject.Destroy(ship.gameObject);
        }

        ships.Clear();
        next_ship_node = ship_nodes.GetEnumerator();
    }
}
