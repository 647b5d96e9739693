/*
 * Shows one Grand Arena battle log entry in a list cell: either an attack the player made or a
 * defence against another player. The parent window calls SetAttackLogData or SetDefenceLogData.
 * These store the log, fix m_log_type, set the attacker and defender names and round data used for
 * replay, and fill the labels and result stars. Open then builds the opponent's hero icons for
 * each round, and Close or Dispose destroys them. Button handlers use the stored log and type to
 * start a replay, a revenge battle, a visit or a friend request, and most of them call back into
 * the parent window so new defence logs get marked read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グランドアリーナのログ用セル
/// </summary>
public class GrandArenaLogCell : OpenAjustCell
{
	/// <summary>
	/// SpriteName
	/// </summary>
	private class SPRITE_NAME
	{
		/// <summary>
		/// Background sprites for the result banner; SetAchievement picks one from whether the
		/// whole battle was won.
		/// </summary>
		public const string ACHIEVEMENT_BG_WIN = "log_win_tex";
		public const string ACHIEVEMENT_BG_LOSE = "log_lose_tex";
		/// <summary>
		/// Per-round star sprites; which one stands for a win depends on the log type, as
		/// SetAchievement shows.
		/// </summary>
		public const string ACHIEVEMENT_ICON_WIN = "icon_rank_arena";
		public const string ACHIEVEMENT_ICON_LOSE = "icon_rank_arena_lose";
	}

	/// <summary>
	/// One row of the formation display; Open fills row n with the hero icons of round n.
	/// </summary>
	[Serializable]
	private class HeroDeckList
	{
		[SerializeField]
		public UIGrid m_ui_grid;
	}

	/// <summary>
	/// Set by the two data setters and read by Open, SetAchievement and most button handlers to
	/// choose between m_log_attack and m_log_defence.
	/// </summary>
	public enum LOG_TYPE
	{
		DEFENCE,
		ATTACK,
	}

	/*==========================================================================
	 * SerializeField
	 *==========================================================================*/
	// 防衛ログのリプレイボタン
	[SerializeField] private UIButton m_button_replay			= null;
	// 攻撃相手の見学（リベンジボタン）
	[SerializeField] private UIButton m_button_visit			= null;
	// 攻撃相手のフレンド申請
	[SerializeField] private UIButton m_button_friend			= null;
	// 順位ポインタラベル
	[SerializeField] private UILabel m_rank_point				= null;
	// ユーザー名
	[SerializeField] private UILabel m_name						= null;
	// 攻撃日時ラベル
	[SerializeField] private UILabel m_time						= null;

	[SerializeField] private UICustomLabel m_resource_gold;
	[SerializeField] private UICustomLabel m_resource_food;
	[SerializeField] private UICustomLabel m_resource_rank;

	// 戦果背景
	[SerializeField] private UISprite m_achievement_sprite		= null;
	// 戦果ラベル
	[SerializeField] private UILabel m_achievement_text			= null;
	// 戦果星
	[SerializeField] private GameObject[] m_achievement_stars	= null;

	// 戦果文字色
	[SerializeField] private Color m_win_color;
	[SerializeField] private Color m_lose_color;

	// 攻撃見学用ボタンのラベル
	[SerializeField] private UILabel m_visit_label;
	// 攻撃申請用ボタンのラベル
	[SerializeField] private UILabel m_friend_label;

	// 編成を表示するための一行分のデータ
	[SerializeField] private HeroDeckList[] m_hero_deck_list;

	/// <summary>
	/// Shown as locked by SetupReplayButton when the log has no replay or the replay game function
	/// is off.
	/// </summary>
	[SerializeField] private UIButtonLock_Replay m_replay_lock;
	/// <summary>
	/// Shown only for defence logs; its revenge event is wired to OnClickRevengeButton in Awake.
	/// </summary>
	[SerializeField] private RevengeButton m_revenge_button;

	// 它のユーザーデータを出すのに必要
	private SvGABattleAttackLog m_log_attack;
	private SvGABattleDefenceLog m_log_defence;
	private LOG_TYPE m_log_type;
	private List<HeroIcon> m_hero_icon_list;
	private GrandArenaLogWindow m_parent_window;
	/// <summary>
	/// Attacker name, defender name and round logs handed to GrandArenaReplayWindow; the local
	/// player is the attacker for attack logs and the defender for defence logs.
	/// </summary>
	private string m_replay_atk_user_name;
	private string m_replay_def_user_name;
	private SvGARoundLogData[] m_replay_round_log_data;
	
	/// <summary>
	/// 開く
	/// </summary>
	public override void Open()
	{
		// Replay names and round data are set again here in the same way as in the data setters,
		// so one of SetAttackLogData or SetDefenceLogData must be called before Open.
		base.Open();

		// タイプ別の情報設定
		if (LOG_TYPE.DEFENCE == m_log_type)
		{
			m_replay_atk_user_name   = m_log_defence.name;
			m_replay_def_user_name   = UserDataManager.Param.name;
			m_replay_round_log_data  = m_log_defence.round_log_data;

			// 3人ぶんのアイコンを作成
			for (int n = 0; n < m_hero_deck_list.Length; n++)
			{
				// Row n shows the attacking party of round n, which is the opponent's side of a
				// defence log; round_log_data needs at least as many entries as m_hero_deck_list
				// has rows.
				CreateHeroIcon(m_log_defence.round_log_data[n].attack_party, m_hero_deck_list[n].m_ui_grid);
			}
		}
		else
		{
			m_replay_atk_user_name   = UserDataManager.Param.name;
			m_replay_def_user_name   = m_log_attack.name;
			m_replay_round_log_data  = m_log_attack.round_log_data;

			// 3人ぶんのアイコンを作成
			for (int n = 0; n < m_hero_deck_list.Length; n++)
			{
				// For attack logs the defending party of each round is shown, again the opponent's
				// side.
				CreateHeroIcon(m_log_attack.round_log_data[n].defence_party, m_hero_deck_list[n].m_ui_grid);
			}
		}

		// 一覧を開いたときはボタンを有効に戻す
		m_button_visit.defaultColor  = Color.white;
		m_button_friend.defaultColor = Color.white;
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public override void Close()
	{
		// Icons created by Open are destroyed on each close, so reopening does not add a second
		// set.
		base.Close();

		// アイコン破棄
		DestroyHeroIcon();
	}
	
	/// <summary>
    /// 初期化
    /// </summary>
	public override void Awake()
	{
		base.Awake();

		// Open, Close and Dispose all use this list, and OnDestroy sets it back to null, so those
		// calls must come after Awake and before destruction.
		m_hero_icon_list = new List<HeroIcon>();

		// Handlers are added once per instance here, so the data setters can be called without
		// wiring them again.
		UIEventListener.Get(m_button_replay.gameObject).onClick += OnClickReplayButton;
		UIEventListener.Get(m_button_friend.gameObject).onClick += OnClickFriendButton;
		UIEventListener.Get(m_button_visit.gameObject).onClick  += OnClickVisitButton;
		m_revenge_button.eventRevenge += this.OnClickRevengeButton;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_hero_icon_list = null;
	}

	/// <summary>
	/// 攻撃ログテキスト設定
	/// </summary>
	public void SetAttackLogText()
	{
		// With no attack log stored, the labels keep their current text.
		if(m_log_attack == null)
			return;

		m_rank_point.text = m_log_attack.rank_point.ToString();
		m_name.text = m_log_attack.name;
		m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_attack.battle_date, true), TimeUtil.DATE_TYPE.DATETIME);

		// 貰った預り金領
		m_resource_gold.SetTagText("<icon=font_gold_icon_20> " + m_log_attack.gold.ToString());
		m_resource_food.SetTagText("<icon=font_food_icon_20> " + m_log_attack.food.ToString());
		// 変動したポイントと、変動後の値
		m_resource_rank.SetTagText("<icon=font_rank_arena_20> " + string.Format(Localization.Get("LOG_POINT"), m_log_attack.rank_point_changed));
		
		// リベンジボタンの表示状態
		m_revenge_button.SetActive(false);
		
		// The overall result drives the banner, and the per-round results drive the stars.
		SetAchievement(m_log_attack.is_succeed, m_log_attack.round_log_data);
	}
	
	/// <summary>
	/// 防御ログテキスト設定
	/// </summary>
	public void SetDefenceLogText()
	{
		if(m_log_defence == null)
			return;
		
		m_rank_point.text = m_log_defence.rank_point.ToString();
		m_name.text = m_log_defence.name;
		m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_defence.battle_date, true), TimeUtil.DATE_TYPE.DATETIME);

		// 貰った預り金領
		m_resource_gold.SetTagText("<icon=font_gold_icon_20> " + m_log_defence.gold.ToString());
		m_resource_food.SetTagText("<icon=font_food_icon_20> " + m_log_defence.food.ToString());
		// 変動したポイントと、変動後の値
		m_resource_rank.SetTagText("<icon=font_rank_arena_20> " + string.Format(Localization.Get("LOG_POINT"), m_log_defence.rank_point_changed));
		
		// リベンジボタンの表示状態
		m_revenge_button.SetRevengeType(m_log_defence.revenge_type);
		// The revenge type is set before the button is shown, so it appears in the state for this
		// log; attack logs hide the button instead.
		m_revenge_button.SetActive(true);

		SetAchievement(m_log_defence.is_succeed, m_log_defence.round_log_data);
	}

	/// <summary>
	/// セルの表示を設定
	/// </summary>
	private void SetAchievement(int result, SvGARoundLogData[] round_log_data)
	{
		// Only a result of 1 counts as a win; 0, -1 or any other value shows the lose text, colour
		// and background.
		if(result == 1)
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_WIN"); 
			m_achievement_text.gradientBottom = m_win_color;
			m_achievement_sprite.spriteName = SPRITE_NAME.ACHIEVEMENT_BG_WIN;
		}
		else
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_LOSE"); 
			m_achievement_text.gradientBottom = m_lose_color;
			m_achievement_sprite.spriteName = SPRITE_NAME.ACHIEVEMENT_BG_LOSE;
		}
		// Star n follows round n, so m_achievement_stars needs at least as many entries as
		// round_log_data. Example: in an attack log a round result of 1 sets ACHIEVEMENT_ICON_WIN
		// and 0 sets ACHIEVEMENT_ICON_LOSE; in a defence log the same results give the opposite
		// sprites.
		for (int n = 0; n < round_log_data.Length; n++){
			UISprite star_sprite = m_achievement_stars[n].GetComponent<UISprite>();
			switch(round_log_data[n].result)
			{
				case -1:
				// 未実施の場合は表示しない
				default:
					star_sprite.gameObject.SetActive(false);
					break;
				case 1:
					// 星の色の取り扱いが攻撃側、防衛側で逆になる
					star_sprite.spriteName = (LOG_TYPE.ATTACK == m_log_type) ? SPRITE_NAME.ACHIEVEMENT_ICON_WIN : SPRITE_NAME.ACHIEVEMENT_ICON_LOSE;
					break;
				case 0:
					// 星の色の取り扱いが攻撃側、防衛側で逆になる
					star_sprite.spriteName = (LOG_TYPE.ATTACK == m_log_type) ? SPRITE_NAME.ACHIEVEMENT_ICON_LOSE : SPRITE_NAME.ACHIEVEMENT_ICON_WIN;
					break;
			}
		}
	}
	
	/// <summary>
	/// 攻撃ログデータを設定
	/// </summary>
	public void SetAttackLogData(SvGABattleAttackLog log_attack, GrandArenaLogWindow window)
	{
		// The parent window is kept for read marking and friend requests made by the button
		// handlers.
		m_parent_window = window;
		m_log_type = LOG_TYPE.ATTACK;

		if(log_attack != null)
			m_log_attack = log_attack;
		else
		{
			BtlFunc.DEBUG_WARNING("SvGrandAreanaAttackLog is Null.");
			BtlFunc.DEBUG_BREAK();
		}

		// The local player is the attacker here; these values feed the replay check just below and
		// the replay window.
		m_replay_atk_user_name   = UserDataManager.Param.name;
		m_replay_def_user_name   = m_log_attack.name;
		m_replay_round_log_data  = m_log_attack.round_log_data;

		// can_replay is an int flag, and only 1 allows replay.
		SetupReplayButton(m_log_attack.can_replay == 1);
		SetAttackLogText();
	}

	/// <summary>
	/// 防御ログデータを設定
	/// </summary>
	public void SetDefenceLogData(SvGABattleDefenceLog log_defence, GrandArenaLogWindow window)
	{
		m_parent_window = window;
		m_log_type = LOG_TYPE.DEFENCE;

		if(log_defence != null)
			m_log_defence = log_defence;
		else
		{
			BtlFunc.DEBUG_WARNING("SvGrandAreanaDefenceLog is Null.");
			BtlFunc.DEBUG_BREAK();
		}

		// Roles swap for defence logs: the opponent attacked and the local player defended.
		m_replay_atk_user_name   = m_log_defence.name;
		m_replay_def_user_name   = UserDataManager.Param.name;
		m_replay_round_log_data  = m_log_defence.round_log_data;
		
		SetupReplayButton(m_log_defence.can_replay == 1);
		SetDefenceLogText();
	}
	/// <summary>
	/// Lets the owner free the icons without going through Close.
	/// </summary>
	public void Dispose()
	{
		DestroyHeroIcon();
	}

	/// <summary>
	/// ヒーローアイコン生成
	/// </summary>
	private void CreateHeroIcon(SvShipAllData[] party, UIGrid ui_grid)
	{
		// One icon is made per soldier of every ship, and all of them go into the same grid.
		// Example: a party of two ships with three soldiers each adds six icons to this row.
		for (int m = 0; m < party.Length; m++)
		{
			SvShipAllData ship_data = party[m];
			for (int n = 0; n < ship_data.soldiers.Length; n++)
			{
				SvUserHeroData hero_data = ship_data.soldiers[n].hero;

				HeroIcon hero_icon = HeroIcon.Create();
				// The awoken flag comes from the hero's awakening type before the icon is drawn.
				hero_icon.SetHero(hero_data, HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero_data.awakening_type));
				hero_icon.SetActiveCollider(true);
				hero_icon.RentalVisible = true;
				// Parenting to the grid and resetting scale and position let the grid lay the icon
				// out; the icon's button is then disabled.
				hero_icon.gameObject.transform.parent = ui_grid.gameObject.transform;
				hero_icon.gameObject.transform.localScale = Vector3.one;
				hero_icon.gameObject.transform.localPosition = Vector3.zero;
				hero_icon.GetButton().enabled = false;

				// 一時的に前面に表示させるために深度の値を強引に増やしているので、処理を戻す.
				hero_icon.SetDepth(5);
				hero_icon.SetActiveCollider(false);

				// Tracked so DestroyHeroIcon can remove it later.
				m_hero_icon_list.Add(hero_icon);
			}
		}

		// グリッド再配置
		ui_grid.repositionNow = true;
	}

	/// <summary>
	/// ヒーローアイコン破棄
	/// </summary>
	private void DestroyHeroIcon()
	{
		// Destroys every tracked icon object and empties the list, so a second call finds nothing
		// to destroy.
		for (int n = 0; n < m_hero_icon_list.Count; n++)
		{
			UnityEngine.Object.Destroy(m_hero_icon_list[n].gameObject);
		}
		m_hero_icon_list.Clear();
	}
	
	/// <summary>
	/// リプレイボタンの設定
	/// </summary>
	/// <param name="can_replay">Can replay.</param>
	private void SetupReplayButton(bool can_replay)
	{
		// Both the log's own flag and the GA_REPLAY game function must allow replay; otherwise the
		// lock view is shown and the button's enabled state is left as it was.
		if(can_replay && GameFunction.IsEnabled(GameFunction.EnableType.GA_REPLAY))
		{
			m_replay_lock.LockViewing(false);
			
			// Even when unlocked, the button is enabled only if at least one round has replay
			// data.
			m_button_replay.isEnabled = IsEnableReplay();
		}
		else
		{
			m_replay_lock.LockViewing(true);
		}
	}
	
	/// <summary>
	/// リプレイ可能かチェック.
	/// </summary>
	private bool IsEnableReplay()
	{
		// 経過保存データが一戦でもあればーリプレイ可
		for (int n = 0; n < m_replay_round_log_data.Length; n++) {
			// Returns true at the first playable round; an empty round list gives false. Example:
			// results [-1, 0, -1] return true at index 1.
			if (GrandArenaReplayWindow.HasReplayData (m_replay_round_log_data [n])) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// リプレイボタン
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickReplayButton(GameObject go)
	{
		SeManager.PlaySelect ();

		// リプレイでは、元ログが有るかことを保証する
		League.Event.ReplayLog = (m_log_type == LOG_TYPE.ATTACK) ? League.Event.REPLAY_LOG.GA_Attack : League.Event.REPLAY_LOG.GA_Defence;

		// The last argument tells the window whether this is an attack log, which decides how it
		// shows each round's trophy.
		var window = GrandArenaReplayWindow.Open (m_replay_atk_user_name, m_replay_def_user_name, m_replay_round_log_data, (m_log_type == LOG_TYPE.ATTACK));
		// Starting a replay counts as reading the log, so the parent marks new defence logs read
		// at that point.
		window.eventPrepareReplay += () => {
			// リプレイを見たのがトリガーとなり、リプレイ出来ないように更新が入る
			m_parent_window.UpdateNewLog();
		};
	}

	/// <summary>
	/// リベンジボタンクリック
	/// </summary>
	private void OnClickRevengeButton()
	{
		SeManager.PlaySelect();
		// New defence logs are marked read before the revenge battle starts.
		m_parent_window.UpdateNewLog();
		
		League.Event.ReplayLog = League.Event.REPLAY_LOG.GA_Defence;
		
		// Only reachable from defence logs, because the revenge button is hidden for attack logs,
		// so m_log_defence is set here.
		BtlStart.StartGrandArenaRevenge(m_log_defence.defence_log_id);
	}

	/// <summary>
	/// フレンド申請ボタンクリック
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickFriendButton(GameObject go)
	{
		SeManager.PlaySelect ();

		// The friend request goes to the opponent of the log shown; defence and attack logs pass
		// different request codes.
		if(LOG_TYPE.DEFENCE == m_log_type)
			m_parent_window.SendFriendRequest(m_log_defence.user_id, m_log_defence.name, 4);
		else
			m_parent_window.SendFriendRequest(m_log_attack.user_id, m_log_attack.name, 5);
	}

	/// <summary>
	/// 見学ボタンクリック
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickVisitButton(GameObject go)
	{
		SeManager.PlaySelect();

		// New logs are marked read before leaving for the opponent's visit screen.
		m_parent_window.UpdateNewLog();
		if(LOG_TYPE.DEFENCE == m_log_type) {
            FriendUtil.VisitFriend(m_log_defence.user_id, m_log_defence.name, m_log_defence.level, null);
        } else {
            FriendUtil.VisitFriend(m_log_attack.user_id, m_log_attack.name, m_log_attack.level, null);
        }
	}
}
