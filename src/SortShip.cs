/*
 * Orders the ship icons in the sortie selection's two ship pool grids by a chain of chosen
 * criteria. Sort keeps the non-NONE conditions in m_cond_list and hands CompareFanc to both grids
 * as their custom sort, so each comparison reads the instance's current list whenever a grid
 * invokes it. CompareShip looks up each icon's ship data and compares one criterion, using the
 * same color-then-acquisition tiebreak on the last condition as hero sorting. ColorTypeOrder and
 * ShipKindOrder turn raw values into ranks, and SortHero also uses ColorTypeOrder.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船のソートを行うクラス
/// </summary>
public class SortShip {
    /// <summary>
    /// ソートの種類の列挙型
    /// </summary>
    public enum SortShipCategory {
        /// <summary>
        /// NONE is filtered out by Sort. NUM has no comparison case, so it compares as 0.
        /// </summary>
        NONE = 0,   //区別せず
        LEVEL = 1,  //レベル
        GET = 2,    //入手順
        COLOR = 3,  //色
        SHIPKIND = 4,//船種
        HP = 5,     //HP
        NUM,
    }

    /// <summary>
    /// ソートの基準
    /// </summary>
    public struct SortShipCondition {
        public SortShipCategory category;
        public SortOrder order;
        public SortShipCondition(SortShipCategory c, SortOrder o) {
            this.category = c;
            this.order = o;
        }
    }

    /// <summary>
    /// CompareFanc reads this list at call time, so a later Sort on the same instance changes how
    /// both grids order.
    /// </summary>
    private System.Collections.Generic.List<SortShipCondition> m_cond_list;

    public SortShip(){}

    /// <summary>
    /// ソートの種類に対応したキーを返す
    /// </summary>
    public static string SortCategoryToKey(SortShipCategory cond) {
        // NUM or any unlisted value is logged and returns a fixed marker without localizing.
        string key;
        switch (cond) {
            case SortShipCategory.NONE: key = "SORT_SETTING_SORTCONDITION_NONE"; break;
            case SortShipCategory.LEVEL: key = "SORT_SETTING_SORTCONDITION_LEVEL"; break;
            case SortShipCategory.GET: key = "SORT_SETTING_SORTCONDITION_GET"; break;
            case SortShipCategory.COLOR: key = "SORT_SETTING_SORTCONDITION_COLOR"; break;
            case SortShipCategory.SHIPKIND: key = "SORT_SETTING_SORTCONDITION_SHIPKIND"; break;
            case SortShipCategory.HP: key = "SORT_SETTING_SORTCONDITION_HP"; break;
            default:
                Debug.Log("[出撃選択画面ソート]存在しないはずであるソート条件の名前を求められています。");
                return "[！]";
        }
        return Localization.Get(key);
    }

    /// <summary>
    /// 船のリストをソートする
    /// </summary>
    /// <param name="sortie_select">ソート対象</param>
    /// <param name="list">ソート条件</param>
    public void Sort(SortieSelectWindow sortie_select, params SortShipCondition[] list){
        if (m_cond_list == null) m_cond_list = new System.Collections.Generic.List<SortShipCondition>();
        else m_cond_list.Clear();

        foreach (SortShipCondition cond in list) {
            if (cond.category != SortShipCategory.NONE) {
                m_cond_list.Add(cond);
            }
        }

        // Nothing is sorted here. Both the single and double grids receive CompareFanc as
        // onCustomSort and are flagged with repositionNow, leaving the ordering to the grids.
        sortie_select.m_ship_pool_grid_single.onCustomSort = CompareFanc;
        sortie_select.m_ship_pool_grid_double.onCustomSort = CompareFanc;
        sortie_select.m_ship_pool_grid_single.repositionNow = true;
        sortie_select.m_ship_pool_grid_double.repositionNow = true;
    }

    private int CompareFanc(Transform a, Transform b) {
        int c = 0;
        // An empty condition list makes every pair compare as 0. Only the last condition gets
        // least = true.
        for (int i = 0; i < m_cond_list.Count && c == 0; ++i) {
            if (m_cond_list[i].category != SortShipCategory.NONE) {
                c = CompareShip(a, b, m_cond_list[i], (i >= m_cond_list.Count-1) ? true : false);
            }
        }
        return c;
    }

    /// <summary>
    /// 船を比較
    /// </summary>
    /// <returns></returns>
    private int CompareShip(Transform a, Transform b, SortShipCondition cond, bool least = false){
        // Ship data comes from each transform's ShipIcon component. A transform without one yields
        // null.
        SvShipAllData user_ship_a = GetUserShipData(a);
        SvShipAllData user_ship_b = GetUserShipData(b);
        int ret = 0;
        switch (cond.category) {
            case SortShipCategory.LEVEL:
                ret = user_ship_a.level - user_ship_b.level;
                break;
            case SortShipCategory.GET:
                // key serves as the acquisition order. Equal keys return 0 at once, skipping the
                // tiebreak and the flip.
                if(user_ship_a.key > user_ship_b.key) ret = 1;
                else if (user_ship_a.key == user_ship_b.key) return 0;
                else ret = -1;
                break;
            case SortShipCategory.COLOR:
                int color_a = ColorTypeOrder(BaseDataManager.GetBaseData().shipList[user_ship_a.ship_id].color);
                int color_b = ColorTypeOrder(BaseDataManager.GetBaseData().shipList[user_ship_b.ship_id].color);
                ret = color_a - color_b;
                break;
            case SortShipCategory.SHIPKIND:
                // Ship kind ranks the ClShipData priority through ShipKindOrder.
                int kind_a = ShipKindOrder(DataTableManager.GetData<ClShipData>(user_ship_a.ship_id).priority);
                int kind_b = ShipKindOrder(DataTableManager.GetData<ClShipData>(user_ship_b.ship_id).priority);
                ret = kind_a - kind_b;
                break;
            case SortShipCategory.HP:
                int hp_a = SimFunc.GetShipHP(user_ship_a);
                int hp_b = SimFunc.GetShipHP(user_ship_b);
                ret = hp_a - hp_b;
                break;
        }
        // A tie on the last condition falls back to color ascending, then GET descending. The flip
        // below reverses that fallback when the last condition is DESCEND.
        if (ret == 0 && least) {
            SortShipCondition tmp;
            tmp.category = SortShipCategory.COLOR;
            tmp.order = SortOrder.ASCEND;
            ret = CompareShip(a, b, tmp, false);
            if (ret == 0) {
                tmp.category = SortShipCategory.GET;
                tmp.order = SortOrder.DESCEND;
                ret = CompareShip(a, b, tmp, false);
            }
        }
        if (cond.order == SortOrder.DESCEND) ret = -ret;
        return ret;
    }

    /// <summary>
    /// 色が入っている配列のインデックスから並び順を計算する。
    /// 並び順は金＞＞赤＞＞黒＞＞青＞＞白＞＞緑
    /// </summary>
    public static int ColorTypeOrder(int value) {
        // Lower ranks sort first in ascending order, so gold (index 4, rank 1) leads and green
        // (index 0, rank 6) trails. An unknown value is logged and returns -1, which sorts ahead
        // of gold.
        switch (value) {
            case 0: return 6;   //緑
            case 1: return 5;   //白
            case 2: return 4;   //青
            case 3: return 2;   //赤
            case 4: return 1;   //金
            case 5: return 3;   //黒
            default: 
                Debug.Log("<color=red>[!]</color>ColorTypeOrderに変な値(" + value + ")が渡されました");
                return -1;
        }
    }

    private static SvShipAllData GetUserShipData(Transform t){
        ShipIcon icon = t.GetComponent<ShipIcon>();
        if(icon != null){
            return icon.m_sv_ship_all_data;
        }
        return null;
    }

    /// <summary>
    /// 船種のプライオリティから並び順を計算する
    /// </summary>
    public static int ShipKindOrder(int value){
        // Unlisted priorities return 0, so they sort ahead of every listed kind in ascending
        // order, e.g. 53105 ranks 1 and 53100 ranks 6.
        switch (value) {
            case 53100: return 6;   //戦艦
            case 53101: return 3;   //準戦艦
            case 53102: return 5;   //空母
            case 53103: return 2;   //水上機
            case 53104: return 4;   //重巡
            case 53105: return 1;   //軽巡
            default: return 0;
        }
    }
}
