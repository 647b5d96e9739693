/*
 * A dockyard entry describing the target (type, count, category, ship group, level) and its cost
 * (resource type, price), with param_id as a 64-bit id while the other ids are 32-bit.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvUserDockyardItemData
{
    // 固有のID
    public int index;
    // ラインナップID
    public int lineup_id;
    // データベースのID
    public long param_id;
    // 交換する対象のタイプ
    public int item_type;
    // 交換する対象の数
    public int num;
    // 対象のカテゴリタイプ
    public int dockyard_category_type;
    // 交換時に使用するリソースのタイプ
    public int resource_type;
    // 船のグループID
    public int group_id;
    // 必要数（船の場合はプランの数）
    public int price;
    // 船の中身についている大砲（船の場合、0で初期状態を指す）
    public int level;
}
