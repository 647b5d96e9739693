/*
 * Static entry points that fill the shared battle-start state in GameWork.s_btl_start_data and
 * GameWork.s_map_start_data, then hand control to a sortie-select screen or a battle scene. They
 * cover quest, raid, tower, expedition, guild-chain, GvG, PvP, regulation PvP, grand arena,
 * conquest, simulation and replay battles. Most flows take two steps: a Ready or Start method
 * sends a request through the one shared ConnectBase, and its callback builds the enemy fleet,
 * battle flags, background and limits before moving on. SetPlayerData, SortOpponentShips,
 * CheckGrandArenaHero, SetFriendHero and SetPlayerOrder are shared helpers that build or read the
 * fleet data for each side. SetPlayerOrder reads the player fleet already stored in player_data,
 * so that fleet must be set before any Start method that calls it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

//==========================================================================================
// CLASS
//------------------------------------------------------------------------------------------
public class BtlStart
{
	//======================================================================================
	// DEFINE, ENUM
	//--------------------------------------------------------------------------------------
	#region DEFINE, ENUM
	private const char SKILL_ID_DELIMITER = '_';

	#endregion

	//======================================================================================
	// VARIABLE
	//--------------------------------------------------------------------------------------
	#region VARIABLE

	static private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Stored by the Start*Battle methods and run by their success callbacks before those callbacks
	/// read the response. A newer call overwrites the stored action, so only the most recent one
	/// runs.
	/// </summary>
	static private System.Action m_pvp_start_delegate = null;														// プレイヤー相手のバトル開始Delegate
	/// <summary>
	/// Set to 0 by GetPvPOpponent and ReadyGrandAreanaBattle and sent as the middle argument of
	/// their ready requests.
	/// </summary>
	static public int m_pvp_ready_count;											// プレイヤー相手検索カウント
	/// <summary>
	/// Same role as m_pvp_ready_count, but only for the request sent by GetRegulationPvpOpponent.
	/// </summary>
	static public int m_regu_pvp_ready_count;                                       // レギュレーション

	// Request状況確認
	static public bool IsConnecting()
	{
		// Every request in this class goes through the same connector, so this one check covers
		// any flow started here.
		return m_Connector.IsConnecting;
	}
	static public void Abort()
	{
		// Abort is called only while a request is pending, so calling this with nothing in flight
		// does nothing.
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
	}
	
	#endregion

	//======================================================================================
	// FUNCTION
	//--------------------------------------------------------------------------------------
	#region PROTECTED FUNCTION

	static public void GetPvPOpponent(bool is_rts)
	{
		// 相手選択
		GameWork.s_map_start_data.ResetBattleType();

		// With is_rts true the method resets the battle type and returns without sending anything.
		if (is_rts == false)
		{
			m_pvp_ready_count = 0;
			// CallbackReadyPvPBattle handles the reply. On success it builds the enemy fleet, sets
			// the PvP flags and opens the sortie screen.
			m_Connector.Request(
				GameReadyPvPBattleRequest.Create(0, m_pvp_ready_count, 3), new System.Action<bool, ServerWebResponse>(CallbackReadyPvPBattle)
				, false, true);
			return;
		}
	}
	static public void GetRegulationPvpOpponent(int regulation_id)
	{
		// 相手選択
		m_regu_pvp_ready_count = 0;
		// The callback is an inline lambda rather than a named method. It captures regulation_id
		// so the regulation work object can be marked once an opponent has been found.
		m_Connector.Request(
			GameReadyRegulationPvPBattleRequest.Create(0, m_regu_pvp_ready_count, 3)
			, new System.Action<bool, ServerWebResponse>(delegate (bool success, ServerWebResponse resp)
			{
				// On a failed request the lambda does nothing, so no screen opens and the previous
				// state stays.
				if (success == true)
				{
					// This returns false when the response holds no opponent, for example an empty
					// regulation opponent_data array. In that case neither the regulation flag nor
					// the sortie screen is touched.
					if (CallbackReadyPvPBattleSub(resp) == true)
					{
						// The regulation id is recorded only after CallbackReadyPvPBattleSub has
						// reset and rebuilt s_btl_start_data.
						var param = GameWork.GetWork<StaticWorkRegulation>();

						//＜レギュレーション情報セット＞
						param.SetThisIsRegulation(regulation_id);

						// プレイヤー艦隊以外設定
						GameWork.s_map_start_data.m_is_pvp_battle = true;
						// Only m_is_pvp_battle stays true. The other battle-type flags are cleared
						// so no earlier mode carries over into this battle.
						GameWork.s_map_start_data.m_is_ga_battle = false;
						GameWork.s_map_start_data.m_is_revenge_battle = false;
						GameWork.s_map_start_data.m_is_guild_chain_battle = false;
						GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

						// 戦闘開始Worldデータ遷移
						GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
						// A time_limit of 0 and a null victory_conditions are the values every
						// PvP-type flow in this class sets.
						GameWork.s_btl_start_data.time_limit = 0;
						GameWork.s_btl_start_data.victory_conditions = null;
						GameWork.s_btl_start_data.is_player_atk = true;

						// The background and music are fixed here. The quest callbacks instead
						// take them from the quest data.
						SetDefaultBattleBG();
						// The parameterless StartBattle overload passes stack = true, so the
						// battle scene is pushed on the scene stack once the player confirms the
						// sortie.
						SortieSelect(7, new System.Action(StartBattle));
						return;
					}

					return;
				}
			})
			, false, true);
		return;

	}

	/// <summary>
	/// The grand arena counterpart of GetPvPOpponent. CallbackReadyGrandAreanaBattle prepares the
	/// enemy side for every round, then opens the grand arena sortie window.
	/// </summary>
	static public void ReadyGrandAreanaBattle()
	{
		// 相手選択
		GameWork.s_map_start_data.ResetBattleType();
		m_pvp_ready_count = 0;
		// The same 0, count, 3 argument pattern as the PvP ready request. The revenge flow below
		// sends log_id, 0, 1 instead.
		m_Connector.Request(
			GameReadyGABattleRequest.Create(0, m_pvp_ready_count, 3), new System.Action<bool, ServerWebResponse>(CallbackReadyGrandAreanaBattle)
			, false, true);
		return;

	}

	//===============================================================================
	/** 征服戦の敵対象候補の情報取得 */
	static public void ReadyForConquestBattles()
	{
		// This request has no Ready step in front of it. The reply decides between going straight
		// to the attack scene, opening the target window, or showing a dialog about insufficient
		// points.
		m_Connector.Request(
			GameMatchingConquestBattleRequest.Create()
			, new System.Action<bool, ServerWebResponse>(
				(bool success, ServerWebResponse response) =>
				{
					if (success == true)
					{
						// The response is cast with 'as'. The fields below are read without a null
						// check, so this callback expects a GameMatchingConquestBattleResponse.
						GameMatchingConquestBattleResponse cmd = response as GameMatchingConquestBattleResponse;
						SvConquestMatchingData[] enemyList = cmd.enemy_list;
						SvConquestUserSkillInfo[] skillList = cmd.skill_list;
						int conquestCost = UserDataManager.Param.conquest_cost;
						// The server sends is_battle as an int. Only the value 1 counts as true.
						bool is_battle = cmd.is_battle == 1 ? true : false;

						//--------------------
						// 以前に対戦したことあり（PVPデータ次回用（ReadyPvPBattle）なし）
						if (is_battle == true)
						{
							// An opponent has already been matched, so the target window is
							// skipped and the attack scene opens.
							SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.conquest_battles_attack));
						}
						//--------------------
						// 以前に対戦したことなし
						else
						{
							// 行動力を消費して、対象を選ぶ
							if (is_battle == false && conquestCost > 0)
							{
								// Inside this else branch is_battle is always false, so only
								// conquestCost > 0 decides whether the target window opens.
								CreateSelectWindowForConquestBattles(enemyList, skillList, cmd.enable_skill_total_num);
							}
							// 行動力不足
							else
							{
								// The dialog has an empty title and a confirm type with yes and no
								// buttons.
								var data = new UIDialogData(
									String.Empty, // dummy
									Localization.Get("CONQUEST_LACK_OF_BATTLE_POINT"),
									DialogBase.Type.Confirm,
									Localization.Get("DIALOG_BUTTON_YES"), // はい
									Localization.Get("DIALOG_BUTTON_NO")); // いいえ
								// The reply handler is empty, so either button only closes the
								// dialog and no battle begins.
								DialogMessage.Open(data, null, new System.Action<WindowResponse.Reply>((rep) =>
								{
								})
								, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
							}
						}
					}
				}
				), false, true);
		return;
	}

	// GrandArena BTLStartP
	static private void CallbackReadyGrandAreanaBattle(bool success, ServerWebResponse response)
	{
		// The grand arena ready reply. Nothing happens on failure.
		if (success == true)
		{
			//戦闘開始データの作成
			CallbackReadyGrandAreanaBattleSub(response);
			// Set after the Sub call so the normal ready flow is never left marked as a revenge
			// battle. The revenge callback sets the same flag to true.
			GameWork.s_map_start_data.m_is_revenge_battle = false;

			// The window opens only after every round's enemy data has been built.
			GrandArenaSelect.OpenSortieSelectWindow(0, false, true);
		}
	}



	// RTS用コールバック
	static public void CallbackReadyGrandAreanaBattleRTS(bool success, ServerWebResponse response)
	{
		// The RTS variant builds the same data but opens no window. The caller decides what
		// happens next.
		if (success == true)
		{

			//戦闘開始データの作成
			CallbackReadyGrandAreanaBattleSub(response);
		}
	}
	/// <summary>
	/// Shared by the normal, revenge and RTS grand arena ready flows. The response must be a
	/// GameReadyGABattleResponse with at least one opponent, and its first entry supplies the
	/// profile, points, leader and every round's enemy fleet.
	/// </summary>
	static public void CallbackReadyGrandAreanaBattleSub(ServerWebResponse response)
	{
		GameReadyGABattleResponse cmd = response as GameReadyGABattleResponse;

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			// A missing container is created before Init runs, so Init always has an object to
			// clear.
			GameWork.s_btl_start_data = new BtlStartData();
		}

		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();


		//シーン遷移のための設定情報を保存
		GameWork.s_btl_start_data.start_round = 0;
		// Both start_round and round begin at 0. SetGrandAreanaNextBattle later uses round to pick
		// which precomputed pair of fleets to load.
		GameWork.s_btl_start_data.round = 0;

		//勝敗確認のために、-1を設定して置く
		GameWork.s_btl_start_data.ga_win = new int[BtlDef.GA_ROUND_MAX];
		// A new array is allocated each time, and every one of its BtlDef.GA_ROUND_MAX slots
		// starts at -1.
		for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
		{
			GameWork.s_btl_start_data.ga_win[i] = -1;
		}

		// 対戦相手データ作成
		SvGABattleData opponent_data = cmd.opponent_data[0];
		// The profile is stored on the battle data. Its user id also goes to map data so the
		// opponent is known after the scene changes.
		SvOpponentParam profile_data = opponent_data.param;
		GameWork.s_btl_start_data.pvp_oponent_param = profile_data;
		GameWork.s_map_start_data.m_pvp_user_id = profile_data.user_id;


		// 対戦相手情報作成
		GameWork.s_btl_start_data.pvp_point_data = opponent_data.points;			// 基本的に最新のポイントのみ
		GameWork.s_btl_start_data.pvp_leader_data = opponent_data.leader;			// 基本的に最新の更新番号のみ
		// The whole opponent array is kept, while the fields above come only from entry 0.
		GameWork.s_btl_start_data.ga_oponent_datas = cmd.opponent_data;			// とりあえず、どれでも
		// The cost for the next ready request comes from next_ready_req_cost. The PvP path fills
		// the same field from next_ready_req_gold.
		GameWork.s_btl_start_data.next_ready_cost = cmd.next_ready_req_cost;		// 選択へすすめたので、ステキップできる
		// ラウンドごとの情報のセット
		string pl_name = string.Empty;
		// round_data is sorted in place by its round field, so loop index i below reads the i-th
		// lowest round. For example, rounds 3, 1, 2 become 1, 2, 3.
		System.Array.Sort(opponent_data.round_data, new Comparison<SvGARoundData>(
			(SvGARoundData a, SvGARoundData b) =>
			{
				return a.round - b.round;
			}));

		// This is a live battle, not a replay. StartGrandArenaReplay is the path that sets replay
		// to true.
		GameWork.s_btl_start_data.replay = false;
		// This needs at least BtlDef.GA_ROUND_MAX entries in round_data. ga_player_data and
		// replay_rand_seed must already hold that many slots after Init.
		for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
		{
			// The fleet name is the same in every round: the opponent's name followed by the
			// localized label.
			pl_name = profile_data.user_name + Localization.Get("BTL_LBL_PIRATES");
			// SortOpponentShips reorders and renumbers the response's own party array. The new
			// enemy data then points at those same ship objects.
			SetPlayerData(out GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY], SortOpponentShips(opponent_data.round_data[i].party), pl_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);
			// Each round's random seed is stored by round index so that round can be replayed.
			GameWork.s_btl_start_data.replay_rand_seed[i] = opponent_data.round_data[i].rand_seed;
			// Each enemy ship keeps only its first soldier entry.
			CheckGrandArenaHero(ref GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY]);
		}
	}

	// 次の戦闘へ
	static public void SetGrandAreanaNextBattle()
	{
		// 自分の編成に移動
		UserDataManager.SetUserShipFromSortieShipData(UserDataManager.DeckList[3][GameWork.s_btl_start_data.round].deck);
		// プレイヤーデータ更新
		GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER] = GameWork.s_btl_start_data.ga_player_data[GameWork.s_btl_start_data.round][(int)PLAYER_TYPE.PLAYER];
		// Copies the current round's precomputed pair of fleets into player_data. Both
		// ga_player_data entries for that round must be filled before this runs, and the user's
		// deck for that round, taken from DeckList[3] at index round, is loaded first.
		GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY] = GameWork.s_btl_start_data.ga_player_data[GameWork.s_btl_start_data.round][(int)PLAYER_TYPE.ENEMY];

		// 戦闘ＢＧＭ情報、ＢＧ情報
		SetDefaultBattleBG();

		// 戦闘用データの初期化
		GameWork.s_map_start_data.m_is_ga_battle = true;
		// Grand arena battles set both the grand arena flag and the PvP flag.
		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_map_start_data.m_is_revenge_battle = false;
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// BATTLE_ID.GA with no time limit and no victory conditions, the same values the replay
		// path uses.
		GameWork.s_btl_start_data.battle_id = BATTLE_ID.GA;
		GameWork.s_btl_start_data.time_limit = 0;
		GameWork.s_btl_start_data.victory_conditions = null;
		GameWork.s_btl_start_data.is_player_atk = true;

		// ダメージ集計の初期化
		for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
		{
			// The damage totals are cleared on every call, so each grand arena round starts from
			// zero.
			for (int j = 0; j < BtlDef.SHIP_MAX; j++)
			{
				// Each ship slot and each hero slot holds two counters, and both are cleared.
				for (int k = 0; k < 2; k++)
				{
					GameWork.s_btl_start_data.total_ship_attack_damage[i][j][k] = 0;
				}
			}
			// Heroes have their own counter array, sized by BtlDef.HERO_MAX rather than SHIP_MAX.
			for (int l = 0; l < BtlDef.HERO_MAX; l++)
			{
				for (int k = 0; k < 2; k++)
				{
					GameWork.s_btl_start_data.total_hero_attack_damage[i][l][k] = 0;
				}
			}


		}
	}

	/// <summary>
	/// The revenge flow sends the battle log id with 0 and 1, where the normal ready request sends
	/// 0, the count and 3.
	/// </summary>
	static public void StartGrandArenaRevenge(long log_id)
	{
		GameWork.s_map_start_data.ResetBattleType();
		// The reply goes through the same Sub as a normal ready. Its callback then marks the
		// battle as revenge and creates fresh output buffers.
		m_Connector.Request(
			GameReadyGABattleRequest.Create(log_id, 0, 1), new System.Action<bool, ServerWebResponse>(CallbackReadyGrandArenaBattleRevenge)
			, false, true);

	}


	// GrandArena BTL REVENGE
	static private void CallbackReadyGrandArenaBattleRevenge(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, so no window opens.
		if (success == true)
		{

			//戦闘開始データの作成
			CallbackReadyGrandAreanaBattleSub(response);
			// Set after the Sub call, which clears only s_btl_start_data and never this map flag.
			GameWork.s_map_start_data.m_is_revenge_battle = true;

			//欠陥してたので、多少乱暴だが、生成しておく
			GameWork.s_btl_start_data.ga_object_param = new StringBuilder();
			// New StringBuilders replace any left from an earlier battle, so output from the last
			// battle is not appended to.
			GameWork.s_btl_start_data.ga_damage = new StringBuilder();
			GameWork.s_btl_start_data.ga_fighting_power = new StringBuilder();

			// 行動力消費＆選択画面へ移行
			GrandArenaSelect.OpenSortieSelectWindow(0, false, true);

		}
	}

	//シミュレート用
	static public void StartGASimulationBattle(int user_id, MapStartData.BtlSimulationData simulation_data)
	{
		GameWork.s_map_start_data.ResetBattleType();
		// The lambda captures simulation_data so the callback can store it in map data once the
		// reply arrives.
		m_Connector.Request(
			GameReadySimulationGABattleRequest.Create(user_id), new System.Action<bool, ServerWebResponse>((bool success, ServerWebResponse response) =>
			{
				//戦闘開始データの作成
				CallbackStartGASimulationBattle(success, response, simulation_data);
			})
			, false, true);
	}

	/// <summary>
	/// This three-parameter overload serves the request flow. A two-parameter overload with the
	/// same name, further down, starts the simulated battle.
	/// </summary>
	static private void CallbackStartGASimulationBattle(bool success, ServerWebResponse response, MapStartData.BtlSimulationData simulation_data)
	{
		if (success == true)
		{
			// The simulation Sub reads a single opponent object rather than an array.
			CallbackReadyGrandAreanaSimulationBattleSub(response);
			// The simulation settings are stored only after the enemy data is built successfully.
			GameWork.s_map_start_data.m_simulation_data = simulation_data;
			GameWork.s_map_start_data.m_is_revenge_battle = false;

			//欠陥してたので、多少乱暴だが、生成しておく
			GameWork.s_btl_start_data.ga_object_param = new StringBuilder();
			GameWork.s_btl_start_data.ga_damage = new StringBuilder();
			GameWork.s_btl_start_data.ga_fighting_power = new StringBuilder();

			// 行動力消費＆選択画面へ移行
			GrandArenaSelect.OpenSortieSelectWindow(0, false, true);
		}
	}
	static public void CallbackReadyGrandAreanaSimulationBattleSub(ServerWebResponse response)
	{
		// This mirrors CallbackReadyGrandAreanaBattleSub, but the response carries a single
		// opponent_data object rather than an array.
		GameReadySimulationGABattleResponse cmd = response as GameReadySimulationGABattleResponse;

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			// Create the container if it is missing, then clear it, as the other Sub methods do.
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		//シーン遷移のための設定情報を保存
		GameWork.s_btl_start_data.start_round = 0;
		GameWork.s_btl_start_data.round = 0;

		//勝敗確認のために、-1を設定して置く
		GameWork.s_btl_start_data.ga_win = new int[BtlDef.GA_ROUND_MAX];
		for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
		{
			GameWork.s_btl_start_data.ga_win[i] = -1;
		}

		// 対戦相手データ作成
		SvGABattleData opponent_data = cmd.opponent_data;
		// The profile is stored on the battle data. Its user id also goes to map data so the
		// opponent is known after the scene changes.
		SvOpponentParam profile_data = opponent_data.param;
		GameWork.s_btl_start_data.pvp_oponent_param = profile_data;
		GameWork.s_map_start_data.m_pvp_user_id = profile_data.user_id;


		// 対戦相手情報作成
		GameWork.s_btl_start_data.pvp_point_data = opponent_data.points;			// 基本的に最新のポイントのみ
		GameWork.s_btl_start_data.pvp_leader_data = opponent_data.leader;			// 基本的に最新の更新番号のみ
		// The single opponent is wrapped in a one-element array, so code reading ga_oponent_datas
		// sees the same shape as in the live flow.
		GameWork.s_btl_start_data.ga_oponent_datas = new SvGABattleData[] { cmd.opponent_data };					// とりあえず、どれでも
		// The simulation has no next-ready cost, so it is fixed at 0.
		GameWork.s_btl_start_data.next_ready_cost = 0;		// 選択へすすめたので、ステキップできる
		// ラウンドごとの情報のセット
		string pl_name = string.Empty;
		// Sorted in place by round, as in the live flow, so index i lines up with the seed and
		// fleet slots.
		System.Array.Sort(opponent_data.round_data, new Comparison<SvGARoundData>(
			(SvGARoundData a, SvGARoundData b) =>
			{
				return a.round - b.round;
			}));

		GameWork.s_btl_start_data.replay = false;
		// This needs at least BtlDef.GA_ROUND_MAX rounds in the response.
		for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
		{
			pl_name = profile_data.user_name + Localization.Get("BTL_LBL_PIRATES");
			SetPlayerData(out GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY], SortOpponentShips(opponent_data.round_data[i].party), pl_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);
			GameWork.s_btl_start_data.replay_rand_seed[i] = opponent_data.round_data[i].rand_seed;
			CheckGrandArenaHero(ref GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.ENEMY]);
		}
	}

	/// <summary>
	/// Builds a grand arena replay straight from the parties and frame data passed in, without any
	/// server request. The attacker becomes the PLAYER side and the defender the ENEMY side.
	/// </summary>
	static public void StartGrandArenaReplay(string atk_user_name, string def_user_name, SvShipAllData[] atk_party, SvShipAllData[] def_party, int replay_round, int[] replay_ran_seed, int[] replay_start_frame, int[] replay_end_frame, bool is_defence_log)
	{
		// Clears the battle type flags before the replay flags are set below.
		GameWork.s_map_start_data.ResetBattleType();

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			// Create the container if it is missing, then Init clears the last battle's data
			// before the replay fields are written.
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		// replay_round chooses which round to show. is_replay_defence records whether the log came
		// from the defending side.
		GameWork.s_btl_start_data.replay = true;
		GameWork.s_btl_start_data.replay_round = replay_round;
		GameWork.s_btl_start_data.is_replay_defence = is_defence_log;
		// The three arrays are stored by reference, not copied, so later changes by the caller
		// show up here.
		GameWork.s_btl_start_data.replay_rand_seed = replay_ran_seed;
		GameWork.s_btl_start_data.replay_start_frame = replay_start_frame;
		GameWork.s_btl_start_data.replay_end_frame = replay_end_frame;

		GameWork.s_btl_start_data.battle_id = BATTLE_ID.GA;
		GameWork.s_btl_start_data.time_limit = 0;
		GameWork.s_btl_start_data.victory_conditions = null;
		GameWork.s_btl_start_data.is_player_atk = true;
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		GameWork.s_map_start_data.m_is_ga_battle = true;
		GameWork.s_map_start_data.m_is_revenge_battle = false;	// リプレイ中は作成しない
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// プレイヤー情報作成
		string pl_name = atk_user_name + Localization.Get("BTL_LBL_PIRATES");
		// The attacker starts at Vector3.zero facing 0. The defender uses the fixed PvP enemy
		// start position and direction.
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER], SortOpponentShips(atk_party), pl_name, Vector3.zero, 0, null);
		pl_name = def_user_name + Localization.Get("BTL_LBL_PIRATES");
		// Both parties go through SortOpponentShips, so resource ships end up right after the
		// flagship on either side.
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], SortOpponentShips(def_party), pl_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);

		// 天啓解放
		CheckGrandArenaHero(ref GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER]);
		// Both sides are trimmed to one soldier per ship, as in live grand arena rounds.
		CheckGrandArenaHero(ref GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY]);

		// 戦闘ＢＧＭ情報、ＢＧ情報
		SetDefaultBattleBG();

		// stack is false, so the battle scene is not pushed on the scene stack.
		StartBattle(false);

	}

	/// <summary>
	/// Moves a running replay on to another round. It reads round_log_data and the fleet names left
	/// by an earlier replay setup, and it does not call Init, so the stored seeds and frames stay
	/// in place.
	/// </summary>
	static public void StartGrandArenaReplayNext(int replay_round)
	{

		// round_log_data must already hold an entry at replay_round.
		SvShipAllData[] atk_party = GameWork.s_btl_start_data.round_log_data[replay_round].attack_party;
		SvShipAllData[] def_party = GameWork.s_btl_start_data.round_log_data[replay_round].defence_party;

		GameWork.s_btl_start_data.replay = true;
		GameWork.s_btl_start_data.replay_round = replay_round;
		GameWork.s_btl_start_data.battle_id = BATTLE_ID.GA;
		GameWork.s_btl_start_data.time_limit = 0;
		GameWork.s_btl_start_data.victory_conditions = null;
		GameWork.s_btl_start_data.is_player_atk = true;
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		GameWork.s_map_start_data.m_is_ga_battle = true;
		GameWork.s_map_start_data.m_is_revenge_battle = false;	// リプレイ中は作成しない
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// プレイヤー情報作成
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER], SortOpponentShips(atk_party),
				GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER].name, Vector3.zero, 0, null);
		// The current name is read as an argument before SetPlayerData replaces the entry, so each
		// side keeps the name it had in the previous round.
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], SortOpponentShips(def_party), 
				GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY].name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR, null);

		// 天啓解放
		CheckGrandArenaHero(ref GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER]);
		// Both sides are trimmed to one soldier per ship again, because their fleets were just
		// rebuilt.
		CheckGrandArenaHero(ref GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY]);

		// 戦闘ＢＧＭ情報、ＢＧ情報
		SetDefaultBattleBG();

		// The scene changes to next_enemy rather than battle, with a different set of flags than
		// StartBattle passes.
		SceneManager.ChangeScene("next_enemy", SceneManager.Type.Object, false, false, true, true, true);
	}

	/// <summary>
	/// Stores the delegate, collects the fleet order and the active campaigns, then sends a
	/// regulation or normal PvP start request depending on the regulation work state.
	/// </summary>
	static public void StartPvPBattle(long opponent_user_id, System.Action del)
	{
		m_pvp_start_delegate = del;

		long[] user_ship_id;
		long[] user_hero_id;
		int[] sortie_index;
		int helper_id;
		// SetPlayerOrder reads the player fleet from player_data, so the sortie selection must
		// already have filled it.
		SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index, out helper_id);

		CampaignTypeDef[] type_def_array = {
			CampaignTypeDef.QUEST_PVP_DECO_POINT_RATE
		};
		// Only the campaign types listed above are requested. The ids of whatever campaigns come
		// back are copied into a plain int array, which is empty when the list is empty.
		var campaign_list = CampaignUtil.StartBattle(type_def_array, is_pvp: true);
		int[] campaigns = new int[campaign_list.Count];
		for (int i = 0; i < campaign_list.Count; ++i)
		{
			campaigns[i] = campaign_list[i].campaign_id;
		}

		//-------------------------
		// レギュレーション用
		bool is_regulation = GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle;

		// The regulation request sends only the opponent and the campaigns. The normal request
		// also sends the ship keys, the sortie indexes and helper_id.
		if (is_regulation == true)
		{
			m_Connector.Request(
				GameStartRegulationPvPBattleRequest.Create(
					opponent_user_id,
					campaigns),
				new System.Action<bool, ServerWebResponse>(CallbackStartRegulationPvPBattle)
				, false, true);
		}
		else
		{
			// Ship keys and sortie indexes are sent as strings built by GetUnderScoreString.
			m_Connector.Request(
				GameStartPvPBattleRequest.Create(
					opponent_user_id,
					0,
					m_Connector.GetUnderScoreString(user_ship_id),
					m_Connector.GetUnderScoreString(sortie_index),
					helper_id,
					campaigns),
				new System.Action<bool, ServerWebResponse>(CallbackStartPvPBattle)
				, false, true);
		}
		return;
	}

	/// <summary>
	/// Starts a simulated PvP battle without any server request. The success callback is called
	/// directly with a null response, and that callback never reads the response.
	/// </summary>
	static public void StartPvPSimulationBattle(long opponent_user_id, System.Action del)
	{
		m_pvp_start_delegate = del;

		long[] user_ship_id;
		long[] user_hero_id;
		int[] sortie_index;
		int helper_id;
		SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index, out helper_id);

		// Runs the stored delegate and clears victory conditions, just as a successful PvP start
		// would.
		CallbackStartPvPSimulationBattle(true, null);


	}


	/// <summary>
	/// Collects the active grand arena campaign ids, stores the delegate, then sends the start
	/// request. CallbackStartGABattle builds the player's fleets for every round.
	/// </summary>
	static public void StartGABattle(long opponent_user_id, System.Action del)
	{
		CampaignTypeDef[] type_def_array = {
			CampaignTypeDef.QUEST_GA_POINT_RATE
		};
		// is_pvp is true here as well, even though the battle is a grand arena one.
		var campaign_list = CampaignUtil.StartBattle(type_def_array, is_pvp: true);
		int[] campaigns = new int[campaign_list.Count];
		for (int i = 0; i < campaign_list.Count; ++i)
		{
			campaigns[i] = campaign_list[i].campaign_id;
		}

		// The delegate is stored right before the request, so the reply callback runs this one.
		m_pvp_start_delegate = del;
		m_Connector.Request(
			GameStartGABattleRequest.Create(
				opponent_user_id
				, campaigns),
			new System.Action<bool, ServerWebResponse>(CallbackStartGABattle)
			, false, true);
	}

	/// <summary>
	/// This overload takes a long and a delegate. The one that takes an int and simulation data
	/// sends a request instead.
	/// </summary>
	static public void StartGASimulationBattle(long opponent_user_id, System.Action del)
	{
		m_pvp_start_delegate = del;

		// With two arguments this resolves to the private two-parameter callback. Passing a null
		// response is fine because that overload never reads it.
		CallbackStartGASimulationBattle(true, null);
	}

	/// <summary>
	/// Chooses one of five start requests by quest type: expedition, guild chain, raid or raid
	/// event, tower, or the default quest request, which glory quests also use after recording
	/// their quest.
	/// </summary>
	static public void StartQuestBattle(int quest_id)
	{
		// Sets is_player_atk to true only when the quest's enemy_atk is below 1. For example,
		// enemy_atk 0 makes the player the attacker, and 1 does not.
		SetPlayerAtkSide(quest_id);

		long[] user_ship_id;
		long[] user_hero_id;
		int[] sortie_index;
		int helper_id;
		// The ship keys, hero ids, sortie indexes and helper id are gathered once here, and each
		// branch below uses the ones it needs.
		SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index, out helper_id);
		// バトルを開始するときのキャンペーン状況を計算
		CampaignTypeDef[] type_def_array = {
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_CLEAR_GUILD_POINT,
			CampaignTypeDef.QUEST_CLEAR_GOLD,
			CampaignTypeDef.QUEST_CLEAR_FOOD,
			CampaignTypeDef.QUEST_SHIP_DRAWIING_DROP_INEVITABLY,
			CampaignTypeDef.CHEST_EVENT_FEVER,
			CampaignTypeDef.CHEST_EVENT_RUSH,
			CampaignTypeDef.JOB_CHANGE_MATERIAL_DROP_RATE,
		};
		// is_pvp is false, so the campaign list is computed for quest battles.
		var campaign_list = CampaignUtil.StartBattle(type_def_array, is_pvp: false);
		int[] campaigns = new int[campaign_list.Count];
		for (int i = 0; i < campaign_list.Count; ++i)
		{
			campaigns[i] = campaign_list[i].campaign_id;
		}

		// The battle type is reset after the fleet order is read and before the request. Each
		// callback then sets its own flags.
		GameWork.s_map_start_data.ResetBattleType();

		// The quest must exist, because its type is read without a null check.
		SvQuestData quest_data = QuestUtil.GetBaseQuestByID(quest_id);
		if (quest_data.type == GameDef.QUEST_EXPEDITION)	// 遠征
		{
			m_Connector.Request(
				GameStartExpeditionBattleRequest.Create(
					quest_id,
					m_Connector.GetUnderScoreString(user_ship_id),
					m_Connector.GetUnderScoreString(sortie_index),
					helper_id,
					campaigns),
				new System.Action<bool, ServerWebResponse>(CallbackStartExpeditionBattle)
				, false, true);
		}
		else if (quest_data.type == GameDef.QUEST_GUILD_CHAIN)	// ギルド
		{
			// Guild chain requests also send the current guild id, guild_chain_attack_id and the
			// hero ids, and they report errors through Guild.GuildErrorHandler.
			m_Connector.Request(
				GameGuildChainStartQuestBattleRequest.Create(
					quest_id,
					UserDataManager.GuildID,
					GameWork.s_btl_start_data.guild_chain_attack_id,
					helper_id,
					campaigns,
					m_Connector.GetUnderScoreString(user_ship_id),		//使用者用
					m_Connector.GetUnderScoreString(user_hero_id),		//使用者用
					m_Connector.GetUnderScoreString(sortie_index)),		//使用者用
				new System.Action<bool, ServerWebResponse>(CallbackGuildChainStartQuestBattle), false, true, Guild.GuildErrorHandler);
		}
		//---------------------------------
		// レイド
		else if (quest_data.type == GameDef.QUEST_RAID || quest_data.type == GameDef.QUEST_RAID_EVNET)
		{
			// Raid requests need a boss already chosen in RaidWork. They send both its id and its
			// eid.
			m_Connector.Request(
				GameStartRaidQuestBattleRequest.Create(
					quest_id,
					RaidWork.Data.SelectedBoss.id,
					m_Connector.GetUnderScoreString(user_ship_id),     //使用者用
					m_Connector.GetUnderScoreString(sortie_index),     //使用者用
					helper_id,
					campaigns,
					RaidWork.Data.SelectedBoss.eid),
				new System.Action<bool, ServerWebResponse>(CallbackStartRaidQuestBattle), false, true);
		}
		//---------------------------------
		// 塔の戦闘
		else if (quest_data.type == GameDef.QUEST_TOWER)
		{
			m_Connector.Request(
				GameStartTowerQuestBattleRequest.Create(
					quest_id,
					m_Connector.GetUnderScoreString(user_ship_id),     //使用者用
					m_Connector.GetUnderScoreString(sortie_index),     //使用者用
					helper_id,
					campaigns),
				new System.Action<bool, ServerWebResponse>(CallbackStartTowerQuestBattle), false, true);
		}
		//---------------------------------
		else
		{
			//==============================
			// 栄光の手戦闘開始
			if (quest_data.type == GameDef.QUEST_GLORY)
			{
				// Glory quests record their base and user quest data before using the default
				// start request and callback.
				var glory_data = GameWork.GetWork<StaticWorkGlory>();
				glory_data.SetQuest(quest_data, QuestUtil.GetUserQuestByID(quest_id));
			}

			m_Connector.Request(
				GameStartQuestBattleRequest.Create(
					quest_id,
					m_Connector.GetUnderScoreString(user_ship_id),
					m_Connector.GetUnderScoreString(sortie_index),
					helper_id,
					campaigns),
				new System.Action<bool, ServerWebResponse>(CallbackStartQuestBattle)
				, false, true);
		}
	}

	/// <summary>
	/// Sets up a PvP revenge. The map flags and ids are written before the request because
	/// CallbackReadyPvPBattleRevenge leaves the revenge and guild flags as they are.
	/// </summary>
	static public void StartPvPRevenge(long log_id, int user_id, string name)
	{
		//相手側に異常を起こさないために、初期化しておく
		GameWork.s_map_start_data.ResetBattleType();

		// The user id and log id are stored now. The Sub call replaces the user id later with the
		// one from the response.
		GameWork.s_map_start_data.m_pvp_user_id = user_id;
		GameWork.s_map_start_data.m_revenge_battle_id = log_id;

		//バトル開始前の場所作り
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		// Init runs here and runs again inside CallbackReadyPvPBattleSub. Both calls clear only
		// s_btl_start_data, so the map flags below survive.
		GameWork.s_btl_start_data.Init();

		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_revenge_battle = true;
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// The log id is sent with 0 and 1, the same pattern as the grand arena revenge request.
		m_Connector.Request(
			GameReadyPvPBattleRequest.Create(log_id, 0, 1), new System.Action<bool, ServerWebResponse>(CallbackReadyPvPBattleRevenge)
			, false, true);
	}

	/// <summary>
	/// Sets up a simulated PvP battle. The map flags and the simulation data are set here because
	/// CallbackReadyPvPSimulationBattle sets no map flags of its own.
	/// </summary>
	static public void StartPvPSimulationBattle(int user_id, MapStartData.BtlSimulationData simulation_data)
	{
		//相手側に異常を起こさないために、初期化しておく
		GameWork.s_map_start_data.ResetBattleType();

		GameWork.s_map_start_data.m_pvp_user_id = user_id;
		// A simulation is never a revenge, so the revenge battle id is 0.
		GameWork.s_map_start_data.m_revenge_battle_id = 0;

		//バトル開始前の場所作り
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		GameWork.s_btl_start_data.Init();

		// The simulation settings stay in map data for the whole battle.
		GameWork.s_map_start_data.m_simulation_data = simulation_data;

		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_revenge_battle = false;
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// Success leads to CallbackReadyPvPSimulationBattleSub and then the sortie screen.
		m_Connector.Request(
			GameReadySimulationPvPBattleRequest.Create(user_id), new System.Action<bool, ServerWebResponse>(CallbackReadyPvPSimulationBattle)
			, false, true);
	}


	/// <summary>
	/// Sends the GvG start request for the location stored in map data, along with the current
	/// gvg_chain_attack_id and the fleet strings.
	/// </summary>
	static public void StartGvGBattle()
	{
		//(目4)GvG: =============================
		GameWork.s_map_start_data.ResetBattleType();
		long[] user_ship_id;
		long[] user_hero_id;
		int[] sortie_index;
		int helper_id;
		// SetPlayerOrder reads the player fleet from player_data, so that fleet must already be
		// set.
		SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index, out helper_id);

		int location = GameWork.s_map_start_data.m_gvg_location;

		// The third argument is sent as null. Errors go through Guild.GuildErrorHandler, as in the
		// guild-chain requests.
		m_Connector.Request(
			GameGvgStartBattleRequest.Create(
				location,
				GameWork.s_btl_start_data.gvg_chain_attack_id,
				null,
				m_Connector.GetUnderScoreString(user_ship_id),
				m_Connector.GetUnderScoreString(user_hero_id),
				m_Connector.GetUnderScoreString(sortie_index)),
			new System.Action<bool, ServerWebResponse>(CallbackGvGChainStartBattle)
			, false, true, Guild.GuildErrorHandler);
	}

	//==============================================================================
	/** 征服戦の戦闘準備 */
	// 相手選択
	static public void ReadyConquestBattle(int base_id, int max_sortie, int mapHubLevel, Action<int> onActionForBattleSkip)
	{
		//マップHUBのもつレベルから征服戦戦闘の倍率を取得する
		ConquestSiteLevelData cs_level_data = null;
		// The group id comes from the current conquest term and the base. Only site level rows in
		// this group are considered below.
		int group_id = BaseDataManager.GetConquestGroupId(UserDataManager.Conquest.term_id, base_id);
		List<ConquestSiteLevelData> cs_level_data_list = new List<ConquestSiteLevelData>();
		//同じグループid持つデータを拾い出す
		{
			// Every ConquestSiteLevelData row is scanned. For each key the row is fetched again by
			// id and kept only when its group_id matches.
			var list = DataTableManager.GetDatas<ConquestSiteLevelData>();
			foreach (var key in list.Keys)
			{
				var _id = ((IdKey)key).id;
				var _data = DataTableManager.GetData<ConquestSiteLevelData>(_id);
				if (_data.group_id != group_id)
				{
					continue;
				}
				cs_level_data_list.Add(_data);
			}
		}

		//Hubのレベルを一致しているGropu_idのデータを拾い出す
		for (int i = 0; i < cs_level_data_list.Count; i++)
		{
			// The first row whose lv equals mapHubLevel is used. For example, with rows at levels
			// 1, 2 and 3 and mapHubLevel 2, the second row is chosen. If none matches,
			// cs_level_data stays null.
			if (cs_level_data_list[i].lv == mapHubLevel)
			{
				cs_level_data = cs_level_data_list[i];
				break;
			}
		}

		// The battle type is reset before the conquest flags are set below.
		GameWork.s_map_start_data.ResetBattleType();
		// Set to -1 here. The conquest callbacks in this class do not write an opponent id into
		// map data.
		GameWork.s_map_start_data.m_pvp_user_id = -1;
		GameWork.s_map_start_data.m_revenge_battle_id = 0;

		//バトル開始前の場所作り
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		// The conquest fields are written after Init so that Init does not clear them here.
		GameWork.s_btl_start_data.Init();
		GameWork.s_btl_start_data.conquest_base_id = base_id;
		GameWork.s_btl_start_data.conquest_max_sortie = max_sortie;
		GameWork.s_btl_start_data.conquest_site_level_data = cs_level_data;
		// The skip action is only stored here and is not called anywhere in this class.
		GameWork.s_btl_start_data.onActionForBattleSkip = onActionForBattleSkip;
		// Effect data is looked up only when a level row was found, so it stays unset for an
		// unmatched hub level.
		if (cs_level_data != null)
		{
			GameWork.s_btl_start_data.conquest_battle_site_effect_data = DataTableManager.GetData<ConquestBattleSiteEffectData>(cs_level_data.effect_id);
		}
		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_revenge_battle = false;
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// Only base_id is sent. CallbackReadyConquestBattle builds the enemy fleet and opens the
		// conquest sortie screen.
		m_Connector.Request(
			GameReadyConquestBattleRequest.Create(
				base_id
			), new System.Action<bool, ServerWebResponse>(CallbackReadyConquestBattle)
			, false, true);
	}

	// ConquestBattle StartPvP BTLStart
	static public void StartConquestBattle(int user_id, int base_id, System.Action del)
	{
		// 自軍艦隊のパラメータの更新
		long[] user_ship_id;
		long[] user_hero_id;
		int[] sortie_index;
		int helper_id;
		SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index, out helper_id);

		string skill_id_str = string.Empty;

		// Joins the chosen skill ids with SKILL_ID_DELIMITER. For ids 12, 40 and 7 the result is
		// 12_40_7, and an empty list gives an empty string.
		for (int i = 0; i < GameWork.s_btl_start_data.selectedSkillIdList.Count; i++)
		{
			skill_id_str += GameWork.s_btl_start_data.selectedSkillIdList[i];
			// The delimiter goes only between items, never after the last one.
			if (i != (GameWork.s_btl_start_data.selectedSkillIdList.Count - 1))
			{
				skill_id_str += SKILL_ID_DELIMITER;
			}
		}

		// The delegate is stored right before the request. CallbackStartConquestBattle runs it on
		// success.
		m_pvp_start_delegate = del;
		// The request sends only base_id and the joined skill string.
		m_Connector.Request(
			GameStartConquestBattleRequest.Create(
			base_id,
			skill_id_str),
			new System.Action<bool, ServerWebResponse>(CallbackStartConquestBattle)
			, false, true);
		return;
	}

	// 出撃選択画面遷移
	static public void SortieSelect(int max_sortie, System.Action del)
	{
		// The selector lives on a new GameObject added under the current scene. Its SortieSelect
		// component gets the action to run and the sortie maximum.
		GameObject obj = new GameObject("SortieSelect");
		SceneManager.AddChild(obj);
		SortieSelect ss = obj.AddComponent<SortieSelect>();
		ss.SetDelegate(del);
		ss.SetMax(max_sortie);
	}
	static public void SortieSelectForConquestBattles(int max_sortie, System.Action del)
	{
		// This is identical to SortieSelect except for SetConquestFlg(true) below.
		GameObject obj = new GameObject("SortieSelect");
		SceneManager.AddChild(obj);
		SortieSelect ss = obj.AddComponent<SortieSelect>();
		ss.SetDelegate(del);
		ss.SetMax(max_sortie);
		// The conquest flag is set after the delegate and the maximum.
		ss.SetConquestFlg(true);
	}

	/**
	 * @brief 征服戦対象選択画面に遷移する
	 * @param skill_list Gameサーバにスキル一覧情報応答取得要求した結果
	 */
	static public void CreateSelectWindowForConquestBattles(SvConquestMatchingData[] enemy_list, SvConquestUserSkillInfo[] skill_list, int maximumEnableSkillCount)
	{
		// プレハブ取得
		var res = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_battles_select_target_window.prefab");

		// インスタンス生成
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(res);

		//親オブジェクトに子オブジェクトとして登録
		Transform anchorTransform = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		// With worldPositionStays set to false, the window keeps its prefab's local layout under
		// the dialog anchor.
		obj.transform.SetParent(anchorTransform, false);

		// The prefab must carry a ConquestBattlesSelectWindow component, because its result is
		// used without a null check.
		ConquestBattlesSelectWindow window = obj.GetComponent<ConquestBattlesSelectWindow>();

		// The enemy list, the skill list and the skill limit all go to the window, which drives
		// the rest of the selection.
		window.SetTagetEnemiesInformation(enemy_list, skill_list, maximumEnableSkillCount);
	}

	/// 戦闘開始時、プレイヤの戦闘データの作成を行う
	static public void SetPlayerData(out BtlStartPlayerData bspd, SvShipAllData[] ships, string pl_name, Vector3 init_pos, float init_dir, SvFriendProfileData helper_data = null)
	{
		// Every call creates a new BtlStartPlayerData and writes it through the out parameter,
		// replacing whatever that slot held.
		bspd = new BtlStartPlayerData();
		bspd.init_pos = init_pos;
		bspd.init_dir = init_dir;
		bspd.name = pl_name;
		bspd.helper_data = helper_data;

		// 船舶情報作成
		bspd.ship_data = new BtlStartShipData[ships.Length];
		// Ships keep the order of the input array, so callers sort first when order matters. An
		// empty array gives a fleet with no ships.
		for (int i = 0; i < ships.Length; i++)
		{
			SvShipAllData ship_data = ships[i];
			BtlStartShipData sd = new BtlStartShipData();
			// Ship names come from the array position: SHIP0, SHIP1 and so on.
			sd.name = "SHIP" + i;
			// The server ship object is stored by reference, so later edits such as soldier
			// trimming change that same object.
			sd.ship_all_data = ship_data;
			sd.btl_ship_id = ship_data.ship_id;
			bspd.ship_data[i] = sd;
		}

	}
	/// <summary>
	/// Same as the array overload, but each ship comes from UserDataManager.Ships, looked up by the
	/// ship_id of each deck entry.
	/// </summary>
	static public void SetPlayerData(out BtlStartPlayerData bspd, SvDeckData deck, string pl_name, Vector3 init_pos, float init_dir, SvFriendProfileData helper_data = null)
	{
		bspd = new BtlStartPlayerData();
		bspd.init_pos = init_pos;
		bspd.init_dir = init_dir;
		bspd.name = pl_name;
		bspd.helper_data = helper_data;

		// 船舶情報作成
		bspd.ship_data = new BtlStartShipData[deck.deck.Length];
		for (int i = 0; i < deck.deck.Length; i++)
		{
			// Each deck entry's ship_id must exist in UserDataManager.Ships.
			SvShipAllData ship_data = UserDataManager.Ships[deck.deck[i].ship_id];
			BtlStartShipData sd = new BtlStartShipData();
			sd.name = "SHIP" + i;
			sd.ship_all_data = ship_data;
			sd.btl_ship_id = ship_data.ship_id;
			bspd.ship_data[i] = sd;
		}
	}

	// 戦闘開始(引継ぎ情報はなし)
	static private void StartBattle()
	{
		// Used as the action for the sortie screens. It always pushes the battle scene on the
		// stack.
		StartBattle(true);
	}
	// 戦闘開始(引継ぎ情報はなし & シーンの積み重ね管理なし)
	static private void StartBattle(bool stack)
	{
		// Marks that the map should come back from a battle before any scene change is requested.
		GameWork.s_map_start_data.m_is_battle_return = true;

		// Clears the battle data held by PrototypeTitle, so only GameWork.s_btl_start_data drives
		// the battle.
		PrototypeTitle.s_btl_start_data = null;

		// During a tutorial, no continue data is cleared and no scene change happens here.
		if (TutorialManager.IsTutorial == false)
		{
			GameWork.s_btl_start_data.continue_data = null;
			GameWork.s_btl_start_data.continue_count = 0;

			// When a SimMain instance exists, the change goes through it. Otherwise SceneManager
			// changes scenes directly with the same arguments.
			if (SimMain.GetSimMain() != null)
			{
				SimMain.ChangeSceneFromSim("battle", SceneManager.Type.Object, false, stack, true, true, true);
			}
			else
			{
				SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, stack, true, true, true);
			}
		}
	}

	/// <summary>
	/// Adds a helper hero to the player fleet. It returns early when the object is null, when it
	/// has no hero, or when hero_id is 0.
	/// </summary>
	static private void SetFriendHero(SvSoldierTeamObj friend_hero)
	{
		if (friend_hero == null)
		{
			return;
		}
		if (friend_hero.hero == null)
		{
			return;
		}
		if (friend_hero.hero.hero_id == 0)
		{
			return;
		}
		// If no ship in this slot has type MOTHER, the helper is never added.
		foreach (BtlStartShipData data in GameWork.s_btl_start_data.player_data[0].ship_data)
		{
			if (data.btl_ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				// Builds a new array one slot longer and puts the helper hero last. Only the first
				// ship of type MOTHER in player slot 0 receives it.
				SvSoldierTeamObj[] sodier_list = new SvSoldierTeamObj[data.ship_all_data.soldiers.Length + 1];
				for (int idx = 0; idx < data.ship_all_data.soldiers.Length; ++idx)
				{
					sodier_list[idx] = data.ship_all_data.soldiers[idx];
				}
				sodier_list[sodier_list.Length - 1] = friend_hero;
				data.ship_all_data.soldiers = sodier_list;
				break;
			}
		}
	}

	/// プレイヤー艦隊からサーバーへ送る船ID・ヒーローID・出撃順・助っ人IDを作成する
	static public void SetPlayerOrder(out long[] user_ship_id, out long[] user_hero_id, out int[] sortie_index, out int helper_id)
	{
		// プレイヤー艦隊パラメータ
		BtlStartPlayerData player_data = GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER];

		// 助っ人
		helper_id = player_data.helper_data != null ? player_data.helper_data.user_id : 0;

		// プレイヤー船舶
		BtlStartShipData[] s_data = player_data.ship_data;

		// サーバーへ送るデータ作成
		user_ship_id = new long[s_data.Length];
		// All three arrays have one slot per ship in the player fleet. For three ships, each array
		// has length 3.
		user_hero_id = new long[s_data.Length];
		sortie_index = new int[s_data.Length];
		// helper_id, set above, is 0 when there is no helper.
		for (int i = 0; i < s_data.Length; i++)
		{
			// The value sent as a ship id is the ship's key field, not its ship_id.
			user_ship_id[i] = s_data[i].ship_all_data.key;
			sortie_index[i] = s_data[i].ship_all_data.sortie_index;
			// 先頭のソルジャーのヒーローのみ
			user_hero_id[i] = s_data[i].ship_all_data.soldiers[0].hero.user_hero_id;
			
		}
	}

	/// <summary>
	/// Used by the PvP, grand arena and GvG paths. The GvG paths change bgm_name after calling it.
	/// </summary>
	static private void SetDefaultBattleBG()
	{
		GameWork.s_btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		GameWork.s_btl_start_data.bgm_name = "RTS_02";
	}

	// プレイヤー側の攻撃者設定
	static private void SetPlayerAtkSide(int quest_id)
	{
		// 基地の攻撃設定が『守備』かそうでないか
		GameWork.s_btl_start_data.is_player_atk = (QuestUtil.GetBaseQuestByID(quest_id).enemy_atk < 1);
	}


	// コールバック

	// 通常クエスト: 戦闘開始
	static void CallbackStartQuestBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, so the battle scene never opens.
		if (success == true)
		{
			// 要求通過
			GameStartQuestBattleResponse res = response as GameStartQuestBattleResponse;
			// The quest battle id comes from the response. Later chain requests send it back as
			// battle_id.
			GameWork.s_map_start_data.m_quest_battle_id = res.quest_battle_id;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			GameWork.s_map_start_data.m_is_guild_chain_battle = false;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			// When enemy_ships is null, the ENEMY slot keeps whatever it held before.
			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				// Quest enemies use the position and direction from the server. The position's x
				// and y go into the x and z of the sea plane, with height 0.
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);
			}

			// 助っ人ヒーロー設定
			SetFriendHero(res.friend_hero);

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			// The background, music and time limit come from the last base quest in QuestUtil, not
			// from the response.
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// 特殊海域の船の数を決定する
			GameWork.s_btl_start_data.sp_ship_num = res.sp_ship_num;
			GameWork.s_btl_start_data.chain_round_end = QuestUtil.GetLastBaseQuest().chain_battle_round;

			//演出データがないときはnullが入る
			GameWork.s_btl_start_data.drama = res.drama;

			// stack is false, so the battle scene is not pushed on the scene stack.
			StartBattle(false);
		}
		return;
	}

	//-------------------------------------------------------
	// レイドクエスト: 戦闘開始
	static void CallbackStartRaidQuestBattle(bool success, ServerWebResponse response)
	{
		// A copy of CallbackStartQuestBattle for GameStartRaidQuestBattleResponse. The battle id
		// and all data sources are the same.
		if (success == true)
		{
			// 要求通過
			GameStartRaidQuestBattleResponse res = response as GameStartRaidQuestBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = res.quest_battle_id;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			GameWork.s_map_start_data.m_is_guild_chain_battle = false;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);
			}

			// 助っ人ヒーロー設定
			SetFriendHero(res.friend_hero);

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// 特殊海域の船の数を決定する
			GameWork.s_btl_start_data.sp_ship_num = res.sp_ship_num;
			GameWork.s_btl_start_data.chain_round_end = QuestUtil.GetLastBaseQuest().chain_battle_round;

			//演出データがないときはnullが入る
			GameWork.s_btl_start_data.drama = res.drama;

			// Like the normal quest, the raid battle opens without stacking the scene.
			StartBattle(false);
		}
		return;
	}

    //-------------------------------------------------------
    // 塔クエスト: 戦闘開始
    static void CallbackStartTowerQuestBattle(bool success, ServerWebResponse response)
	{
		// A copy of CallbackStartQuestBattle for GameStartTowerQuestBattleResponse.
		if (success == true)
		{
			// 要求通過
			GameStartTowerQuestBattleResponse res = response as GameStartTowerQuestBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = res.quest_battle_id;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			GameWork.s_map_start_data.m_is_guild_chain_battle = false;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);
			}

			// 助っ人ヒーロー設定
			SetFriendHero(res.friend_hero);

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// 特殊海域の船の数を決定する
			GameWork.s_btl_start_data.sp_ship_num = res.sp_ship_num;
			GameWork.s_btl_start_data.chain_round_end = QuestUtil.GetLastBaseQuest().chain_battle_round;

			//演出データがないときはnullが入る
			GameWork.s_btl_start_data.drama = res.drama;

			StartBattle(false);
		}
		return;
	}

	// ギルド戦: 戦闘開始
	static void CallbackGuildChainStartQuestBattle(bool success, ServerWebResponse response)
	{
		// Guild-chain start. Unlike the quest callbacks, it does not write m_quest_battle_id.
		if (success == true)
		{
			// 要求通過
			GameGuildChainStartQuestBattleResponse res = response as GameGuildChainStartQuestBattleResponse;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			// Only the guild-chain flag is true here.
			GameWork.s_map_start_data.m_is_guild_chain_battle = true;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);
			}

			// 助っ人ヒーロー設定
			SetFriendHero(res.friend_hero);

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.GUILD;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// 特殊海域の船の数を決定する
			GameWork.s_btl_start_data.sp_ship_num = 0;	// ギルドは無し
			// The server's round numbers start at 1, while the stored ones start at 0. For
			// example, round 3 from the server is stored as 2 in both start_round and round.
			GameWork.s_btl_start_data.chain_round_end = res.end_round;
			GameWork.s_btl_start_data.start_round = res.round - 1;
			GameWork.s_btl_start_data.round = res.round - 1;

			//演出データがないときはnullが入る
			GameWork.s_btl_start_data.drama = null;

			// As with the other quest types, the scene is not stacked.
			StartBattle(false);
		}
		return;
	}

	// 遠征: 戦闘開始
	static void CallbackStartExpeditionBattle(bool success, ServerWebResponse response)
	{
		// Expedition start. The enemy uses the fixed PvP start position rather than one from the
		// server.
		if (success == true)
		{
			// 要求通過
			GameStartExpeditionBattleResponse res = response as GameStartExpeditionBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = res.quest_battle_id;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			GameWork.s_map_start_data.m_is_guild_chain_battle = false;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			// Enemy ships are sorted so resource ships follow the flagship, as in PvP.
			if (res.enemy_ships != null)
			{
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;

				// 旗艦の後ろに資源船を並べる
				res.enemy_ships = SortOpponentShips(res.enemy_ships);


				// 敵船舶リスト作成
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR);
			}

			// 助っ人ヒーロー設定
			SetFriendHero(res.friend_hero);

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.victory_conditions = null;

			//演出データがないときはnullが入る
			GameWork.s_btl_start_data.drama = null;

			// This is the only quest-type callback that uses the stacking StartBattle overload.
			StartBattle();
		}
		return;
	}

	// プレイヤー相手対戦: 戦闘開始要求シーケンス終了後
	/// リプレイでも使用する。
	static public bool CallbackReadyPvPBattleSub(ServerWebResponse response)
	{
		// 対戦相手データ作成
		SvOpponentParam profile_data = null;
		// All fields start as null or 0. If neither response type matches, profile_data stays null
		// and the method returns false.
		SvPvPPointData pvp_point_data = null;
		SvPvPLeaderData pvp_leader_data = null;
		SvPvPBattleData[] pvp_battle_data = null;
		int next_ready_cost = 0;
		SvShipAllData[] op_party = null;

		// Plain PvP responses are read from entry 0 without a length check, so they must hold at
		// least one opponent.
		GameReadyPvPBattleResponse cmd = response as GameReadyPvPBattleResponse;
		if (cmd != null)
		{

			profile_data = cmd.opponent_data[0].param;
			pvp_point_data = cmd.opponent_data[0].points;
			pvp_leader_data = cmd.opponent_data[0].leader;
			pvp_battle_data = cmd.opponent_data;
			// next_ready_req_gold is stored as next_ready_cost. The grand arena path fills the
			// same field from next_ready_req_cost.
			next_ready_cost = cmd.next_ready_req_gold;
			op_party = SortOpponentShips(cmd.opponent_data[0].ships);
		}
		else
		{
			//GameReadyRegulationPvPBattleResponse
                GameReadyRegulationPvPBattleResponse cmd1 = response as GameReadyRegulationPvPBattleResponse;
			// Regulation responses are accepted too. An empty opponent array returns false before
			// anything is changed.
			if (cmd1 != null)
			{
				if (cmd1.opponent_data.Length == 0)
				{
					return false;
				}
				profile_data = cmd1.opponent_data[0].param;
				pvp_point_data = cmd1.opponent_data[0].points;
				pvp_leader_data = cmd1.opponent_data[0].leader;
				pvp_battle_data = cmd1.opponent_data;
				next_ready_cost = cmd1.next_ready_req_gold;
				op_party = SortOpponentShips(cmd1.opponent_data[0].ships);
			}

		}
		// On false, s_btl_start_data has not been cleared yet, so the previous battle data
		// survives.
		if (profile_data == null)
		{
			return false;
		}
		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			// Create the container if it is missing. Init runs only after a usable opponent has
			// been found.
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();


		// 相手の作成
		string name = profile_data.user_name + Localization.Get("BTL_LBL_PIRATES");
		// The enemy fleet is named after the opponent, followed by the localized label.
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], op_party, name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR);

		// 対戦相手情報作成
		GameWork.s_btl_start_data.pvp_point_data = pvp_point_data;										// 基本的に最新のポイントのみ
		GameWork.s_btl_start_data.pvp_leader_data = pvp_leader_data;									// 基本的に最新の更新番号のみ
		GameWork.s_btl_start_data.pvp_oponent_datas = pvp_battle_data;									// とりあえず、どれでも
		// The opponent's whole array and profile are kept for later screens.
		GameWork.s_btl_start_data.next_ready_cost = next_ready_cost;
		GameWork.s_btl_start_data.pvp_oponent_param = profile_data;
		GameWork.s_btl_start_data.replay = false;

		// 帰還時にマップシーンに変わった時にユーザーIDを記録しておく（戻る範囲的に多分必要）
		GameWork.s_map_start_data.m_pvp_user_id = profile_data.user_id;

		// True means the ENEMY slot and the opponent fields are ready for a PvP battle.
		return true;
	}

	// プレイヤー相手対戦: 戦闘開始要求投下後戻ってくる部分
	static private void CallbackReadyPvPBattle(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// The flags and the sortie screen are set only when an opponent was actually built.
			bool state = CallbackReadyPvPBattleSub(response);
			if (state)
			{
				// プレイヤー艦隊以外設定
				GameWork.s_map_start_data.m_is_pvp_battle = true;
				GameWork.s_map_start_data.m_is_ga_battle = false;
				GameWork.s_map_start_data.m_is_revenge_battle = false;
				GameWork.s_map_start_data.m_is_guild_chain_battle = false;
				GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

				// 戦闘開始Worldデータ遷移
				GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
				GameWork.s_btl_start_data.time_limit = 0;
				GameWork.s_btl_start_data.victory_conditions = null;
				GameWork.s_btl_start_data.is_player_atk = true;

				SetDefaultBattleBG();
				// The parameterless StartBattle runs once the player confirms the sortie.
				SortieSelect(7, new System.Action(StartBattle));
			}
		}
		return;
	}

	// プレイヤー相手対戦: RTS Link用戦闘開始要求シーケンス終了後
	static public void CallbackReadyPvPBattleRTS(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// The result is ignored. The RTS caller decides what to do next.
			CallbackReadyPvPBattleSub(response);
		}
	}

	static private void CallbackReadyPvPBattleRevenge(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// The revenge reply goes through the same Sub as a normal ready.
			bool state = CallbackReadyPvPBattleSub(response);
			if (state)
			{
				// プレイヤー艦隊以外設定
				GameWork.s_map_start_data.m_is_pvp_battle = true;
				GameWork.s_map_start_data.m_is_ga_battle = false;
				// m_is_revenge_battle and m_is_guild_chain_battle keep the values StartPvPRevenge
				// set before the request.
				GameWork.s_map_start_data.m_is_gvg_chain_battle = false;


				// 戦闘開始Worldデータ遷移
				GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
				GameWork.s_btl_start_data.time_limit = 0;
				GameWork.s_btl_start_data.victory_conditions = null;

				GameWork.s_btl_start_data.is_player_atk = true;

				SetDefaultBattleBG();

				// From here it matches the normal PvP ready flow.
				SortieSelect(7, new System.Action(StartBattle));
			}
		}
		return;
	}

	static private void CallbackReadyPvPSimulationBattle(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// The Sub always returns true, so a successful reply always opens the sortie screen.
			bool state = CallbackReadyPvPSimulationBattleSub(response);
			if (state)
			{
				// 戦闘開始Worldデータ遷移
				GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
				GameWork.s_btl_start_data.time_limit = 0;
				GameWork.s_btl_start_data.victory_conditions = null;
				GameWork.s_btl_start_data.is_player_atk = true;

				SetDefaultBattleBG();

				SortieSelect(7, new System.Action(StartBattle));
			}
		}
		return;
	}

	/// <summary>
	/// The response must be a GameReadySimulationPvPBattleResponse, because opponent_data is read
	/// without a null check.
	/// </summary>
	static private bool CallbackReadyPvPSimulationBattleSub(ServerWebResponse response)
	{

		// 対戦相手データ作成
		GameReadySimulationPvPBattleResponse cmd = response as GameReadySimulationPvPBattleResponse;

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		// 相手艦隊
		SvOpponentParam profile_data = cmd.opponent_data.param;
		// The single opponent's ships are sorted in place before the fleet is built.
		SvShipAllData[] op_party = SortOpponentShips(cmd.opponent_data.ships);


		string name = profile_data.user_name + Localization.Get("BTL_LBL_PIRATES");
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], op_party, name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR);

		// 対戦相手情報作成
		GameWork.s_btl_start_data.pvp_oponent_param = profile_data;
		GameWork.s_btl_start_data.pvp_point_data = cmd.opponent_data.points;			// 基本的に最新のポイントのみ
		GameWork.s_btl_start_data.pvp_leader_data = cmd.opponent_data.leader;				// 基本的に最新の更新番号のみ
		// The single opponent is wrapped in a one-element array, so code reading pvp_oponent_datas
		// sees the same shape as in live PvP.
		GameWork.s_btl_start_data.pvp_oponent_datas = new SvPvPBattleData[] { cmd.opponent_data };		// とりあえず、どれでも
		// 帰還時にマップシーンに変わった時にユーザーIDを記録しておく（戻る範囲的に多分必要）
		GameWork.s_map_start_data.m_pvp_user_id = profile_data.user_id;

		// Simulations have no next-ready cost and never replay.
		GameWork.s_btl_start_data.next_ready_cost = 0;
		GameWork.s_btl_start_data.replay = false;

		return true;
	}

	// 征服戦: 戦闘開始要求シーケンス終了後
	static private void CallbackReadyConquestBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, so no sortie screen opens.
		if (success == true)
		{
			bool state = CallbackReadyConquestBattleSub(response);
			if (state)
			{
				// 戦闘開始Worldデータ遷移
				GameWork.s_btl_start_data.battle_id = BATTLE_ID.CONQUEST;
				GameWork.s_btl_start_data.time_limit = 0;
				GameWork.s_btl_start_data.victory_conditions = null;

				GameWork.s_btl_start_data.is_player_atk = true;

				SetDefaultBattleBG();

				// The sortie limit is conquest_max_sortie, stored by ReadyConquestBattle, rather
				// than a fixed number.
				SortieSelectForConquestBattles(GameWork.s_btl_start_data.conquest_max_sortie, new System.Action(StartBattle));
			}
		}
		return;
	}
	// 征服戦: 戦闘開始要求シーケンス終了後
	static private bool CallbackReadyConquestBattleSub(ServerWebResponse response)
	{
		// 対戦相手データ作成
		GameReadyConquestBattleResponse cmd = response as GameReadyConquestBattleResponse;

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			// Create the container if it is missing, then Init clears it before the conquest
			// fields are written.
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		// 相手艦隊
		SvConquestBattleParam conquestBattleParam = cmd.opponent_data.param;

		//征服戦で使うデータを設定
		GameWork.s_btl_start_data.conquest_usable_hero_max_num = cmd.usable_hero_max_num;       //ヒーロー編成上限
		// The hero limit, the list of heroes already used and the skill slot counts come straight
		// from the response.
		GameWork.s_btl_start_data.conquest_used_hero_info = cmd.used_hero_infos.used_hero_info; //すでに所属ヒーロー選択済み一覧情報
		GameWork.s_btl_start_data.selected_skill_passive = cmd.selected_skill_passive;		//パッシブスキルのスロット数
		GameWork.s_btl_start_data.selected_skill_active = cmd.selected_skill_active;		//アクティブスキルのスロット数

		// 選択済みスキルの初期化
		GameWork.s_btl_start_data.selectedSkillIdList.Clear();

		// A new opponent profile is built from the conquest parameters. Only user_id, user_name
		// and level are filled.
		GameWork.s_btl_start_data.pvp_oponent_param = new SvOpponentParam();
		GameWork.s_btl_start_data.pvp_oponent_param.user_id = conquestBattleParam.user_id;
		GameWork.s_btl_start_data.pvp_oponent_param.user_name = conquestBattleParam.user_name;
		GameWork.s_btl_start_data.pvp_oponent_param.level = conquestBattleParam.level;

		//対戦相手情報作成
		SvPvPBattleData pvpBattleData = new SvPvPBattleData();
		// The battle data entry shares the profile object assigned above rather than a copy.
		pvpBattleData.param = GameWork.s_btl_start_data.pvp_oponent_param;
		pvpBattleData.ships = cmd.opponent_data.enemy_deck_data.ships;	//敵もつ船情報

		// A one-element array, like the simulation paths.
		GameWork.s_btl_start_data.pvp_oponent_datas = new SvPvPBattleData[] { pvpBattleData };

		// The enemy deck's ships are sorted in place, so pvpBattleData.ships, which points at the
		// same array, shows the new order too.
		SvShipAllData[] enmeyShips = SortOpponentShips(cmd.opponent_data.enemy_deck_data.ships);

		string name = conquestBattleParam.user_name + Localization.Get("BTL_LBL_PIRATES");

		// The conquest enemy uses the fixed PvP start position and direction.
		SetPlayerData(
			out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY],
			enmeyShips,
			name,
			BtlDef.PvP_ENEMY_INIT_POS,
			BtlDef.PvP_ENEMY_INIT_DIR);

		// 対戦相手情報作成
		GameWork.s_btl_start_data.next_ready_cost = 0;
		GameWork.s_btl_start_data.replay = false;

		return true;
	}

	// 征服戦: 戦闘開始要求後戻ってくる部分
	static private void CallbackStartConquestBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, and the stored delegate does not run.
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				// The delegate runs before the response is read.
				m_pvp_start_delegate.Invoke();
			}

			GameStartConquestBattleResponse cmd = response as GameStartConquestBattleResponse;

			// Conquest battles store -1 as the battle id rather than an id from the server.
			GameWork.s_map_start_data.m_quest_battle_id = -1;
			GameWork.s_btl_start_data.victory_conditions = null;
		}
		return;
	}

	// プレイヤー相手対戦: 戦闘開始要求シーケンス終了後戻ってくる部分
	static private void CallbackStartPvPBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, and the delegate does not run.
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				m_pvp_start_delegate.Invoke();
			}

			GameStartPvPBattleResponse cmd = response as GameStartPvPBattleResponse;
			// The PvP battle id is kept in m_quest_battle_id, the same field the quest flows use.
			GameWork.s_map_start_data.m_quest_battle_id = cmd.pvp_battle_id;
			GameWork.s_btl_start_data.victory_conditions = null;

			// The helper hero from the response is added to the player's first MOTHER ship.
			SetFriendHero(cmd.friend_hero);
		}
		return;
	}
	//---------------------------------------------------------
	// レギュレーション戦送信後戻ってくる部分
	static private void CallbackStartRegulationPvPBattle(bool success, ServerWebResponse response)
	{
		// Same as CallbackStartPvPBattle, but for the regulation response type.
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				m_pvp_start_delegate.Invoke();
			}

			GameStartRegulationPvPBattleResponse cmd = response as GameStartRegulationPvPBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = cmd.pvp_battle_id;
			GameWork.s_btl_start_data.victory_conditions = null;

			// Passing null makes SetFriendHero return at once, so no helper hero is added.
			SetFriendHero(null);
		}
		return;
	}

	// プレイヤー相手対戦: 戦闘開始要求投下後戻ってくる部分
	static private void CallbackStartPvPSimulationBattle(bool success, ServerWebResponse response)
	{
		// Called directly by StartPvPSimulationBattle with success set to true.
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				m_pvp_start_delegate.Invoke();
			}

			GameWork.s_btl_start_data.victory_conditions = null;

			// No helper hero is added.
			SetFriendHero(null);
		}
		return;
	}

	// GrandArena戦
	static private void CallbackStartGABattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure.
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				m_pvp_start_delegate.Invoke();
			}

			// 自分の艦隊は同じなので初期化に行ったり来たりしない
			for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
			{
				// The player's fleet name is the same in every round.
				var pl_name = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");
				// Every round's player fleet comes from the matching entry of DeckList[3], one
				// deck per round index.
				SetPlayerData(out GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.PLAYER], UserDataManager.DeckList[3][i], pl_name, Vector3.zero, 0, null);
				// The player ships are trimmed to one soldier each, like the enemy ships in the
				// ready flow.
				CheckGrandArenaHero(ref GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.PLAYER]);
			}
			// Loads the current round's pair of fleets into player_data and resets the damage
			// totals.
			SetGrandAreanaNextBattle();

			GameStartGABattleResponse cmd = response as GameStartGABattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = cmd.ga_battle_id;
			GameWork.s_btl_start_data.victory_conditions = null;

			//ＧＲ特殊な出力情報
			GameWork.s_btl_start_data.ga_object_param = new StringBuilder();
			GameWork.s_btl_start_data.ga_damage = new StringBuilder();
			GameWork.s_btl_start_data.ga_fighting_power = new StringBuilder();


			// Only the first round stacks the scene. For example, round 0 passes true and round 2
			// passes false.
			StartBattle(GameWork.s_btl_start_data.round == 0);
		}
		return;
	}

	// プレイヤー相手対戦: 戦闘開始要求投下後戻ってくる部分
	static private void CallbackStartGASimulationBattle(bool success, ServerWebResponse response)
	{
		// The simulated grand arena start, called directly by StartGASimulationBattle(long,
		// Action).
		if (success == true)
		{
			// プレイヤー側に別の情報が必要ならここをコールバック
			if (m_pvp_start_delegate != null)
			{
				m_pvp_start_delegate.Invoke();
			}

			// 自分の艦隊は同じなので初期化に行ったり来たりしない
			for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
			{
				var pl_name = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");
				SetPlayerData(out GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.PLAYER], UserDataManager.DeckList[3][i], pl_name, Vector3.zero, 0, null);
				CheckGrandArenaHero(ref GameWork.s_btl_start_data.ga_player_data[i][(int)PLAYER_TYPE.PLAYER]);
			}
			// Copies the current round's fleets into player_data, as the live flow does.
			SetGrandAreanaNextBattle();
			GameWork.s_btl_start_data.victory_conditions = null;

			//ＧＲ特殊な出力情報
			GameWork.s_btl_start_data.ga_object_param = new StringBuilder();
			GameWork.s_btl_start_data.ga_damage = new StringBuilder();
			GameWork.s_btl_start_data.ga_fighting_power = new StringBuilder();

			// As in the live flow, only round 0 stacks the scene.
			StartBattle(GameWork.s_btl_start_data.round == 0);
		}
		return;
	}

	/// <summary>
	/// Works on the array in place and returns the same array. The flagship's sortie_index anchors
	/// where the resource ships are placed.
	/// </summary>
	static public SvShipAllData[] SortOpponentShips(SvShipAllData[] opponet_ships)
	{
		// 一旦敵の旗艦を探す
		int mother_ship_list = 0;
		// If several ships count as mother ships, the last one found wins. If there are none, the
		// anchor stays 0.
		for (int i = 0; i < opponet_ships.Length; ++i)
		{
			if (ShipUtil.IsMotherShip(opponet_ships[i].ship_id))
			{
				// Only the flagship's sortie_index is kept, not its position in the array.
				mother_ship_list = opponet_ships[i].sortie_index;
			}
		}

		// Only resource ships are renumbered. Every other ship keeps its sortie_index.
		for (int i = 0; i < opponet_ships.Length; ++i)
		{
			BTL_SHIP_TYPE type = ShipUtil.GetShipType(opponet_ships[i].ship_id);

			switch (type)
			{
				case BTL_SHIP_TYPE.RESOURCE_GOLD:
					// Gold ships go right after the flagship. For example, a flagship at 3 puts
					// gold ships at 4.
					opponet_ships[i].sortie_index = mother_ship_list + 1;
					break;
				case BTL_SHIP_TYPE.RESOURCE_FOOD:
					// Food ships go two after the flagship, so a flagship at 3 puts food ships at
					// 5.
					opponet_ships[i].sortie_index = mother_ship_list + 2;
					break;
			}
		}

		// Sorts ascending by sortie_index. A resource ship can share an index with another ship,
		// and Array.Sort is not stable, so the order between tied ships is not fixed.
		System.Array.Sort(opponet_ships, new System.Comparison<SvShipAllData>(
			(SvShipAllData a, SvShipAllData b) =>
			{
				return a.sortie_index - b.sortie_index;
			}));
    
		// This is the same array the caller passed in, now reordered.
		return opponet_ships;
	}

	// 連戦
	static public void RequestNextChainBattle()
	{
		// Reads the results of the battle that just ended from the active BtlMain.
		bool is_win = BtlMain.GetBtlMain().m_game_param.IsWin();
		int star_cnt = BtlMain.GetBtlMain().m_game_param.CalcStarCount();
		// Item counts are sent only after a win. A loss sends 0 for both.
		int got_item = is_win ? BtlMain.GetBtlMain().m_game_param.m_got_item_count : 0;
		int got_item_sp = is_win ? BtlMain.GetBtlMain().m_game_param.m_sp_item_count : 0;
		// The next round number is the current round plus 1.
		int next_round = GameWork.s_btl_start_data.round + 1;
		long battle_id = GameWork.s_map_start_data.m_quest_battle_id;

		// The three result strings come from UIResult, just as the result screen builds them.
		string obj_param = UIResult.GetResultObjectParamString( true );
		string dmg = UIResult.GetResultDamageString();
		string fp = UIResult.GetResultFightingPowerString();



		// Elapsed time is the time limit minus the remaining timer, cut to an int. For example, a
		// limit of 180 with 42.5 left gives 137.
		int get_time = (int)(BtlMain.GetBtlMain().m_game_param.m_time_limit - BtlMain.GetBtlMain().m_game_param.m_timer);	// バトル内で経過したタイム

		//APIへ戦闘結果を送信
		m_Connector.Request(
			GameNextQuestBattleRequest.Create(
				battle_id,
				next_round,
				is_win ? 1 : 0,
				star_cnt,
				m_Connector.GetUnderScoreString(BtlMain.GetBtlMain().m_game_param.m_defeat_ship_id.ToArray()),
				m_Connector.GetUnderScoreString(BtlMain.GetBtlMain().m_game_param.m_defeat_ship_lv.ToArray()),
				m_Connector.GetUnderScoreString(BtlMain.GetBtlMain().m_game_param.m_defeat_hero_id.ToArray()),
				m_Connector.GetUnderScoreString(BtlMain.GetBtlMain().m_game_param.m_defeat_hero_lv.ToArray()),
				got_item,
				got_item_sp,
				get_time,
				obj_param,
				dmg,
				fp
				), new System.Action<bool, ServerWebResponse>(CallbackNextChainBattle)
			, false, true);
	}

	// 連戦コールバック
	static void CallbackNextChainBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, so the next battle does not start.
		if (success == true)
		{
			// 要求通過
			GameNextQuestBattleResponse res = response as GameNextQuestBattleResponse;
			// The new battle id replaces the old one, so the next chain request sends it.
			GameWork.s_map_start_data.m_quest_battle_id = res.quest_battle_id;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			GameWork.s_map_start_data.m_is_guild_chain_battle = false;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			// When enemy_ships is null, the ENEMY slot keeps the previous battle's fleet.
			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);

			}

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// Victory conditions, background, music, time limit and the special ship count are
			// refreshed for the next battle.
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.sp_ship_num = res.sp_ship_num;

			//連戦の演出はなし
			GameWork.s_btl_start_data.drama = null;

			// The scene changes to next_enemy rather than battle.
			SceneManager.ChangeScene("next_enemy", SceneManager.Type.Object, false, false, true, false, true);
		}
		return;
	}

	/// <summary>
	/// 天啓を解除させる
	/// </summary>
	/// <param name="bspd"></param>
	public static void CheckGrandArenaHero(ref BtlStartPlayerData bspd)
	{
		// A ship whose soldier array holds more than one entry keeps only the first one. Arrays
		// with zero or one entry are left as they are.
		for (int i = 0; i < bspd.ship_data.Length; i++)
		{
			// 船にソルジャーが複数入っていたら、１個めだけにする
			if (bspd.ship_data[i].ship_all_data.soldiers.Length > 1)
			{
				// BtlFunc.DEBUG_BREAK is called each time a ship with several soldiers is found.
				BtlFunc.DEBUG_BREAK();
				SvSoldierTeamObj register = new SvSoldierTeamObj();
				register = bspd.ship_data[i].ship_all_data.soldiers[0];
				// A new one-element array replaces the old one on the shared ship object.
				bspd.ship_data[i].ship_all_data.soldiers = new SvSoldierTeamObj[1];
				bspd.ship_data[i].ship_all_data.soldiers[0] = register;
			}
		}
	}

	// ギルド戦連戦
	static public void RequestGuildChainNextQuestBattle()
	{
		// Sends the last quest id, the guild id and the current attack id. Errors go through
		// Guild.GuildErrorHandler.
		m_Connector.Request(
			GameGuildChainNextQuestBattleRequest.Create(
				QuestUtil.GetLastQuestId(),
				UserDataManager.GuildID,
				GameWork.s_btl_start_data.guild_chain_attack_id),
		new System.Action<bool, ServerWebResponse>(CallbackGuildChainNextQuestBattle),
				false, true, Guild.GuildErrorHandler);
	}

	// ギルド戦連戦コールバック
	static void CallbackGuildChainNextQuestBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure.
		if (success == true)
		{
			// 要求通過
			GameGuildChainNextQuestBattleResponse res = response as GameGuildChainNextQuestBattleResponse;

			// プレイヤー艦隊以外設定
			GameWork.s_map_start_data.m_is_pvp_battle = false;
			GameWork.s_map_start_data.m_is_ga_battle = false;
			GameWork.s_map_start_data.m_is_revenge_battle = false;
			// Only the guild-chain flag is set.
			GameWork.s_map_start_data.m_is_guild_chain_battle = true;
			GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
				// 船団の名前は敵拠点の名前
				string name = QuestUtil.GetLastBaseQuest().name_text;
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], res.enemy_ships, name, init_pos, res.enemy_dir);
			}

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// The attack id from the response replaces the stored one, so the next guild-chain
			// request sends it.
			GameWork.s_btl_start_data.guild_chain_attack_id = res.attack_id;
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			// The server's round starts at 1, and the stored round starts at 0.
			GameWork.s_btl_start_data.round = res.round - 1;

			//連戦の演出はなし
			GameWork.s_btl_start_data.drama = null;

			// Moves to next_enemy, as the other chain callbacks do.
			SceneManager.ChangeScene("next_enemy", SceneManager.Type.Object, false, false, true, false, true);
		}
		return;
	}

	//(目4)GvG: ===========================
	//ギルド連戦バトル開始
	static void CallbackGvGChainStartBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure, so the battle does not start.
		if (success == true)
		{
			GameGvgStartBattleResponse res = response as GameGvgStartBattleResponse;

			//戦闘にとぶ
			GameWork.s_map_start_data.ResetBattleType();
			// ResetBattleType runs first, and then only the GvG chain flag is turned on.
			GameWork.s_map_start_data.m_is_revenge_battle = false;	// リプレイ中は作成しない
			GameWork.s_map_start_data.m_is_gvg_chain_battle = true;

			SetDefaultBattleBG();
			// The default background stays, but the music is replaced.
			GameWork.s_btl_start_data.bgm_name = "RTS_05";
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.GVG;
			GameWork.s_btl_start_data.time_limit = 0;
			GameWork.s_btl_start_data.is_player_atk = true;
			GameWork.s_btl_start_data.sp_ship_num = 0;	// ギルドは無し
			GameWork.s_btl_start_data.chain_round_end = res.end_round;
			// Both start_round and round become the server's round minus 1. For example, round 1
			// becomes 0.
			GameWork.s_btl_start_data.start_round = res.round - 1;
			GameWork.s_btl_start_data.round = res.round - 1;
			// The boss flag is kept on the battle data, and below it also decides the enemy's
			// start position.
			GameWork.s_btl_start_data.gvg_boss_flag = res.is_boss;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = BtlDef.PvP_ENEMY_INIT_POS;
				float dir = BtlDef.PvP_ENEMY_INIT_DIR;
				// Only a boss fight, where is_boss is 1, takes its position and direction from the
				// server. Other fights use the fixed PvP start.
				if (res.is_boss == 1) // ボスギルド専用処理
				{
					init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
					dir = res.enemy_dir;
				}

				// 船団の名前は相手の名前
				string enemy_name = $"{res.enemy_name}{Localization.Get("BTL_LBL_PIRATES")}";

				// Enemy ships are sorted in place before the fleet is built.
				SvShipAllData[] opponent_ships = SortOpponentShips(res.enemy_ships);
				//(目4)GvG: 保存データ
				SortieSelectWindow.SetGvGSaveDataBtl(res.save_data);

				// The fleet name is the enemy's name followed by the localized label.
				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], opponent_ships, enemy_name, init_pos, dir);
			}

			//(目4)GvG: 色ボーナス
			if (res.bonus_color != (int)ColorTypeDef.NONE)
			{
				// color_bonus_hero is indexed by the colour value, so only that colour's entry is
				// changed.
				GameWork.s_btl_start_data.color_bonus_hero[res.bonus_color] = res.bonus_value;
			}

			// バトル開始Worldデータ遷移
			StartBattle(false);
		}
		// The battle scene opens with stack set to false.
		return;
	}

	//GvGバトル連戦RTS
	static public void RequestGvGChainNextBattle()
	{
		//(目4)GvG: ========
		string enemy_save_ship;
		// The strings are built from save_my_ship and save_my_hero and sent under the enemy_save
		// names.
		string enemy_save_facility;
		string enemy_save_hero;
		// UIResult turns the saved lists into strings through its out parameters.
		UIResult.GetShipFacilityString(GameWork.s_btl_start_data.save_my_ship, out enemy_save_ship, out enemy_save_facility);
		UIResult.GetHeroString(GameWork.s_btl_start_data.save_my_hero, out enemy_save_hero);

		// The location comes from map data, as in StartGvGBattle.
		int location = GameWork.s_map_start_data.m_gvg_location;

		// The battle's replay command string goes along with the request.
		m_Connector.Request(
			//(目4)GvG:
			GameGvgNextBattleRequest.Create(
				location,
				GameWork.s_btl_start_data.gvg_chain_attack_id,
				BtlMain.GetBtlMain().m_replay_controller.CreateReplayCommandString(),
				enemy_save_ship,
				enemy_save_facility,
				enemy_save_hero), new System.Action<bool, ServerWebResponse>(CallbackGvGChainNextBattle),
				false, true, Guild.GuildErrorHandler);
	}

	//GvGバトル連戦RTSコールバック
	static void CallbackGvGChainNextBattle(bool success, ServerWebResponse response)
	{
		// Nothing happens on failure.
		if (success == true)
		{
			// 要求通過
			GameGvgNextBattleResponse res = response as GameGvgNextBattleResponse;

			//戦闘にとぶ
			GameWork.s_map_start_data.ResetBattleType();
			// ResetBattleType runs first, and then the GvG chain flag is turned on again.
			GameWork.s_map_start_data.m_is_revenge_battle = false;	// リプレイ中は作成しない
			GameWork.s_map_start_data.m_is_gvg_chain_battle = true;

			// バトル開始Worldデータ遷移
			GameWork.s_btl_start_data.victory_conditions = res.victory_conditions;
			// The attack id from the response is stored for the next GvG request.
			GameWork.s_btl_start_data.gvg_chain_attack_id = res.attack_id;
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.GVG;
			// The stored round is one less than the server's round.
			GameWork.s_btl_start_data.round = res.round - 1;
			GameWork.s_btl_start_data.gvg_boss_flag = res.is_boss;

			if (res.enemy_ships != null)
			{
				// 敵船舶リスト作成
				Vector3 init_pos = BtlDef.PvP_ENEMY_INIT_POS;
				float dir = BtlDef.PvP_ENEMY_INIT_DIR;
				// Boss fights take their position and direction from the server. Others use the
				// fixed PvP start.
				if (res.is_boss == 1) // ボスギルド専用処理
				{
					init_pos = new Vector3(res.enemy_pos_x, 0.0f, res.enemy_pos_y);
					dir = res.enemy_dir;
				}
				// 船団の名前は相手の名前
				string enemy_name = $"{res.enemy_name}{Localization.Get("BTL_LBL_PIRATES")}";

				SvShipAllData[] opponent_ships = SortOpponentShips(res.enemy_ships);

				SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], opponent_ships, enemy_name, init_pos, dir);
			}

			// バトル開始Worldデータ遷移
			SceneManager.ChangeScene("next_enemy", SceneManager.Type.Object, false, false, true, false, true);
		}
		// Unlike the start callback, this sets no music, color bonus or save data before moving to
		// next_enemy.
		return;
	}

	// PVPリプレイ：バトル開始Worldデータ遷移
	static public void StartPvPReplay(string atk_user_name, string def_user_name, SvShipAllData[] atk_party, SvShipAllData[] def_party, string replay_cmd, bool regulated)
	{
		// Builds a PvP replay without any server request. It sets the PvP flag and the optional
		// regulation state, then hands off to StartReplayCommon.
		GameWork.s_map_start_data.ResetBattleType();

		//欠陥してたので、多少乱暴だが、生成しておく
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		// Only m_is_pvp_battle is turned on here. StartReplayCommon clears the other mode flags.
		GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
		GameWork.s_map_start_data.m_is_pvp_battle = true;

		// A regulated replay records the id of the open regulation data for MY_RULE.
		if (regulated == true)
		{
			GameWork.GetWork<StaticWorkRegulation>().SetThisIsRegulation(BaseDataManager.GetOpenRegulationBattleData((int)CONSTANT_MASTER.MY_RULE).id);
		}

		SetDefaultBattleBG();

		// The attacker becomes PLAYER and the defender ENEMY inside StartReplayCommon.
		StartReplayCommon(atk_user_name, def_user_name, atk_party, def_party, replay_cmd);
	}

	//RTS：ギルド戦リプレイ
	static public void StartGvGReplay(string atk_user_name, string def_user_name, SvShipAllData[] atk_party, SvShipAllData[] def_party, string replay_cmd, SvGvGChainSaveData save_data, int round, int start_round, int end_round, int bonus_color, float bonus_value)
	{
		// Builds a GvG replay from the logged parties, rounds, save data and color bonus, with no
		// server request.
		GameWork.s_map_start_data.ResetBattleType();

		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		//最後の戦闘方法及び情報が残っている可能性ある為に消去処理
		GameWork.s_btl_start_data.Init();

		GameWork.s_btl_start_data.battle_id = BATTLE_ID.GVG;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = true;
		// round and start_round come in counted from 1 and are stored counted from 0, while
		// end_round is stored as given. For example, 3, 1 and 5 become round 2, start_round 0 and
		// chain_round_end 5.
		GameWork.s_btl_start_data.round = round - 1;
		GameWork.s_btl_start_data.replay_round = round - 1;
		GameWork.s_btl_start_data.chain_round_end = end_round;
		GameWork.s_btl_start_data.start_round = start_round - 1;

		//背景
		GameWork.s_btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		// The background string is the same as in SetDefaultBattleBG. The music is the GvG track
		// used by the live start.
		GameWork.s_btl_start_data.bgm_name = "RTS_05";

		//自分と相手の保存情報を初期化
		GameWork.s_btl_start_data.save_my_ship.Clear();
		// All four saved lists are cleared so data from an earlier battle does not leak into the
		// replay.
		GameWork.s_btl_start_data.save_my_hero.Clear();
		GameWork.s_btl_start_data.save_enemy_ship.Clear();
		GameWork.s_btl_start_data.save_enemy_hero.Clear();

		//(目4)GvG: 色ボーナス
		if (bonus_color != (int)ColorTypeDef.NONE)
		{
			// The bonus is applied only for a colour other than NONE, just as in the live GvG
			// start.
			GameWork.s_btl_start_data.color_bonus_hero[bonus_color] = bonus_value;
		}
		// The logged save data is handed to SortieSelectWindow before the replay starts.
		SortieSelectWindow.SetGvGSaveDataBtl(save_data);
		StartReplayCommon(atk_user_name, def_user_name, atk_party, def_party, replay_cmd);
	}

	/// <summary>
	/// Shared by the PvP and GvG replays. The caller sets battle_id and its own mode flag first,
	/// since this method leaves those alone.
	/// </summary>
	static private void StartReplayCommon(string atk_user_name, string def_user_name, SvShipAllData[] atk_party, SvShipAllData[] def_party, string replay_cmd)
	{
		// リプレイ再生用データ
		GameWork.s_btl_start_data.replay = true;
		// replay_cmd is the command string the replay plays back.
		GameWork.s_btl_start_data.replay_cmd = replay_cmd;
		GameWork.s_btl_start_data.time_limit = 0;
		GameWork.s_btl_start_data.victory_conditions = null;

		GameWork.s_btl_start_data.is_player_atk = true;

		// Grand arena, revenge and guild-chain flags are cleared. The PvP or GvG flag set by the
		// caller stays.
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_revenge_battle = false;	// リプレイ中は作成しない
		GameWork.s_map_start_data.m_is_guild_chain_battle = false;

		// プレイヤー情報作成
		string pl_name = atk_user_name + Localization.Get("BTL_LBL_PIRATES");
		// Both parties are sorted in place. The attacker starts at Vector3.zero, and the defender
		// at the fixed PvP start position.
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.PLAYER], SortOpponentShips(atk_party), pl_name, Vector3.zero, 0);
		pl_name = def_user_name + Localization.Get("BTL_LBL_PIRATES");
		SetPlayerData(out GameWork.s_btl_start_data.player_data[(int)PLAYER_TYPE.ENEMY], SortOpponentShips(def_party), pl_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR);

		// stack is false, so the battle scene is not pushed on the scene stack.
		StartBattle(false);

	}

	#endregion
}
