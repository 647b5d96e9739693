/*
 * One row in the boss selection list. It shows the boss texture, name and sharing friend, and
 * counts down to the boss's close time once a second. Clicking reports the row's index through
 * eventClicked, but only until the countdown reaches zero.
 */
using System.Collections;
using UnityEngine;

public class RaidBossSelectCell : MonoBehaviour
{
    [SerializeField] private AsyncTexture m_boss_tex;
    [SerializeField] private UILabel m_boss_name;
    [SerializeField] private UILabel m_remain_time;
    [SerializeField] private UILabel m_friend_name;
    private int m_index;
    private bool m_time_up;

    public event System.Action<int> eventClicked;

    private void Awake()
    {
        m_boss_name.text = string.Empty;
        m_friend_name.text = string.Empty;
        m_remain_time.text = string.Empty;
        m_time_up = false;
    }

    /// <summary>
    /// セットアップする
    /// </summary>
    public void Setup(int index, SvRaidBoss boss)
    {
        m_index = index;

        m_boss_tex.SetTexture(Raid.Util.GetBossTexturePath(boss.eid));
        m_boss_name.text = Raid.Util.GetBossName(boss.eid);
        // The friend line stays empty when the boss has no friend name.
        m_friend_name.text = (string.IsNullOrEmpty(boss.friend_nm) == false) ? string.Format(Localization.Get("RAID_BOSS_SELECT_FRIEND"), boss.friend_nm) : string.Empty;

        // Each call to Setup starts another countdown coroutine, so it is meant to run once per
        // cell.
        StartCoroutine(UpdateRemainTime(boss, new WaitForSeconds(1.0f)));
    }

    /// <summary>
    /// 残り時間を更新する
    /// </summary>
    private IEnumerator UpdateRemainTime(SvRaidBoss boss, WaitForSeconds wait_sec)
    {
        long end = boss.close_tm;
        while(true)
        {
            long now = TimeManager.CurrentTime;
            if(end > now)
            {
                // For a boss with id -1 the remaining-time text is not updated, but the cell still
                // switches to time-up at close_tm.
                if(boss.id != -1L)
                {
                    string remain_time = Raid.Text.RemainTime((long)TimeUtil.MillisecToSecond(end - now));
                    // An empty string leaves the previous text in place until the next update.
                    if(string.IsNullOrEmpty(remain_time) == false)
                        m_remain_time.text = remain_time;
                }
            }
            else
            {
                m_remain_time.text = Raid.Text.TimeUp();
                // Once set, this flag makes OnClick ignore further clicks.
                m_time_up = true;
                break;
            }

            yield return wait_sec;
        }
    }

    private void OnClick()
    {
        // After time-up, clicking does nothing and no index is reported.
        if(m_time_up == true) return;
        if(eventClicked != null)
            eventClicked(m_index);
    }
}
