/*
 * Holds static lists of asset bundle paths for ships whose placement is the city, one list for the
 * player's sim and one for a friend view. MakeAssetBundleLoadTargetPaths must run before the other
 * calls use m_asset_list. UpdateAssetBundleLoadTargetPaths unloads removed paths that no fleet
 * ship still lists, and puts added paths at the front. LoadShipFile loads only the paths not yet
 * listed, then records them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SimShipAssetManager : MonoBehaviour {

    static List<string> m_asset_list;
    static List<string> m_friend_asset_list;

    /// <summary>
    /// Ships are appended one after another, so a path shared by two ships appears twice in the
    /// list.
    /// </summary>
    public static void MakeAssetBundleLoadTargetPaths()
    {
        m_asset_list = new List<string>();

        foreach (var ship_data in UserDataManager.Ships.Values)
        {
            if (ship_data.placement_id == SimSupport.PLACEMENT_CITY_ID)
            {
                m_asset_list.AddRange(ShipBase.GetAssetPath(ship_data));
                m_asset_list.AddRange(ShipObject.GetAssetPath(ship_data, false));
                m_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_data, PLAYER_TYPE.PLAYER));
            }
        }
        
        m_asset_list.TrimExcess();
    }

    public static List<string> GetAssetBundleLoadTargetPaths()
    {
        return m_asset_list;
    }

    /// <summary>
    /// Calling this before Make, or twice, dereferences a null list.
    /// </summary>
    public static void DisposeAssetBundleLoadTargetPaths()
    {
        m_asset_list.Clear();
        m_asset_list = null;
    }

    /// <summary>
    /// A removed path stays loaded while any ship in SimMain's fleet set still lists it. Otherwise
    /// one occurrence is removed, the file is unloaded and its cache purged. For example, add [a]
    /// to list [b, c] while removing an unused c, and the list becomes [a, b].
    /// </summary>
    public static void UpdateAssetBundleLoadTargetPaths(List<string> add_list, List<string> remove_list)
    {
        if (remove_list != null)
        {
            foreach (var remove_path in remove_list)
            {
                if (IsUsedOtherShip(remove_path))
                {
                    continue;
                }

                m_asset_list.Remove(remove_path);

                AssetBundleManager.UnloadFile(remove_path);
                AssetBundleData.PargeCache(ABD.GetDataFullPath(remove_path));
            }
        }

        var path_list = new List<string>();
        path_list.AddRange(add_list);
        path_list.AddRange(m_asset_list);
        path_list.TrimExcess();

        m_asset_list = path_list;

        AssetBundleManager.UnloadExec();
    }

    /// <summary>
    /// Includes the calling ship itself, whose m_asset_list callers update to the new paths
    /// beforehand. Requires SimMain, since the fleet set is read from it.
    /// </summary>
    static bool IsUsedOtherShip(string path)
    {
        var fleet_set = SimMain.GetSimMain().GetFleetSetManager;

        foreach (var ship in fleet_set.m_ship_list)
        {
            var path_list = ship.GetAssetPathList();

            if (path_list.Contains(path))
            {
                return true;
            }
        }
        return false;
    }

    public static IEnumerator LoadShipFile(SvShipAllData ship_all_data)
    {
        var path_list = new List<string>();
        path_list.AddRange(ShipBase.GetAssetPath(ship_all_data));
        path_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
        path_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER));

        var load_list = new List<string>();

        foreach (var path in path_list)
        {            
            // If m_asset_list is null, no path passes this filter, so nothing is loaded here.
            if (m_asset_list != null && !m_asset_list.Contains(path))
            {
                load_list.Add(path);
            }
        }
        load_list.TrimExcess();

        var itr = AssetBundleManager.WaitForLoad(load_list.ToArray(), true);
        while (itr.MoveNext()) { yield return null; }

        UpdateAssetBundleLoadTargetPaths(load_list, null);
    }

    /// <summary>
    /// Builds the friend list from UserDataManager.Ships with the same city filter and path sources
    /// as the main list.
    /// </summary>
    public static void MakeAssetBundleLoadTargetPaths_Friend()
    {
        m_friend_asset_list = new List<string>();

        foreach (var ship_data in UserDataManager.Ships.Values)
        {
            if (ship_data.placement_id == SimSupport.PLACEMENT_CITY_ID)
            {
                m_friend_asset_list.AddRange(ShipBase.GetAssetPath(ship_data));
                m_friend_asset_list.AddRange(ShipObject.GetAssetPath(ship_data, false));
                m_friend_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_data, PLAYER_TYPE.PLAYER));
            }
        }

        m_friend_asset_list.TrimExcess();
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
}
