/*
 * Shows the player's status for one league on the top screen. Caption and points are always set.
 * After that it shows either the entry panel, with league, block, rank, capacity, rank status and
 * promotion or relegation counts, or the not-entered panel. Awake blanks every label and hides all
 * info panels, so Set decides which panel appears. While results are being aggregated, the
 * not-entered panel is used even for entered players.
 */
using UnityEngine;

public class LeagueTopCell : MonoBehaviour
{
	private enum PartsType
	{
		ENTRY = 0,
		NOT_ENTRY = 1,
		MAX = 2
	}

	public UILabel m_caption;

	public UISprite m_league_icon;

	public UILabel m_league_name;

	public UILabel m_block_name;

	public GameObject m_block_suffix;

	public UILabel m_rank;

	public UILabel m_capacity;

	public UILabel m_point;

	public UILabel m_rank_status;

	public GameObject m_rank_up_root;

	public GameObject m_rank_down_root;

	public UILabel m_rank_up;

	public UILabel m_rank_down;

	public GameObject[] m_info_parts;

	public UIButtonLock_League[] m_league_locks;

	public UILabel m_attention_message;

	public GameObject conquestNonDefenseSettingIcon;

	private void Awake()
	{
		m_caption.text = string.Empty;
		m_league_name.text = string.Empty;
		m_block_name.text = string.Empty;
		m_rank.text = string.Empty;
		m_capacity.text = string.Empty;
		m_point.text = string.Empty;
		m_rank_status.text = string.Empty;
		m_rank_up.text = string.Empty;
		m_rank_down.text = string.Empty;
		// The attention message embeds the legend limit count taken from the battle conditions.
		int legendLimitCount = BattleCondition.GetLegendLimitCount();
		m_attention_message.text = string.Format(Localization.Get("LEAGUE_ATTENTION_MESSAGE"), legendLimitCount);
		GameObject[] info_parts = m_info_parts;
		for (int i = 0; i < info_parts.Length; i++)
		{
			info_parts[i].SetActive(false);
		}
	}

	public void Set(SvLeagueMenu menu, int deco_point)
	{
		// A missing menu or league leaves the cell as Awake set it, with all info panels hidden.
		if (menu == null || menu.league == null)
		{
			return;
		}
		m_caption.text = menu.caption;
		m_point.text = LeagueUtil.GetPointText(deco_point);
		int league_id = menu.league.league_id;
		bool is_aggregating = LeagueUtil.IsAggregating(menu.open_state);
		if (!is_aggregating && LeagueUtil.IsEntry(league_id))
		{
			m_info_parts[(int)PartsType.ENTRY].SetActive(true);
			m_league_icon.spriteName = LeagueUtil.GetLeagueIconSprite(league_id);
			m_league_name.text = LeagueUtil.GetLeagueName(league_id);
			string block = menu.league.block_name;
			m_block_name.text = block;
			// The block suffix shows only when the block name is non-empty.
			m_block_suffix.gameObject.SetActive(!string.IsNullOrEmpty(block));
			// A rank of 0 or less shows the rank-out text instead of a number.
			m_rank.text = ((menu.league.rank > 0) ? menu.league.rank.ToString() : Localization.Get("LEAGUE_RANK_OUT"));
			m_capacity.text = string.Format(Localization.Get("LEAGUE_SELECT_CAPACITY"), menu.league.capacity);
			m_rank_status.text = LeagueUtil.GetRankStatusText(menu.league.rank_status);
			int rank_up_num = menu.rank_up_num;
			m_rank_up.text = string.Format(Localization.Get("LEAGUE_SELECT_RANK_UP_NUM"), rank_up_num);
			// Promotion and relegation rows are hidden when their count is 0 or less, though the
			// label text is still filled in.
			m_rank_up_root.gameObject.SetActive(rank_up_num > 0);
			int rank_down_num = menu.rank_down_num;
			m_rank_down.text = string.Format(Localization.Get("LEAGUE_SELECT_RANK_DOWN_NUM"), rank_down_num);
			m_rank_down_root.gameObject.SetActive(rank_down_num > 0);
		}
		else
		{
			m_info_parts[(int)PartsType.NOT_ENTRY].SetActive(true);
		}
		bool is_aggregate_lock = !is_aggregating;
		for (int i = 0; i < m_league_locks.Length; i++)
		{
			m_league_locks[i].LockAggregate(is_aggregate_lock);
		}
	}
}
