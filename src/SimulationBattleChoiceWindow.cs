/*
 * Dialog that lets the player pick a normal PvP or a GA simulation battle against a given
 * opponent. Open creates the window from its prefab, fills it through SetupInfo, stores an
 * optional close callback and opens it with a close button. Either start button starts its battle
 * with the stored opponent id and simulation data, then closes the window. Closing destroys the
 * window, which fires the close callback and clears it.
 */
using System;
using UnityEngine;

public class SimulationBattleChoiceWindow : WindowContentBase
{
	/// <summary>
	/// Invoked from DestroyWindow and then cleared, so each subscription runs at most once.
	/// </summary>
	public event Action m_closed_delegate;

	[SerializeField] protected UILabel m_title;
	[SerializeField] protected UILabel m_pvp_title;
	[SerializeField] protected UIEventListener m_pvp_start_btn;
	[SerializeField] protected UILabel m_pvp_start_btn_text;
	[SerializeField] protected UILabel m_ga_title;
	[SerializeField] protected UIEventListener m_ga_start_btn;
	[SerializeField] protected UILabel m_ga_start_btn_text;
	[SerializeField] protected GameObject m_ga_deactive_filter;
	[SerializeField] protected UILabel m_ga_deactive_filter_text;
	[SerializeField] protected UILabel[] m_caption;

	// 結果共通
	protected int m_opponent_user_id;
	/// <summary>
	/// Kept together with the opponent id for the button handlers, which pass both to BtlStart.
	/// </summary>
	protected MapStartData.BtlSimulationData m_simulate_data;

	//-------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Closing always goes on to destruction, which fires m_closed_delegate.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		if(m_closed_delegate != null) 
			m_closed_delegate();
		// Clearing it means a second DestroyWindow call does not invoke the handlers again.
		m_closed_delegate = null;
	}

	public static SimulationBattleChoiceWindow Open(int opponent_user_id, string opponent_user_name, SvUserLeagueData opponent_ga_league_data, MapStartData.BtlSimulationData simulate_data, Action closed = null)
	{
		var win = WindowBase.Create<SimulationBattleChoiceWindow>("Assets/Resources/Prefabs/Interfaces/Battle/Simulation_battle_choice.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		win.SetupInfo(opponent_user_id, opponent_user_name, opponent_ga_league_data, simulate_data);
		if(closed != null) {
			win.m_closed_delegate = closed;
		}
		win.Open();
		win.m_window.EnableCloseButton = true;
		return win;
	}

	public void SetupInfo(int opponent_user_id, string opponent_user_name, SvUserLeagueData opponent_ga_league_data, MapStartData.BtlSimulationData simulate_data)
	{
		m_opponent_user_id = opponent_user_id;
		m_simulate_data = simulate_data;
		
		// 通常対戦ボタン
		m_pvp_start_btn.onClick = OnClickPvPBattle;

		// GA対戦ボタン
		if( opponent_ga_league_data.league_id <= 0) {
			m_ga_deactive_filter.SetActive(true);
			m_ga_start_btn.onClick = null;
			m_ga_start_btn.GetComponent<UIButton>().isEnabled = false;
		} else {
			m_ga_deactive_filter.SetActive(false);
			m_ga_start_btn.onClick = OnClickGaBattle;
			m_ga_start_btn.GetComponent<UIButton>().isEnabled = true;
		}
		


		// テキスト
		m_title.text			= string.Format( Localization.Get( "SIMULATION_BATTLE_COICE_TITLE" ), opponent_user_name );
		m_pvp_title.text		= Localization.Get( "PVP_SELECT_PVP_BUTTON" );
		m_pvp_start_btn_text.text = Localization.Get( "PVP_SELECT_PVP_BUTTON" );
		m_ga_title.text			= Localization.Get( "PVP_SELECT_GA_BUTTON" );
		m_ga_start_btn_text.text= Localization.Get( "PVP_SELECT_GA_BUTTON" );
		m_ga_deactive_filter_text.text = Localization.Get( "SIMULATION_BATTLE_COICE_NG_GA" );

		// Every caption label shows the same message with the legend limit count filled in.
		int count = BattleCondition.GetLegendLimitCount();
		foreach( UILabel label in m_caption )
		{
			label.text = string.Format( Localization.Get( "LEAGUE_ATTENTION_MESSAGE" ), count );
		}
	}

	// 通常対戦クリック
	private void OnClickPvPBattle( GameObject go )
	{
		// Close after starting the battle leads to DestroyWindow and so to the close callback.
		BtlStart.StartPvPSimulationBattle( m_opponent_user_id, m_simulate_data );
		Close();
	}

	// GA対戦クリック
	private void OnClickGaBattle( GameObject go )
	{
		BtlStart.StartGASimulationBattle( m_opponent_user_id, m_simulate_data );
		Close();
	}
}
