using UnityEngine;

/// <summary>
/// 値が直でドン！と入っているタイプのキャンペーン
/// </summary>
public class CampaignPartsDirect : CampaignPartsBase
{
  /// <summary>OFF表示ラベル</summary>
  public UILabel m_off_label;

  /// <summary>
  /// キャンペーンが開始したときに呼ばれます。
  /// </summary>
  /// <param name="data">起動中のキャンペーンデータ</param>
  protected override void CampainStart(SvCampaignData data)
  {
      // The campaign text is a format string that takes up to four parameters, {0} to {3}.
      m_off_label.text = string.Format(data.text, data.param1, data.param2, data.param3, data.param4);
  }

  /// <summary>
  /// キャンペーンが終了すると呼ばれます。
  /// </summary>
  protected override void CampainEnd()
  {
  }
}
