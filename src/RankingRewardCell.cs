/*
 * Shows one reward tier of a ranking: the rank range, a grid of reward item rows, optionally the
 * viewer's current rank and points, and a highlight when the viewer falls in the tier. SetupCell
 * runs each step once, instantiating one reward item prefab per item and growing the background to
 * fit them.
 */
using UnityEngine;

public class RankingRewardCell : MonoBehaviour
{
	public UILabel m_rank;
	public UILabel m_current_rank;
	public UILabel m_current_pt;
	public GameObject m_player_frame;
	[SerializeField] UIWidget m_bg;
	[SerializeField] UIGrid m_item_grid;
	[SerializeField] GameObject m_reward_item_prefab;

	/// <summary>
	/// With the default current_rank of -1, the current rank and point labels are hidden.
	/// </summary>
	public void SetupCell(int rank_min, int rank_max, SvItemData[] items, int current_rank = -1, int current_pt = -1, bool is_rank_in = false)
	{

		SetRewardItem(items);
		SetBgHeight(items.Length);

		SetRank(rank_min, rank_max);
		SetCurrentRank(current_rank, current_pt);

		SetPlayerFrame(is_rank_in);
	}


	private void SetRewardItem(SvItemData[] items)
	{
		for(int i = 0; i < items.Length; i++)
		{
			SvItemData item_data = items[i];
			GameObject item_obj = SceneManager.Instantiate(m_reward_item_prefab) as GameObject;
			m_item_grid.AddChild(item_obj.transform);
			item_obj.transform.localPosition = Vector3.zero;
			item_obj.transform.localScale = Vector3.one;
			item_obj.transform.localRotation = Quaternion.identity;
			item_obj.GetComponent<RankingRewardItem>().Setup(item_data);
		}
		// Asks the grid to lay out the newly added children.
		m_item_grid.repositionNow = true;
	}

 
	private void SetBgHeight(int item_num)
	{
		// The background grows by one cell height for each item beyond the first. For example, 3
		// items with a cellHeight of 80 add 160.
		int change_height = (item_num - 1) * (int)m_item_grid.cellHeight;
		m_bg.height += change_height;
	}


	private void SetRank(int rank_min, int rank_max)
	{
		string rank_format=Localization.Get("RANKING_INFO_RANK");

		// A single-rank tier shows one formatted rank. A range joins the formatted minimum and
		// maximum with a full-width tilde.
		if(rank_min == rank_max)
		{
			m_rank.text = string.Format(rank_format, rank_min);
		}
		else
		{
			m_rank.text = string.Format(rank_format, rank_min) + "～" + string.Format(rank_format, rank_max);
		}
	}

	
	private void SetCurrentRank(int current_rank, int current_pt)
	{
		if(current_rank > 0)
		{
			m_current_rank.text = string.Format(Localization.Get("LEAGUE_TOP_REWARD_CELL_CURRENT_RANK"), current_rank);

			string get_point_text;
			// A zero or negative point total shows the dedicated zero text instead of a formatted
			// value.
			if(current_pt > 0)
			{
				get_point_text = LeagueUtil.GetPointText(current_pt);
			}
			else
			{
				get_point_text = Localization.Get("LEAGUE_TOP_REWARD_CELL_CURRENT_RANK_ZERO");
			}

			m_current_pt.text = get_point_text;
		}
		else
		{
			m_current_rank.gameObject.SetActive(false);
			m_current_pt.gameObject.SetActive(false);
		}
	}

	
	void SetPlayerFrame(bool is_active)
	{
		m_player_frame.gameObject.SetActive(is_active);
	}
}
