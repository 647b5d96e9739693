/*
 * Shows the raid title and, when a period label exists, the open and close times. The object hides
 * itself when there is no user raid data or when the localized title is empty.
 */
using UnityEngine;

public class RaidEventInfo : MonoBehaviour
{
    [SerializeField] private UILabel m_title;
    [SerializeField] private UILabel m_period;

    private void Awake()
    {
        m_title.text = string.Empty;
        // The period label is optional in the prefab, hence the null checks here and in Start.
        if(m_period != null)
        {
            m_period.text = string.Empty;
        }
    }

    private void Start()
    {
        SvUserRaid user_raid = UserDataManager.Raid;
        if(user_raid == null)
        {
            gameObject.SetActive(false);
            return;
        }

        string title = Localization.Get("RAID_TOP_TITLE");
        if(string.IsNullOrEmpty(title))
        {
            gameObject.SetActive(false);
            return;
        }

        m_title.text = title;

        // Both timestamps are converted to DateTime and formatted with the localized date pattern.
        System.DateTime open_tm = TimeUtil.GetDateTime(user_raid.open_tm);
        System.DateTime close_tm = TimeUtil.GetDateTime(user_raid.close_tm);

        string format_str = Localization.Get("RAID_TOP_PERIOD");
        string date_format_str = Localization.Get("RAID_TOP_PERIOD_TIME");

        if(m_period != null)
        {
            // The open time is passed as the first format argument and the close time as the
            // second.
            m_period.text = string.Format(format_str,
                                            open_tm.ToString(date_format_str),
                                            close_tm.ToString(date_format_str));
        }
    }
}
