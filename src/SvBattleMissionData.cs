/*
 * Holds an id plus three slots, each grouping position, type and two values under the same suffix,
 * matching the battle condition layout.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvBattleMissionData
{
    public int id;
    public int position_1;
    public int type_1;
    public int value1_1;
    public int value2_1;
    public int position_2;
    public int type_2;
    public int value1_2;
    public int value2_2;
    public int position_3;
    public int type_3;
    public int value1_3;
    public int value2_3;
}
