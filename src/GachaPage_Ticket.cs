/*
 * Ticket gacha tab. Its badge shows the total playable count across ticket kinds, and an empty
 * label appears when it has no contents.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GachaPage_Ticket : GachaPageBase
{
	[SerializeField]	private GameObject	badge;
	[SerializeField]	private UILabel		badge_label;
	[SerializeField]	private GameObject	empty_label;

	public override GachaTabDef Tab
	{
		get{ return GachaTabDef.Ticket; }
	}

	public void CalcBadgeNum()
	{
		// チケットの種類毎に格納
		var max_num = new Dictionary<int, int>();
		foreach (var content in Contents)
		{
			foreach (var pack in content.GachaPack)
			{
				// Both states of every pack are counted.
				CountBadge(ref max_num, pack.state_1);
				CountBadge(ref max_num, pack.state_2);
			}
		}

		// チケットの種類毎の最大値を合計して表示する
		if (0 < max_num.Count)
		{
			var badge_num = 0;
			foreach (var pair in max_num)
			{
				// Each ticket item_id counts once, at its largest value. Tickets 10 with a maximum
				// of 3 and 11 with a maximum of 2 give a badge of 5.
				badge_num += pair.Value;
			}

			if (badge_num <= 0)
			{
				badge.SetActive(false);
			}
			else
			{
				badge.SetActive(true);
				badge_label.text = badge_num.ToString();
			}
		}
		else
		{
			badge.SetActive(false);
		}

		if (0 < Contents.Count)
		{
			empty_label.SetActive(false);
		}
		else
		{
			empty_label.SetActive(true);
		}
	}

	void CountBadge(ref Dictionary<int, int> counter, SvGachaState state)
	{
		// チケット
		if (state.item_category == ItemDef.GACHA_TICKET)
		{
			var item = UserDataManager.GetItemData(state.item_category, state.item_id);
			// Tickets for which UserDataManager returns no item data are skipped.
			if (item != null)
			{
				if (counter.ContainsKey(state.item_id))
				{
					var old = counter[state.item_id];
					var num = GachaUtil.GetPlayableNumPerResource(state);
					if (old < num)
					{
						counter[state.item_id] = num;
					}
				}
				else
				{
					var num = GachaUtil.GetPlayableNumPerResource(state);
					counter[state.item_id] = num;
				}
			}
		}
	}
}
