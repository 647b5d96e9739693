using System;
using LitJson;
using UnityEngine;


// ガチャチケットデータ
[Serializable]
public class SvItemGachaTicketData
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
    // 旅路ポイントかどうか
    public int is_travel_point;
    // 場所ID
    public int place_id;
    // 場所情報
    public string place_info;
}
