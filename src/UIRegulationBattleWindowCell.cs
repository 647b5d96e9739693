/*
 * Fills one row of a regulation battle list. Set looks up the battle data by id, writes its
 * localized start and end times into the schedule label, and shows the ranking or an out-of-rank
 * text.
 */
using UnityEngine;

public class UIRegulationBattleWindowCell : MonoBehaviour
{
	private enum PartsType
	{
		ENTRY,
		NOT_ENTRY,
		MAX
	}

	public UILabel m_schedule;

	public UILabel m_schedule_title;

	public UILabel m_rank;

	public UILabel m_rank_title;

	public UILabel m_point;

	public UIButtonLock_League[] m_league_locks;

	/// <summary>
	/// Labels start blank, so a row whose battle data is missing stays empty.
	/// </summary>
	private void Awake()
	{
		m_schedule.text = string.Empty;
		m_rank.text = string.Empty;
		m_point.text = string.Empty;
	}

	public void Set(int ranking, int entried, int regulation_id)
	{
		SvRegulationBattle regulation_battle = BaseDataManager.GetRegulationBattleData(regulation_id);
		// With no data for regulation_id, Set returns before writing any label.
		if (regulation_battle == null)
		{
			return;
		}
		System.DateTime start_tick_time = new System.DateTime(regulation_battle.start_tm_battle);
		System.DateTime end_tick_time = new System.DateTime(regulation_battle.end_tm_battle);
		System.DateTime start_time = TimeUtil.GetDateTime(regulation_battle.start_tm_battle, true);
		System.DateTime end_time = TimeUtil.GetDateTime(regulation_battle.end_tm_battle, true);
		m_schedule.text = string.Format(Localization.Get("REGULATION_BATTLE_TERM_TEXT"), start_time, end_time);
		// Any ranking of zero or below counts as unranked: 3 shows as "3位", while 0 or -1 shows
		// the LEAGUE_RANK_OUT text.
		m_rank.text = ((ranking <= 0) ? Localization.Get("LEAGUE_RANK_OUT") : (ranking + "位"));
	}
}
