using System;
using LitJson;
using UnityEngine;


//鍵データ
[Serializable]
public class SvItemKeyData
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
