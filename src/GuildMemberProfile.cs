/*
 * Fills the labels of one guild member's profile card from an SvGuildMember. Setup falls back to
 * the first entry of Guild.GuildData.guild_member when given null, and returns without touching
 * any label if there is still no member. The ranking, last-login, role and chain-point labels are
 * null-checked, so a card without them still works. Name, level, power, guild point, comment and
 * league labels are used without a check. The three ranking setters share one rule: a positive
 * rank is formatted, a negative rank shows a no-ranking text, and zero clears the label.
 */
using System;
using UnityEngine;

/// <summary>
/// ギルドメンバーの基本データ表示（名前 Lv 戦力 GP 前議ランキング コメント 最終ログイン）
/// </summary>
public class GuildMemberProfile : MonoBehaviour
{
	[SerializeField] private UILabel		m_pl_name;				// プレイヤー名
	[SerializeField] private UILabel		m_pl_level;				// Lv
	[SerializeField] private UICustomLabel	m_power;				// 戦力
	[SerializeField] private UICustomLabel	m_guild_point;			// GP
	[SerializeField] private UICustomLabel	m_pvp_ranking;			// 当主ランキング
	[SerializeField] private UICustomLabel	m_ga_ranking;			// 碧玉宮ランキング
	[SerializeField] private UICustomLabel	m_travel_ranking;		// 探索ランキング
	[SerializeField] private UILabel		m_comment;				// プロフィール
	[SerializeField] private UILabel		m_last_login;			// 最終ログイン
	[SerializeField] private UILabel		m_roll_name;			// 役割
	[SerializeField] private UICustomLabel	m_guild_chain_point;	// 貢献スコア

	[SerializeField] private UILeagueLabel	m_league_pvp;			// リーグ帯情報
	[SerializeField] private UILeagueLabel	m_league_ga;			// 扇情報

	public  UILabel  Comment {  get { return m_comment;  } }

	/// <summary>
	/// 情報を取得
	/// </summary>
	public void Setup( SvGuildMember member ) {

		// nullの場合はリーダーの情報
		if (member == null){
			// Takes the first element and stops. With an empty list, member stays null and the
			// check below returns.
			foreach(var m in Guild.GuildData.guild_member){ 
				member = m; break;
			}
		}

		if ( member == null ) {
			return;
		}

		SetName( member.user_name );
		SetLevel( member.user_level );
		SetComment( member.comment );
		SetLastLogin( member.last_access_time , member.user_id );
		SetGuildPoint( member.term_guild_point );
		SetPvpRank( member.decoration_rank ) ;
		SetGaPvpRank( member.peridot_rank );
		SetTravelRank( member.travel_rank );
		SetPower( member );
		SetRollName( member.roll_status );
		SetGuildChainPoint(member.guild_chain_point);
		SetLeagueInfo(member);
	}

	/// <summary>
	/// プレイヤー名を変える
	/// </summary>
	private void SetName( string name )
	{
		m_pl_name.text					= name;
	}
	
	/// <summary>
	/// レベルを変える
	/// </summary>
	private void SetLevel( int level )
	{
		m_pl_level.text					= string.Format(Localization.Get("GUILD_PROFILE_LEVEL"), level);
	}


	/// <summary>
	/// 戦力を変える
	/// </summary>
	private void SetPower( SvGuildMember member )
	{
		// The member's power comes from GuildUtil.GetMemberPower. The public overload lets callers
		// set a value directly.
		int power = GuildUtil.GetMemberPower(member);
		SetPower(power);
	}
	public void SetPower(int power)
	{
		string text						= string.Empty;
		// A power of 0 or below leaves the text empty, which clears the label.
		if (power > 0)
		{
			text						= string.Format(Localization.Get("GUILD_PROFILE_POWER"), SimFunc.GetResourcesStr(power));
		}
		m_power.SetTagText(text);
	}


	/// <summary>
	/// GPを変える
	/// </summary>
	private void SetGuildPoint( long term_point )
	{
		// No range check here, so a term point of 0 is still shown.
		var text						= string.Format(Localization.Get("GUILD_PROFILE_CONTRIBUTION_POINT"), SimFunc.GetResourcesStr(term_point));
		m_guild_point.SetTagText(text);
	}
	
	
	/// <summary>
	/// 前議ランキングを変える
	/// </summary>
	private void SetPvpRank( int rank )
	{
		if ( m_pvp_ranking != null )
		{
			string text					= string.Empty;
			
			// For example, rank 5 is formatted with 5, rank -1 shows the no-ranking text, and rank
			// 0 gives an empty label.
			if ( rank > 0 )
			{
				text					= string.Format(Localization.Get("GUILD_PROFILE_DECO_POINT"), rank);
			}
			else if ( rank < 0 )
			{
				text					= Localization.Get("GUILD_PROFILE_NO_RANKING_DECO");
			}
			else
			{
				text					= string.Empty;
			}
			
			m_pvp_ranking.SetTagText(text);
		}
	}
	
