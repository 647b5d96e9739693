/*
 * Shows one replay-log entry for a league battle, split into an attacker side and a defender side
 * that each show name, rank, overall result and a deck. Setup, called by LeagueReplayLogWindow
 * when the cell scrolls in, stores the log and fills in names and results. Open loads the decks,
 * and for non-PvP logs the tabs pick which round's decks and round result are shown. Buttons send
 * replay and player-visit requests back to the owning window, and drags or scrolls ask the window
 * to close every cell.
 */
using System;
using System.Linq;
using UnityEngine;

public class LeagueReplayLogCell : OpenAjustCell
{
	/// <summary>
	/// Groups the widgets for one side of the battle so the attacker and the defender share the
	/// same filling code.
	/// </summary>
	[Serializable]
	private class PlayerInfo
	{
		[SerializeField]
		private UILabel[] m_names;

		[SerializeField]
		private UILabel m_rank;

		[SerializeField]
		private UILabel m_btl_result;

		[SerializeField]
		private UISprite m_btl_result_bg;

		[SerializeField]
		private UILabel m_round_result;

		[SerializeField]
		private UIButton m_button_visit;

		[SerializeField]
		private UIDeckList m_deck_list;

		private SvLeagueReplayLogPlayer m_player_data;

		/// <summary>
		/// The handler reads m_player_data at click time, not when bound, so Awake can bind it
		/// before Setup supplies any player.
		/// </summary>
		public void SetEventVisit(Action<SvLeagueReplayLogPlayer> event_visit)
		{
			m_button_visit.onClick.Clear();
			EventDelegate.Add(m_button_visit.onClick, delegate
			{
				event_visit(m_player_data);
			});
		}

		public void SetPlayerData(SvLeagueReplayLogPlayer player_data, bool is_win)
		{
			m_player_data = player_data;
			// Every name label gets the same text, so the prefab can show the name in several
			// places.
			for (int i = 0; i < m_names.Length; i++)
			{
				m_names[i].text = m_player_data.name;
			}
			m_rank.text = string.Format(Localization.Get("LEAGUE_REPLAY_CELL_RANK"), LeagueUtil.GetRankText(m_player_data.rank));
			string text;
			string spriteName;
			if (is_win)
			{
				spriteName = SPRITE_NAME.BG_WIN;
				text = Localization.Get("LEAGUE_REPLAY_CELL_WIN");
			}
			else
			{
				spriteName = SPRITE_NAME.BG_LOSE;
				text = Localization.Get("LEAGUE_REPLAY_CELL_LOSE");
			}
			m_btl_result_bg.spriteName = spriteName;
			m_btl_result.text = text;
		}

		/// <summary>
		/// is_win is a three-way flag: -1 shows the no-battle text, 0 a loss and 1 a win; any other
		/// value leaves the round label empty.
		/// </summary>
		public void SetDeckData(SvShipAllData[] deck, int is_win)
		{
			m_deck_list.Clear();
			m_deck_list.Set(deck);
			string text = string.Empty;
			switch (is_win)
			{
			case -1:
				text = Localization.Get("LEAGUE_REPLAY_CELL_BATTLE_NONE");
				break;
			case 0:
				text = Localization.Get("LEAGUE_REPLAY_CELL_LOSE");
				break;
			case 1:
				text = Localization.Get("LEAGUE_REPLAY_CELL_WIN");
				break;
			}
			m_round_result.text = text;
		}

		public void Dispose()
		{
			m_deck_list.Clear();
		}
	}

	private class SPRITE_NAME
	{
		public const string BG_WIN = "log_win_tex";

		public const string BG_LOSE = "log_lose_tex";
	}

	[SerializeField]
	private League.Type m_type;

	[SerializeField]
	private PlayerInfo m_atk_player;

	[SerializeField]
	private PlayerInfo m_def_player;

	[SerializeField]
	private UIButton m_button_replay;

	[SerializeField]
	private UIToggle[] m_tabs;

	[SerializeField]
	private UILabel[] m_tab_names;

	[SerializeField]
	private UILabel m_btl_time;

	[SerializeField]
	private UIEventListener m_event_listener;

	[SerializeField]
	private UIButtonLock_Replay m_replay_lock;

	private LeagueReplayLogWindow m_window;

	private SvLeagueReplayLog m_replay_log;

	/// <summary>
	/// Returns the index of the first toggle that is on, or 0 when none is, so round one is the
	/// default.
	/// </summary>
	private int SelectTabIndex
	{
		get
		{
			for (int i = 0; i < m_tabs.Length; i++)
			{
				if (m_tabs[i].value)
				{
					return i;
				}
			}
			return 0;
		}
	}

