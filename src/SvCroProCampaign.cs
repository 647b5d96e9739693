using System;
using UnityEngine;

/// <summary>
/// One campaign entry. It shares its platform codes with the banner data.
/// </summary>
[System.Serializable]
public class SvCroProCampaign
{
    public int event_id;               // イベントCP用のID
	public string cpn;                 // CP名
	public long start_ts;              // CPスタート日時
	public long end_ts;                // CP終了日時
	public string campaign_url;        // キャンペーンURL
	public string banner_img;		   // バナー画像ファイル
	public int platform;               // プラットフォーム（1：汎用, 2：Apple, 3：Google）
}
