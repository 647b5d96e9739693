using System;
using LitJson;
using UnityEngine;


//再就職データ
[Serializable]
public class SvItemJobChangeData
{
    //アイテムID
    public int id;
    //レアリティ
    public int rarity;
    //アイコンファイル名
    public string icon_name;
    //名前
    public string name;
    //説明
    public string explanation;
}
