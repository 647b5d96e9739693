/*
 * Shows one conquest battle log entry, either an attack or a defence log, in a clickable row. The
 * Set methods store the log, record its type and fill the rank, name, time, clear rate and win or
 * lose display. Clicking the row opens ConquestLogInfoWindow for the stored log.
 */
using UnityEngine;

public class ConquestLogCell : MonoBehaviour
{
	private const string SPRITE_NAME_WIN = "log_win_tex";
	private const string SPRITE_NAME_LOSE = "log_lose_tex";

	[SerializeField]
	private UILabel m_rank_point;
	[SerializeField]
	private UILabel m_name;
	[SerializeField]
	private UILabel m_time;
	[SerializeField]
	private UILabel m_damage_ratio;
	[SerializeField]
	private UISprite m_honor_sprite;
	[SerializeField]
	private UISprite m_achievement_sprite;
	[SerializeField]
	private UILabel m_achievement_text;
	[SerializeField]
	private Color m_win_color;
	[SerializeField]
	private Color m_lose_color;
	[SerializeField]
	private UIButton m_button;

	SvConquestBattleAttackLog m_log_attack;
	SvConquestBattleDefenceLog m_log_defence;
	SvConquestBattleDefenceLogMyDeck[] m_logs_defence_deck;

	/// <summary>
	/// Decides which of the two stored logs Open and SetText read; the other field is ignored.
	/// </summary>
	CONQUEST_LOG_TYPE m_log_type;

	public void Open()
	{
		if ( m_log_type == CONQUEST_LOG_TYPE.DEFENCE )
		{
			if ( m_log_defence != null )
			{
				// Defence details also need the player's own decks; nothing opens while the
				// matching log is null.
				ConquestLogInfoWindow.Create( m_log_defence, m_logs_defence_deck );
			}
		}
		else
		{
			if ( m_log_attack != null )
			{
				ConquestLogInfoWindow.Create( m_log_attack);
			}
		}
	}

	public void Awake()
	{
		// The honor sprite is hidden, and the row button opens the detail window.
		m_honor_sprite.gameObject.SetActive(false);

		EventDelegate.Add(m_button.onClick, Open);
	}

	public void OnDestroy()
	{
	}

	private void SetText()
	{
		if ( m_log_type == CONQUEST_LOG_TYPE.DEFENCE )
		{
			// A null log leaves the labels as they were.
			if ( m_log_defence == null ) return;

			m_rank_point.text = m_log_defence.enemy_user_rank.ToString();
			m_name.text = m_log_defence.user_name;
			m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_defence.time, true),TimeUtil.DATE_TYPE.DATETIME);


			// clear_rate is put into the localized ratio text as its single argument.
			m_damage_ratio.text = string.Format(Localization.Get("CONQUEST_LOG_DESTROY_RATIO_TEXT"), m_log_defence.clear_rate);

			SetAchievement(m_log_defence.is_won);
		}
		else
		{
			if ( m_log_attack == null ) return;

			m_rank_point.text = m_log_attack.enemy_user_rank.ToString();
			m_name.text = m_log_attack.user_name;
			m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_attack.time, true), TimeUtil.DATE_TYPE.DATETIME);

			m_damage_ratio.text = string.Format(Localization.Get("CONQUEST_LOG_DESTROY_RATIO_TEXT"), m_log_attack.clear_rate);

			SetAchievement(m_log_attack.is_won);
		}
	}

	private void SetAchievement(int result)
	{
		// Only 1 counts as a win; 0 or any other value shows the lose text, color and sprite.
		if (result == 1)
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_WIN");
			m_achievement_text.gradientBottom = m_win_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_WIN;
		}
		else
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_LOSE");
			m_achievement_text.gradientBottom = m_lose_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_LOSE;
		}
	}

	public void SetAttackLogData(SvConquestBattleAttackLog log_attack)
	{
		// The type is set before SetText so that SetText reads the log stored just now.
		m_log_type = CONQUEST_LOG_TYPE.ATTACK;
		m_log_attack = log_attack;
		SetText();
	}

	public void SetDefenceLogData(SvConquestBattleDefenceLog log_defence, SvConquestBattleDefenceLogMyDeck[] logs_defence_deck)
	{
		m_log_type = CONQUEST_LOG_TYPE.DEFENCE;
		m_log_defence = log_defence;
		m_logs_defence_deck = logs_defence_deck;
		SetText();
	}
}
