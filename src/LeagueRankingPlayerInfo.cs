/*
 * Shows a dialog with one ranked player's league details: name, level, hero icon, the newest
 * league result, earlier-term history lines and the player's decks. Create picks the PvP prefab
 * for PvP leagues and the arena prefab for any other type, then runs Init before Open, so every
 * label is filled before the window shows. Init sorts the server history newest first before the
 * current-data and history steps read it by index. Awake hides both button groups and Init turns
 * on at most one of them, and the visit and friend buttons act on the player that Init stored.
 */
using System;
using UnityEngine;

public class LeagueRankingPlayerInfo : WindowContentBase
{
	private const string Path_UI_PVP = "Assets/Resources/Prefabs/Interfaces/League/league_user_info_pvp.prefab";
	private const string Path_UI_ARENA = "Assets/Resources/Prefabs/Interfaces/League/league_user_info_arena.prefab";

	#region

	public static LeagueRankingPlayerInfo Create(LeagueCommonData comm, SvLeagueRankingPlayer player, int league_id, GameGetLeaguePlayerInfoResponse resp)
	{
		var path = League.Type.PvP == comm.LeagueType ? Path_UI_PVP : Path_UI_ARENA;
		var ins = WindowBase.Create<LeagueRankingPlayerInfo>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		ins.SetTitle(Localization.Get("LEAGUE_PLINFO_WINDOW_TITLE"));
		ins.Init(comm, player, league_id, resp);
		ins.Open();
		return ins;
	}

	#endregion

	#region

	/// <summary>
	/// All button groups start hidden so Init only has to enable the one that applies. Click lists
	/// are cleared before each Add, so every button ends up with the single handler added here.
	/// </summary>
	private void Awake()
	{
		foreach (var go in m_btn_root)
			go.SetActive(false);

		foreach (var btn in m_button_visit)
		{
			btn.onClick.Clear();
			EventDelegate.Add(btn.onClick, OnClicked_Visit);
		}

		m_button_friend.onClick.Clear();
		EventDelegate.Add(m_button_friend.onClick, OnClicked_RequestFriend);
	}

	#endregion

	#region UI

