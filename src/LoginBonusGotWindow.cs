/*
 * Shows the rewards received from today's login bonus and, when one is given, a preview of the
 * next bonus, then tells the caller when it closes. Open builds the window from a prefab, fills it
 * through SetupInfo, stores the caller's callback and then shows it. The OK button closes the
 * window, OnClosed destroys it, and DestroyWindow runs the stored callback once and clears it.
 */
using UnityEngine;

public class LoginBonusGotWindow : WindowContentBase
{
	[SerializeField]
	protected UILabel m_got_item_text;
	
	[SerializeField]
	protected Transform m_got_item_icon_root;
	
	[SerializeField]
	protected UILabel m_next_item_caption;
	
	[SerializeField]
	protected UIGrid m_next_item_grid;

	[SerializeField]
	protected UIEventListener m_ok_button;

	[SerializeField]
	protected GameObject m_next_objects;

	/// <summary>
	/// Set only by Open, and only when a non-null callback is passed. DestroyWindow invokes it and
	/// then clears it, so a second DestroyWindow does not call it again.
	/// </summary>
	public event System.Action m_closed_delegate;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		// Assigning onClick with "=" replaces any earlier handler, so reopening the window does
		// not stack extra Close calls.
		this.m_ok_button.onClick = delegate(GameObject go)
		{
			this.Close();
		};

		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		// A closed window is destroyed, not hidden, so each display needs a new Open.
		this.DestroyWindow();
	}

	public override void DestroyWindow()
	{
		// Base destruction runs first, so the caller's callback fires after the window is already
		// torn down.
		base.DestroyWindow();
		
		// コールバック
		if (this.m_closed_delegate != null)
		{
			this.m_closed_delegate();
		}
		this.m_closed_delegate = null;
	}

	public static LoginBonusGotWindow Open(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day, System.Action closed)
	{
		// 生成
		var window = WindowBase.Create<LoginBonusGotWindow>("Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_got_window.prefab");
		// SetupInfo runs before Open, so labels and icons are filled before the window becomes
		// visible.
		window.SetupInfo(today_bonus, next_bonus, next_day);
		if (closed != null)
		{
			window.m_closed_delegate = closed;
		}

		window.Open();

		return window;
	}


	public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
	{
		this.m_window.TitleText = Localization.Get("LOGIN_BONUS_TODAY_CAPTION");

		// With a null next_bonus the whole next-reward group is hidden and next_day is ignored.
		if (next_bonus != null)
		{
			this.m_next_item_caption.text = string.Format(Localization.Get("LOGIN_BONUS_NEXT_DAY"), next_day);

			foreach (var item in next_bonus.reward_list)
			{
				var icon = IconBase.Create<ItemIcon>(IconType.Item);
				icon.SetItem(item);
				icon.SetButtonStyle(false);
				var t = icon.transform;
				t.parent = this.m_next_item_grid.transform;
				t.localPosition = Vector3.zero;
				t.localScale = Vector3.one;
			}

			// Repositioning is requested once, after every icon is parented, so the grid lays them
			// out in a single pass.
			this.m_next_item_grid.repositionNow = true;
		}
		else
		{
			this.m_next_objects.SetActive(false);
		}

		var got_item_icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
		// Only an is_featured value of exactly 1 marks the icon as featured.
		got_item_icon.SetItem(today_bonus, false, today_bonus.is_featured == 1);
		got_item_icon.SetDepth(5);
		var icon_trans = got_item_icon.transform;
		icon_trans.parent = this.m_got_item_icon_root;
		icon_trans.localPosition = Vector3.zero;
		icon_trans.localScale = Vector3.one;

		string got_item_str = string.Empty;
		foreach (var item in today_bonus.reward_list)
		{
			// Each reward adds one line, for example "NameA×3\nNameB×1\n". TrimEnd then removes
			// the final newline, and an empty reward_list leaves the label empty.
			got_item_str = got_item_str + ItemUtil.GetItemName(item.category, item.id) + "×" + item.num + "\n";
		}

		got_item_str = got_item_str.TrimEnd('\n');
		this.m_got_item_text.text = got_item_str;
	}
}
