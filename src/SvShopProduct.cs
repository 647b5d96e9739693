/*
 * Shop product: id, the item it holds and its gem requirement.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvShopProduct
{
    public int product_id;
    public SvItemData item;
    public int req_gem;
}
