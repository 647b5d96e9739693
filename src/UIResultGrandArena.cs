/*
 * Shows the final grand-arena result on top of the per-round window it extends.
 * Open(SvGAResultData) stores the server result and then calls base Open, which runs the
 * overridden SetContents, so the result must be stored first. SetContents counts wins and losses
 * over all rounds played, treats more wins than losses as a battle win, shows any point-rate
 * campaign, and fills the player's rank, rank points and peridot points. While the league is
 * aggregating, placeholder rank texts and a dialog are shown. Otherwise a coroutine rolls the
 * displayed rank from the old value to the new one.
 */
using System.Collections;
using UnityEngine;

public class UIResultGrandArena : UIResultGrandArenaRound
{
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_rank_num;
	[SerializeField] private UICustomLabel m_label_rank_up;
	[SerializeField] private UICustomLabel m_label_rank_point;
	[SerializeField] private UICustomLabel m_label_deco_point;
	[SerializeField] private UnityEngine.Color m_rankup_color = Color.green;
	[SerializeField] private UnityEngine.Color m_rankdown_color = Color.red;
	[SerializeField] private UnityEngine.Color m_rankequal_color = Color.white;
	[SerializeField] private int m_rank_anim_play_frame;
	[SerializeField] private AnimationCurve m_rank_anim_curve;
	[SerializeField] private GameObject m_campaign_obj;
	[SerializeField] private UILabel m_campaign_label;
	[SerializeField] private UILeagueLabelWithIcon m_league;
	/// <summary>
	/// Read by SetContents and the SetMyInfo methods, so it has to be assigned before base Open
	/// runs.
	/// </summary>
	SvGAResultData m_ga_result;
	bool m_battle_win;
	bool m_enable_campaign;

	public bool IsWin { get { return m_battle_win; } }

	public void Open(SvGAResultData ga_result)
	{
		m_ga_result = ga_result;
		base.Open();
	}

	protected override void SetContents()
	{
		int round = GameWork.s_btl_start_data.round;
		int[] ga_win = GameWork.s_btl_start_data.ga_win;

		int win, lose;
		CalcWinAndLoseCount(round, ga_win, out win, out lose);

		SvCampaignData campaign;
		// Stored so that the peridot point text can also mark the campaign.
		m_enable_campaign = CampaignUtil.IsBattleCampaign(out campaign, CampaignTypeDef.QUEST_GA_POINT_RATE);
		m_campaign_obj.SetActive(m_enable_campaign);
		if (m_enable_campaign)
		{
			m_campaign_label.text = campaign.text;
		}

		// プレイアブルでは外部リザルトでの勝利が確認できないのでここで勝利判定する
		m_battle_win = (win > lose);

		bool is_aggregating = LeagueUtil.IsAggregating(League.Type.GA);
		// The aggregating check is made once and reused below, so the info panel and the message
		// choice always agree.
		if (is_aggregating)
		{
			SetMyInfo_InAggregating();
		}
		else
		{
			SetMyInfo();
		}
		SetTitle(m_battle_win);
		SetRoundText(win, lose);
		// Unlike a single round, every trophy up to the current round animates, with no delay.
		SetTrophy(round, ga_win, 0.0f, true);

		// 集計中のときは一律でメッセージを表示し、順位アニメーションは行わない
		if (is_aggregating)
		{
			DialogMessage.Open(DIALOG_KIND.LEAGUE_BTL_RESULT_AGGREGATING);
		}
		else
		{
			StartCoroutine(PlayRankUpAnimation(m_ga_result.my_rank_before, m_ga_result.my_rank));
		}
	}

