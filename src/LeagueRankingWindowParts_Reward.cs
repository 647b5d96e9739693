/*
 * Fills the league reward panel for the selected league. On each UpdateParts outside ranking mode
 * it sets the icon and title, destroys the old reward rows and replays the intro tween. It then
 * either builds one RankingRewardCell per reward range or shows a previous-term message. Init must
 * run before UpdateParts, since it binds the background click and resets the tween. Clicking the
 * background switches to the ranking view for a chosen league.
 */
using System;
using System.Linq;
using UnityEngine;

public class LeagueRankingWindowParts_Reward : LeagueRankingWindowParts_Base
{
	[SerializeField]
	private UISprite m_league_icon;

	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private UILabel m_none;

	[SerializeField]
	private UILabel m_next_reward_time;

	[SerializeField]
	private UIScrollView m_scroll_view;

	[SerializeField]
	private UITable m_reward_list;

	[SerializeField]
	private UITweener m_tweener;

	[SerializeField]
	private UIEventListener m_bg_event;

	[SerializeField]
	private GameObject m_reward_cell_prefab;

	/// <summary>
	/// Blanks the icon and labels so no placeholder text from the prefab shows before the first
	/// UpdateParts.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_league_icon.spriteName = string.Empty;
		m_title.text = string.Empty;
		m_none.text = string.Empty;
		m_next_reward_time.text = string.Empty;
	}

	public override void Init(LeagueCommonData comm)
	{
		base.Init(comm);
		m_tweener.ResetToBeginning();
		m_bg_event.onClick = OnClicked_Bg;
		SetNoneText(string.Empty);
	}

	public override void UpdateParts()
	{
		// Nothing is refreshed while the ranking view is active, so the panel keeps its last
		// contents.
		if (!m_comm.RankingMode)
		{
			int selectedLeagueID = m_comm.SelectedLeagueID;
			m_league_icon.spriteName = LeagueUtil.GetLeagueIconSprite(selectedLeagueID);
			m_title.text = string.Format(Localization.Get("LEAGUE_TOP_REWARD_TITLE"), LeagueUtil.GetLeagueName(selectedLeagueID));
			ClearRewardList();
			m_tweener.ResetToBeginning();
			m_tweener.PlayForward();
			// Rewards are listed only for the newest term; older terms get a message and an empty
			// list.
			if (m_comm.IsSelectedNewestTerm)
			{
				SetNoneText(string.Empty);
				CreateRewardList(m_comm.SelectedRewards);
			}
			else
			{
				SetNoneText(Localization.Get("LEAGUE_TOP_REWARD_PREV_TERM"));
			}
			m_next_reward_time.text = string.Format(Localization.Get("LEAGUE_TOP_NEXT_REWARD_TIME"), TimeUtil.GetDateTime(m_comm.NextRewardGrandTime, true));
		}
	}

	private void SetNoneText(string text)
	{
		m_none.text = text;
		m_none.gameObject.SetActive(!string.IsNullOrEmpty(text));
	}

	private void CreateRewardList(SvLeagueRankingReward[] rewards)
	{
		// A null or empty reward array leaves the list empty and also skips the scroll reset
		// below.
		if (rewards == null || !rewards.Any())
		{
			return;
		}
		// -1 marks the selected league as not the player's, so no range starting at 0 or above can
		// match. Example: rank 7 with a range of 5 to 10 highlights that row.
		int player_rank = (m_comm.IsSelectedPlayerLeague ? m_comm.PlayerRank : (-1));
		for (int i = 0; i < rewards.Length; i++)
		{
			Transform cell_transform = ((GameObject)SceneManager.Instantiate(m_reward_cell_prefab)).transform;
			cell_transform.parent = m_reward_list.transform;
			cell_transform.localPosition = Vector3.zero;
			cell_transform.localScale = Vector3.one;
			cell_transform.localRotation = Quaternion.identity;
			SvLeagueRankingReward reward = rewards[i];
			bool is_self = reward.start_rank <= player_rank && player_rank <= reward.end_rank;
			RankingRewardCell cell = cell_transform.GetComponent<RankingRewardCell>();
			cell.SetupCell(reward.start_rank, reward.end_rank, reward.items, reward.end_rank, reward.end_rank_point, is_self);
		}
		// Scroll position and bars are reset only after all rows are added, and the table lays
		// itself out again on its next update.
		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
		m_reward_list.repositionNow = true;
	}

	private void ClearRewardList()
	{
		// Destroy takes effect at the end of the frame, so the null check only skips children that
		// are already gone.
		foreach (Transform child in m_reward_list.children)
		{
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	private void OnClicked_Bg(GameObject obj)
	{
		if (!m_comm.RankingMode)
		{
			int topLeagueID = m_comm.TopLeagueID;
			int selectLeagueId = 0;
			// Picks the league to open: the player's own league when they have entered one and a
			// non-top league is selected, otherwise the top league. Example: a player in league B
			// viewing league C opens B, while viewing the top league opens the top league.
			if (LeagueUtil.IsEntry(m_comm.PlayerLeagueID))
			{
				selectLeagueId = ((topLeagueID != m_comm.SelectedLeagueID) ? m_comm.PlayerLeagueID : topLeagueID);
			}
			else
			{
				selectLeagueId = topLeagueID;
			}
			m_comm.OpenRankingWithResetSort(selectLeagueId);
		}
	}
}
