/*
 * Queues rental notices from the server and shows them to the player one at a time as OK-only
 * dialogs. Stack adds entries, and Check takes the next one and opens its dialog. That dialog's
 * reply callback calls Check again, so the dialogs chain until the queue is empty. IsDone stays
 * false while the chain runs, so callers can poll it. An entry whose hero cannot be resolved is
 * skipped without a dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム開始時のレンタル通知関連
/// </summary>
public class RentalInfo {
	/// <summary>
	/// レンタルマネージャ
	/// </summary>
	private static Queue<SvUserRentalInfo> s_queue = new Queue<SvUserRentalInfo>();

	/// <summary>
	/// レンタルマネージャ
	/// </summary>
	private static bool s_done = true;

	/// <summary>
	/// レンタル情報をキュー保存
	/// </summary>
	/// <param name="rental_infos"></param>
	public static void Stack(SvUserRentalInfo[] rental_infos)
	{
		// A null array adds nothing.
		if (rental_infos == null)
		{
			return;
		}

		foreach (var info in rental_infos)          
		{
			// An entry still waiting in the queue is not added twice. Once it has been dequeued,
			// the same entry can be stacked again.
			if (!s_queue.Contains(info))
			{
				s_queue.Enqueue(info);
			}
		}
	}

	/// <summary>
	/// 終了通知
	/// </summary>
	/// <returns></returns>
	public static bool IsDone()
	{
		return s_done;
	}

	/// <summary>
	/// 未処理情報があるか
	/// </summary>
	/// <returns></returns>
	public static bool HasInfo()
	{
		return (s_queue.Count > 0);
	}
    
	/// <summary>
	/// 最初からまとめて表示
	/// </summary>
	public static void Check()
	{
		if (HasInfo())
		{
			// Cleared for the whole chain, so IsDone reports false until a later Check finds the
			// queue empty.
			s_done = false;
			SvUserRentalInfo rental_info = s_queue.Dequeue();
			OpenDialog(rental_info);
		}
		else
		{
			// The chain ends only here, when Check runs with nothing left to show.
			s_done = true;
		}
	}

    /// <summary>
    /// レンタルダイアログ
    /// </summary>
    /// <param name="rental_info"></param>
    private static void OpenDialog(SvUserRentalInfo rental_info)
	{
		string hero_text = CreateHeroText(rental_info);
		if (!string.IsNullOrEmpty(hero_text))
		{
			// rental_info.context is used as a format string, and its {0} receives the hero text
			// built by CreateHeroText.
			UIDialogData data = new UIDialogData
			(
				rental_info.title,
				String.Format(rental_info.context, hero_text),
				DialogBase.Type.Confirm,
				Localization.Get("DIALOG_BUTTON_OK"),
				null
			);
            // The reply value is ignored, so any answer moves on to the next queued entry.
            Action<WindowResponse.Reply> action2 = (WindowResponse.Reply reply) => {
                Check();
            };
            DialogMessage.Open(data, null, action2, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
		}
		else
		{
			// Without hero text the entry gets no dialog, and the chain goes straight on to the
			// next one.
			Check();
		}
    }

	/// <summary>
	/// 英雄テキスト
	/// </summary>
	/// <param name="rental_info"></param>
	/// <returns></returns>
	private static string CreateHeroText(SvUserRentalInfo rental_info)
	{
		int hero_id = rental_info.hero_id;
		// An unknown hero id is logged as a warning and yields null, which makes OpenDialog skip
		// the entry.
		if(BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id))
		{
			int rarity = rental_info.rarity;
			int awakening_type = rental_info.awakening_type;
			int job_level = rental_info.job_level;

			SvHeroData base_data = BaseDataManager.GetBaseData().heroList[hero_id];
			if(base_data == null)
			{
				return null;
			}
			ClUnitTypeData unit_data = DataTableManager.GetData<ClUnitTypeData>(base_data.unit_type);
			if(unit_data == null)
			{
				return null;
			}
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

			// The job-changed state picks both the unit icon variant and which rarity icon tag is
			// used.
			bool is_jc = HeroUtil.IsJobChanged(job_level);
			string icon_tag = IconTagDef.Get_24(unit_data.unit_type, (ColorTypeDef)hero_data.color, HeroUtil.IsAwoken((HeroAwakeningTypeDef)awakening_type), is_jc);
			string name = HeroUtil.GetName(hero_id);
			string rarity_tag = (is_jc ? "<icon=font_rarity_icon_jc_24>" : "<icon=font_rarity_icon_24>");

			// The localized template gets {0} the unit icon tag, {1} the hero name, {2} the rarity
			// icon tag and {3} the numeric rarity.
			string text = String.Format(Localization.Get("RENTAL_INFO_DIALOG_HERO_DETAIL"), icon_tag, name, rarity_tag, rarity);
			return text;
		}
		else
		{
			Debug.LogWarning(string.Format("英雄ID:{0}は存在しません.", hero_id));
		}
		return null;
	}
}
