/*
 * A map button for the raid. During the raid period it shows either a default label or a live
 * countdown for one discovered boss, along with an area info line of boss icons, a friend-share
 * badge and an optional collaboration-event badge. Clicking it plays a select sound and switches
 * to the raid map scene. Awake hides every part and the object itself, so nothing appears until
 * Init is called with an area id that differs from the last one. The countdown coroutine started
 * by SetButtonText ticks once a second. When time runs out it restores the default label and
 * disables the button.
 */
using LinqWrapper;
using System.Collections;
using UnityEngine;

/// <summary>
/// レイド（ボス）ボタン
/// </summary>
public class RaidBossButton : MonoBehaviour
{
    [SerializeField] private GameObject m_root_discover_info;
    [SerializeField] private UIButton m_button;
    [SerializeField] private UILabel m_remain_time;
    [SerializeField] private UICustomLabel m_discover_boss;
    /// <summary>
    /// Index 0 is the label shown when no boss is counted down or time is up; index 1 is shown
    /// while a countdown runs.
    /// </summary>
    [SerializeField] private GameObject[] m_root_label = new GameObject[2];
    [SerializeField] private GameObject m_friend_badge;

    [SerializeField] private GameObject m_raid_event_badge;

    /// <summary>
    /// Starts at int.MinValue so the first Init, even with the default -1, is never skipped by the
    /// same-id check.
    /// </summary>
    private int m_area_id = int.MinValue;

    private void Awake()
    {
        m_remain_time.text = string.Empty;
        m_discover_boss.SetTagText(string.Empty);
        m_button.onClick.Clear();
        EventDelegate.Add(m_button.onClick, OnClicked);

        for (int i = 0; i < m_root_label.Length; i++)
        {
            m_root_label[i].SetActive(false);
        }

        m_root_discover_info.SetActive(false);
        m_friend_badge.SetActive(false);

        // The object stays hidden until Init finds the raid period active.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int area_id = -1)
    {
        // Returns before m_area_id is recorded, so a later call with the same id still does the
        // full setup.
        if(TutorialManager.IsIntroDone == false)
        {
            return;
        }

        // A repeated id returns early, so the countdown is not restarted and a change in raid
        // period is only noticed when a different id is passed.
        if(m_area_id == area_id)
        {
            return;
        }

        m_area_id = area_id;

        bool is_enable = Raid.Util.IsRaidPeriod();
        if(is_enable)
        {
            gameObject.SetActive(true);

            SetButtonText(area_id);
            SetDiscoverInfoText(area_id);
            m_friend_badge.SetActive(Raid.Util.IsBossDiscovered_FriendShare());
        }
        else
        {
            // Stops the countdown before hiding, so no coroutine keeps writing to a hidden label.
            StopAllCoroutines();
            gameObject.SetActive(false);
        }

        // The event badge is optional in the prefab, hence the null check.
        if(m_raid_event_badge != null)
        {
            m_raid_event_badge.SetActive(Raid.Util.IsRaidCollaboEventPeriod());
        }
    }

    /// <summary>
    /// ボタンのテキストを設定する
    /// </summary>
    /// <param name="area_id"></param>
    private void SetButtonText(int area_id)
    {
        m_remain_time.text = string.Empty;

        int label_index = 0;
        bool is_enable = false;
        if(Raid.Util.IsBossDiscovered())
        {
            var bosses = Raid.Util.GetDiscoveredBoss();
            if(bosses != null && bosses.Any())
            {
                // Stops every coroutine on this behaviour so only one countdown writes to
                // m_remain_time.
                StopAllCoroutines();

                int selected_eid = (UserDataManager.Raid != null) ? UserDataManager.Raid.select_eid : 0;
                // The selected boss sorts first and the rest follow by earliest close time. For
                // example, with selected eid 5 and bosses (eid 3, close 200), (eid 5, close 900)
                // and (eid 7, close 100), the order is 5, 7, 3.
                bosses = bosses
                    .OrderBy(e => (e.eid == selected_eid) ? 0 : 1)
                    .ThenBy(e => e.close_tm)
                    .ToArray()
                ;
                var boss = bosses.First();

                // One WaitForSeconds instance is created here and reused on every tick of the
                // loop.
                StartCoroutine(UpdateRemainTime(boss, area_id, new WaitForSeconds(1.0f)));

                is_enable = true;
                label_index = 1;
            }
        }

        for (int i = 0; i < m_root_label.Length; i++)
        {
            m_root_label[i].SetActive(label_index == i);
        }

        // The button is clickable only while a discovered boss is being counted down.
        m_button.isEnabled = is_enable;
    }


    /// <summary>
    /// 発見済みボス情報のテキストを設定する
    /// </summary>
    /// <param name="area_id"></param>
    private void SetDiscoverInfoText(int area_id)
    {
        m_root_discover_info.SetActive(false);

        if(Raid.Util.IsRaidArea(area_id))
        {
            // Passed as the icon width used in the generated icon names.
            const int w = 24;
            string[] icon_names = Raid.Util.GetBossIconNamesByAreaID(area_id, w);
            if(icon_names != null)
            {
                string names = string.Empty;
                foreach(var name in icon_names)
                {
                    names += name;
                }

                // If every icon name is empty, the info root stays hidden as set above.
                if(string.IsNullOrEmpty(names) == false)
                {
                    m_root_discover_info.SetActive(Raid.Util.IsRaidArea(area_id));
                    m_discover_boss.SetTagText(string.Format(Localization.Get("RAID_BTN_INFO"),
                                                             names
                                                            ));
                }
            }
        }
    }

    /// <summary>
    /// 残り時間を更新する
    /// </summary>
    private IEnumerator UpdateRemainTime(SvRaidBoss boss, int area_id, WaitForSeconds wait_sec)
    {
        // A null boss skips the loop and goes straight to the time-up reset.
        if(boss != null)
        {
            long end = boss.close_tm;
            while(true)
            {
                long now = TimeManager.CurrentTime;
                if(end > now)
                {
                    // close_tm and the current time are in milliseconds; the difference is
                    // converted to seconds before formatting.
                    string remain_time = Raid.Text.RemainTime((long)TimeUtil.MillisecToSecond(end - now));
                    // An empty string leaves the previous text in place until the next update.
                    if(string.IsNullOrEmpty(remain_time) == false)
                        m_remain_time.text = remain_time;
                }
                else
                {
                    m_remain_time.text = Raid.Text.TimeUp();
                    break;
                }

                yield return wait_sec;
            }
        }

        // Puts the button back into the same state as when no boss is discovered: default label
        // and disabled.
        for(int i = 0; i < m_root_label.Length; i++)
        {
            m_root_label[i].SetActive(0 == i);
        }

        m_button.isEnabled = false;
    }

    private void OnClicked()
    {
        SeManager.PlaySelect();

        Raid.ChangeSceneRaidMap();
    }
}
