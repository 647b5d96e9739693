using System;
using LitJson;
using UnityEngine;


// ランキング商店用貨物データ
[Serializable]
public class SvItemExchangePointData
{
    // アイテムコード（アイテムの大規模分類）
    public int item_category;
    // アイテムID（同じ種別でのユニークId）
    public int item_id;
    // 名前
    public string name;
    // 説明
    public string explanation;
    // アイコン
    public string icon_name;
}
