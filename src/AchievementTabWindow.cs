/*
 * Tab window with a campaign part that SetCampaign activates and IsCampainActive reports through
 * that part's own active flag.
 */
using UnityEngine;

public class AchievementTabWindow : ScrollListWithTabWindow
{
    // CA導線 
    public CampaignPartsDirect m_campain;
    public UILabel m_text_full_complete ;

    public void SetCampaign()
    {
        m_campain.gameObject.SetActive(true);
    }

    public bool IsCampainActive()
    {
        return m_campain.gameObject.activeSelf;
    }
}
