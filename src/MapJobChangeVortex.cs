/*
 * Map behaviour for the job change vortex series. Outside the tutorial it offers the shop and news
 * dialogs. It adds list entries for weekday-limited quests the user does not have yet, and it
 * shows a single warning that names the allowed weekdays. It decides from user quest data whether
 * each hub is shown or hidden, and it schedules a timed hide for hubs with an expiring quest. The
 * quest list is sorted by priority, highest first, and then by quest id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// -------------------------------------------------
/// 転職承認のうず
public class MapJobChangeVortex : MapBase
{
    protected override int m_map_series
    {
        get
        {
            return GameDef.MAP_SERIES_JOBCHANGE_VORTEX;
        }
    }

    public override void InsertDialog_ExceptBackFromRTS()
    {
        // The base insertions run first; the shop offer and news dialogs are added only outside
        // the tutorial.
        base.InsertDialog_ExceptBackFromRTS();
        if (!TutorialManager.IsTutorial)
        {
            SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(
                InsertionPlaceDef.MAP_VORTEX,
                new InsertionDialogType[]
                {
                    InsertionDialogType.CpShopOffer,
                    InsertionDialogType.TodaysNews
                }
                );
        }
    }

    protected override void GetUserQuestAdditve(int area_id, int hub_id, List<SvQuestAllData> quests)
    {
        bool week_warning = false;
        // Only quests whose condition is a weekday restriction and that have no user record are
        // added, so the list can show quests that are not yet playable.
        foreach (SvQuestData quest in QuestUtil.GetBaseQuestsByAreaAndHub(area_id, hub_id))
        {
            // 条件が曜日で
            if (quest.activate_condition == (int)QUEST_CONDITION.WEEK
              // 挑戦可能なのだが挑戦していないなら追加表示
              && QuestUtil.GetUserQuestByID(quest.id) == null
              )
            {
                // The entry is a placeholder that carries only the quest id, with all other fields
                // at their defaults.
                SvQuestAllData user = new SvQuestAllData();
                user.quest_id = quest.id;

                // 制限曜日の表示は1度だけ行う
                if (!week_warning)
                {
                    // The warning text uses the weekday bits of the first matching quest only;
                    // later matches are added to the list without a message.
                    SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("QUEST_LIST_WEEKLY_WARNING"), GetWeekText(quest.activate_parameter)));
                    week_warning = true;
                }

                quests.Add(user);
            }
        }
        // The base class runs after the placeholders have been appended, so it sees them in the
        // list.
        base.GetUserQuestAdditve(area_id, hub_id, quests);
    }

    protected override void CheckHubOpen()
    {
        Dictionary<int, int> hash = new Dictionary<int, int>();
        Dictionary<int, int> absent_hash = new Dictionary<int, int>();

        // クエストマスターデータから解放されるメイクと対象のクエストがあるかどうか
        foreach (SvQuestData data in QuestUtil.GetBaseQuestBySeries(m_series.GetIds()))
        {
            SvQuestAllData user_quest = QuestUtil.GetUserQuestByID(data.id);
            // 条件が単発か、毎日クエストか
            bool has_data = false;
            // A quest with no expiration counts as available whenever the user has it.
            if (user_quest != null && user_quest.has_expiration == 0)
            {
                has_data = true;
            }

            // 「フレンドシェア戦_見出し」はログインしているだけで表示されるのでタイムチェック。
            if (user_quest != null && user_quest.has_expiration != 0)
            {
                if (TimeUtil.GetDateTime(user_quest.expiration_time) > TimeUtil.Now)
                {
                    has_data = true;
                    // The wait is the time left until expiry; for example, a quest that expires 90
                    // minutes from now hides its hub after 5400 seconds. The coroutine runs on
                    // this component and ends with it.
                    StartCoroutine(FriendShareDisable(data.area_id, data.position_id, (float)(TimeUtil.GetDateTime(user_quest.expiration_time) - TimeUtil.Now).TotalSeconds));
                }
            }
            if (has_data)
            {
                if (user_quest == null)
                {
                    if (!hash.ContainsKey(data.position_id))
                    {
                        hash[data.position_id] = data.area_id;
                    }
                }
                else
                {
                    hash[data.position_id] = 0;
                }

                HubEnable(data.area_id, data.position_id, true);
                // Setting the entry to 0 keeps a position visible even if another quest at the
                // same position had no data. For example, if one quest at position 5 lacks data
                // and another has it, absent_hash[5] ends at 0 in either order, because of the
                // ContainsKey check below.
                absent_hash[data.position_id] = 0;
            }
            else
            {
                // クリアしたのではなく解放されていないだけ
                if (!absent_hash.ContainsKey(data.position_id))
                {
                    absent_hash[data.position_id] = data.area_id;
                }
            }
        }

        // 挑戦していないのを無効色に
        foreach (int hub_id in hash.Keys)
        {
            if (hash[hub_id] != 0)
            {
                HubSetDisabledColor(hash[hub_id], hub_id);
            }
        }

        // 見えていないのを見えなくする
        foreach (int hub_id in absent_hash.Keys)
        {
            // Only positions where no quest had data still hold a nonzero area id, so only those
            // hubs are hidden.
            if (absent_hash[hub_id] != 0)
            {
                HubInvisible(absent_hash[hub_id], hub_id);
            }
        }
    }

    private IEnumerator FriendShareDisable(int area_id, int hub_id, float time)
    {
        yield return new WaitForSeconds(time);

        HubInvisible(area_id, hub_id);
    }

    private string GetWeekText(int week_bits)
    {
        string ret = string.Empty;
        int curr = 1;
        const int max_week = 7;
        string delimiter = Localization.Get("QUEST_LIST_WEEK_DELIMITER");   // 区切り文字

        // 文言
        string[] weeks = new string[max_week]
        {
            Localization.Get("QUEST_LIST_WEEK_MON"),
            Localization.Get("QUEST_LIST_WEEK_TUE"),
            Localization.Get("QUEST_LIST_WEEK_WED"),
            Localization.Get("QUEST_LIST_WEEK_THU"),
            Localization.Get("QUEST_LIST_WEEK_FRI"),
            Localization.Get("QUEST_LIST_WEEK_SAT"),
            Localization.Get("QUEST_LIST_WEEK_SUN"),
        };

        bool is_first = true;
        // Bit 0 is Monday and bit 6 is Sunday. For example, week_bits 33 (bits 0 and 5) gives
        // Monday, the delimiter, then Saturday. Bits above 6 are ignored, and no matching bit
        // returns an empty string.
        foreach (string week in weeks)
        {
            // 解放されている曜日かどうか
            if ((week_bits & curr) == curr)
            {
                if (!is_first)
                {
                    ret += delimiter;
                }
                ret += week;
                is_first = false;
            }
            curr <<= 1;
        }
        return ret;
    }

    /// 優先度の高いクエストを先に
    protected override int QuestListSort(SvQuestAllData a, SvQuestAllData b)
    {
        SvQuestData questA = QuestUtil.GetBaseQuestByID(a.quest_id);
        SvQuestData questB = QuestUtil.GetBaseQuestByID(b.quest_id);
        // A higher priority sorts first: with priorities 3 for a and 1 for b, 1 - 3 = -2, so a
        // comes before b. Equal priorities fall back to ascending quest id.
        if(questA.priority != questB.priority)
        {
            return questB.priority - questA.priority;
        }
        return a.quest_id - b.quest_id;
    }
}
