/*
 * Store product id and name paired with cp, gold and food amounts.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvInAppProductData
{
    public string product_id;
    public string product_name;
    public int cp;
    public int gold;
    public int food;
}
