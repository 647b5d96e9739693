/*
 * Pairs a resource value with a cp value, both as ints.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvResourceCpRateData
{
    public int resource;
    public int cp;
}
