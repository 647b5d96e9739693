/*
 * Holds the shared state and the server calls of the league ranking screen. GetLeagueTerm has to
 * succeed first: it fetches the terms, sorts them newest first, builds the term bar, finds the
 * player's own row and opens the selected term. After that, a change of term, league or sort sends
 * one request through the shared ConnectBase. On success, the reply handler stores the result and
 * refreshes the player, league, ranking and reward parts, each of which Init has handed this
 * object.
 */
using System;

/// <summary>
/// リーグランキング画面の共有データ: 期間・順位・報酬の通信と、各パーツへの反映
/// </summary>
public class LeagueCommonData
{
	private League.Type									m_type;
	private PopupList									m_term_bar;
	private LeagueRankingWindowParts_Player				m_player_parts;
	private LeagueRankingWindowParts_League				m_league_parts;
	private LeagueRankingWindowParts_Ranking			m_ranking_parts;
	private LeagueRankingWindowParts_Reward				m_reward_parts;
	/// <summary>
	/// Every request of this class, including friend requests and visits, goes through this single
	/// connector.
	/// </summary>
	private ConnectBase									m_connector = new ConnectBase();

	/// <summary>
	/// Starts empty, and GetLeagueTerm fills it sorted newest first. m_term_index points into it,
	/// and 0 is the newest term.
	/// </summary>
	private SvLeagueTerm[]								m_terms = new SvLeagueTerm[0];
	private int											m_term_index;
	private SvLeagueRankingPlayer						m_player;
	private SvLeagueRankingPlayer[]						m_ranking_players;
	private SvLeagueRankingReward[]						m_rewards;

	public System.Action								eventStarted;
	public System.Action								eventVisitFriend;

	// ----------------------------------------------------------------

	public LeagueCommonData(League.Type type, PopupList term_bar, LeagueRankingWindowParts_Player player_parts, LeagueRankingWindowParts_League league_parts, LeagueRankingWindowParts_Ranking ranking_parts, LeagueRankingWindowParts_Reward reward_parts, LeagueRankingWindow.StartParam start_param)
	{
		m_type = type;
		m_term_bar = term_bar;
		m_player_parts = player_parts;
		m_league_parts = league_parts;
		m_ranking_parts = ranking_parts;
		m_reward_parts = reward_parts;
		// With no start parameters the screen opens on the ranking; otherwise the parameters
		// choose between ranking and reward.
		RankingMode = (start_param == null) || start_param.RankingMode;
	}

	public League.Type LeagueType { get { return m_type; } }
	public bool RankingMode { get; private set; }
	public int SelectedLeagueID { get; private set; }
	public int SelectedSortIndex { get; private set; }

	public SvLeagueTerm[] TermAll { get { return m_terms; } }
	/// <summary>
	/// Throws until GetLeagueTerm has filled m_terms, because the array starts empty.
	/// PlayerLeagueData, GetCurrentLeagus and NextRewardGrandTime depend on it as well.
	/// </summary>
	public SvLeagueTerm SelectedTerm { get { return m_terms[m_term_index]; } }
	public bool IsSelectedNewestTerm { get { return m_term_index == 0; } }
	public int[] GetCurrentLeagus { get { return SelectedTerm.leagues; } }
	public long NextRewardGrandTime { get { return SelectedTerm.reward_grant_time; } }

	public SvLeagueRankingPlayer Player { get { return m_player; } }
	public SvUserLeagueData PlayerLeagueData { get { return SelectedTerm.league_data; } }
	/// <summary>
	/// A term with no league data counts the player as not entered, and PlayerRank then gives -1.
	/// </summary>
	public int PlayerLeagueID { get { return PlayerLeagueData != null ? PlayerLeagueData.league_id : League.Define.NOT_ENTRY_LEAGUE_ID; } }
	public int PlayerRank { get { return PlayerLeagueData != null ? PlayerLeagueData.rank : -1; } }
	public bool IsSelectedPlayerLeague { get { return SelectedLeagueID == PlayerLeagueID; } }
	/// <summary>
	/// The ranking scrolls to the player only while the player's own league is shown.
	/// </summary>
	public bool UseAutoRankingScroll { get { return IsSelectedPlayerLeague; } }

