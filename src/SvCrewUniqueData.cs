/*
 * Maps one crew unique id to its display name.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvCrewUniqueData
{
    public int id;
    public string name;
}
