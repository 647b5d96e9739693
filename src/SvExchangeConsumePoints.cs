using System;

// 交換に必要なポイント情報
[Serializable]
public class SvExchangeConsumePoints
{
    // ポイントの種類
    public int point_type;
    // ポイントのID
    public int point_id;
    // 必要なポイント
    public int price;
}
