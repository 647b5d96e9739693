/*
 * Battle pause menu window. CreateAndOpen picks the arena prefab for a grand arena replay and the
 * normal prefab otherwise, then Set wires the buttons. In live battles, Set wires the end and
 * return buttons on the normal root. In replays, it shows the replay root with per-round result
 * markers for grand arena and a return button whose label and icon depend on the battle kind.
 * Ending goes through OnClickBattleEndButtonCore, and closing clears the battle stop if the menu
 * caused it, then destroys the window.
 */
using UnityEngine;
using League;

//-----------------------------------------------
//! バトルメニュー用クラス
//-----------------------------------------------
public class UIBattleMenu : WindowContentBase
{
	const string LEAGUE_ICON_NAME = "map_pvp_button";
	const string BACK_ICON_NAME = "main_icon_back";

	public UIEventListener m_continue_button;	// [つづきの戦闘力を行う]ボタン
	public UIEventListener m_battle_end_button;	// [戦闘を終了する]ボタン
	public UIEventListener m_battle_return_button;	// [戻る]ボタン
	public UILabel m_continue_cost;				// [つづきの戦闘力を行う]ボタンのコスト表示
	public DialogBase m_currentOpenDialog;
	public UIButton m_continue_btn;

	//リプレイ用
	public GameObject m_normal_root;
	public GameObject m_replay_root;
	public UIEventListener m_replay_return_button;	// [戻る]ボタン
	public UIEventListener m_league_return_button;	// リーグに戻る
	public UILabel m_league_return_label;			// リーグに戻るラベル
	public UISprite m_league_return_icon;			// リーグに戻る矢印アイコン

	public GameObject[] m_ga_playing_button;
	public UIButton[] m_ga_next_replay_button;
	public GameObject[] m_ga_win;
	public GameObject[] m_ga_lose;
	public UIEventListener[] m_ga_next_replay_event;