	void SetMyInfo()
	{
		int rank_before = m_ga_result.my_rank_before;
		int rank_after = m_ga_result.my_rank;
		int rankpoint_before = m_ga_result.my_rank_point_before;
		int rankpoint_after = m_ga_result.my_rank_point;
		int my_peridot_point_before = m_ga_result.my_peridot_point_before;
		int my_peridot_point_after = m_ga_result.my_peridot_point;

		// The label first shows the old rank; PlayRankUpAnimation then overwrites it frame by
		// frame.
		string rank_str = LeagueUtil.GetRankText(rank_before);
		string rankup_str;
		Color rankup_color;
		// A rank of 0 or less means the player had no rank before, so "rank in" is shown. A lower
		// number is a better rank: going from 12 to 5 reads as up by 7.
		if (rank_before > 0)
		{
			int diff = Mathf.Abs(rank_before - rank_after);
			if (rank_before == rank_after)
			{
				rankup_str = Localization.Get("RESULT_PVP_RANK_EQUAL");
				rankup_color = m_rankequal_color;
			}
			else if (rank_before > rank_after)
			{
				rankup_str = string.Format(Localization.Get("RESULT_PVP_RANK_UP"), diff);
				rankup_color = m_rankup_color;
			}
			else
			{
				rankup_str = string.Format(Localization.Get("RESULT_PVP_RANK_DOWN"), diff);
				rankup_color = m_rankdown_color;
			}
		}
		else
		{
			rankup_str = Localization.Get("RESULT_PVP_RANK_IN");
			rankup_color = m_rankup_color;
		}

		m_label_name.text = UserDataManager.Param.name;
		m_label_rank_num.text = rank_str;
		m_label_rank_up.SetTagText(rankup_str);
		m_label_rank_up.color = rankup_color;
		// The rank-point and peridot texts are built from before/after pairs; only the peridot
		// text takes the campaign flag.
		m_label_rank_point.SetTagText(UIResultPvP.CreatePointText(rankpoint_before, rankpoint_after));
		m_label_deco_point.SetTagText(UIResultPvP.CreatePointText(my_peridot_point_before, my_peridot_point_after, m_enable_campaign));

		m_league.SetLeagueData(League.Type.GA, UserDataManager.LeagueGA);
	}

	private void SetMyInfo_InAggregating()
	{
		int rankpoint_before = m_ga_result.my_rank_point_before;
		int rankpoint_after = m_ga_result.my_rank_point;
		int my_peridot_point_before = m_ga_result.my_peridot_point_before;
		int my_peridot_point_after = m_ga_result.my_peridot_point;

		m_label_name.text = UserDataManager.Param.name;
		m_label_rank_num.text = Localization.Get("LEAGUE_BTL_RESULT_RANK_NUM_AGGREGATING");	// ◇位
		m_label_rank_up.SetTagText(Localization.Get("LEAGUE_BTL_RESULT_RANK_AGGREGATING"));
		m_label_rank_point.SetTagText(UIResultPvP.CreatePointText(rankpoint_before, rankpoint_after));
		m_label_deco_point.SetTagText(UIResultPvP.CreatePointText(my_peridot_point_before, my_peridot_point_after, m_enable_campaign));
		m_league.SetLeagueData(League.Type.GA, UserDataManager.LeagueGA);
	}

	IEnumerator PlayRankUpAnimation(int from, int to)
	{
		int frame = 0;
		if (from < 1)
		{
			// 圏外のときは、アニメーションの最低値を大きく設定しておく
			from = 9999999;
		}
		// The loop runs m_rank_anim_play_frame + 1 times, so t reaches the curve's value at
		// exactly 1. With a linear curve over 10 frames from 20 to 10, frame 5 gives t = 0.5 and
		// shows 15.
		while (frame <= m_rank_anim_play_frame)
		{
			float t = m_rank_anim_curve.Evaluate(1.0f * frame / m_rank_anim_play_frame);
			// Mathf.Lerp clamps t to [0, 1], and Ceil rounds the interpolated rank up to a whole
			// number.
			int count = (int)Mathf.Ceil(Mathf.Lerp(from, to, t));
			m_label_rank_num.text = LeagueUtil.GetRankText(count);
			++frame;
			// Yielding null advances one step per rendered frame.
			yield return null;
		}
	}
}
