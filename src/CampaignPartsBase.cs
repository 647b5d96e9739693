using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャンペーンプレハブ部品ベース
/// </summary>
public abstract class CampaignPartsBase : MonoBehaviour
{
  /// <summary>
  /// 挙動判定用追加デリゲート
  /// </summary>
  public Func<bool> funcAdditionalCondition = null;

  /// <summary>キャンペーンタイプ</summary>
  public CampaignTypeDef m_type;

  /// <summary>キャンペーンデータ</summary>
  private SvCampaignData m_campaign_data = null;

  /// <summary>Web API request </summary>
  private ServerWebRequest m_request = null;

  /// <summary>カウント数</summary>
  protected int m_number;

  /// <summary>表示前のカウント数</summary>
  protected int m_org_number = 0;

  /// <summary>書式文字列</summary>
  protected string m_format;

  /// <summary>現在地のマップID</summary>
  protected int m_area_id;

  /// <summary>現在のクエスト区分</summary>
  protected int m_quest_type;

  /// <summary>現在のクエストID</summary>
  protected int m_quest_id;


  /// <summary>
  /// 初期化
  /// </summary>
  void Awake()
  {
    // 初期状態では不活性
    this.gameObject.SetActive(false);
  }

  /// <summary>
  /// カウント数を設定する
  /// </summary>
  /// <param name="format">書式文字列</param>
  /// <param name="number">カウント数</param>
  public void SetNumber(string format, int number)
  {
    m_format = format;
    m_number = number;
    m_org_number = number;
    if (this.gameObject.activeSelf)
    {
      // Awake以外でSetNumberが来た場合は再判定を行う
      OnEnable();
    }
    else
    {
      this.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// キャンペーン挙動判定
  /// </summary>
  void OnEnable()
  {
    // HasCampaign fills m_campaign_data before IsCampaignValid uses it. The && keeps that order.
    if (CampaignUtil.HasCampaign(out m_campaign_data, m_type, m_area_id, m_quest_type, m_quest_id) == true &&
        CampaignUtil.IsCampaignValid(m_campaign_data, m_area_id, m_quest_type, m_quest_id) == true)
    {
      if (funcAdditionalCondition == null ||
          (funcAdditionalCondition != null && funcAdditionalCondition() == true))
      {
        // キャンペーン中かつ追加条件を満たしている時キャンペーンを開始する
        this.gameObject.SetActive(true);
        CampainStart(m_campaign_data);
        // A new waiter starts each time this branch runs, so repeated SetNumber calls can leave
        // several running at once.
        StartCoroutine(WaitCampaignEnd());
      }
      else
      {
        // キャンペーン外
        this.gameObject.SetActive(false);
        CampainEnd();
      }
    }
    else
    {
      // キャンペーン外
      this.gameObject.SetActive(false);
      CampainEnd();
    }
  }

  /// <summary>
  /// キャンペーンが開始したときに呼ばれます。
  /// </summary>
  /// <param name="data">起動中のキャンペーンデータ</param>
  protected abstract void CampainStart(SvCampaignData data);

  /// <summary>
  /// キャンペーンが終了すると呼ばれます。
  /// </summary>
  protected abstract void CampainEnd();

  /// <summary>
  /// 終了時
  /// </summary>
  void OnDestroy()
  {
  }

  /// <summary>
  /// キャンペーン終了まで待機
  /// </summary>
  /// <returns>The campaign end.</returns>
  private IEnumerator WaitCampaignEnd()
  {
    DateTime ed = TimeUtil.GetDateTime(m_campaign_data.end, true);
    TimeSpan span = ed - TimeUtil.Now;
    // WaitForSeconds uses scaled game time, and a past end time resumes on the next frame.
    yield return new WaitForSeconds((float)span.TotalSeconds);

    // キャンペーン終了
    this.gameObject.SetActive(false);
    CampainEnd();
  }

  /// <summary>
  /// カウント数を返す
  /// </summary>
  public int CrntNumber 
  {
    get { return m_number; }
  }
}
