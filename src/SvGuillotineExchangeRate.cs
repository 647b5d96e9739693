/*
 * A rarity and its float rate for items issued per poster.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvGuillotineExchangeRate
{
    // 手配書ごとに発行される貨物の確率値
    public float rate;
    // 手配書ごとに発行される貨物のレアリティ
    public int rarity;
}