	public SvLeagueRankingPlayer[] SelectedRankingPlayers { get { return m_ranking_players; } }
	public SvLeagueRankingReward[] SelectedRewards { get { return m_rewards; } }

	public int TopLeagueID
	{
		get {
			switch (m_type)
			{
			case League.Type.GA:		return League.Define.TOP_LEAGUE_ID_GA;
			case League.Type.Conquest:	return League.Define.TOP_LEAGUE_ID_CONQUEST;
			// Any type other than GA and Conquest falls back to the PvP top league.
			default:					return League.Define.TOP_LEAGUE_ID_PVP;
			}
		}
	}

	private int RequestType { get { return LeagueUtil.GetRequestLeagueType(m_type); } }

	// ----------------------------------------------------------------

	public void Init()
	{
		m_player_parts.Init(this);
		m_league_parts.Init(this);
		m_ranking_parts.Init(this);
		m_reward_parts.Init(this);
	}

	public void Abort()
	{
		// Cancels the request running on the shared connector, whichever method started it.
		m_connector.Abort();
	}

	public void Dispose()
	{
		// Clears both callbacks; a term reply that arrives later then skips eventStarted because
		// of its null check.
		eventStarted = null;
		eventVisitFriend = null;
	}

	/// <summary>
	/// 期間一覧を取得して表示を始める (新しい期間が先頭)
	/// </summary>
	public void GetLeagueTerm()
	{
		m_connector.Request(GameGetLeagueTermRequest.Create(RequestType), (bool success, ServerWebResponse response) =>
		{
			// A failed reply leaves the terms, the selection and the parts as they were.
			if (!success) return;
			GameGetLeagueTermResponse resp = response as GameGetLeagueTermResponse;
			m_terms = resp.terms;
			// Sorts by term_id in descending order, so ids 3, 5, 4 become 5, 4, 3 and index 0 is
			// the newest term.
			Array.Sort(m_terms, (SvLeagueTerm a, SvLeagueTerm b) => { return b.term_id - a.term_id; });
			m_term_index = 0;
			// The player's row is taken once, from this reply, and is not refreshed when the term
			// changes.
			m_player = FindPlayer(resp.ranking_players);

			string[] term_names = Array.ConvertAll(m_terms, (SvLeagueTerm term) => term.name);
			// The bar entries follow the sorted order, so a bar index is also an index into
			// m_terms, which OnChanged_Term relies on.
			m_term_bar.CreateSortList(OnChanged_Term, term_names, 0);
			// rank_info is split at commas into the entries of the sort bar; a null or empty value
			// creates no sort bar.
			if (!string.IsNullOrEmpty(resp.rank_info)) {
				m_ranking_parts.CreateRankingSortBar(resp.rank_info.Split(','));
			}

			m_player_parts.SetActive(true);
			m_player_parts.UpdateParts();
			OpenSelectedTerm();
			if (eventStarted != null) eventStarted();
		});
	}

	private SvLeagueRankingPlayer FindPlayer(SvLeagueRankingPlayer[] players)
	{
		if (players != null) {
			// Matches on UserDataManager.UserID and returns the first matching row.
			SvLeagueRankingPlayer found = Array.Find(players, (SvLeagueRankingPlayer p) => p.user_id == UserDataManager.UserID);
			if (found != null) return found;
		}
		// 順位表にいないときは自分のデータから
		SvLeagueRankingPlayer player = new SvLeagueRankingPlayer();
		player.user_id = UserDataManager.UserID;
		player.name = UserDataManager.Param.name;
		player.level = UserDataManager.Param.level;
		SvUserHeroData leader = UserDataManager.LeaderUserHeroData;
		// Without a leader hero, the hero fields keep their default values.
		if (leader != null) {
			player.hero_id = leader.hero_id;
			player.hero_level = leader.level;
			player.hero_rarity = leader.rarity;
			player.hero_job_level = leader.job_level;
		}
		return player;
	}

