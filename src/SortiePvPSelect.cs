/*
 * Lets the player pick an enemy fleet before a PvP, conquest or GA sortie, and keeps the sortie
 * window and the shared battle-start data in step with that choice. ChangeEnemy reads the opponent
 * at m_selected_index from GameWork.s_btl_start_data, writes that opponent's enemy player data,
 * points, leader, param and user id back into the shared start data, and then redraws the enemy
 * side of the sortie window. In revenge, simulation and conquest, Activate fixes the choice to
 * index 0 and hides the picker. Otherwise it wires the picker buttons, the cells and a paid
 * reroll: confirming the dialog spends gold (PVP) or food and sends a ready request, and a
 * successful reply reselects index 1 and rebuilds the cells. In GA situations, Update reruns
 * ChangeEnemy whenever the sortie window's GA deck index changes.
 */
using UnityEngine;
using System;
using System.Linq;
/// <summary>
/// PvP/GA時のアドオン
/// </summary>
public class SortiePvPSelect : SortieSelectAddOnBase
{
	public UIEventListener m_close_button;       // 敵選択ウィンドウclose
	public UIEventListener m_ok_button;          // 敵選択ウィンドウok
	public GameObject      m_select_window;      // 敵選択ウィンドウ
	public UIEventListener m_select_button;      // 敵選択ウィンドウを出すボタン
	/// <summary>
	/// Index into the opponent arrays. It starts at 1, Activate resets it to 0 for revenge,
	/// simulation and conquest, and ChangeEnemy forces it to 0 when only one opponent exists.
	/// </summary>
	private int          m_selected_index = 1;
	public UIEventListener m_reload_button;
    public UICustomLabel m_reload_button_caption;

    public SortiePvPSelectCell[] m_cells;

	/// <summary>
	/// GA deck index that the last GA ChangeEnemy used. It stays -1 until then, and Update compares
	/// it with the window's current deck to detect a change.
	/// </summary>
	int m_ga_deck_index = -1;

