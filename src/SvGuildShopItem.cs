using System;

/// <summary>
/// One guild shop lineup entry. It can hold an item or a crew member.
/// </summary>
[Serializable]
public class SvGuildShopItem
{
    // ラインナップのID
    public int lineup_id;
    // 交換できるアイテム
    public SvItemData item;
    // 交換できる乗員
    public SvUserCrewData crew;
    // ポイントの種類（1：貢献ポイント　5：ギルド交換ポイント)
    public int point_type;
    // アイテムの価格
    public int price;
    // アイテムの購入できる回数
    public int buy_count;
    // 在庫の数
    public int stock_count;
    // 優先度
    public int priority;
    // 再入荷予定
    public long tm_restock;
    // 開始時間
    public long term_start;
    // 終了時間
    public long term_end;
    // おそらく表示フラグ
    public int is_feature;
    // 購入不可フラグ
    public int invalid;
    // 購入不可メッセージ
    public string invalid_msg;
}
