/*
 * One row of the league list: Init shows the league's icon, name and ornament and wires its
 * ranking, reward and replay-log buttons to callbacks that receive this row's league id.
 */
using UnityEngine;


public class LeagueCell : MonoBehaviour
{
	[SerializeField] private UISprite m_icon;
	[SerializeField] private UILabel m_name;
	[SerializeField] private UISprite m_ornament;
    [SerializeField] private GameObject myLeagueEffectet;
	[SerializeField] private UILeagueButton m_button_ranking;
	[SerializeField]private UILeagueButton m_button_reward;
	[SerializeField] private UILeagueButton m_button_replaylog;

	//******************************************************
	public int LeagueID { get; private set; }
	public UILeagueButton ButtonRanking { get { return m_button_ranking; } }
	public UILeagueButton ButtonReward { get { return m_button_reward; } }
	public UILeagueButton ButtonReplayLog { get { return m_button_replaylog; } }
	/// <summary>
	/// Looks the component up again on every access.
	/// </summary>
	public UIWidgetContainerBounds WidgetContainerBounds { get { return gameObject.GetComponent< UIWidgetContainerBounds >(); } }

	//******************************************************
    // 初期化
    public void Init(LeagueCommonData comm, int league_id, System.Action<int> event_ranking, System.Action<int> event_reward, System.Action<int> event_replaylog)
    {
		int player_league_id = comm.PlayerLeagueID;
		bool selected_newest_term = comm.IsSelectedNewestTerm;

		LeagueID = league_id;

		// リーグデータ取得
		ClLeagueData data = DataTableManager.GetData< ClLeagueData >(league_id);

		// The ranking button shows for the player's own league or when the table row allows it;
		// with no table row only the first rule applies and the replay-log button stays hidden.
		bool is_ranking_button_enable = ( player_league_id == league_id );	// 所属リーグ
		bool is_replaylog_button_enable = false;
		if ( data != null ) {
			is_ranking_button_enable |= data.btn_ranking;
			is_replaylog_button_enable = data.btn_log;
		}
		// Reward and replay-log buttons are enabled only when the newest term is selected.
		m_button_reward.SetEnable( selected_newest_term );
		m_button_ranking.SetActive( is_ranking_button_enable );
		// The replay-log button may be unassigned, and then it is skipped here and when wiring
		// clicks.
		if ( m_button_replaylog != null ) {
			m_button_replaylog.SetActive( is_replaylog_button_enable );
			m_button_replaylog.SetEnable( selected_newest_term );
		}

		// リーグデータに基づいて各種更新
        m_icon.spriteName = LeagueUtil.GetLeagueIconSprite(league_id);
		m_name.text = LeagueUtil.GetLeagueName(league_id);
		m_ornament.spriteName = LeagueUtil.GetLeagueBgSprite(league_id);

		// イベント登録
		m_button_ranking.SetEventClick( () => event_ranking( league_id ) );
		m_button_reward.SetEventClick( () => event_reward( league_id ) );
		if ( m_button_replaylog != null ) {
			m_button_replaylog.SetEventClick( () => event_replaylog( league_id ) );
		}

		// The own-league effect always starts hidden; SetMyLeagueEffectState turns it on.
		myLeagueEffectet.SetActive(false);
    }

    public void SetMyLeagueEffectState(bool state)
    {
        myLeagueEffectet.SetActive(state);
    }
}
