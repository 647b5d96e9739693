/*
 * Holds static data about how other players used this player's units, and shows it once in a
 * dialog. Callers set the borrow count and the item rewards, and Check then either shows the
 * dialog or finishes at once. End runs after the dialog closes or right away when there is nothing
 * to show. It sets s_done, which this class never resets, so HasInfo stays false afterwards.
 */
using System;
using UnityEngine;

public class HelpedInfo
{
	private static bool s_done = false;
	/// <summary>
	/// -1 means no count has been set; HasInfo needs a value above zero.
	/// </summary>
	private static int s_borrowed_num = -1;
	private static SvItemData[] s_item_reward_list;
	
	public static void SetItemRewardList(SvItemData[] item_reward_list)
	{
		HelpedInfo.s_item_reward_list = item_reward_list;
	}
	
	public static void SetBorrowedNum(int borrowed_num)
	{
		HelpedInfo.s_borrowed_num = borrowed_num;
	}

	public static bool IsDone()
	{
		return HelpedInfo.s_done;
	}

	public static void Check()
	{
		if (HasInfo())
		{
			string str = string.Empty;
			foreach (SvItemData item_data in s_item_reward_list)
			{
				// Adds one line per reward, an icon tag followed by the amount; for example, items
				// of 3 and 10 give two lines.
				str += string.Format("{0}{1}\n", IconTagDef.Get_24(item_data.category, item_data.id), item_data.num);
			}
			UIDialogData d = new UIDialogData(Localization.Get("HELPED_INFO_TITLE"),
                String.Format(Localization.Get("HELPED_INFO_CONTEXT"), s_borrowed_num, str),
                DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), null);
			System.Action<WindowResponse.Reply> OnComplete = delegate(WindowResponse.Reply reply) { End(); };
			// The final false is passed through to DialogMessage.Open.
			DialogMessage.Open(d, null, OnComplete, false);
		}
		else
		{
			End();
		}
	}
	
	public static bool HasInfo()
	{
		return (0 < s_borrowed_num) && (0 < s_item_reward_list.Length) && !s_done;
	}

	private static void End()
	{
		HelpedInfo.s_done = true;
		HelpedInfo.s_item_reward_list = null;
		HelpedInfo.s_borrowed_num = -1;
	}
}