	/// <summary>閉じ終わった時</summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed, not kept for reuse, once its close has finished.
		DestroyWindow();
	}

	protected void OnClicked_Visit()
	{
		m_comm.VisitFriend(m_player.user_id, m_player.name, m_player.level);
	}

	protected void OnClicked_RequestFriend()
	{
		m_comm.RequestFriend(m_player.user_id, m_player.name);
	}

	#endregion

	#region

	public void Init(LeagueCommonData comm, SvLeagueRankingPlayer player, int league_id, GameGetLeaguePlayerInfoResponse resp)
	{
		m_comm = comm;
		m_player = player;

		m_name.text = m_player.name;
		m_level.text = LeagueUtil.GetLvText(player.level);
		LeagueUtil.CreateHeroIcon(m_icon_root, player);

		// SetCurrentData sorts this array in place, so it must run before SetHistoryData, which
		// pairs history[i] with TermAll[i] by position.
		var history = resp.history;
		SetCurrentData(player, history);
		// The entry flag comes from the league being viewed (league_id), not from the player's own
		// history.
		SetHistoryData(player, history, resp.last_attack_time, LeagueUtil.IsEntry(league_id));
		// PvP shows one party; every other league type shows three, filling deck slots 0 to 2.
		if (League.Type.PvP == m_comm.LeagueType)
		{
			SetHeroDeckList(resp.party1);
		}
		else
		{
			SetHeroDeckList(resp.party1, resp.party2, resp.party3);
		}

		if (player.user_id == UserDataManager.UserID)
		{
			foreach (var go in m_btn_root)
				go.SetActive(false);
		}
		else
		{
			// Slot 0 is used only when the top league is selected and it is not the local player's
			// league; every other case, including older leagues, uses slot 1.
			var is_current = m_comm.SelectedLeagueID == m_comm.TopLeagueID;
			if (is_current && false == m_comm.IsSelectedPlayerLeague)
			{
				m_btn_root[0].SetActive(true);
			}
			else
			{
				m_btn_root[1].SetActive(true);
			}
		}
	}

	private void SetCurrentData(SvLeagueRankingPlayer player, SvUserLeagueData[] history)
	{
		if (null != history && 0 < history.Length)
		{
			// 新しい結果順に
			Array.Sort(history, (SvUserLeagueData a, SvUserLeagueData b) => { return b.term_id - a.term_id; });
			var last_data = history[0];
			// A latest entry that fails IsEntry hides the icon, and the rank and point labels keep
			// their prefab text.
			var is_entry = LeagueUtil.IsEntry(last_data.league_id);
			if (is_entry)
			{
				m_current_league_icon.spriteName = LeagueUtil.GetLeagueIconSprite(last_data.league_id);
				m_current_rank.text = LeagueUtil.GetRankText(last_data.rank);
				m_current_point.text = LeagueUtil.GetPointText(last_data.point);
			}
			else
			{
				m_current_league_icon.gameObject.SetActive(false);
			}
		}
		else
		{
			m_current_league_icon.gameObject.SetActive(false);
		}
	}

	private void SetHistoryData(SvLeagueRankingPlayer player, SvUserLeagueData[] history, long last_attack_time, bool is_entry)
	{
		// リーグに参加中の場合
		if (is_entry)
		{
			// Rank and point come from the ranking row stored by Init, not from history.
			m_old_rank.text = LeagueUtil.GetRankText(m_player.rank);
			m_old_point.text = LeagueUtil.GetPointText(m_player.point);
			m_old_atk_time.text = string.Format(Localization.Get("LEAGUE_PLINFO_LAST_ATK_TIME"), LeagueUtil.GetTimeText(last_attack_time));
			m_deck_title.text = string.Format(Localization.Get("LEAGUE_PLINFO_LAST_ATK_DECK"), m_comm.SelectedTerm.name);
			SetHistory(history);
		}
		else
		{
			// Without an entry the same labels are filled from fixed inputs: rank -1, point 0 and
			// attack time -1.
			m_old_rank.text = LeagueUtil.GetRankText(-1);
			m_old_point.text = LeagueUtil.GetPointText(0);
			m_old_atk_time.text = string.Format(Localization.Get("LEAGUE_PLINFO_LAST_ATK_TIME"), LeagueUtil.GetTimeText(-1));
			m_deck_title.text = string.Format(Localization.Get("LEAGUE_PLINFO_LAST_ATK_DECK"), m_comm.SelectedTerm.name);
			SetHistory(history);
		}
	}

	private void SetHistory(SvUserLeagueData[] history)
	{
		// Every log label is blanked first, so labels past the filled range stay empty.
		for (int i = 0; i < m_logs.Length; i++)
		{
			m_logs[i].SetTagText(string.Empty);
		}

		// 1行目を消化
		var term_all = m_comm.TermAll;
		// Row 0 of TermAll pairs with history[0], which the current-data area already shows; with
		// one term or fewer there are no older rows to list.
		if (term_all.Length <= 1)
		{
			m_log_none.SetActive(true);
		}
		else
		{
			// 2行からログに反映
			for (int terms = 1; terms < term_all.Length; terms++)
			{
				if (terms >= term_all.Length)
					break;

				// Term index t goes to log label t-1. With 4 terms and 2 labels, terms 1 and 2
				// fill labels 0 and 1, and term 3 stops the loop.
				var logs = terms - 1;
				if (logs >= m_logs.Length)
					break;

				var terms_table = term_all[terms];
				var label = m_logs[logs];
				string text;
				// まだ参加してない場合は何も表示しとく
				if (null != history && terms < history.Length)
				{
					var log = history[terms];
					string leagueName = IconTagDef.League.Get_24(log.league_id);
					string blockName = LeagueUtil.GetBlockNameText(log.block_name, false);
					string ranking_txt = LeagueUtil.GetRankText(log.rank);
					text = string.Format(Localization.Get("LEAGUE_PLINFO_HISTORY"), terms_table.name, leagueName, blockName, ranking_txt);
				}
				else
				{
					text = string.Format(Localization.Get("LEAGUE_PLINFO_HISTORY"), terms_table.name, " ", "", LeagueUtil.GetRankText(-1));
				}
				label.SetTagText(text);

			}

			m_log_none.SetActive(false);
		}
	}

	/// <summary>
	/// Parties map to m_deck_list by index, and a null or empty party leaves its slot as it is.
	/// </summary>
	private void SetHeroDeckList(params SvShipAllData[][] party)
	{
		var valid_party = false;

		for (int i = 0; i < party.Length; i++)
		{
			if (null == party[i])
				continue;

			if (0 < party[i].Length)
			{
				m_deck_list[i].Set(party[i]);
				valid_party = true;
			}
		}

		// Only when no party has members are all slots hidden and the empty-deck object shown;
		// otherwise that object is hidden.
		if (false == valid_party)
		{
			for (int d = 0; d < m_deck_list.Length; d++)
			{
				m_deck_list[d].gameObject.SetActive(false);
			}
		}
		m_deck_none.gameObject.SetActive(false == valid_party);
	}

	#endregion


	[SerializeField]
	private UILabel m_name;												//	名前.
	[SerializeField]
	private UILabel m_level;											//	レベル.
	[SerializeField]
	private UISprite m_current_league_icon;								//	リーグアイコン.
	[SerializeField]
	private UILabel m_current_rank;										//	今回期間のランク順位.
	[SerializeField]
	private UILabel m_current_point;									//	今回期間のポイント.
	[SerializeField]
	private Transform m_icon_root;


	[SerializeField]
	private UICustomLabel[] m_logs;

	[SerializeField]
	private GameObject m_log_none;

	[SerializeField]
	private UILabel m_old_atk_time;
	[SerializeField]
	private UILabel m_old_rank;
	[SerializeField]
	private UILabel m_old_point;
	[SerializeField]
	private UILabel m_deck_title;

	[SerializeField]
	private GameObject[] m_btn_root;


	[SerializeField]
	private UIButton[] m_button_visit;							//	相手のフレンド部屋へ行く.
	[SerializeField]
	private UIButton m_button_friend;													//	フレンド作成しますか？.

	[SerializeField]
	private UIDeckList[] m_deck_list;

	[SerializeField]
	private GameObject m_deck_none;


	/// <summary>
	/// Set by Init and read by the visit and friend handlers.
	/// </summary>
	private LeagueCommonData m_comm;
	private SvLeagueRankingPlayer m_player;
}
