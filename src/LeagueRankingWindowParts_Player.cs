/*
 * Shows the player's own entry: the name, a hero icon and, when the player belongs to a league,
 * the rank, points, league icon, block name and, for the newest term, a rank-status hint. Awake
 * blanks every label. UpdateParts reads the player and the player league data from
 * LeagueCommonData and fills the labels. Clicking the panel opens player info for the player
 * stored by the last update.
 */
using UnityEngine;

public class LeagueRankingWindowParts_Player : LeagueRankingWindowParts_Base
{
	[SerializeField]
	private UISprite m_league_icon = null;
	[SerializeField]
	private UILabel m_name = null;
	[SerializeField]
	private UILabel m_rank = null;
	[SerializeField]
	private UILabel m_point = null;
	[SerializeField]
	private UILabel m_league_block = null;
	[SerializeField]
	private UILabel m_hint = null;
	[SerializeField]
	private Transform m_icon_root = null;
	[SerializeField]
	private UIButton m_clicked_player_parts = null;
	[SerializeField]
	private UILabel m_player_button_label = null;
	[SerializeField]
	private GameObject m_icon_bg = null;
	private HeroIcon m_hero_icon = null;
	private SvLeagueRankingPlayer m_player = null;

	//--------------------------------------------------------------

	protected override void Awake()
	{
		base.Awake();
		
		m_league_icon.spriteName = string.Empty;
		m_name.text = string.Empty;
		m_rank.text = string.Empty;
		m_point.text = string.Empty;
		m_league_block.text = string.Empty;
		m_hint.text = string.Empty;
		m_player_button_label.text = LeagueUtil.GetPlayerDetailText();
		m_icon_bg.SetActive(false);
	}
	
	public override void Init(LeagueCommonData comm)
	{
		base.Init(comm);

		m_clicked_player_parts.onClick.Clear();
		EventDelegate.Add(m_clicked_player_parts.onClick, OnClicked_PlayerParts);
	}

	public override void UpdateParts()
	{
		// The icon background hidden in Awake is shown from the first update onward.
		m_icon_bg.SetActive(true);
		m_player = m_comm.Player;

		m_name.text = m_player.name;

		// Without a league entry, only the name, the not-belonging rank text and the hero icon are
		// shown.
		if (LeagueUtil.IsEntry(m_comm.PlayerLeagueID)) {
			m_rank.text = LeagueUtil.GetRankText(m_player.rank);
			m_point.text = LeagueUtil.GetPointText(m_player.point);

			SvUserLeagueData user_league_data = m_comm.PlayerLeagueData;
			m_league_icon.spriteName = LeagueUtil.GetLeagueIconSprite(user_league_data.league_id);
			m_league_block.text = LeagueUtil.GetBlockNameText(user_league_data.block_name , false);

			// The hint uses the selected term's rank status, and only when the newest term is
			// selected.
			if ( m_comm.IsSelectedNewestTerm ) {
				m_hint.text = LeagueUtil.GetRankStatusText(m_comm.SelectedTerm.league_data.rank_status);
			} else {
				m_hint.text = string.Empty;
			}
		} else {
			m_league_icon.spriteName = string.Empty;
			m_rank.text = Localization.Get("LEAGUE_TOP_NOT_BELONG");
			m_point.text = string.Empty;
			m_league_block.text = string.Empty;
			m_hint.text = string.Empty;
		}

		// ヒーローアイコン
		SetHeroIcon(m_player);
	}

	/// <summary>
	/// The first call creates the icon from the player. Later calls rebuild the hero data from id,
	/// level, rarity, awakening and job level and pass it to the existing icon.
	/// </summary>
	private void SetHeroIcon(SvLeagueRankingPlayer player) 
	{
		// 生成は最初だけ
		if (m_hero_icon == null) {
			m_hero_icon = LeagueUtil.CreateHeroIcon(m_icon_root, player);
		}
		// データセットは更新ごとに行う
		else {
			int hero_id = player.hero_id;
			bool IsAwake = HeroUtil.IsAwoken(hero_id);
			SvUserHeroData heroData = HeroUtil.Convert2UserData(hero_id, player.hero_level, player.hero_rarity, 0, 0, IsAwake, player.hero_job_level);
			m_hero_icon.SetHero(
				heroData,
				IsAwake,
				HeroUtil.GetEventEffectValue_ItemDrop(hero_id, false),
				0.0f,
				0.0f,
				false
				);
		}
	}

	// プレイヤーの部分がクリックされた
	private void OnClicked_PlayerParts()
	{
		// m_player is assigned by UpdateParts, so this sends whichever player the last update
		// stored.
		m_comm.OpenPlayerInfo(m_player, m_comm.PlayerLeagueID);
	}
}
