/*
 * Holds the end time, rank and reward duration labels of a ranking reward panel, for other code to
 * fill.
 */
using UnityEngine;

public class RankingRewardInfo : MonoBehaviour {
	public UILabel m_end_time;
	public UILabel m_rank;
	public UILabel m_reward_duraration;
}