	public override void Awake()
	{
		base.Awake();
		m_button_replay.onClick.Clear();
		EventDelegate.Add(m_button_replay.onClick, OnClicked_Replay);
		if (m_tabs != null && m_tabs.Any())
		{
			for (int i = 0; i < m_tabs.Length; i++)
			{
				// Takes a copy of i on each pass, because closures would otherwise share the
				// single for-loop variable and all see its final value.
				int tab_index = i;
				UIToggle tab = m_tabs[i];
				tab.onChange.Clear();
				EventDelegate.Add(tab.onChange, delegate
				{
					// onChange also fires when a toggle turns off; only the newly selected tab
					// reloads decks.
					if (tab.value)
					{
						SeManager.PlaySelect();
						OnClicked_Tab(tab_index);
					}
				});
				// Tab labels are numbered from 1, so tab 0 shows 1. m_tab_names must be at least
				// as long as m_tabs.
				m_tab_names[i].text = string.Format(Localization.Get("LEAGUE_REPLAY_CELL_TAB_NAME"), i + 1);
			}
		}
		m_atk_player.SetEventVisit(OnClicked_Visit);
		m_def_player.SetEventVisit(OnClicked_Visit);
		m_event_listener.onDrag = delegate
		{
			// Unity's bool conversion is false for a destroyed window as well as for null.
			if ((bool)m_window)
			{
				m_window.CloseCell();
			}
		};
		m_event_listener.onScroll = delegate
		{
			if ((bool)m_window)
			{
				m_window.CloseCell();
			}
		};
	}

	public override void Open()
	{
		// Decks are loaded before the cell opens, using whichever tab is on. Turning tab 0 on
		// afterwards reloads round one through the tab handler if that changes the selection.
		SetDeck();
		base.Open();
		ResetSelectTab();
	}

	public override void Close()
	{
		base.Close();
	}

	public void Dispose()
	{
		m_atk_player.Dispose();
		m_def_player.Dispose();
	}

	public void Setup(LeagueReplayLogWindow window, SvLeagueReplayLog replay_log)
	{
		m_window = window;
		m_replay_log = replay_log;
		bool is_atk_win = false;
		// PvP takes the attacker's win flag directly. Other types count the rounds the attacker
		// won, and two or more wins give the attacker the win label. Example: round results 1, 0,
		// 1 count 2, an attacker win.
		if (m_type == League.Type.PvP)
		{
			is_atk_win = m_replay_log.atk_player.is_win == 1;
		}
		else
		{
			int atk_win_count = 0;
			foreach (SvGARoundLogData round_log in replay_log.ga_log)
			{
				if (round_log.result == 1)
				{
					atk_win_count++;
				}
			}
			is_atk_win = atk_win_count > 1;
		}
		m_atk_player.SetPlayerData(m_replay_log.atk_player, is_atk_win);
		// The defender always gets the opposite flag, so exactly one side is labelled the winner.
		m_def_player.SetPlayerData(m_replay_log.def_player, !is_atk_win);
		m_btl_time.text = string.Format(Localization.Get("LEAGUE_PLINFO_LAST_ATK_TIME"), LeagueUtil.GetTimeText(replay_log.battle_date));
		// A can_replay value of 0 locks the replay button.
		m_replay_lock.LockViewing(replay_log.can_replay == 0);
	}

	private void SetDeck()
	{
		int atk_is_win = 0;
		int def_is_win = 0;
		SvShipAllData[] atk_party;
		SvShipAllData[] def_party;
		if (m_type == League.Type.PvP)
		{
			SvPvPReplayLogData pvp_log = m_replay_log.pvp_log;
			atk_party = pvp_log.atk_party;
			def_party = pvp_log.def_party;
			atk_is_win = m_replay_log.atk_player.is_win;
			def_is_win = m_replay_log.def_player.is_win;
		}
		else
		{
			// Decks come from the round picked by the tab, and the round result is split into
			// opposite flags for the two sides. A result of -1 shows no battle on both sides.
			SvGARoundLogData round_log = m_replay_log.ga_log[SelectTabIndex];
			atk_party = round_log.attack_party;
			def_party = round_log.defence_party;
			switch (round_log.result)
			{
			case -1:
				atk_is_win = -1;
				def_is_win = -1;
				break;
			case 1:
				atk_is_win = 1;
				def_is_win = 0;
				break;
			case 0:
				atk_is_win = 0;
				def_is_win = 1;
				break;
			}
		}
		m_atk_player.SetDeckData(atk_party, atk_is_win);
		m_def_player.SetDeckData(def_party, def_is_win);
	}

	private void ResetSelectTab()
	{
		if (m_tabs != null && m_tabs.Any())
		{
			m_tabs[0].value = true;
		}
	}

	private void OnClicked_Replay()
	{
		m_window.OpenReplayLog(m_replay_log);
	}

	private void OnClicked_Visit(SvLeagueReplayLogPlayer player)
	{
		m_window.VisitFriend(player);
	}

	private void OnClicked_Tab(int index)
	{
		SetDeck();
	}
}
