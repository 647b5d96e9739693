/*
 * When ranking mode is on, shows the ranking of the league selected in LeagueCommonData: its icon,
 * a title that carries the block name for the player's own league, the player list and the next
 * reward time. ScrollInEvent sets up a row for the player at its index, and ScrollOutEvent
 * disposes of it. After each rebuild the list scrolls toward the local user when auto-scroll is
 * enabled.
 */
using UnityEngine;

public class LeagueRankingWindowParts_Ranking : LeagueRankingWindowParts_Base
{
	[SerializeField]
	private UISprite m_league_icon = null;
	[SerializeField]
	private UILabel m_league_title = null;
	[SerializeField]
	private SortButton m_ranking_sort = null;
	[SerializeField]
	private UIDynamicContent m_ranking_list = null;
	[SerializeField]
	private UILabel m_next_reward_time = null;

	private SvLeagueRankingPlayer[] m_current_players = null;

	protected override void Awake()
	{
		base.Awake();
		m_league_icon.spriteName = string.Empty;
		m_league_title.text = string.Empty;
		m_next_reward_time.text = string.Empty;
	}
	
	public override void Init(LeagueCommonData comm)
	{
		base.Init(comm);
	}

	public override void UpdateParts()
	{
		// Outside ranking mode nothing is refreshed, and the labels keep their previous text.
		if ( ! m_comm.RankingMode ) {
			return;
		}
		
		int league_id = m_comm.SelectedLeagueID;
		m_league_icon.spriteName = LeagueUtil.GetLeagueIconSprite( league_id );

		string bloc_name = string.Empty;
		// Only the player's own league shows a block name; for any other league the placeholder
		// gets an empty string.
		if( league_id == m_comm.PlayerLeagueID ) {
			bloc_name = LeagueUtil.GetBlockNameText( m_comm.PlayerLeagueData.block_name , false );
		}

		m_league_title.text = string.Format(
			Localization.Get("LEAGUE_TOP_RANKING_TITLE") ,
			LeagueUtil.GetLeagueName( league_id ) ,
			bloc_name
		);
		
		m_current_players = m_comm.SelectedRankingPlayers;
		// A null players array gives an empty list.
		int num = m_current_players != null ? m_current_players.Length : 0;

		m_ranking_list.Initialize(num, ScrollInEvent, ScrollOutEvent, 0, null);
		AutoScroll();

		m_next_reward_time.text = string.Format(Localization.Get("LEAGUE_TOP_NEXT_REWARD_TIME"), TimeUtil.GetDateTime(m_comm.NextRewardGrandTime , true));
	}

	public void CreateRankingSortBar(string[] sort_items)
	{
		m_ranking_sort.Clear();
		// Preselects m_comm.SelectedSortIndex and reports changes to m_comm.OnChanged_RankingSort.
		m_ranking_sort.CreateSortList(m_comm.OnChanged_RankingSort , sort_items , m_comm.SelectedSortIndex);
	}

	//--------------------------------------------------------------

	void AutoScroll()
	{
		if (m_current_players == null || m_current_players.Length < 1) {
			return;
		}

		if (m_comm.UseAutoRankingScroll) {
			// 自分がいる位置へ自動でスクロール
			int index = System.Array.FindIndex(m_current_players, a => a.user_id == UserDataManager.UserID);
			if (index > 0) {	// 表示漏れを防ぐため1つ手前から
				index++;
				if( index < m_current_players.Length ) {
					m_ranking_list.ScrollToAnyLine(index);
				} else {
					m_ranking_list.ScrollToEndLine();
				}
			}
		}
	}

	//--------------------------------------------------------------

	void ScrollInEvent(int index, Transform go)
	{
		go.GetComponent<LeagueRankingCell>().Setup(m_comm , index, m_current_players[index]);
	}

	void ScrollOutEvent(int index, Transform go)
	{
		go.GetComponent<LeagueRankingCell>().Dispose();
	}
}
