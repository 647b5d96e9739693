using System;

// ギルドキャンペーン
[Serializable]
public class SvGuildCampagin
{
    // チームキャンペーンID
    public int campaign_id;
    // 使用中のコマンドのID（あんま使われてなさそう）
    public int command_id;
    // キャンペーンの終了時間
    public long expire_time;
}
