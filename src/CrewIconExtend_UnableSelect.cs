/*
 * Marks a crew icon as not selectable. Apply resets the alternator, then walks the flags that
 * ToEnumArray_enum32 yields for situation. The first recognised flag either calls DisableButton or
 * calls DisableColor, and writes a localized reason into the state label. The component stays
 * enabled only when a flag matched, so Apply must run again after situation changes.
 */
using UnityEngine;

[RequireComponent(typeof(CrewIcon))]
public class CrewIconExtend_UnableSelect
    : IconExtend_UnableSelect
{
	/***********************************************************/
	/* プロパティ                                              */
	/***********************************************************/
	[System.Flags]
	public enum Situation
	{
		/// <summary>
		/// Bit flags, so both reasons can be held at once; None leaves the icon selectable.
		/// </summary>
		None					= 0,
		OverFlow				= 1 << 0, // 編成上限オーバー
		RentalFixed				= 1 << 1, // レンタル戦力固定
	}

	public Situation situation;

	/***********************************************************/
	/* メソッド                                                */
	/***********************************************************/
	public override void Apply()
	{
		if (altenator != null)
		{
			altenator.ResetTweenDefault();
		}

		bool isEnableScript = false;

		// The break makes the first matching element decide, and elements that are neither flag
		// are skipped.
		var situations = BitEnumExtension.BitEnum.ToEnumArray_enum32<Situation>(situation);
		foreach (var data in situations)
		{
			// 編成上限オーバー
			if (data == Situation.OverFlow)
			{
				DisableButton();
				target.m_state_label.text = Localization.Get("RESULT_CREW_COUNT_OVER");
				isEnableScript = true;
				break;
			}

			// レンタル戦力固定中
			if (data == Situation.RentalFixed)
			{
				DisableColor();
				target.m_state_label.text = Localization.Get("RENTAL_UNABLE_SELECT_CREW_SUMMARY");
				// Only this case switches the label on; the OverFlow case sets its text without
				// touching whether the label is active.
				target.m_state_label.gameObject.SetActive(true);
				isEnableScript = true;
				break;
			}
		}

		enabled = isEnableScript;
	}
}
