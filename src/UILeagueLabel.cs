/*
 * Provides NGUI league widgets. UILeagueButton assigns a click handler and records each configured
 * button in a shared static list, so a click can hide every other button's highlight effect and
 * show its own. UILeagueLabel writes the icon tag, rank and optional block into one tagged label.
 * UILeagueLabelWithIcon splits these into separate widgets. Both label classes fall back to the
 * not-entered text and apply the league type's background to every sprite in m_bg.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class UILeagueButton : MonoBehaviour
{
	[SerializeField]
	private UIButton m_button;
	[SerializeField]
	private GameObject m_eff;
	[SerializeField]
	private bool m_ignore_eff;

	/// <summary>
	/// Each SetEventClick call appends the button, so it can appear more than once, and entries
	/// stay until ClearCache. A duplicate only means that the effect is set twice in each loop.
	/// </summary>
	public static List<UILeagueButton> s_cache = new List<UILeagueButton>();

	public bool IsActive()
	{
		return m_button.gameObject.activeSelf;
	}

	public void SetActive(bool active)
	{
		m_button.gameObject.SetActive(active);
	}

	public void SetEnable(bool enable)
	{
		m_button.isEnabled = enable;
	}

	/// <summary>
	/// The button starts without its effect, and any earlier click handler is replaced.
	/// </summary>
	public void SetEventClick(System.Action clicked)
	{
		SetActiveEff(false);
		s_cache.Add(this);
		m_button.onClick.Clear();
		EventDelegate.Add(m_button.onClick, () =>
		{
			// Buttons with m_ignore_eff leave every highlight unchanged when clicked.
			if (!m_ignore_eff)
			{
				HideEffAll();
				SetActiveEff(true);
			}
			SeManager.PlaySelect();
			clicked();
		});
	}

	public void SetActiveEff(bool active)
	{
		if (m_eff != null)
		{
			m_eff.SetActive(active);
		}
	}

	/// <summary>
	/// Only the given button shows its effect; passing null hides the effect on every cached
	/// button.
	/// </summary>
	public static void SelectEff(UILeagueButton button)
	{
		for (int i = 0; i < s_cache.Count; ++i)
		{
			s_cache[i].SetActiveEff(button == s_cache[i]);
		}
	}

	private static void HideEffAll()
	{
		for (int i = 0; i < s_cache.Count; ++i)
		{
			s_cache[i].SetActiveEff(false);
		}
	}

	public static void ClearCache()
	{
		s_cache.Clear();
	}
}

public class UILeagueLabel : MonoBehaviour
{
	[SerializeField]
	private UICustomLabel m_rank;
	[SerializeField]
	private UISprite[] m_bg;
	[SerializeField]
	private bool m_rank_with_block;

	public void SetLeagueData(League.Type type, SvUserLeagueData data)
	{
		if (data != null)
		{
			SetRank(data);
			SetBgSprite(type);
		}
		else
		{
			SetDefault(type);
		}
	}

	private void SetDefault(League.Type type)
	{
		if (m_rank)
		{
			m_rank.text = LeagueUtil.GetNotEntryText();
		}
		SetBgSprite(type);
	}

	private void SetRank(SvUserLeagueData data)
	{
		if (!m_rank)
		{
			return;
		}

		StringBuilder builder = new StringBuilder();
		// A non-entered league id still yields a record, but it shows the not-entered text instead
		// of icon, rank and block.
		if (LeagueUtil.IsEntry(data.league_id))
		{
			builder.Append(IconTagDef.League.Get_24(data.league_id));
			builder.Append(LeagueUtil.GetRankText(data.rank));
			if (m_rank_with_block)
			{
				builder.Append(LeagueUtil.GetBlockNameText(data.block_name, true));
			}
		}
		else
		{
			builder.Append(LeagueUtil.GetNotEntryText());
		}
		m_rank.SetTagText(builder.ToString());
	}

	private void SetBgSprite(League.Type type)
	{
		if (m_bg == null)
		{
			return;
		}
		for (int i = 0; i < m_bg.Length; ++i)
		{
			// The sprite name depends only on the league type, so every background gets the same
			// name.
			m_bg[i].spriteName = LeagueUtil.GetLeagueBgSpriteFixed(type);
		}
	}
}

public class UILeagueLabelWithIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite m_icon;
	[SerializeField]
	private UILabel m_rank;
	[SerializeField]
	private UILabel m_block;
	[SerializeField]
	private bool m_block_wrap_on;
	[SerializeField]
	private UISprite[] m_bg;

	public void SetLeagueData(League.Type type, SvUserLeagueData data)
	{
		// Data that is present but not entered is treated like null here, which clears the icon
		// and block fields.
		if (data != null && LeagueUtil.IsEntry(data.league_id))
		{
			SetIconSprite(data.league_id);
			SetRank(data);
			SetBlock(data.block_name);
			SetBgSprite(type);
		}
		else
		{
			SetDefault(type);
		}
	}

	private void SetDefault(League.Type type)
	{
		if (m_icon)
		{
			m_icon.spriteName = string.Empty;
		}
		if (m_block)
		{
			m_block.text = string.Empty;
		}
		if (m_rank)
		{
			m_rank.text = LeagueUtil.GetNotEntryText();
		}
		SetBgSprite(type);
	}

	private void SetIconSprite(int league_id)
	{
		if (m_icon)
		{
			m_icon.spriteName = LeagueUtil.GetLeagueIconSprite(league_id);
		}
	}

	private void SetRank(SvUserLeagueData data)
	{
		if (m_rank)
		{
			m_rank.text = LeagueUtil.GetRankText(data.rank);
		}
	}

	private void SetBlock(string block)
	{
		if (m_block)
		{
			m_block.text = LeagueUtil.GetBlockNameText(block, m_block_wrap_on);
		}
	}

	private void SetBgSprite(League.Type type)
	{
		if (m_bg == null)
		{
			return;
		}
		for (int i = 0; i < m_bg.Length; ++i)
		{
			m_bg[i].spriteName = LeagueUtil.GetLeagueBgSpriteFixed(type);
		}
	}
}
