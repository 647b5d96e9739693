/*
 * Holds one id with three numbered slots, where suffix n ties position_n, type_n, value1_n and
 * value2_n into one condition entry.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvBattleConditionData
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
