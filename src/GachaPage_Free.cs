/*
 * Free gacha tab that computes its badge. For each pack it reads the state for the gacha type in
 * use. It tracks the largest playable count for free gacha points and, separately, for travel
 * points or travel-point tickets. A travel-point count above zero shows the event badge with that
 * resource's icon and count. Otherwise the plain badge shows the free-point count and hides when
 * the count is zero.
 */
using UnityEngine;
using System;
using LinqWrapper;

public class GachaPage_Free : GachaPageBase
{
	[SerializeField]	private GameObject		badge;
	[SerializeField]	private UILabel			badge_label;
	[SerializeField]	private GameObject		ev_badge;
	[SerializeField]	private UICustomLabel	ev_badge_icon;
	[SerializeField]	private UILabel			ev_badge_num;

	public override GachaTabDef Tab
	{
		get{ return GachaTabDef.Free; }
	}

	/// <summary>
	/// Returns true only for travel-point resources: travel points, or gacha tickets flagged
	/// is_travel_point. Free gacha points only raise max_num.
	/// </summary>
	bool GetBadgeNum(SvGachaState state, ref int max_num, ref int ev_max_num)
	{
		if (state.item_category == ItemDef.TRAVEL_POINT)	// トラベルポイント
		{
			ev_max_num = Mathf.Max(ev_max_num, GachaUtil.GetPlayableNumPerResource(state));
			return true;
		}
		else if (state.item_category == ItemDef.GACHA_TICKET)
		{
			var item = BaseDataManager.GetGachaTicketData(state.item_category, state.item_id);
			if (item.is_travel_point > 0)
			{
				ev_max_num = Mathf.Max(ev_max_num, GachaUtil.GetPlayableNumPerResource(state));
				return true;
			}
		}
		else if (state.item_category == ItemDef.FREE_GACHA_POINT)
		{
			max_num = Mathf.Max(max_num, GachaUtil.GetPlayableNumPerResource(state));
		}

		return false;
	}

	public void CalcBadgeNum()
	{
		int max_num = 0;
		int ev_max_num = 0;

		// The state of the last pack that matched a travel-point resource supplies the event
		// badge's icon.
		SvGachaState   last_state = null;
		foreach (var content in Contents)
		{
			foreach (var pack in content.GachaPack)
			{
				// UseGachaType2 decides which of the pack's two states is counted, and the other
				// state is ignored.
				if (GachaUtil.UseGachaType2(pack))
				{
					if (GetBadgeNum(pack.state_2, ref max_num, ref ev_max_num))
					{
						last_state = pack.state_2;
					}
				}
				else
				{
					if (GetBadgeNum(pack.state_1, ref max_num, ref ev_max_num))
					{
						last_state = pack.state_1;
					}
				}
			}
		}

		if (0 < ev_max_num && last_state != null)
		{
			badge.SetActive(false);
			ev_badge.SetActive(true);

			ev_badge_icon.Clear();
			ev_badge_icon.SetTagText(IconTagDef.Get_20(last_state.item_category, last_state.item_id));
			var text = string.Format(Localization.Get("GACHA_NUM"), ev_max_num);
			// Trailing spaces left by the localized format are trimmed.
			text = text.TrimEnd(' ');
			ev_badge_num.text = text;
		}
		else
		{
			ev_badge.SetActive(false);
			badge_label.text = max_num.ToString();
			badge.SetActive(0 != max_num);
		}
	}
}
