using System;
using LitJson;
using UnityEngine;


//資源交換チケットデータ
[Serializable]
public class SvItemResourceTicketData
{
    //アイテムコード（アイテムの大規模分類）
    public int item_category;
    //アイテムID（同じ種別でのユニークId）
    public int item_id;
    //名前
    public string name;
    //説明
    public string explanation;
    //資源交換チケットの価値（入手数量）
    public int resource_val;
}