	private void OpenSelectedTerm()
	{
		// Opens the player's league when the player entered one in the selected term, and the top
		// league of this type otherwise.
		int league_id = LeagueUtil.IsEntry(PlayerLeagueID) ? PlayerLeagueID : TopLeagueID;
		m_league_parts.UpdateParts();
		// After the first open, RankingMode holds whatever SetMode set last, so changing the term
		// keeps the page the user was on.
		if (RankingMode) {
			OpenRankingWithResetSort(league_id);
		} else {
			OpenReward(league_id);
		}
	}

	private void OnChanged_Term(int index)
	{
		// Picking the term already shown does nothing, which avoids a needless request.
		if (index == m_term_index) return;
		m_term_index = index;
		m_player_parts.UpdateParts();
		OpenSelectedTerm();
	}

	public void OnChanged_RankingSort(int index)
	{
		// A new sort requests the league that is already shown again.
		if (index == SelectedSortIndex) return;
		SelectedSortIndex = index;
		RequestRanking(SelectedLeagueID);
	}

	public void OpenRankingWithResetSort(int league_id)
	{
		// Opening a league always starts at sort 0.
		SelectedSortIndex = 0;
		RequestRanking(league_id);
	}

	private void RequestRanking(int league_id)
	{
		// Sends the selected term and the current sort. SelectedLeagueID changes only when the
		// reply succeeds, so a failed request keeps the old league shown.
		m_connector.Request(GameGetLeagueRankingRequest.Create(RequestType, SelectedTerm.term_id, league_id, SelectedSortIndex), (bool success, ServerWebResponse response) =>
		{
			if (!success) return;
			m_ranking_players = (response as GameGetLeagueRankingResponse).ranking_players;
			SelectedLeagueID = league_id;
			SetMode(true);
			m_league_parts.SetActiveButtonEff_Ranking(league_id);
		});
	}

	public void OpenReward(int league_id)
	{
		// The reward request carries only the type and the league, not the term.
		m_connector.Request(GameGetLeagueRankingRewardRequest.Create(RequestType, league_id), (bool success, ServerWebResponse response) =>
		{
			if (!success) return;
			m_rewards = (response as GameGetLeagueRankingRewardResponse).reward_list;
			SelectedLeagueID = league_id;
			SetMode(false);
			m_league_parts.SetActiveButtonEff_Reward(league_id);
		});
	}

	private void SetMode(bool ranking_mode)
	{
		// Both parts are refreshed every time, whichever one is shown or hidden.
		RankingMode = ranking_mode;
		m_ranking_parts.SetActive(ranking_mode);
		m_reward_parts.SetActive(!ranking_mode);
		m_ranking_parts.UpdateParts();
		m_reward_parts.UpdateParts();
	}

	public void OpenReplayLog(int league_id)
	{
		m_connector.Request(GameGetLeagueReplayLogRequest.Create(RequestType, league_id), (bool success, ServerWebResponse response) =>
		{
			if (!success) return;
			LeagueReplayLogWindow.Create(this, (response as GameGetLeagueReplayLogResponse).replay_logs);
		});
	}

	public void OpenPlayerInfo(SvLeagueRankingPlayer player, int league_id)
	{
		// Asks with the selected term, so the details match the term being viewed.
		m_connector.Request(GameGetLeaguePlayerInfoRequest.Create(RequestType, player.user_id, SelectedTerm.term_id), (bool success, ServerWebResponse response) =>
		{
			if (!success) return;
			LeagueRankingPlayerInfo.Create(this, player, league_id, response as GameGetLeaguePlayerInfoResponse);
		});
	}

	public void RequestFriend(int user_id, string name)
	{
		// Sent with GameDef.APOLLO_FRIEND_REQ_SEARCH; only a successful reply shows the completion
		// dialog.
		FriendUtil.CreateRequestFriend(m_connector, (bool success, ServerWebResponse response) =>
		{
			if (success) FriendUtil.OpenRequestedCompleteDialog(name);
		}).SendRequest(user_id, GameDef.APOLLO_FRIEND_REQ_SEARCH);
	}

	public void VisitFriend(int user_id, string name, int level)
	{
		// The owner is told before the visit starts.
		if (eventVisitFriend != null) eventVisitFriend();
		FriendUtil.VisitFriend(user_id, name, level, m_connector);
	}
}
