/*
 * A component placed beside a ShipIcon that makes the icon look unselectable and labels why.
 * situation is a set of flags. Apply walks the flags that are set, stops at the first one it
 * handles, disables the button through DisableButton, and writes a localized reason into the
 * target's state label. The component stays enabled only if some flag was handled. DisableButton
 * swaps the click handler, so three reasons show a message when tapped and all others leave clicks
 * with no handler.
 */
using System;

/// <summary>
/// 艦船アイコンを触れないように見せる Extend.
/// </summary>
[UnityEngine.RequireComponent(typeof(ShipIcon))]
public class ShipIconExtend_UnableSelect : IconExtend_UnableSelect
{
	/// <summary>
	/// Each value is a single bit so reasons can be combined, for example AnotherDeck | GvgSortie =
	/// 4 | 16 = 20.
	/// </summary>
	[Flags]
	public enum Situation
	{
		None                    = 0,
		// 出撃艦船設定時、選択できる回数をオーバー.
		SortieSelectNoMore      = (1 << 0),
		// 出撃艦船設定時、選択できる艦船タイプを同時に選べる回数をオーバー.
		SortieSelectNoMoreType  = (1 << 1),
		// 別の艦隊で使われている.
		AnotherDeck             = (1 << 2),
		// GVG:別の艦隊で使われているため出撃できない.
		GvgDeck                 = (1 << 3),
		// GVG:すでに出撃しているため出撃できない.
		GvgSortie               = (1 << 4),
		// 別の防衛艦隊で使われている.
		AnotherDeckDefence      = (1 << 5),
		// 轟沈不能艦を含んでいるため出撃できない.
		BattleCondition         = (1 << 6)
	}

	// 触れない理由.
	public Situation situation;

	protected override void DisableButton()
	{
		base.DisableButton();

		// The whole value is compared with ==. A combined value such as SortieSelectNoMore |
		// AnotherDeck, which is 5, matches no branch, so the handler is cleared.
		if(situation == Situation.SortieSelectNoMore)
		{
			this.target.eventClicked = (icon) => {
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_OVER_REMAIN"));
			};
		}
		else if(situation == Situation.SortieSelectNoMoreType)
		{
			this.target.eventClicked = (icon) => {
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NOMORE_SHIP_KIND"));
			};
		}
		else if(situation == Situation.BattleCondition)
		{
			this.target.eventClicked = (icon) => {
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_BATTLE_CONDITION_NOT_CLEAR_SHIP"));
			};
		}
		else
		{
			this.target.eventClicked = null;
		}
	}
	public override void Apply()
	{
		bool apply_flag = false;

		ShipIcon is_target = (ShipIcon)this.target;
		// Each branch ends with break, so only the first handled flag in this array sets the
		// label.
		var array = BitEnumExtension.BitEnum.ToEnumArray_enum32<Situation>(situation);
		foreach(var sit in array)
		{
			if(sit == Situation.SortieSelectNoMore)
			{
				DisableButton();
				this.target.m_state_label.text = Localization.Get("SORTIE_SELECT_ICON_OVER_REMAIN");
				apply_flag = true;
				break;
			}
			else if(sit == Situation.SortieSelectNoMoreType)
			{
				DisableButton();
				// Shares the label text of SortieSelectNoMore; only the tap message in
				// DisableButton differs.
				this.target.m_state_label.text = Localization.Get("SORTIE_SELECT_ICON_OVER_REMAIN");
				apply_flag = true;
				break;
			}
			else if(sit == Situation.AnotherDeck)
			{
				DisableButton();
				// The helper's deck index is shown plus one, so index 0 displays as 1. This case
				// passes 3 as the first argument, and the defence case passes 4.
				this.target.m_state_label.text = string.Format(
					Localization.Get("SORTIE_SELECT_ICON_ANOTHER_DECK"),
					ShipUtil.GetAnotherDeckIndex(
						3,
						-1,
						is_target.m_sv_ship_all_data.key
					) + 1);
				apply_flag = true;
				break;
			}
			else if (sit == Situation.AnotherDeckDefence)
			{
				DisableButton();
				this.target.m_state_label.text = string.Format(
					Localization.Get("SORTIE_SELECT_ICON_ANOTHER_DECK"),
					ShipUtil.GetAnotherDeckIndex(
						4,
						-1,
						is_target.m_sv_ship_all_data.key
					) + 1);
				apply_flag = true;
				break;
			}
			else if(sit == Situation.GvgDeck)
			{
				DisableButton();
				this.target.m_state_label.text = Localization.Get("GVG_SORTIE_ICON_ANOTHER_DECK");
				apply_flag = true;
				break;
			}
			else if(sit == Situation.GvgSortie)
			{
				DisableButton();
				this.target.m_state_label.text = Localization.Get("GVG_SORTIE_ICON_ALREADY_SORTIE");
				apply_flag = true;
				break;
			}
			else if (sit == Situation.BattleCondition)
			{
				DisableButton();
				this.target.m_state_label.text = Localization.Get("SORTIE_SELECT_ICON_BATTLE_CONDITION_NOT_CLEAR");
				apply_flag = true;
				break;
			}
		}
		// Stays disabled when nothing matched, for example with None.
		enabled = apply_flag;
	}
}
