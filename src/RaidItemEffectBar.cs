/*
 * Init hides every campaign bar, then shows the first one with the RAID_OPEN_RATE campaign's text
 * and end time when that campaign exists and is valid. Because index resets on each Init, the
 * campaign always goes to bar 0.
 */
using UnityEngine;

public class RaidItemEffectBar : MonoBehaviour
{
    [SerializeField]
    private MapEventCampaign[] m_bars = new MapEventCampaign[2];

    private int index;

    private void Awake()
    {
    }

    public void Init(int area_id = -1)
    {
        index = 0;
        for(int i = 0; i < m_bars.Length; i++)
        {
            m_bars[i].Exit();
        }

        SvCampaignData data = null;
        if(CampaignUtil.HasCampaign(out data, CampaignTypeDef.RAID_OPEN_RATE) && CampaignUtil.IsCampaignValid(CampaignTypeDef.RAID_OPEN_RATE))
        {
            // Takes the next free bar and advances index.
            SetBar(m_bars[index++], data.text, data.end, true);
        }
    }

    private void SetBar(MapEventCampaign bar, string text, long end_time, bool enter)
    {
        if(enter)
        {
            bar.SetText(text, end_time, string.Empty);
            bar.Enter();
        }
        else
        {
            bar.Exit();
        }
    }
}
