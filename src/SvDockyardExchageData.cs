/*
 * Dockyard exchange entry: a drawing by type and id, and its point cost.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvDockyardExchageData
{
    // 製図の種類
    public int drawing_type;
    // 製図ID
    public int drawing_id;
    // 必要なポイント
    public int point;
}