	/// <summary>
	/// 碧玉宮デコレーションランキングを変える
	/// </summary>
	private void SetGaPvpRank( int rank )
	{
		if ( m_ga_ranking != null )
		{
			string text					= string.Empty;
			
			if ( rank > 0 )
			{
				text					= string.Format(Localization.Get("GUILD_PROFILE_GA_DECO_POINT"), rank);
			}
			else if ( rank < 0 )
			{
				text					= Localization.Get("GUILD_PROFILE_NO_RANKING_GA");
			}
			else
			{
				text					= string.Empty;
			}
			
			m_ga_ranking.SetTagText(text);
		}
	}

	/// <summary>
	/// 探索ランキングを変える
	/// </summary>
	private void SetTravelRank( int rank )
	{
		if ( m_travel_ranking != null )
		{
			string text					= string.Empty;
			
			if ( rank > 0 )
			{
				text					= string.Format(Localization.Get("GUILD_PROFILE_TRAVEL_POINT"), rank);
			}
			else if ( rank < 0 )
			{
				text					= Localization.Get("GUILD_PROFILE_NO_RANKING_TRAVEL");
			}
			else
			{
				text					= string.Empty;
			}
			
			m_travel_ranking.SetTagText(text);
		}
	}
	
	/// <summary>
	/// コメントを変える
	/// </summary>
	private void SetComment( string comment )
	{
		m_comment.text					= comment;
	}

	/// <summary>
	/// 最終ログインを変える
	/// </summary>
	private void SetLastLogin( long last_play_time, int user_id )
	{
		if ( m_last_login != null )
		{
			// 現在時間
			DateTime now				= TimeUtil.Now;

			// 2つの時間の差
			DateTime last				= TimeUtil.GetDateTime( last_play_time, true );
			// The last access time is converted by TimeUtil.GetDateTime and subtracted from
			// TimeUtil.Now.
			TimeSpan subtraction		= now.Subtract( last );

			string text					= Localization.Get("GUILD_PROFILE_LAST_PLAY_TIME");
			// Days, Hours and Minutes are separate parts of the TimeSpan, and only the largest
			// non-zero part is shown. 1 day 5 hours shows 1 day, 3 h 20 min shows 3 hours, and 90
			// seconds shows 1 minute. If the last access is later than now, the parts are negative
			// and 0 minutes is shown.
			if ( subtraction.Days > 0 )			// 1日よりも確実に前
			{
				text					+= string.Format(Localization.Get("GUILD_PROFILE_LAST_PLAY_TIME_DAYS"), subtraction.Days);
			}
			else if ( subtraction.Hours > 0 )	// 1時間よりも確実に前
			{
				text					+= string.Format(Localization.Get("GUILD_PROFILE_LAST_PLAY_TIME_HOURS"), subtraction.Hours);
			}
			else
			{
				int minutes				= 0;
				if ( subtraction.Minutes >= 0 )	// 90秒前とかなら１分前
				{
					minutes				= subtraction.Minutes;
				}
				text					+= string.Format(Localization.Get("GUILD_PROFILE_LAST_PLAY_TIME_MINUTES"), minutes);
			}
			
			// 自分は最終アクセス表示不要
			m_last_login.gameObject.SetActive( user_id != UserDataManager.UserID );
			
			m_last_login.text			= text;
		}
	}

	/// <summary>
	/// プレイヤー役割名を変える
	/// </summary>
	private void SetRollName( int roll_status )
	{
		if (m_roll_name != null)
		{
			// The role name from GuildUtil is inserted into the localized format.
			var name = GuildUtil.GetRollStatusName(roll_status);
			m_roll_name.text = string.Format(Localization.Get("GUILD_PROFILE_ROLL_STATUS_NAME"), name);
		}
	}

	/// <summary>
	/// 貢献スコアを変える
	/// </summary>
	private void SetGuildChainPoint( int point )
	{
		if ( m_guild_chain_point != null )
		{
			string text					= string.Empty;

			// A negative score clears the label, while 0 is still shown.
			if ( point >= 0 )
			{
				text = string.Format(Localization.Get("GUILD_PROFILE_GUILD_CHAIN_POINT"), SimFunc.GetResourcesStr(point));
			}

			m_guild_chain_point.SetTagText(text);
		}
	}

	/// <summary>
	/// ギルドのリーグ情報を変える
	/// </summary>
	private void SetLeagueInfo(SvGuildMember member)
	{
		// Both league labels are used without a null check, so every card must have them.
		m_league_pvp.SetLeagueData(League.Type.PvP, member.pvp);
		m_league_ga.SetLeagueData(League.Type.GA, member.ga);
	}
}
