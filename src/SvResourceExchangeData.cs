/*
 * Resource exchange option: id, name and an integer rate.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvResourceExchangeData
{
    public int id;
    public string name;
    public int rate;
}
