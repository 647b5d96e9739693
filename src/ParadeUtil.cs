/*
 * Helpers that read the campaign list from base data, keeping only entries for this client's
 * platform, for the parade button and window.
 */
using UnityEngine;
using System.Collections.Generic;
using LinqWrapper;

public class ParadeUtil : MonoBehaviour
{
    private static int GetMyPlatform()
    {
        int platform = 0;

        // Always 2, so only campaigns with platform 2 are ever considered.
        platform = 2;

        return platform;
    }

    public static List<SvCroProCampaign> GetActiveData()
    {
        SvCroProCampaign[] active_datas = null;

        active_datas = BaseDataManager.GetBaseData().croproCampaignList;
        if (active_datas == null) {
            active_datas = new SvCroProCampaign[0];
        }

        var list = new List<SvCroProCampaign>();

        // Keeps campaigns whose start_ts to end_ts window includes now; a missing list gives an
        // empty result, never null.
        foreach (var d in active_datas.Where(x=>x.platform == GetMyPlatform()))
        {
            if (TimeUtil.IsBetweenNow(d.start_ts, d.end_ts))
            {
                list.Add(d);
            }
        }

        return list;
    }

    public static SvCroProCampaign GetCampaignData(int event_id)
    {
        SvCroProCampaign[] active_datas = null;

        active_datas = BaseDataManager.GetBaseData().croproCampaignList;
        if (active_datas == null)
        {
            return null;
        }

        SvCroProCampaign sp_data = null;

        // Ignores the time window; returns the first platform match for event_id, or null.
        foreach (var d in active_datas.Where(x => x.platform == GetMyPlatform()))
        {
            if (d.event_id == event_id)
            {
                sp_data = d;
                break;
            }
        }

        return sp_data;
    }

	public static bool IsParadePeriod()
	{
        var list = GetActiveData();
        if (list != null && list.Count > 0)
        {
            return true;
        }

        return false;
	}
}
