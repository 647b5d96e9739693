/*
 * Wanted-poster item offered in exchange and its point cost.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvGuillotineExchageData
{
    // 手配書アイテム
    public SvItemData poster_data;
    // 必要なポイント
    public int point;
}
