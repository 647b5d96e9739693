/*
 * Dialog that lists league replay logs in a dynamic scroll list and hands each visible cell its
 * log. Cells are set up as they scroll in and disposed as they scroll out. A cache of the visible
 * cells, keyed by list index, lets the window chain their anchors in index order and close them
 * all at once. It also starts replays and friend visits for its cells, and destroys itself when
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeagueReplayLogWindow : WindowContentBase
{
	[SerializeField]
	private UIDynamicContent m_log_list;

	[SerializeField]
	private GameObject[] m_prefabs;

	[SerializeField]
	private GameObject m_no_log;

	private LeagueCommonData m_comm;

	private SvLeagueReplayLog[] m_replay_log;

	private League.Type m_league_type;

	private Dictionary<int, LeagueReplayLogCell> m_cell_caches;

	/// <summary>
	/// Both Create overloads load the same prefab, set the title, run the matching Init and open
	/// the window. This one keeps the common data, so visits are routed through it.
	/// </summary>
	public static LeagueReplayLogWindow Create(LeagueCommonData comm, SvLeagueReplayLog[] replay_log)
	{
		LeagueReplayLogWindow result = WindowBase.Create<LeagueReplayLogWindow>("Assets/Resources/Prefabs/Interfaces/League/league_replay_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		result.SetTitle(Localization.Get("LEAGUE_REPLAY_WINDOW_TITLE"));
		result.Init(comm, replay_log);
		result.Open();
		return result;
	}

	public static LeagueReplayLogWindow Create(League.Type m_league_type, SvLeagueReplayLog[] replay_log)
	{
		LeagueReplayLogWindow result = WindowBase.Create<LeagueReplayLogWindow>("Assets/Resources/Prefabs/Interfaces/League/league_replay_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		result.SetTitle(Localization.Get("LEAGUE_REPLAY_WINDOW_TITLE"));
		result.Init(m_league_type, replay_log);
		result.Open();
		return result;
	}

	public void Init(LeagueCommonData comm, SvLeagueReplayLog[] replay_log)
	{
		m_comm = comm;
		Init(m_comm.LeagueType, replay_log);
	}

	/// <summary>
	/// An empty array skips list setup and shows the no-log object instead. The cell prefab is
	/// picked by using the league type's integer value as an index into m_prefabs.
	/// </summary>
	public void Init(League.Type league_type, SvLeagueReplayLog[] replay_log)
	{
		m_replay_log = replay_log;
		m_league_type = league_type;
		m_cell_caches = new Dictionary<int, LeagueReplayLogCell>();
		bool has_log = m_replay_log.Length > 0;
		if (has_log)
		{
			m_log_list.prefab = m_prefabs[(int)m_league_type];
			m_log_list.Initialize(m_replay_log.Length, ScrollInEvent, ScrollOutEvent);
		}
		m_no_log.gameObject.SetActive(!has_log);
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	/// <summary>
	/// Closes every cell currently scrolled in; cells call this when the list is dragged or
	/// scrolled.
	/// </summary>
	public void CloseCell()
	{
		foreach (LeagueReplayLogCell value in m_cell_caches.Values)
		{
			value.Close();
		}
	}

	public void OpenReplayLog(SvLeagueReplayLog replay_log)
	{
		string atk_name = replay_log.atk_player.name;
		string def_name = replay_log.def_player.name;
		// The replay event flag is set before the replay starts. PvP runs the stored commands in
		// battle, and other types open the Grand Arena replay window.
		if (m_league_type == League.Type.PvP)
		{
			League.Event.ReplayLog = League.Event.REPLAY_LOG.PvP_Top;
			BtlStart.StartPvPReplay(atk_name, def_name, replay_log.pvp_log.atk_party, replay_log.pvp_log.def_party, replay_log.pvp_log.replay_cmd, false);
		}
		else
		{
			League.Event.ReplayLog = League.Event.REPLAY_LOG.GA_Top;
			GrandArenaReplayWindow.Open(replay_log);
		}
	}

	public void VisitFriend(SvLeagueReplayLogPlayer player)
	{
		// Only windows built with common data route visits through it, because the type-only
		// Create leaves m_comm null.
		if (m_comm != null)
		{
			m_comm.VisitFriend(player.user_id, player.name, player.level);
		}
		else
		{
			FriendUtil.VisitFriend(player.user_id, player.name, player.level);
		}
	}

	private void UpdateCellAnchor()
	{
		Transform prev_anchor = null;
		// Chains the visible cells by index: the lowest anchors to nothing and each later one to
		// the previous cell's next anchor. Example: cached indices 3, 4 and 5 give 3 no anchor, 4
		// anchored to 3 and 5 anchored to 4.
		foreach (KeyValuePair<int, LeagueReplayLogCell> item in m_cell_caches.OrderBy((KeyValuePair<int, LeagueReplayLogCell> cell) => cell.Key))
		{
			item.Value.SetAnchor(prev_anchor);
			prev_anchor = item.Value.m_next_anchor;
		}
	}

	private void ScrollInEvent(int index, Transform go)
	{
		LeagueReplayLogCell cell = go.GetComponent<LeagueReplayLogCell>();
		cell.Setup(this, m_replay_log[index]);
		// Dictionary.Add throws if the index is already cached, so each scroll-in must be paired
		// with a scroll-out.
		m_cell_caches.Add(index, cell);
		UpdateCellAnchor();
	}

	private void ScrollOutEvent(int index, Transform go)
	{
		LeagueReplayLogCell cell = go.GetComponent<LeagueReplayLogCell>();
		// Deck icons are cleared before the cell leaves the cache, and the anchor chain is then
		// rebuilt without it.
		cell.Dispose();
		m_cell_caches.Remove(index);
		UpdateCellAnchor();
	}
}
