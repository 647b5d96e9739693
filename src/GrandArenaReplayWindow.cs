/*
 * Lists the rounds of a Grand Arena battle with a trophy and a replay button for each, plus a
 * replay-all button. Open creates the window either from a battle log's names and round data or
 * from a league replay log. Setup then copies each round's seed and frame range into parallel
 * arrays and sets the trophies and buttons. Pressing a replay button fires eventPrepareReplay,
 * starts the replay battle with the seeds and frames of all rounds, and stores the round logs in
 * the shared battle start data.
 */
using System;
using UnityEngine;

/// <summary>
/// グランドアリーナのリプレイウインドウ
/// </summary>
public class GrandArenaReplayWindow : WindowContentBase
{
	[Serializable]
	private class Round
	{
		[SerializeField]
		private UIGrandArenaTrophy m_trophy;
		[SerializeField]
		private UIEventListener m_button_replay;

		public void SetTrophyState(int is_win) { this.m_trophy.Set(is_win); }
		/// <summary>
		/// The round index is captured so the shared handler knows which round to replay.
		/// </summary>
		public void SetReplayButton_Callback(int round, Action<int> call_back)
		{
			this.m_button_replay.onClick = (go) => {
				call_back(round);
			};
		}
		public void SetReplayButton_Enable(bool is_enable) { this.m_button_replay.GetComponent<UIButton>().isEnabled = is_enable; }
	}
	
	public event Action eventPrepareReplay;
	
	[SerializeField]
	private Round[]			m_rounds;
	[SerializeField]
	private UIEventListener	m_button_replay_all;
	
	private string			m_atk_user_name;
	private string			m_def_user_name;
	private SvGARoundLogData[]	m_round_log_data;
	/// <summary>
	/// True when the local player attacked; false for defence logs and for league logs.
	/// </summary>
	private bool			m_atk_log;
	/// <summary>
	/// Set only by the league Setup; in that mode every played round shows as a win.
	/// </summary>
	private bool			league_log;
	private int[]			m_replay_ran_seed;
	private int[]			m_replay_start_frame;
	private int[]			m_replay_end_frame;
	
	// 公開メソッド
	
	public static GrandArenaReplayWindow Open(string atk_user_name, string def_user_name, SvGARoundLogData[] round_log_data, bool atk_log)
	{
		GrandArenaReplayWindow window = WindowBase.Create<GrandArenaReplayWindow>(UIPrefabPath.arena_replay_window);
		window.Setup(atk_user_name, def_user_name, round_log_data, atk_log);
		window.Open();
		return window;
	}

	public static GrandArenaReplayWindow Open(SvLeagueReplayLog replay_log)
	{
		GrandArenaReplayWindow window = WindowBase.Create<GrandArenaReplayWindow>(UIPrefabPath.arena_replay_window);
		window.Setup(replay_log);
		window.Open();
		return window;
	}

	public void Setup(string atk_user_name, string def_user_name, SvGARoundLogData[] round_log_data, bool atk_log)
	{
		this.m_atk_user_name = atk_user_name;
		this.m_def_user_name = def_user_name;
		this.m_round_log_data = round_log_data;
		this.m_atk_log = atk_log;
		
		// Replay-all starts round 0 and then sets the replay-all flag on the shared start data.
		this.m_button_replay_all.onClick = (go) => {
			OnClickReplayButton(0);

			GameWork.s_btl_start_data.ga_replay_all = true;
		};
		
		SetReplayData();
	}

	public void Setup(SvLeagueReplayLog replay_log)
	{
		m_atk_user_name  = replay_log.atk_player.name;
		m_def_user_name  = replay_log.def_player.name;
		m_round_log_data = replay_log.ga_log;
		league_log = true;

		this.m_button_replay_all.onClick = (go) => {
			OnClickReplayButton(0);

			GameWork.s_btl_start_data.ga_replay_all = true;
		};
		
		SetReplayData();

	}

	// 保護・非公開メソッド
	
	protected override void OnClosed()
	{
		base.OnClosed();
		
		DestroyWindow();
	}
	
	// 内部処理
	
	private void SetReplayData()
	{
		// Array sizes follow the UI rounds, so round_log_data needs at least that many entries.
		int count = this.m_rounds.Length;
		this.m_replay_ran_seed		= new int[count];
		this.m_replay_start_frame = new int[count];
		this.m_replay_end_frame		= new int[count];
		for (int index = 0; index < count; index++)
		{
			this.m_replay_ran_seed[index]		= this.m_round_log_data[index].rand_seed;
			this.m_replay_start_frame[index]	= this.m_round_log_data[index].start_frame;
			this.m_replay_end_frame[index]		= this.m_round_log_data[index].end_frame;
			this.m_rounds[index].SetTrophyState(GetWinState(this.m_round_log_data[index].result));
			this.m_rounds[index].SetReplayButton_Callback(index, OnClickReplayButton);
			// A round's button is enabled only when its result is not -1.
			this.m_rounds[index].SetReplayButton_Enable(GrandArenaReplayWindow.HasReplayData(this.m_round_log_data[index]));
		}
	}
	
	/// <summary>
	/// Maps a logged result to a trophy state. Example: in a defence log a result of 1 gives 0 and
	/// 0 gives 1. A result of -1 stays -1 in every mode, and league logs give 1 for any other
	/// value.
	/// </summary>
	private int GetWinState(int state)
	{
		if (state == -1)
			return state;
		if(league_log)
			return 1;
		if (m_atk_log)
			return state;
		if (state == 1)
			return 0;
		if (state == 0)
			return 1;
		Debug.LogError(string.Format("不明な勝敗ステータスです:{0}",state));
		Debug.Break();
		return state;
	}
	
	private void OnClickReplayButton(int round)
	{
		if (this.eventPrepareReplay != null) {
			this.eventPrepareReplay ();
		}
		
		SvGARoundLogData log_data = this.m_round_log_data[round];
		// The final flag is true only for a defence log that is not a league log.
		BtlStart.StartGrandArenaReplay(this.m_atk_user_name, this.m_def_user_name, log_data.attack_party, log_data.defence_party, round, this.m_replay_ran_seed, this.m_replay_start_frame, this.m_replay_end_frame, (!m_atk_log && !league_log));

		GameWork.s_btl_start_data.round_log_data  = m_round_log_data;
	}
	
	/// <summary>
	/// A result of -1 marks a round with no replay.
	/// </summary>
	public static bool HasReplayData(SvGARoundLogData log_data) { return log_data.result >= 0; }
}
