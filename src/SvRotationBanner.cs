using System;
using LitJson;
using UnityEngine;

/// <summary>
/// One rotating banner entry. Start and end times are long.
/// </summary>
[Serializable]
public class SvRotationBanner
{
    public int group_id; //管理番号

    public string banner_file_name; //スキンディレクトリまでのパス

    public string action_url; //押した時のアクションURL

    public int caption_text_id; //表示文字列ID

    public float timer; //表示時間

    public int flag; //進行状突(0:ストップ、1:進行)

    public long start_time; //表示開始時間

    public long end_time; //表示終了時間

    public int priority; //表示ランク

    /// <summary>
    /// The mode and platform codes listed in the field comments must match the server's values.
    /// </summary>
    public int mode; //遷移バナーモード（1:ガチャ,2:イベント,3:GVG,4:大海戦,5:合体ヒーロー）

    public int extra_id; //取得するためのID

    public int platform; //プラットフォーム（1：全プラットフォーム、2: iOSのみ、3: Androidのみ）
}

// SvRotationBanner.platform
public enum BANNER_LINK_PLATFORM
{
    PLATFORM_NATIVE = 1, // 全プラットフォーム
}
