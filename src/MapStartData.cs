/*
 * Carries into the map scene how it was entered: battle return or clear, battle kind, revenge
 * data, a quest to open and colour bonuses. A non-null BtlSimulationData marks a simulation
 * battle.
 */
using System.Collections.Generic;

public class MapStartData
{
	// members

	public bool m_is_battle_return;		// 戦闘復帰か
	public bool m_is_battle_cleared;	// 戦闘クリアタイミングか
	public long m_quest_battle_id;
	public bool m_is_pvp_battle;
	public bool m_is_ga_battle;							// 救援戦闘か

	public class BtlSimulationData
	{
		public enum END_TRANS_POINT
		{
			FRIEND_WINDOW = 0,	// フレンドウィンドウ
			GUILD_SCENE,		// ギルドシーン
		}

		// リーグボスに渡すデータ
		private SvUserLeagueData m_league_pvp;
		private SvUserLeagueData m_league_ga;

		// シミュレーションバトルの終了位置
		private END_TRANS_POINT m_end_trans_point;

		/// <summary>
		/// Keeps the opponent league data for the PvP and GA sides and where to go after the
		/// simulation.
		/// </summary>
		public BtlSimulationData(SvUserLeagueData league_pvp, SvUserLeagueData league_ga, END_TRANS_POINT point)
		{
			m_league_pvp = league_pvp;
			m_league_ga = league_ga;
			m_end_trans_point = point;
		}

		public SvUserLeagueData GetOpponentLeaguePvP()
		{
			return m_league_pvp;
		}

		public SvUserLeagueData GetOpponentLeagueGA()
        {
            return m_league_ga;
        }

		// シミュレーションバトルの遷移先
		public void TransitionEndPoint()
		{
			// Only FRIEND_WINDOW triggers an action. GUILD_SCENE and any other value do nothing.
			switch (m_end_trans_point)
			{
				case END_TRANS_POINT.FRIEND_WINDOW:
				{
					League.Event.Regist_OpenFriendWindow();
				}
				break;

				case END_TRANS_POINT.GUILD_SCENE:
				{
					// 現状こちらの遷移は無い
				}
				break;

				// 固定遷移なし
				default: break;
			};
		}
	};

	public BtlSimulationData m_simulation_data;			// バトルシミュレーション情報

	public bool m_is_guild_chain_battle;				// ギルドチェーン
	public bool m_is_gvg_chain_battle;					// GvGチェーン

	public long m_pvp_user_id;
	public bool m_is_revenge_battle;					// 復讐戦か？
	public long m_revenge_battle_id;					// 復讐戦の戦闘ID
	public bool m_is_open_quest;
	public int m_open_quest_area;
	public int m_open_quest_hub;
	public int m_open_quest_id;
	public SvAchievement m_hard_achievement;
	public int m_gvg_location;
	public int m_bonus_color_type;

	/// <summary>
	/// Created with the object, so it is never null after construction.
	/// </summary>
	public Dictionary<int, float> m_color_bonus = new Dictionary<int, float>();

	// method

	//-------------------------------------------------------------
	public MapStartData()
	{
		// The other fields keep their defaults: false, 0 or null.
		m_is_battle_return		= false;
		m_is_pvp_battle			= false;
		m_is_ga_battle			= false;
		m_is_guild_chain_battle	= false;
		m_is_gvg_chain_battle	= false;
		m_simulation_data		= null;
		m_bonus_color_type		= 0;
	}

	//-------------------------------------------------------------

	public bool IsSimulationBattle
	{
		// A simulation battle is marked only by the presence of m_simulation_data.
		get { return m_simulation_data != null; }
	}

	/// <summary>
	/// Clears the battle-type flags on GameWork.s_map_start_data rather than on this instance.
	/// m_is_battle_cleared, the revenge fields and the quest fields are left untouched.
	/// </summary>
	public void ResetBattleType()
	{
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;
		GameWork.s_map_start_data.m_simulation_data = null;
		GameWork.s_map_start_data.m_is_battle_return = false;
	}


}
