/*
 * Displays one PvP battle log entry, either a defence log (the player was attacked) or an attack
 * log made by the player, chosen by PVP_LOG_TYPE. SetLogData stores the matching server log and
 * the owning window and sets up the replay button. SetText fills labels, resources, result and
 * stars from that log, Open builds hero icons for the opposing party, and Close and Dispose
 * destroy them. Button handlers read the stored log to start a replay or revenge battle, send a
 * friend request or visit the opponent. SetLogData must therefore run before Open, SetText or any
 * handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PvPLogCell : OpenAjustCell
{
	// スプライト名
	private const string SPRITE_NAME_WIN  = "log_win_tex";
	private const string SPRITE_NAME_LOSE = "log_lose_tex";

	// スクロールした時のログ個数
	private const int LIST_SCROLL_COUNT = 7;

	[SerializeField]
	private UIButton       m_button_replay  = null;
	
	[SerializeField]
	private UIButton       m_button_visit  = null;

	[SerializeField]
	private UIButton       m_button_friend = null;
	
	// プレイヤークラス情報
	[SerializeField]
	private UILabel        m_rank_point     = null;

	[SerializeField]
	private UILabel        m_name         = null;

	[SerializeField]
	private UILabel        m_time         = null;

	[SerializeField]
	private UICustomLabel    m_resource_gold    = null;

	[SerializeField]
	private UICustomLabel    m_resource_food    = null;
	
	[SerializeField]
	private UICustomLabel    m_resource_rank    = null;

	[SerializeField]
	private UISprite       m_achievement_sprite = null;
	
	[SerializeField]
	private UILabel        m_achievement_text   = null;

	// 実績
	[SerializeField]
	private GameObject[]   m_achievement_stars  = null;

	// 残りヒーロー情報
	[SerializeField]
	private UIGrid         m_hero_grid          = null;

	[SerializeField]
	private Color          m_win_color          = Color.white;

	[SerializeField]
	private Color          m_lose_color         = Color.white;
	
	[SerializeField]
	private UILabel            m_visit_label       = null;

	[SerializeField]
	private UILabel            m_friend_label      = null;

	[SerializeField]
	private UIButtonLock_Replay    m_replay_lock       = null;

	[SerializeField]
	private RevengeButton m_revenge_button = null;

	/// <summary>
	/// Only the log that matches m_log_type is read. SetLogData fills one of the two fields and
	/// leaves the other as it was.
	/// </summary>
	private SvPvPBattleAttackLog m_log_attack = null; 
	private SvPvPBattleDefenceLog m_log_defence = null;
	private PVP_LOG_TYPE m_log_type;
	/// <summary>
	/// Icons made by CreateHeroIcon, kept so DestroyHeroIcon can remove them. The list is created
	/// in Awake and dropped in OnDestroy.
	/// </summary>
	private List<HeroIcon> m_hero_icon_list;

	/// <summary>
	/// Owning window, used for the regulation flag, for marking logs read and for friend requests.
	/// </summary>
	private PvPLogWindow m_window;

    public override void Open()
    {
        base.Open();

        // Shows the other side's party: the attacker's for a defence log, the defender's for an
        // attack log.
        if (this.m_log_type == PVP_LOG_TYPE.DEFENCE)
        {
            CreateHeroIcon(this.m_log_defence.atk_party);
        }
        else
        {
            CreateHeroIcon(this.m_log_attack.def_party);
        }
        this.m_button_visit.defaultColor = Color.white;
        this.m_button_friend.defaultColor = Color.white;
    }

    public override void Close()
    {
        base.Close();

        // Icons are destroyed on every Close and CreateHeroIcon only adds to the list, so each
        // Open must be paired with a Close or the grid gains a second set of icons.
        DestroyHeroIcon();
    }

    public override void Awake()
	{
		base.Awake();

		// Created here so CreateHeroIcon and DestroyHeroIcon always have a list to work with.
		this.m_hero_icon_list = new List<HeroIcon>();

		UIEventListener.Get(this.m_button_replay.gameObject).onClick += this.OnClickReplayButton;

		UIEventListener.Get(this.m_button_friend.gameObject).onClick += this.OnClickFriendButton;
		
		UIEventListener.Get(this.m_button_visit.gameObject).onClick += this.OnClickVisitButton;

		// Revenge is raised through the button's own event rather than through a click listener.
		this.m_revenge_button.eventRevenge += this.OnClickRevengeButton;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		this.m_hero_icon_list = null;
	}

	// テキストの表示
	public void SetText()
	{
		// Reads only the log that matches m_log_type. If that log is null nothing is updated and
		// the previous text stays.
		if(this.m_log_type == PVP_LOG_TYPE.DEFENCE)
		{
			if(this.m_log_defence != null)
			{
				this.m_rank_point.text = this.m_log_defence.rank_point.ToString();

				this.m_name.text = this.m_log_defence.name;

				this.m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(this.m_log_defence.battle_date), TimeUtil.DATE_TYPE.DATETIME);

				this.m_resource_gold.SetTagText("<icon=font_gold_icon_20> " + this.m_log_defence.gold.ToString());
				this.m_resource_food.SetTagText("<icon=font_food_icon_20> " + this.m_log_defence.food.ToString());

				string point = Localization.Get("LOG_POINT");
				// {0} in LOG_POINT is replaced with the rank change as printed by ToString, so a
				// change of -12 appears as -12.
				point = point.Replace("{0}", this.m_log_defence.rank_point_changed.ToString());
				this.m_resource_rank.SetTagText("<icon=font_rank_icon_20> " + point);

				// Only defence logs offer revenge; attack logs hide the button.
				this.m_revenge_button.SetRevengeType(m_log_defence.revenge_type);
				this.m_revenge_button.SetActive(true);
				
				SetAchievement(this.m_log_defence.is_succeed, this.m_log_defence.star);
			}
		}
		else
		{
			if(this.m_log_attack != null)
			{
				this.m_rank_point.text = this.m_log_attack.rank_point.ToString();

				this.m_name.text = this.m_log_attack.name;

				this.m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(this.m_log_attack.battle_date), TimeUtil.DATE_TYPE.DATETIME);

				this.m_resource_gold.SetTagText("<icon=font_gold_icon_20> " + this.m_log_attack.gold.ToString());
				this.m_resource_food.SetTagText("<icon=font_food_icon_20> " + this.m_log_attack.food.ToString());
				
				string point = Localization.Get("LOG_POINT");
				point = point.Replace("{0}", this.m_log_attack.rank_point_changed.ToString());
				this.m_resource_rank.SetTagText("<icon=font_rank_icon_20> " + point);
				
				this.m_revenge_button.SetActive(false);
				
				SetAchievement(this.m_log_attack.is_succeed, this.m_log_attack.star);
			}
		}
	}

	/// <summary>
	/// Any result other than WON is shown as a loss, with the lose text, colour and sprite.
	/// </summary>
	private void SetAchievement( int result, int star )
	{
		// 勝利 or 敗北
		if(result == (int)PVP_BATTLE_RESULT.WON)
		{
			this.m_achievement_text.text = Localization.Get("LOG_CELL_WIN");
			this.m_achievement_text.gradientBottom = this.m_win_color;
			this.m_achievement_sprite.spriteName = SPRITE_NAME_WIN;
		}
		else
		{
			this.m_achievement_text.text = Localization.Get("LOG_CELL_LOSE");
			this.m_achievement_text.gradientBottom = this.m_lose_color;
			this.m_achievement_sprite.spriteName = SPRITE_NAME_LOSE;
		}
		
		// The first star objects are shown and the rest hidden. For example, star 2 with five
		// objects shows indices 0 and 1. A count above the array length shows all of them, and 0
		// or less shows none.
		for(int i  = 0; i < this.m_achievement_stars.Length; ++i)
		{
			if(i < star)
			{
				this.m_achievement_stars[i].SetActive(true);
			}
			else
			{
				this.m_achievement_stars[i].SetActive(false);
			}
		}

	}
	
	
	// ログの情報セット
	public void SetLogData( PVP_LOG_TYPE log_type, SvPvPBattleDefenceLog log_defence, SvPvPBattleAttackLog log_attack, PvPLogWindow window )
	{
		this.m_window = window;

		this.m_log_type = log_type;

		// If the log for the chosen type is null, replay stays false and the replay button ends up
		// disabled.
		bool replay = false;
		bool is_first = false;

		// ログタイプで初期化
		if(log_type == PVP_LOG_TYPE.DEFENCE)
		{
			if(log_defence != null)
			{
				// A replay exists whenever replay_cmd is non-empty. can_replay equal to FIRST sets
				// is_first, which is later passed to the replay lock.
				this.m_log_defence = log_defence;

				// リプレイを持っているか
				replay = !string.IsNullOrEmpty(m_log_defence.replay_cmd);

				// ダブり再生の判定
				is_first = (m_log_defence.can_replay == (int)PVP_REPLAY_COUNT_CHECK.FIRST);
			}
			else
			{
				BtlFunc.DEBUG_BREAK();
			}
		}
		else
		{
			if(log_attack != null)
			{
				this.m_log_attack = log_attack;

				// リプレイを持っているか
				replay = !string.IsNullOrEmpty(m_log_attack.replay_cmd);

				// ダブり再生の判定
				is_first = (m_log_attack.can_replay == (int)PVP_REPLAY_COUNT_CHECK.FIRST);
			}
			else
			{
				BtlFunc.DEBUG_BREAK();
			}
		
		}

		if(replay == true)
		{
			// 再生ボタン操作可
			this.m_button_replay.isEnabled = GameFunction.IsEnabled(this.m_replay_lock.type);
			// With a replay, enabling depends on GameFunction.IsEnabled for the lock's type, and
			// LockViewing receives is_first. Without a replay the button is always disabled and
			// LockViewing receives false.
			this.m_replay_lock.LockViewing(is_first);
		}
		else
		{
			this.m_replay_lock.LockViewing(false);
			this.m_button_replay.isEnabled = false;
		}

	}

	// ログを削除
	public void Dispose()
	{
		// Releases only the hero icons; the stored log references stay.
		DestroyHeroIcon();
	}

	// 味方キャラ作成
	public void CreateHeroIcon(SvShipAllData[] party)
	{
		// A null party adds nothing and returns before the grid is repositioned.
		if(party == null)
		{
			return;
		}

		for(int i = 0; i < party.Length; i++)
		{
			SvShipAllData ship = party[i];

			// Every soldier of every ship gets one icon. For example, two ships with three
			// soldiers each give six icons.
			for(int j = 0; j < ship.soldiers.Length; j++)
			{
				SvUserHeroData hero = ship.soldiers[j].hero;

				// キャラアイコン作成
				HeroIcon icon = HeroIcon.Create();
				icon.SetHero(hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero.awakening_type), 0, 0.0f, 0.0f, false);
				icon.SetActiveCollider(true);
				icon.RentalVisible = true;
				icon.gameObject.transform.parent = m_hero_grid.gameObject.transform;
				icon.gameObject.transform.localScale = Vector3.one;
				icon.gameObject.transform.localPosition = Vector3.zero;
				icon.GetButton().enabled = false;
				icon.SetDepth(5);
				m_hero_icon_list.Add(icon);
			}
		}

		// スクロールリストにする基準を超えているかどうか
		if(m_hero_icon_list.Count < LIST_SCROLL_COUNT)
		{
			// Below LIST_SCROLL_COUNT (7) icons, the colliders are switched off again; with 7 or
			// more they stay enabled. The count includes any icons already in the list.
			foreach(HeroIcon icon in m_hero_icon_list)
			{
				icon.SetActiveCollider(false);	
			}
		}

		// Asks the grid to lay out the newly added icons.
		this.m_hero_grid.repositionNow = true;
	}

	// キャラクターアイコンを破棄
	public void DestroyHeroIcon()
	{
		// Destroys every created icon and empties the list, so the next Open starts from an empty
		// grid.
		for(int i = 0; i < m_hero_icon_list.Count; i++)
		{
			GameObject.Destroy(m_hero_icon_list[i].gameObject);
		}
		m_hero_icon_list.Clear();
	}

	// リプレイ押したとき
	private void OnClickReplayButton(GameObject go)
	{
		string name_atk, name_def;
		SvShipAllData[] party_atk, party_def;
		string replay_cmd;

		// For a defence log the opponent is the attacker and the player is the defender; for an
		// attack log the roles are reversed. The window's regulation flag picks which replay mode
		// is recorded before the battle starts.
		if(this.m_log_type == PVP_LOG_TYPE.DEFENCE)
		{
			name_atk   = this.m_log_defence.name;
			name_def   = UserDataManager.Param.name;
			party_atk  = this.m_log_defence.atk_party;
			party_def  = this.m_log_defence.def_party;
			replay_cmd = this.m_log_defence.replay_cmd;

			if(this.m_window.IsRegulated == true)
			{
				League.Event.ReplayLog = League.Event.REPLAY_LOG.Regulation_PvP_Defence;
			}
			else
			{
				League.Event.ReplayLog = League.Event.REPLAY_LOG.PvP_Defence;
			}
		}
		else
		{
			name_atk   = UserDataManager.Param.name;
			name_def   = this.m_log_attack.name;
			party_atk  = this.m_log_attack.atk_party;
			party_def  = this.m_log_attack.def_party;
			replay_cmd = this.m_log_attack.replay_cmd;

			if(this.m_window.IsRegulated == true)
			{
				League.Event.ReplayLog = League.Event.REPLAY_LOG.Regulation_PvP_Attack;
			}
			else
			{
				League.Event.ReplayLog = League.Event.REPLAY_LOG.PvP_Attack;
			}
		}

		// Logs are marked read through the window before the replay starts.
		SeManager.PlaySelect();

		// 既読にしておく
		this.m_window.UpdateNewLog();

		// 戦闘開始
		BtlStart.StartPvPReplay(name_atk, name_def, party_atk, party_def, replay_cmd, this.m_window.IsRegulated);
	}

	private void OnClickRevengeButton()
	{
		// Always records the non-regulation PvP_Defence mode and reads the defence log. Only
		// defence cells show this button.
		SeManager.PlaySelect();

		// 既読にしておく
		this.m_window.UpdateNewLog();

		// リベンジ戦開始
		League.Event.ReplayLog = League.Event.REPLAY_LOG.PvP_Defence;
		BtlStart.StartPvPRevenge(m_log_defence.defence_log_id, m_log_defence.user_id, m_log_defence.name);
	}

	// 友達ボタン押したとき
	private void OnClickFriendButton(GameObject go)
	{
		SeManager.PlaySelect();

		// The friend request carries a source constant saying whether it came from a defence log
		// or an attack log.
		if(this.m_log_type == PVP_LOG_TYPE.DEFENCE)
		{
			this.m_window.SendFriendRequest(this.m_log_defence.user_id, this.m_log_defence.name, GameDef.APOLLO_FRIEND_REQ_PVP_DEFENCE_LOG);
		}
		else
		{
			this.m_window.SendFriendRequest(this.m_log_attack.user_id, this.m_log_attack.name, GameDef.APOLLO_FRIEND_REQ_PVP_ATTACK_LOG);
		}
	}

	// 訪問ボタン押したとき
	private void OnClickVisitButton(GameObject go)
	{
		// フレンド申請した人と戦闘モードが混在しているので初期化
		if(GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle == true)
		{
			// Reset happens only when a regulation battle is flagged; otherwise the work state is
			// left untouched.
			GameWork.GetWork<StaticWorkRegulation>().Init();
		}

		SeManager.PlaySelect();

		// 既読にしておく
		this.m_window.UpdateNewLog();

		// Visits the opponent from the stored log, passing their id, name and level.
		if(this.m_log_type == PVP_LOG_TYPE.DEFENCE)
		{
			FriendUtil.VisitFriend(this.m_log_defence.user_id, this.m_log_defence.name, this.m_log_defence.level);
		}
		else
		{
			FriendUtil.VisitFriend(this.m_log_attack.user_id, this.m_log_attack.name, this.m_log_attack.level);
		}
	}
}
