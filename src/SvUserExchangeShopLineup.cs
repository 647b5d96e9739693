using System;
using LitJson;
using UnityEngine;

// 交換所のラインナップ
[Serializable]
public class SvUserExchangeShopLineup
{
    // 交換対象のアイテムのID
    public int item_id;
    // 対象のタイプ
    public int item_type;
    // 交換の数
    public int item_num;
    // ショップのタイプ
    public int shop_type;
    // 現在の在庫
    public int stock_num;
    // 最大の在庫
    public int stock_max;
    // ラインナップのID
    public int lineup_id;
    // 開始時間
    public long sell_start;
    // 終了時間
    public long sell_end;
    // 入荷時間
    public long tm_restock;
    // 乗員のレベル（乗員のみ）
    public int level;
    // 必要なポイント情報の配列
    public SvExchangeConsumePoints[] consume_points;
    // 乗員の情報（乗員のみ）
    public SvUserCrewData crew;
}