	/// <summary>
	/// 初期化
	/// </summary>
	public override bool Init(SortieSelectWindow sortie_select, SortieSelectAddOnBase.SITUATION situation) 
	{
		base.Init(sortie_select, situation);
		// base.Init has already run before this check. Only the PvP-family and GA-family
		// situations return true; any other situation returns false.
		if (situation == SITUATION.PVP || situation == SITUATION.PVP_SIMULATION || situation == SITUATION.PVP_REVENGE || situation == SITUATION.CONQUEST) {
			return true;
		}

		if (situation == SITUATION.GA || situation == SITUATION.GA_SIMULATION || situation == SITUATION.GA_REVENGE) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void Activate(SortieSelectWindow sortie_select)
	{
		base.Activate(sortie_select);

		if (m_situation == SITUATION.PVP_REVENGE ||
			m_situation == SITUATION.PVP_SIMULATION ||
			m_situation == SITUATION.GA_REVENGE ||
			m_situation == SITUATION.GA_SIMULATION ||
			m_situation == SITUATION.CONQUEST	) // 復讐の敗北報告で来た場合と敵艦隊編成で来た場合
		{
			m_selected_index = 0;
			m_select_window.SetActive(false);
			m_select_button.gameObject.SetActive(false);
			// Conquest redraws with the default scroll reset. Revenge and simulation call
			// ChangeEnemy(false), so the sortie ships scroll is left alone.
			switch (m_situation) {
			case SITUATION.CONQUEST:
				ChangeEnemy();
				break;
			default:
				ChangeEnemy(false);
				break;
			}
		}
		else
		{
            ChangeEnemy();

            m_sortie_select.ChangeSortieShipsScroll();
			// Close and OK behave the same way: both call ChangeSortieShipsScroll(0) and hide the
			// window. The select button calls it with no argument and shows the window.
			m_close_button.onClick = (_go) => {
                m_sortie_select.ChangeSortieShipsScroll(0);
				m_select_window.SetActive(false);
			};
			m_ok_button.onClick = (_go) => {
                m_sortie_select.ChangeSortieShipsScroll(0);
				m_select_window.SetActive(false);
			};
			m_select_button.onClick = (_go) => {
                m_sortie_select.ChangeSortieShipsScroll();
				m_select_window.SetActive(true);
			};
            // The caption shows the current reroll cost with a gold icon for PVP and a food icon
            // otherwise. It is set again after each successful reroll.
            m_reload_button_caption.SetTagText(GetNextEnemyYesText());
			m_reload_button.onClick = (_go) => {
				SeManager.PlaySelect();
                OpenNextEnemyDialog();
			};
			UpdateCells();
		}
	}

    void OpenNextEnemyDialog()
    {
        System.Action<WindowResponse.Reply> eventDelegateOK =
         (WindowResponse.Reply rep) =>
         {
             // Any reply other than Yes does nothing, so no resource is spent and no request is
             // sent.
             if (rep == WindowResponse.Reply.Yes)
             {
                 ConsumeType resouceOKButton = this.GetNextEnemyResource();
                 // The resource comes from GetNextEnemyResource, so GA pays food. GA sends a GA
                 // ready request; every other situation sends the PvP one, which may be the
                 // regulation variant.
                 if (m_situation == SITUATION.GA)
                 {
                     ResourceConsumeManager.Consume(resouceOKButton, this.GetNextEnemyCost(), this.CallbackNextEnemy, true,
                             this.RequestReadyGABattle(), this.CallbackReadyGABattleRTS);
                 }
                 else
                 {
                     ResourceConsumeManager.Consume(resouceOKButton, this.GetNextEnemyCost(), this.CallbackNextEnemy, true,
                            this.RequestReadyPvPBattle(), this.CallbackReadyPvPBattleRTS);
                 }
             }
         };

        int guageType = 1;       //  金:１　食糧:２
        int playSosaceTotal = 0;
        // The gauge type and the owned total must match GetNextEnemyResource: gold for PVP, food
        // for everything else.
        if (m_situation == SITUATION.PVP)
        {
            guageType = 1;   //  敵の再編成で支払うのは金だ
            playSosaceTotal = UserDataManager.Param.gold;
        }
        else
        {
            guageType = 2;
            playSosaceTotal = UserDataManager.Param.food;
        }

        string okText = GetNextEnemyYesText();
        UIDialogData data = new UIDialogData(Localization.Get("DIALOG_NEXT_ENEMY"),
                                 Localization.Get("DIALOG_CONTEXT_NEXT_ENEMY"),
                                 DialogBase.Type.Confirm, okText, string.Empty);

        DialogPossessResource.Open(data, null,
                               eventDelegateOK, guageType, 0, playSosaceTotal, false);
    }

    private void CallbackNextEnemy(bool b)
    {

    }

    /// <summary>
    /// On success the response goes to BtlStart first, so the cells, the caption and ChangeEnemy
    /// all read the refreshed opponent list and cost. Selection returns to index 1; OnClickEnemy
    /// already calls ChangeEnemy, which then runs once more.
    /// </summary>
    void CallbackReadyPvPBattleRTS(bool success, ServerWebResponse response)
    {
        if (success)
        {
            BtlStart.CallbackReadyPvPBattleSub(response);
            this.m_selected_index = 1;
            m_reload_button_caption.SetTagText(GetNextEnemyYesText());
            this.UpdateCells();
            OnClickEnemy(this.m_selected_index);
            this.ChangeEnemy();
        }
    }

    /// <summary>
    /// GA counterpart of CallbackReadyPvPBattleRTS. It hands the response to the grand-arena
    /// handler and then refreshes the view the same way.
    /// </summary>
    void CallbackReadyGABattleRTS(bool success, ServerWebResponse response)
    {
        if (success)
        {
            BtlStart.CallbackReadyGrandAreanaBattleSub(response);
            this.m_selected_index = 1;
            m_reload_button_caption.SetTagText(GetNextEnemyYesText());
            this.UpdateCells();
            OnClickEnemy(this.m_selected_index);
            this.ChangeEnemy();
        }
    }

    ConsumeType GetNextEnemyResource()
    {
        if (this.m_situation == SITUATION.PVP)
        {
            return ConsumeType.Gold;
        }
        else
        {
            return ConsumeType.Food;
        }
    }

    int GetNextEnemyCost()
    {
        // The cost is read from the shared start data on every call, so it follows whatever value
        // the last ready response left there.
        return (GameWork.s_btl_start_data.next_ready_cost);
    }

    string GetNextEnemyYesText()
    {
        if (this.m_situation == SITUATION.PVP)
        {
            return GetNextEnemyYesTextGold();
        }
        else
        {
            return GetNextEnemyYesTextFood();
        }
    }

    /// <summary>
    /// Example: a cost of 500 gives "&lt;icon=font_gold_icon_24&gt;500".
    /// </summary>
    string GetNextEnemyYesTextGold()
    {
        int next_ready_cost = GetNextEnemyCost();

        // 数字
        string description = "<icon=font_gold_icon_24>" + next_ready_cost.ToString();
        return (description);
    }

    string GetNextEnemyYesTextFood()
    {
        int next_ready_cost = GetNextEnemyCost();

        // 数字
        string description = "<icon=font_food_icon_24>" + next_ready_cost.ToString();
        return (description);
    }

    ServerWebRequestFunctions RequestReadyPvPBattle()
    {
        StaticWorkRegulation workReg = GameWork.GetWork<StaticWorkRegulation>();
        // Regulation battles keep their own counter. Each counter is incremented before the
        // request is built, so with a counter at 0 the first request carries 1.
        if (workReg.IsRegulationBattle)
        {
            ++BtlStart.m_regu_pvp_ready_count;
            return GameReadyRegulationPvPBattleRequest.Create(0, BtlStart.m_regu_pvp_ready_count, 3);
        } else
        {
            ++BtlStart.m_pvp_ready_count;
            return GameReadyPvPBattleRequest.Create(0, BtlStart.m_pvp_ready_count, 3);
        }
    }

    ServerWebRequestFunctions RequestReadyGABattle()
    {
        // GA increments the same m_pvp_ready_count that non-regulation PvP uses.
        ++BtlStart.m_pvp_ready_count;
        return GameReadyGABattleRequest.Create(0, BtlStart.m_pvp_ready_count, 3);
    }

    /// <summary>
    /// Moves the selection frame to the clicked cell and clears it from all the others, then
    /// redraws the enemy for the new index.
    /// </summary>
    private void OnClickEnemy(int index) {
		m_selected_index = index;
		for (int i = 0; i < m_cells.Length; ++i) {
			m_cells[i].Select(i == m_selected_index);
		}
        this.ChangeEnemy();
    }
    
	private void UpdateCells() {
		for (int i = 0; i < m_cells.Length; ++i) {
			if (m_situation == SITUATION.PVP) {
				// Cells beyond the number of opponents are skipped. They keep their old contents
				// and get no new click handler.
				if (GameWork.s_btl_start_data.pvp_oponent_datas.Length <= i) continue;
				var oponent = GameWork.s_btl_start_data.pvp_oponent_datas[i];
				m_cells [i].Set ( 
					oponent.leader,
					oponent.param.user_name,
					string.Format(Localization.Get("BTL_LBL_FIGHTING_POWER"), FightingPower.CalcFightingPowerShipAll(oponent.ships)),
					string.Format(Localization.Get("LEAGUE_POINT"), oponent.points.win_my_rank_point),
					oponent.points,
					true
				);
				// Plunder totals are computed for PvP only; GA cells keep the zero gold and food
				// that Set wrote.
				m_cells[i].CalcMaxReource(oponent.ships);
			} else {
				if (GameWork.s_btl_start_data.ga_oponent_datas.Length <= i) continue;
				var oponent = GameWork.s_btl_start_data.ga_oponent_datas[i];
				// A GA opponent's power is the sum over every round party. For example, rounds of
				// 1200, 900 and 1500 show 3600.
				int fp = 0;
				foreach ( SvGARoundData round in oponent.round_data ) {
					fp += FightingPower.CalcFightingPowerShipAll(round.party);
				}
				m_cells [i].Set ( 
					oponent.leader,
					oponent.param.user_name,
					string.Format(Localization.Get("BTL_LBL_FIGHTING_POWER"), fp),
					string.Format(Localization.Get("LEAGUE_POINT"), oponent.points.win_my_rank_point),
					oponent.points,
					false
				);
			}
			m_cells[i].Select(i == m_selected_index);
			// A per-iteration copy is needed because C# shares one for-loop variable across
			// iterations. Without it, every handler would see the final value of i.
			int index = i;
			m_cells [i].m_button.onClick = (_go) => {
				OnClickEnemy(index);
			};
		}
	}

	/// <summary>
	/// 敵を切り替える
	/// </summary>
	private void ChangeEnemy(bool reset_scroll = true) {
		SvOpponentParam param;
		SvShipAllData[] new_ships;
		string new_label; 
		if (m_situation == SITUATION.PVP ||
			m_situation == SITUATION.PVP_REVENGE ||
			m_situation == SITUATION.PVP_SIMULATION ||
			m_situation == SITUATION.CONQUEST)     // 通常の敵海賊
		{
			// With a null or empty list the method returns early, leaving the enemy display and
			// the shared start data unchanged.
			if (GameWork.s_btl_start_data.pvp_oponent_datas == null ||
				GameWork.s_btl_start_data.pvp_oponent_datas.Length == 0) {
				return;
			}
			if (GameWork.s_btl_start_data.pvp_oponent_datas.Length == 1) {
				m_selected_index = 0;
			}
			// Requires m_selected_index to be below the array length; only the single-opponent
			// case is adjusted above.
			SvPvPBattleData data = GameWork.s_btl_start_data.pvp_oponent_datas[m_selected_index];
			param = data.param;
			new_ships = BtlStart.SortOpponentShips ( data.ships );
			new_label = data.param.user_name;
			GameWork.s_btl_start_data.pvp_point_data = data.points;
			GameWork.s_btl_start_data.pvp_leader_data = data.leader;
			
			string enemy_player_name = param.user_name + Localization.Get("BTL_LBL_PIRATES");
			BtlStart.SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], new_ships, enemy_player_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);
		}
		else       // 巨大海賊
		{
			if (GameWork.s_btl_start_data.ga_oponent_datas == null ||
				GameWork.s_btl_start_data.ga_oponent_datas.Length == 0) {
				return;
			}
			if (GameWork.s_btl_start_data.ga_oponent_datas.Length == 1) {
				m_selected_index = 0;
			}
			// The window shows only the party of the round at GaDeckIndex. The loop below fills
			// enemy data, the replay seed and the hero check for every round up to GA_ROUND_MAX,
			// so round_data must hold at least that many entries.
			SvGABattleData data = GameWork.s_btl_start_data.ga_oponent_datas[m_selected_index];
			param = data.param;
			m_ga_deck_index = m_sortie_select.GaDeckIndex;
			new_ships = BtlStart.SortOpponentShips ( data.round_data[m_ga_deck_index].party );                        
			new_label = data.param.user_name;
			for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
			{
				string enemy_player_name = param.user_name + Localization.Get("BTL_LBL_PIRATES");
				BtlStart.SetPlayerData(out GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY], BtlStart.SortOpponentShips(data.round_data[i].party), enemy_player_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);
				GameWork.s_btl_start_data.replay_rand_seed[i] = data.round_data[i].rand_seed;
				BtlStart.CheckGrandArenaHero(ref GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY]);
			}
			GameWork.s_btl_start_data.pvp_point_data = data.points;
			GameWork.s_btl_start_data.pvp_leader_data = data.leader;
		}

		// Both branches end here: the chosen opponent's param and user id are stored for the
		// battle and map start.
		GameWork.s_btl_start_data.pvp_oponent_param = param;
		GameWork.s_map_start_data.m_pvp_user_id = param.user_id;

		m_sortie_select.ClearEnemyShips();
		m_sortie_select.SetEnemyIcon ( new_ships );
		m_sortie_select.Enemy_label.text = new_label + Localization.Get("BTL_LBL_PIRATES");
        // Revenge, simulation and the GA deck change in Update pass false, so the scroll position
        // is kept.
        if (reset_scroll)
        {
            m_sortie_select.ChangeSortieShipsScroll();
        }
        m_sortie_select.UpdateEnemyPower(new_ships);
	}
	
	
	// Update is called once per frame
	private void Update () {
		if (m_situation == SITUATION.GA ||
			m_situation == SITUATION.GA_REVENGE ||
			m_situation == SITUATION.GA_SIMULATION) {
			// ChangeEnemy stores the new deck index in m_ga_deck_index, so a deck change normally
			// triggers a single redraw.
			if (m_ga_deck_index != m_sortie_select.GaDeckIndex) {
				ChangeEnemy(false);
			}
		}
	}
}
