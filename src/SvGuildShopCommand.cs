using System;

// ギルドコマンダー
[Serializable]
public class SvGuildShopCommand
{
    // command_id
    public int command_id;
    // キャンペーンID
    public int campaign_id;
    // 利用時間
    public float affect_hour;
    // コマンダー名
    public string command_name;
    // コマンダー説明
    public string command_detail;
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
    // GroupID
    public int group_id;
}
