using UnityEngine;

/// <summary>
/// One row of the league ranking: rank, rank change, name, level, points and the leader hero.
/// A tap asks the server for the player's details and shows them.
/// </summary>
public class LeagueRankingCell : MonoBehaviour
{
	[SerializeField]
	private UILabel m_rank = null;
	[SerializeField]
	private UILabel m_rank_status = null;
	[SerializeField]
	private UILabel m_name = null;
	[SerializeField]
	private UILabel m_level = null;
	[SerializeField]
	private UILabel m_point = null;
	[SerializeField]
	private Transform m_icon_root = null;
	[SerializeField]
	private UIButton m_button = null;

	private LeagueCommonData m_comm = null;
	private SvLeagueRankingPlayer m_player = null;
	private HeroIcon m_icon = null;

	public void Setup(LeagueCommonData comm, int index, SvLeagueRankingPlayer player)
	{
		m_comm = comm;
		m_player = player;
		m_rank.text = LeagueUtil.GetRankText(player.rank);
		m_rank_status.text = LeagueUtil.GetRankStatusText(player.rank_status);
		m_name.text = player.name;
		m_level.text = LeagueUtil.GetLvText(player.level);
		m_point.text = LeagueUtil.GetPointText(player.point);
		m_icon = LeagueUtil.CreateHeroIcon(m_icon_root, player);
		EventDelegate.Set(m_button.onClick, OnClicked);
	}

	public void Dispose()
	{
		if (m_icon != null)
		{
			Destroy(m_icon.gameObject);
			m_icon = null;
		}
		m_player = null;
	}

	private void OnClicked()
	{
		SeManager.PlaySelect();
		m_comm.OpenPlayerInfo(m_player, m_comm.SelectedLeagueID);
	}
}
