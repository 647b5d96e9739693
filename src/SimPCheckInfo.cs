/*
 * Serializable data holder pairing a prefab with counts and base and shift coordinates on x and z.
 */
using System;
using UnityEngine;

[Serializable]
public class SimPCheckInfo
{
    public GameObject prefab;
    public int max;
    public int count;
    public int retu;
    public float base_x;
    public float base_z;
    public float shift_x;
    public float shift_z;
}
