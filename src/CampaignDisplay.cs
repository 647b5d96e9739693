/*
 * Rotates current campaign banners on one board, showing each in turn with a slide and fade. Start
 * loads and filters the list, records where the label and the button label rest, and starts
 * DispNextCampain. That coroutine drops entries that are invalid for the current map or have
 * ended, then starts DispButton or DispNormal. Each of those shows one entry, advances m_index,
 * animates in, waits, animates out and starts DispNextCampain again, so the cycle continues until
 * the list empties. All of these coroutines share m_campaigns and m_index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CampaignDisplay : MonoBehaviour
{
  public UILabel m_name;
  public UILabel m_button_name;
  /// <summary>
  /// Holds the click handler that SetButtonEvent installs; each SetButtonEvent call resets its
  /// onClick first.
  /// </summary>
  public UIEventListener m_move_button;
  public UILabel m_move_button_title;
  public UISprite m_bg_sprite;
  public UILabel m_caption;

  /// <summary>m_campaigns 現在表示し得るキャンペーンリスト</summary>
  private List<SvCampaignData> m_campaigns;

  /// <summary>m_index 次に表示するキャンペーンのインデックス (0-)</summary>
  private int m_index;

  /// <summary>m_end_pos 名前表示ラベル位置</summary>
  private Vector3 m_end_pos;

  /// <summary>m_btn_end_pos 名前ボタン表示位置</summary>
  private Vector3 m_btn_end_pos;

  /// <summary>CAMPAIGN_NORMAL_SPR キャンペーンボード表示時のスプライト名</summary>
  private string CAMPAIGN_NORMAL_SPR = "campaign_bg_01";

  /// <summary>CAMPAIGN_COMMAND_SPR サマナーコマンドーボード表示時のスプライト名</summary>
  private string CAMPAIGN_COMMAND_SPR = "guild_campaign_bg_01";

  private static UIEventListener.VoidDelegate cml;
  private static UIEventListener.VoidDelegate cmm;

  /// <summary>
  /// 表示指定のないキャンペーンをキャンペーンリストから取り除く
  /// </summary>
  private void ClearNoDisplayCampaign()
  {
    // キャンペーンリストから表示フラグがオフのキャンペーンを取り除く
    for (int ii = m_campaigns.Count - 1; ii >= 0; --ii)
    {
      // Walks from the end so RemoveAt does not shift entries that are still to be checked; only
      // is_display 0 is removed, and any other value is kept.
      if (m_campaigns[ii].is_display == 0)
        m_campaigns.RemoveAt(ii);
    }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  private void Start()
  {
    // チュートリアル中はキャンペーンは非表示にする。
    if (TutorialManager.IsIntroDone == true)
    {
      // 全てのキャンペーンを取得する
      m_campaigns = CampaignUtil.GetCurrentCampaigns();

      // キャンペーンリストから表示指定のないキャンペーンを取り除く
      ClearNoDisplayCampaign();

      // 表示位置情報を記憶する
      m_end_pos = m_name.gameObject.transform.localPosition;

      // ボタン版がある場合は、その表示位置情報を記憶する
      if (m_button_name != null)
      {
        // DispButton runs only after IsButton returns true, which needs m_button_name, so
        // m_btn_end_pos is read only when this line has set it.
        m_btn_end_pos = m_button_name.gameObject.transform.localPosition;
      }

      // Index 0 is the first entry DispNormal or DispButton will show.
      m_index = 0;

      // キャンペーン表示を始める
      StartCoroutine(DispNextCampain());
    }
    else 
    {
      // キャンペーン表示を無効にする
      this.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// 次のキャンペーンの表示
  /// </summary>
  /// <returns>IEnumerator.</returns>
  private IEnumerator DispNextCampain()
  {
    // 表示すべきキャンペーンがない場合
    if (m_campaigns.Count == 0)
    {
      // 非表示にして終わる
      this.gameObject.SetActive(false);
      // An empty list hides the board and starts no further coroutine, which ends the rotation.
      yield break;
    }

    // マップシーンの場合、現在地で無効なキャンペーンを除外する
    if (SingletonBase<MapMain>.Instance != null)
    {
      // 現在地マップを取得する
      int area_id = SingletonBase<MapMain>.Instance.m_map_func.GetCurrentAreaId();

      // 有効・無効をチェックする
      for (int ii = m_campaigns.Count - 1; ii >= 0; --ii)
      {
        // 無効なキャンペーンか渡り鳥用の場合、削除する
        if ((!CampaignUtil.IsCampaignAreaValid(m_campaigns[ii], area_id)) || (IsTravelCampaignMap(m_campaigns[ii])))
        {
          // Removal runs from the end of the list, so the entries still to be checked keep their
          // positions.
          m_campaigns.RemoveAt(ii);

          // リストアップ最後尾の場合は、先頭に戻す
          if (m_index >= m_campaigns.Count)
          {
            // For example, with three entries and m_index 2, removing one leaves two, so m_index
            // wraps to 0.
            m_index = 0;
          }
        }
      }

      // 全てが取り除かれた場合、非表示状態で終了する
      if (m_campaigns.Count == 0)
      {
        this.gameObject.SetActive(false);
        yield break;
      }
    }

    // 現在のキャンペーンが無効になった場合、
    if (CampaignUtil.IsCampaignValid((CampaignTypeDef)m_campaigns[m_index].type) == false)
    {
      // キャンペーンが終わったメッセージを出す。
      if (m_campaigns[m_index].is_display == 1)
      {
        // The finish message is posted only for entries flagged is_display 1. It fills the
        // localized template with the campaign text and a board label chosen by is_guild_cmd.
        SingletonBase<UIInstantMessage>.Instance.Add(string.Format(
          Localization.Get("COMMON_CAMPAIN_FINISH")
          , m_campaigns[m_index].text
          , Localization.Get(m_campaigns[m_index].is_guild_cmd == 1 ? "COMMON_COMMAND_LABEL" : "COMMON_CAMPAIN_LABEL")));
      }
      // 次に進む
      m_campaigns.RemoveAt(m_index);

      // 残りがない場合は、先頭に戻る
      if (m_index >= m_campaigns.Count)
      {
        // Removing the last entry leaves m_index equal to Count. For example, with Count 2 and
        // m_index 1, the removal leaves Count 1 and m_index wraps to 0.
        m_index = 0;
      }
      // それでも残りがない場合は、処理を終了する。
      if (m_campaigns.Count == 0)
      {
        // No display coroutine is started here, so the rotation stops.
        yield break;
      }
    }

    // ボタン表示タイプの場合
    if (IsButton(m_campaigns[m_index]) == true)
    {
      // IsButton has already set the click handler, so DispButton only shows and animates the
      // button label; yield break keeps DispNormal from starting as well.
      StartCoroutine(DispButton());
      yield break;
    }

    // 通常のキャンペーン表示処理
    StartCoroutine(DispNormal());
  }

  /// <summary>
  /// 渡り鳥用マップかチェックを行います
  /// </summary>
  /// <returns><c>true</c>, if travel campaign map was ised, <c>false</c> otherwise.</returns>
  /// <param name="dat">Dat.</param>
  private bool IsTravelCampaignMap(SvCampaignData dat)
  {
    // 渡り鳥用キャンペーンマップかどうかをチェックする
    if (SingletonBase<MapMain>.Instance != null)
    {
      // クランド専用キャンペーン（渡り鳥が来たよ！、地味子ちゃんからの頼みごと！）の場合
      if (SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries() == 5 || SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries() == 10)
      {
        // Returns true only for these two campaign types while a MapMain instance reports map
        // series 5 or 10; DispNextCampain then removes the entry.
        if ((dat.type == (int)CampaignTypeDef.AREA_TRAVEL_OPEN) || (dat.type == (int)CampaignTypeDef.AREA_CHEST_EVENT_OPEN))
        {
          // 走らないように表示しない
          return true;
        }
      }

    }
    return false;
  }
  /// <summary>
  /// ボタン表示タイプかのチェック
  /// </summary>
  /// <returns>true ボタン表示</returns>
  /// <param name="dat">キャンペーンデータ</param>
  private bool IsButton(SvCampaignData dat)
  {
    bool isButton = false;  // ボタン表示かどうか

    // ラベルが指定されていない場合は、一番初めからボタン無し表示となる。
    if (m_button_name != null)
    {
      // Only the three listed types can become buttons, and only when SetButtonEvent finds a
      // reachable destination; every other type is shown the normal way.
      switch (dat.type)
      {
        case (int)CampaignTypeDef.AREA_TRAVEL_OPEN:    // 渡り鳥マップ開放
        case (int)CampaignTypeDef.GUILD_CHAIN:         // 依頼のまとめ買い
        case (int)CampaignTypeDef.AREA_CHEST_EVENT_OPEN:  // 宝箱チャレンジ開放
          // ボタンを設定する
          isButton = SetButtonEvent(dat);
          break;

        default:
          break;
      }
    }

    // False when m_button_name is missing, the type is not listed or SetButtonEvent refused.
    return isButton;
  }

  /// <summary>
  /// ボタンイベント登録
  /// </summary>
  /// <returns>true ボタン表示登録成功</returns>
  /// <param name="dat">キャンペーンデータ</param>
  private bool SetButtonEvent(SvCampaignData dat)
  {
    // Clearing first means that when this method returns false, the button keeps no handler left
    // from an earlier campaign.
    m_move_button.onClick = null;

    switch (dat.type)
    {
      case (int)CampaignTypeDef.AREA_TRAVEL_OPEN:
        // 渡り鳥が来た！キャンペーンの場合のチェック（キャンペーンは有効かつ渡り鳥マップは開放になっている）
        if (CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_TRAVEL_OPEN))
        {
          // 渡り鳥マップに移動する
          MapSeries map_series = DataTableManager.GetData<MapSeries>(dat.param1);   // マップシリーズ
          // The first area ID of the map series named by param1 is taken as the destination, and
          // the button is offered only when the user's Areas already holds it.
          int area_id = map_series.GetIds()[0];  // エリアID
          if (UserDataManager.Areas.ContainsKey(area_id))
          {
            // エリアは開放されている。
            m_move_button.onClick = (go) =>
              {
                SeManager.PlaySelect();
              // Runs when the button is clicked, not now; the two map cases differ only in the
              // scene name passed.
              SimMain.ChangeSceneFromSim("travel_map", SceneManager.Type.Object);
              };
            return true;
          }
        }
        break;

      case (int)CampaignTypeDef.AREA_CHEST_EVENT_OPEN:
        // 宝箱チャレンジキャンペーン
        if (CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_CHEST_EVENT_OPEN))
        {
          // 宝箱チャレンジマップに移動する
          MapSeries map_series = DataTableManager.GetData<MapSeries>(dat.param1);   // マップシリーズ
          int area_id = map_series.GetIds()[0];  // エリアID
          if (UserDataManager.Areas.ContainsKey(area_id))
          {
            // エリアは開放されている。
            m_move_button.onClick = (go) =>
              {
                SeManager.PlaySelect();
              SimMain.ChangeSceneFromSim("chest_map", SceneManager.Type.Object);
              };
            return true;
          }
        }
        break;

      case (int)CampaignTypeDef.GUILD_CHAIN:  // 依頼のまとめ買い
        if (CampaignUtil.IsCampaignValid(CampaignTypeDef.GUILD_CHAIN) == true)
        {
          // For this type param1 names a guild-chain record; the button needs that record to exist
          // and its quest_id to be among the user's Quests.
          SvGuildChainData chain_data = BaseDataManager.GetGuildChainData(dat.param1);
          if ((chain_data != null) && (UserDataManager.Quests.ContainsKey(chain_data.quest_id) == true))
          {
            // クエストに移動する
            m_move_button.onClick = (go) =>
              {
                SeManager.PlaySelect();
                // クエストIDを元にクエストの情報を取得し、クエストシェアボードに移動する
                SvQuestData quest_data = QuestUtil.GetBaseQuestByID(chain_data.quest_id);

                // 移動先取得
                if (quest_data != null)
                {
                  // The quest is looked up again at click time; if it is null, the click only
                  // plays the select sound.
                  QuestUtil.JumpFriendShareHub(quest_data.area_id, quest_data.position_id);
                }
              };
            return true;
          }
        }
        break;

      default:
        break;
    }

    // Reached for other types, invalid campaigns or unreachable destinations, so IsButton falls
    // back to normal display.
    return false;
  }

  /// <summary>
  /// 通常のキャンペーン表示
  /// </summary>
  /// <returns>チェインコルーチン</returns>
  private IEnumerator DispNormal()
  {
    // 通常のキャンペーン表示
    foreach (var w in m_name.transform.GetComponentsInChildren<UIWidget>())
    {
      // Turns on every widget under the name label and turns off those under the button label, so
      // only one board variant is visible.
      w.enabled = true;
    }
    if (m_button_name != null)
    {
      foreach (var w in m_button_name.transform.GetComponentsInChildren<UIWidget>())
      {
        w.enabled = false;
      }
    }

    // 背景パネルの表示
    m_bg_sprite.spriteName = (m_campaigns[m_index].is_guild_cmd == 1) ? CAMPAIGN_COMMAND_SPR: CAMPAIGN_NORMAL_SPR;

    // ボードの表題
    m_caption.text = Localization.Get(m_campaigns[m_index].is_guild_cmd == 1 ? "COMMON_COMMAND_LABEL" : "COMMON_CAMPAIN_LABEL");

    m_name.text = m_campaigns[m_index].text;
    // m_index advances before the animations, so the next DispNextCampain call checks and shows
    // the following entry.
    m_index++;
    // After the last entry the list is reloaded and filtered again, and the reloaded entries are
    // checked at the next DispNextCampain call.
    if (m_index == m_campaigns.Count)
    {
      // キャンペーンのリストを更新する
      m_campaigns = CampaignUtil.GetCurrentCampaigns();
      ClearNoDisplayCampaign();
      m_index = 0;
    }

    // Slides in over 0.26 s from the Y-mirrored position to the stored one; for example, an end of
    // (0, 40, 0) starts at (0, -40, 0).
    TweenPosition tp = TweenPosition.Begin(m_name.gameObject, 0.26f, m_end_pos);
    tp.worldSpace = false;
    Vector3 start = m_end_pos;
    start.y = -start.y;
    tp.value = start;
    tp.SetStartToCurrentValue();

    // The TweenAlpha must already exist on the label's object; its value is set to 0 so the fade
    // always starts transparent.
    TweenAlpha ta = m_name.gameObject.GetComponent<TweenAlpha>();
    ta.value = 0; // alpha 透明
    ta.SetStartToCurrentValue();

    ta.PlayForward(); //フェードイン
    while (tp.enabled) yield return null;

    // With a single entry, m_index has wrapped to 0, so the board stays up until that entry's end
    // time. With more entries it moves on after 5 s.
    if (m_campaigns.Count == 1)
      yield return new WaitForSeconds((float)(TimeUtil.GetDateTime(m_campaigns[m_index].end, true) - TimeUtil.Now).TotalSeconds);
    else
      yield return new WaitForSeconds(5.0f);

    // Slides back out over 0.5 s to the mirrored position while the alpha tween plays in reverse.
    tp = TweenPosition.Begin(m_name.gameObject, 0.5f, start);
    tp.worldSpace = false;
    tp.value = m_end_pos;
    tp.SetStartToCurrentValue();

    ta.PlayReverse(); //フェードアウト
    while (tp.enabled) yield return null;

    foreach (var w in m_name.transform.GetComponentsInChildren<UIWidget>())
    {
      w.enabled = false;
    }

    // A new coroutine is started instead of looping, so each cycle runs the filtering in
    // DispNextCampain again.
    this.StartCoroutine(DispNextCampain());
  }

  /// <summary>
  /// Follows the same steps as DispNormal but uses the button label, m_btn_end_pos and a localized
  /// button title; the click handler comes from IsButton.
  /// </summary>
  private IEnumerator DispButton()
  {
    // ボタン付きのキャンペーン表示
    foreach (var w in m_name.transform.GetComponentsInChildren<UIWidget>())
    {
      w.enabled = false;
    }
    foreach (var w in m_button_name.transform.GetComponentsInChildren<UIWidget>())
    {
      w.enabled = true;
    }

    m_button_name.text = m_campaigns[m_index].text;
    m_move_button_title.text = Localization.Get("COMMON_CAMPAIN_SAILING");
    // Advances and reloads the list in the same way as DispNormal, so the single-entry wait below
    // reads the wrapped index.
    m_index++;
    if (m_index == m_campaigns.Count)
    {
      // キャンペーンのリストを更新する
      m_campaigns = CampaignUtil.GetCurrentCampaigns();
      ClearNoDisplayCampaign();
      m_index = 0;
    }

    // Uses the same mirrored slide as DispNormal, based on the button label's stored position.
    TweenPosition tp = TweenPosition.Begin(m_button_name.gameObject, 0.26f, m_btn_end_pos);
    tp.worldSpace = false;
    Vector3 start = m_btn_end_pos;
    start.y = -start.y;
    tp.value = start;
    tp.SetStartToCurrentValue();

    TweenAlpha ta = m_button_name.gameObject.GetComponent<TweenAlpha>();
    ta.value = 0; // alpha 透明
    ta.SetStartToCurrentValue();

    ta.PlayForward(); //フェードイン
    while (tp.enabled) yield return null;

    if (m_campaigns.Count == 1)
      yield return new WaitForSeconds((float)(TimeUtil.GetDateTime(m_campaigns[m_index].end, true) - TimeUtil.Now).TotalSeconds);
    else
      yield return new WaitForSeconds(5.0f);

    tp = TweenPosition.Begin(m_button_name.gameObject, 0.5f, start);
    tp.worldSpace = false;
    tp.value = m_btn_end_pos;
    tp.SetStartToCurrentValue();

    ta.PlayReverse(); //フェードアウト
    while (tp.enabled) yield return null;

    foreach (var w in m_button_name.transform.GetComponentsInChildren<UIWidget>())
    {
      w.enabled = false;
    }

    // Starts the next cycle, which checks the list again and may pick the normal board instead.
    this.StartCoroutine(DispNextCampain());
  }
}
