/*
 * Shows the login-bonus calendar for the month, marks today's entry, and after a short delay opens
 * LoginBonusGotWindow for today's reward and the next featured entry. Open fills the calendar
 * through SetupInfo, which also starts the delayed coroutine. Open then disables the window's
 * close button, and only the got-window's close callback turns it back on. As a result, the
 * calendar can be dismissed only after the got window is dismissed. Closing destroys the window
 * and runs the caller's callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class LoginBonusWindow : WindowContentBase
{
	[SerializeField]
	protected UIGrid m_calendar_grid;

	[SerializeField]
	protected UILabel m_chain_text;

	[SerializeField]
	protected UILabel m_attention_text;

	public event Action m_closed_delegate;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		this.DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		
		// コールバック
		if (this.m_closed_delegate != null)
		{
			this.m_closed_delegate();
		}
		this.m_closed_delegate = null;
	}

	public static LoginBonusWindow Open(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar, Action closed)
	{
		// 生成
		var window = WindowBase.Create<LoginBonusWindow>("Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_window.prefab");
		window.SetupInfo(today_bonus, bonus_calendar);
		if (closed != null)
		{
			window.m_closed_delegate = closed;
		}

		window.Open();

		// The coroutine started inside SetupInfo waits 0.5 s before opening the got window, so its
		// re-enable callback cannot run before this line disables the button.
		window.m_window.EnableCloseButton = false;

		return window;
	}


	public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar)
	{
		this.m_window.TitleText = string.Format(Localization.Get("LOGIN_BONUS_CAPTION"), today_bonus.month);
		this.m_attention_text.text = Localization.Get("LOGIN_BONUS_ATTENTION");

		// cur_index is a 1-based position in the calendar. A today_index or featured_index of 0
		// means that entry has not been found yet.
		int cur_index = 0;
		int today_index = 0;
		int featured_index = 0;
		SvLoginBonus featured_bonus = null;
		foreach (var item in bonus_calendar)
		{
			var icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
			GameObject icon_go = icon.gameObject;
			var t = icon_go.transform;
			t.parent = this.m_calendar_grid.transform;
			t.localScale = Vector3.one;
			// Icons are parented to the grid without resetting localPosition, because the grid
			// reposition below places them.
			icon.SetDepth(this.m_window.WindowSprite);

			var today = today_bonus.seq_no == item.seq_no;
			icon.SetItem(item, today, item.is_featured == 1);

			cur_index++;

			// today_index is updated after this check, so the today entry itself never qualifies.
			// Only the first featured entry after today is chosen. Example: today is at position 3
			// and featured entries are at 2 and 5, so featured_index becomes 5. If none follows
			// today, or today is not found, featured_bonus stays null and the got window hides its
			// next section.
			if (0 != today_index && 0 == featured_index && item.is_featured == 1)
			{
				featured_index = cur_index;
				featured_bonus = item;
			}

			if (today)
			{
				today_index = cur_index;
			}
		}

		this.m_chain_text.text = string.Format(Localization.Get("LOGIN_BONUS_CHAIN"), today_bonus.seq_no);
		this.m_calendar_grid.repositionNow = true;

		// The 1-based featured position is passed on as the next-day number shown in the got
		// window.
		this.StartCoroutine(OpenGotWindow(today_bonus, featured_bonus, featured_index));
	}

	private IEnumerator OpenGotWindow(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
	{
		// This fixed half-second delay comes before the got window appears over the calendar.
		yield return new WaitForSeconds(0.5f);
		LoginBonusGotWindow.Open(today_bonus, next_bonus, next_day, delegate()
		{
			this.m_window.EnableCloseButton = true;
		});
	}
}