	// 生成
	public static UIBattleMenu CreateAndOpen(bool continue_ok)
	{
		UIBattleMenu ret;
		// Only a grand arena battle that is also a replay uses the arena prefab; a live grand
		// arena battle gets the normal one.
		if (GameWork.s_map_start_data.m_is_ga_battle && 
			GameWork.s_btl_start_data.replay) {

			ret = WindowBase.Create<UIBattleMenu>("Assets/Resources/Prefabs/Interfaces/Battle/battle_menu_arena.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		}
		else {
			ret = WindowBase.Create<UIBattleMenu>("Assets/Resources/Prefabs/Interfaces/Battle/battle_menu.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		}

		// Set runs before Open, so the buttons and title are wired by the time the window shows.
		ret.Set();
		ret.Open();
		return ret;
	}

	public static void CloseWindow()
	{
		// Does nothing when no battle menu is registered on BtlUI.
		if (BtlUI.Instance.battle_menu == null) {
			return;
		}
		BtlUI.Instance.battle_menu.Close();
	}

	// セット
	protected void Set()
	{
		// Replay is checked here separately from the prefab choice, so a non-arena replay uses the
		// normal prefab with its replay root shown.
		if (GameWork.s_btl_start_data.replay) {
			SetReplay();
		} else {
			m_battle_end_button.onClick = this.OnClickBattleEndButton;
			m_battle_return_button.onClick = this.OnClickBattleReturnButton;

			//リプレイサイズの方を非表示で
			m_normal_root.SetActive(true);
			m_replay_root.SetActive(false);
		}

		m_window.TitleText = Localization.Get("BTL_BTN_BATTLE_MENU");
	}

	protected void SetReplay()
	{
		// League label and icon are the defaults, replaced for GvG and regulation replays;
		// regulation wins when both apply because it is checked last.
		string return_txt = "BTL_BTN_RETURN_LEAGUE";
		string return_icon_name = LEAGUE_ICON_NAME;

		// グランドアリーナだったら、下のボタンを変えない
		if (GameWork.s_map_start_data.m_is_ga_battle) {

			// One set of round widgets per logged round, so the round arrays on this component
			// need at least as many entries.
			for (int j = 0; j < GameWork.s_btl_start_data.round_log_data.Length; ++j) {
				bool is_selected = GameWork.s_btl_start_data.replay_round == j;
				bool IsDrawGALabel = false;

				// Result 0 shows the win marker in a defence replay and the lose marker otherwise,
				// and result 1 does the reverse; any other result hides the playing marker and
				// disables that round's replay button.
				switch(GameWork.s_btl_start_data.round_log_data[j].result ) {
				case 0: // 勝利
					if (GameWork.s_btl_start_data.is_replay_defence) {
						m_ga_win[j].SetActive(true);
					} else {
						m_ga_lose[j].SetActive(true);
					}
					break;
				case 1: // 敗北
					if (GameWork.s_btl_start_data.is_replay_defence) {
						m_ga_lose[j].SetActive(true);
					} else {
						m_ga_win[j].SetActive(true);
					}
					break;
				default:
					IsDrawGALabel = true;
					break;
				}

				if (IsDrawGALabel) {
					m_ga_playing_button[j].SetActive(false);
					m_ga_next_replay_button[j].isEnabled = false;
				} else {
					// For a decided round, the playing marker shows only on the round being
					// replayed, whose replay button is disabled while the others stay enabled.
					m_ga_playing_button[j].SetActive(is_selected);
					m_ga_next_replay_button[j].isEnabled = !is_selected;
				}

				// Copied into a local so each delegate captures its own round index instead of the
				// shared loop variable.
				int round = j;
				m_ga_next_replay_event[j].onClick = delegate(GameObject go) {
					GameWork.s_btl_start_data.ga_replay_all = false;
					BtlStart.StartGrandArenaReplayNext(round);
				};
			}
		} else if(GameWork.s_map_start_data.m_is_gvg_chain_battle) {
			return_txt = Localization.Get("BTL_BTN_RETURN_GVG");
			return_icon_name = BACK_ICON_NAME;
		}

		// レギュレーション管理
		if(GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
		{
			return_txt = Localization.Get("BTL_BTN_RETURN_REGULATION");
			return_icon_name = BACK_ICON_NAME;
		}

		// Icon and label widgets are optional and are skipped when not assigned.
		if (m_league_return_icon != null) {
			m_league_return_icon.spriteName = return_icon_name;
		}

		//リプレイ時、非表示を切り替える
		m_normal_root.SetActive(false);
		m_replay_root.SetActive(true);

		//もどるボタンと、つなげるボタンのイベントを登録
		m_replay_return_button.onClick = this.OnClickBattleEndButton;
		m_league_return_button.onClick = this.OnClickBackToLeagueButton;

		if (m_league_return_label != null) {
			m_league_return_label.text = Localization.Get(return_txt);
		}

		//ギルドバトルだったらボタン１つ
		if(GameWork.s_map_start_data.m_is_gvg_chain_battle == true)
		{
			//「リプレイする」
			m_replay_return_button.gameObject.SetActive(false);
			//「もどる」
			m_league_return_button.gameObject.transform.localPosition  = new Vector3(0, -30, 0);

		}


	}

	// 閉じる
	protected override void OnClosed()
	{
		// Clears the battle stop only when the menu itself caused it, then destroys the window
		// after the base close handling.
		if (BtlUI.Instance.IsBattleMenuStop()) {
			BtlMain.GetBtlMain().SetStopClear();
		}

		base.OnClosed();
		DestroyWindow();
	}

	// つづきの戦闘力を行うボタンを押した
	public void OnClickContinueButton(GameObject go)
	{
		Close();
		BtlUI.Instance.OpenContinueDialog(false);
	}

	// 戦闘を終了するボタンを押した
	public static void OnClickBattleEndButtonCore()
	{
		// Replays end at once through CalcBattleEnd_core with replay-all turned off; live battles
		// request the end through SetBattleEnd.
		if (GameWork.s_btl_start_data.replay) {
			GameWork.s_btl_start_data.ga_replay_all = false;
			BtlUI.Instance.touchOperator.CalcBattleEnd_core();
		} else {
			BtlUI.Instance.touchOperator.SetBattleEnd();
		}
	}

	// 戦闘を終了するボタンを押した
	public void OnClickBattleEndButton(GameObject go)
	{
		OnClickBattleEndButtonCore();
		Close();
	}
	// 戦闘を終了するボタンを押した
	public void OnClickBackToLeagueButton(GameObject go)
	{
		// Unlike the plain end button, this also clears the league replay log state before ending.
		GameWork.s_btl_start_data.ga_replay_all = false;
		League.Event.ReplayLog = League.Event.REPLAY_LOG.None;
		OnClickBattleEndButtonCore();
		Close();
	}

	// 閉じる
	public void OpenEndButtonDialog()
	{
		// Only one quit dialog exists at a time; the callback clears the reference on any reply.
		if (m_currentOpenDialog == null) {
			m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.BATTLE_QUIT, null, (rep) => {
				if(rep == WindowResponse.Reply.Yes) { 		// はい

					// Giving up works only up to BATTLE in the BATTLE_MODE order. In later
					// modes "yes" only closes the menu.
					if (BtlMain.GetBtlMain().m_mode <= BATTLE_MODE.BATTLE) {
						// Marked as given up, then grand arena battles go to PRODUCT and all
						// others to RESULT.
						BtlMain.GetBtlMain().m_game_param.m_is_give_up_end = true;
                        // 自動周回
                        if (BtlMain.GetBtlMain().IsGABattle())
                        {
                            BtlMain.GetBtlMain().ChangeMode(BATTLE_MODE.PRODUCT);
                        }
                        else
                        {
                            BtlMain.GetBtlMain().ChangeMode(BATTLE_MODE.RESULT);
                        }
					}
					Close();
				}
				m_currentOpenDialog = null;
			});

			BtlMain.GetBtlMain().m_ui_anim_time_scale.CalcAnimationList();
		}
	}

	// 戻るボタンを押した
	public void OnClickBattleReturnButton(GameObject go)
	{
		Close();
	}
}
