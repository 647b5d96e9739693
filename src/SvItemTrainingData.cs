using System;
using LitJson;
using UnityEngine;


//トレーニングデータ
[Serializable]
public class SvItemTrainingData
{
    //アイテムコード（アイテムの大規模分類）
    public int item_category;
    //アイテムID（同じ種別でのユニークId）
    public int item_id;
    //名前
    public string name;
    //説明
    public string explanation;
    //フレーバーテキスト
    public string flavor;
    //レアリティ
    public int rarity;
    //効果量
    public int effect_val;
    //タップで吹き出す小アイコン
    public string icon_s_name;
    //詳細で見る大アイコン
    public string icon_ll_name;
}
