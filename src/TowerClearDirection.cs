/*
 * Shows the tower-quest clear popup. Open creates the prefab inside its own UI group, fills it
 * from the last battle-end response, and wires the wall and the cancel button to Close. Setup
 * writes the level and score of the result whose ranking ID matches the ranking with ct_type 10,
 * then hands the rewards to the base SetupInfo. Close and Retry both report to the caller's
 * callback and clear the group, but only Close also clears the last quest.
 */
using System;
using UnityEngine;

public class TowerClearDirection : MapQuestClearDirection
{
    [SerializeField]
    protected UILabel m_clear_level;

    [SerializeField]
    protected UILabel m_clear_score;

    [SerializeField]
    protected GameObject m_new_record;


    void Update()
    {
    }

    /// <summary>
    /// new hides the base class's static Open, so a call through MapQuestClearDirection builds the
    /// base popup, not this one.
    /// </summary>
    public static new TowerClearDirection Open(System.Action<WindowResponse.Reply> closed = null)
    {
        UIManager.BeginGroup("towerclear_direction");
        GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Tower/tower_clear_animation.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
        TowerClearDirection direction = obj.GetComponent<TowerClearDirection>();
        UIManager.EndGroup();

        // The as cast yields null for any other response type, and Setup then returns without
        // filling anything.
        GameEndTowerQuestBattleResponse response = GameWork.BattleEndResponse as GameEndTowerQuestBattleResponse;
        direction.Setup(response);
        direction.m_event_close = closed;
        direction.m_wall.onClick = new UIEventListener.VoidDelegate(direction.Close);
        direction.m_cancel_button.onClick = new UIEventListener.VoidDelegate(direction.Close);
        return direction;
    }

    private void Close(GameObject go)
    {
        if (m_event_close != null) m_event_close(WindowResponse.Reply.Accept);
        UIManager.ClearGroup("towerclear_direction");
        QuestUtil.ClearLastQuest();
    }

    private void OnClick_Retry(GameObject go)
    {
        if (TowerUtil.IsHoldEvent() == true)
        {
            SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
            // Unlike Close, this path does not clear the last quest, so the sortie callback can
            // still read its ID when the battle starts.
            BtlStart.SortieSelect(quest_data.max_sortie, () =>
            {
                BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());
            });
            if (m_event_close != null) m_event_close(WindowResponse.Reply.Select1);
            UIManager.ClearGroup("towerclear_direction");
        }
        else
        {
            // When the event is over, the popup stays open and only a message is shown.
            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("TOWER_CLEAR_EVENT_CLOSED"), ColorType.InstMessage_Accept);
        }
    }

    private void Setup(GameEndTowerQuestBattleResponse response)
    {
        if (response == null)
        {
            return;
        }

        m_clear_level.text = string.Empty;
        m_clear_score.text = string.Empty;
        m_new_record.SetActive(false);

        // With no tower results, the replay area is hidden entirely.
        if (response.tower_result == null || response.tower_result.Length <= 0)
        {
            m_replay_root.SetActive(false);
        }
        else
        {
            int rank_id = GetRankingId();
            foreach (var result in response.tower_result)
            {
                if (result == null)
                {
                    continue;
                }
                // Only the first result with the matching ID is used. A new-record flag on either
                // the level or the score is enough to show the new-record mark.
                if (result.ranking_id == rank_id)
                {
                    m_clear_level.text = string.Format(Localization.Get("TOWER_CLEAR_LEVEL_FORMAT"), result.ranking_1);
                    m_clear_score.text = string.Format(Localization.Get("TOWER_CLEAR_SCORE_FORMAT"), result.ranking_2);
                    m_new_record.SetActive(result.new_record_ranking_1 == 1 || result.new_record_ranking_2 == 1);
                    break;
                }
            }
        }

        this.SetupInfo(
            true,
            false,
            GameWork.s_btl_result_data.result_data.win_gold,
            GameWork.s_btl_result_data.result_data.win_food,
            GameWork.s_btl_result_data.result_data.win_cp,
            Localization.Get("TOWER_CLEAR_WINDOW_TITLE"), // 占領失敗と同じムード作り極力行わない初期化関数を使用.
            response.result.guild_cmd_reward,
            true);

        m_replay_button.onClick = new UIEventListener.VoidDelegate(OnClick_Retry);
    }

    private void OnAnimationEnd()
    {
    }

    private int GetRankingId()
    {
        // ランキング情報から塔種別のものを探し、ID返す
        SvRankingData[] list = BaseDataManager.GetBaseData().rankingList;
        for (int i = 0; i < list.Length; ++i)
        {
            if (list[i].ct_type == 10)
            {
                return list[i].id;
            }
        }
        // Returns 0 when no ranking has ct_type 10, so a result then matches only if its
        // ranking_id is also 0.
        return 0;
    }
}
