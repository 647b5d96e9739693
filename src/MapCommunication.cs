using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// MapMain用の通信処理コンポーネント
/// </summary>
public class MapCommunication : SingletonBase<MapCommunication>
{

	//定数
	private const int		HARD_MODE_ACHIEVEMENT = 32;

//-----------------------------------------------------------------------------
// member variables
//-----------------------------------------------------------------------------

	public MapMain			m_map_main;				// メイン
	public MapBase 			m_map_func;				// MapFuncBase化対応
	private int				m_treasure_num;			// トレジャーの数
	private int				m_chain_battle_round;	// ラウンド数
	private int				m_skip_count;			// クエスト消費数

	
	// 通信
	ConnectBase				m_Connector = new ConnectBase();

	
//-----------------------------------------------------------------------------
// methods
//-----------------------------------------------------------------------------

	// 通信中
	public bool IsConnecting(){ return m_Connector.IsConnecting; }

	// 破棄
	protected override void OnSingletonDestroy()
	{
		// An in-flight request is aborted so its callback does not run against a destroyed map.
		if( m_Connector != null &&
			m_Connector.IsConnecting == true )
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		BtlStart.Abort();
	}

	/// <summary>
	/// 城攻めマップ情報の取得
	/// </summary>
	/// <param name="callback">The callback.</param>
	public void StartGloryMap( Action<GameGloryMapResponse> callback = null )
	{
		// 城攻めマップ情報取得
		m_Connector.Request(
			GameGloryMapRequest.Create(),
			( bool success, ServerWebResponse resp ) =>
			{
				if( success && callback != null ) {
					callback( ( GameGloryMapResponse )resp );
				}
			} );
	}


	/// <summary>
	/// エリアを開放する
	/// </summary>
	/// <param name="area">エリア番号</param>
	public void OpenArea( int area, Action<bool, ServerWebResponse> callback = null )
	{
		if (callback == null) {
			callback = CallbackGameOpenAreaRequest;
		}

		// If the area is already known, the callback runs at once with success and a null
		// response, so callbacks must accept null.
		if( UserDataManager.Areas.ContainsKey( area ) == false )
		{
			// エリア解放
			m_Connector.Request(
				GameOpenAreaRequest.Create( area ),
				callback);
		}else{
			callback(true,null);
		}
	}

	/// <summary>
	/// 裏ステージの解放
	/// </summary>
	public void OpenHardMode()
	{
		int[] ids = DataTableManager.GetData<MapSeries>( GameDef.MAP_SERIES_HARD ).GetIds();
		// The hard-mode series is the first id of the hard map series.
		int hard_series_id = ids[0];           //ハードモード(裏)マップシリーズID
		
		int hard_open_area_id = (int)BaseDataManager.GetDefineData (DefineDataType.HARD_MODE_OPEN_AREA);
		if( hard_open_area_id <= 0 ){
			// A missing or non-positive define falls back to area 3.
			hard_open_area_id = 3;
		}
		
		// クエスト進捗取得
		if( BaseDataManager.GetMapEnable( hard_series_id ) ) {							// マップが表示可能
			// 未解放なら
			if( UserDataManager.Areas.ContainsKey( hard_series_id ) == false ) {
				bool is_cleared = false;

				foreach( SvQuestAllData quest_data in UserDataManager.Quests.Values ) {
					// クエストクリア判定
					if( quest_data.is_cleared != 0 ) {
						SvQuestData base_data = QuestUtil.GetBaseQuestByID( quest_data.quest_id );
						if( base_data.area_id == hard_open_area_id && base_data.cultivate_map_id != 0 ) {
							is_cleared = true;
							break;
						}
					}
				}

				// クエストクリアで裏ステージ解放
				if( is_cleared == true ) {
					// The area is marked open locally before the request, and the request has no
					// callback, so a server failure leaves the local flag set.
					UserDataManager.Areas[ hard_series_id ] = true;
					if( m_map_main.m_map_ui != null ) {
						m_map_main.m_map_ui.EnableModeChange( true );
					}
					m_Connector.Request(
						GameOpenAreaRequest.Create( hard_series_id ), null, false, false );
				}
			}
		}
	}

	/// <summary>
	/// 特別海域最終クリア情報の取得。開始時にのみ実施
	/// </summary>
	public void GetHardModeAchievement()
	{
		// 参照済みなら何もしない
		if( GameWork.s_map_start_data.m_hard_achievement != null ) {
			return;
		}

		m_Connector.Request(
			GameGetUserAchievementRequest.Create( 0, 0 ),
			( bool success, ServerWebResponse response ) =>
			{
				if( success ) {
					GameGetUserAchievementResponse res = response as GameGetUserAchievementResponse;
					foreach( SvAchievement data in res.achievements ) {
						if( data.achievement_type == HARD_MODE_ACHIEVEMENT ) {
							GameWork.s_map_start_data.m_hard_achievement = data;
							m_map_main.m_map_ui.SetHardAchievement();
							break;
						}
					}
				}
			} );
	}

	/// <summary>
	/// 特別海域最終クリア報酬の受領
	/// </summary>
	public void ReceiveHardModeAchievement( Action callback )
	{
		m_Connector.Request(
			GameReceiveUserAchievementItemRequest.Create( HARD_MODE_ACHIEVEMENT, 0 ),
			( bool success, ServerWebResponse response ) =>
			{
				if( success ) {
					GameReceiveUserAchievementItemResponse res = ( GameReceiveUserAchievementItemResponse )response;
					GameWork.s_map_start_data.m_hard_achievement = res.next;
					m_map_main.m_map_ui.SetHardAchievement();

					callback();
				}
			} );
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 宝箱を開ける
	/// </summary>
	/// <param name="area_id">エリア番号</param>
	/// <param name="hub_id">場所</param>
	public void TresureQuest( int area_id, int hub_id )
	{
		List<SvQuestAllData> quest = QuestUtil.GetUserQuestsByAreaAndHub( area_id, hub_id, false );
		// Only a hub with exactly one user quest is opened; none or several do nothing.
		if( quest.Count > 1 ) {
			return;
		}
		if( quest.Count == 0 ) {
			return;
		}
		if( quest[ 0 ].is_cleared == 0 ) {											// 未クリアであればクエスト開始を行う
			QuestUtil.SetLastQuest( quest[ 0 ].quest_id );					   // 最終受諾クエストの更新
			
			m_Connector.Request(
				GameOpenTreasureBoxRequest.Create( quest[ 0 ].quest_id ),
				CallbackEndTresureQuest, false );
		}
	}

	/// <summary>
	/// コードの取得
	/// </summary>
	/// <param name="error_code">エラーナンバー</param>
	public void GetResCode( int error_code )
	{
		m_Connector.Request(
			GameGetResCodeRequest.Create( error_code ),
			CallbackGetResCode, false );
	}

	public void StartQuestBattleSkip( int quest_id, bool init = true )
	{
		// Without enough stamina the skip is marked as a failed auto run and the remaining count
		// resets.
		if( System.Convert.ToInt64( QuestUtil.GetLastBaseQuest().stamina_cost ) > UserDataManager.Param.stamina ) {               // スタミナチェック

			// スタミナが足りなければ、クエスト失敗扱い
			m_map_main.m_quest_auto_complete = true;
			m_map_main.m_quest_auto_error = true;
			//後続クエスト用
			m_skip_count = 0;

			return;
		}

		List<long>	sortie_keys   = new List<long>();																			// 出撃に使用するkey群
		List<int>	sortie_indexes = new List<int>();																			// 出撃に使用するindex群

		// 出撃データの作成
		foreach( SvShipAllData data in UserDataManager.Ships.Values ) {									// 艦隊一覧からデータを取得
			// Only ships with an assigned sortie index go into the request; keys and indexes stay
			// paired by position.
			if( data.sortie_index != -1 ) {																// 出撃設定済み?
				sortie_keys.Add( data.key );															// キーを登録
				sortie_indexes.Add( data.sortie_index );												// 出撃インデックスを登録
			}
		}


		if( QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_EXPEDITION ){			// 遠征戦か？
			
			m_Connector.Request(
				GameStartExpeditionBattleRequest.Create( quest_id, m_Connector.GetUnderScoreString( sortie_keys.ToArray() ), m_Connector.GetUnderScoreString( sortie_indexes.ToArray() ) ),
				CallbackStartQuestBattleSkip, false );
		}else if( QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_TREASURE ||
		          QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_EXPEDITION_TREASURE ){		// 宝箱探索か？
			
			m_Connector.Request(
				GameOpenTreasureBoxRequest.Create( quest_id ),
				CallbackEndQuestBattleSkip, false );
		}else{																						// それ以外
			m_chain_battle_round = QuestUtil.GetLastBaseQuest().chain_battle_round;					// エリア防衛用最大連戦回数の設定
			
			//======================================================================================
			//宝箱イベント用
			if( 
				QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_CHEST_EVENT &&
				QuestUtil.IsEnableChestEventKey () ) {
				bool is_success_use_key = false;

				// All three key pieces must be owned; one of each is used locally before the
				// battle request is sent.
				if ( UserDataManager.Items.ContainsKey( ItemDef.KEY ) &&
				     UserDataManager.Items[ItemDef.KEY].ContainsKey( 1 ) &&
				     UserDataManager.Items[ItemDef.KEY][1].num > 0 &&
				     UserDataManager.Items[ItemDef.KEY].ContainsKey( 2 ) &&
				     UserDataManager.Items[ItemDef.KEY][2].num > 0 &&
				     UserDataManager.Items[ItemDef.KEY].ContainsKey( 3 ) &&
				     UserDataManager.Items[ItemDef.KEY][3].num > 0 ) {
					UserDataManager.Items[ItemDef.KEY][1].num--;
					UserDataManager.Items[ItemDef.KEY][2].num--;
					UserDataManager.Items[ItemDef.KEY][3].num--;
					
					//エリア用
					m_map_main.m_map_ui.SetKeyNum ();
					
					is_success_use_key = true;
				}

				//3つ揃ってなかったら、クエスト失敗扱い
				if( is_success_use_key == false ){
					m_map_main.m_quest_auto_complete = true;
					m_map_main.m_quest_auto_error = true;
					//後続クエスト用
					m_skip_count = 0;
					return;
				}

			}
			//======================================================================================


			if (init) {
				// Only the first call takes the skip count; repeat calls from
				// CallbackEndQuestBattleSkip keep counting down.
				m_skip_count = m_map_main.m_quest_skip_count;									// 残り回数
			}


			m_Connector.Request(
				GameStartQuestBattleRequest.Create( quest_id, m_Connector.GetUnderScoreString( sortie_keys.ToArray() ), m_Connector.GetUnderScoreString( sortie_indexes.ToArray() ) ),
				CallbackStartQuestBattleSkip, false );
		}
	}

	/// <summary>
	/// 遠征数のリセット
	/// </summary>
	public void ResetExpedition()
	{
		m_Connector.Request(
			GameResetUserExpeditionRequest.Create(),
			( bool success, ServerWebResponse response ) =>
			{
				if( success )
				{
					// Area data is cleared before refetching user data so the expedition map
					// rebuilds from fresh state.
					m_map_main.m_map_func.ClearAreaData();
					
					m_Connector.Request(
						GameGetUserDataRequest.Create(),
						(bool s, ServerWebResponse r) =>
						{
							if( s ) {
								// Saved battle state is reset so old ships and heroes are not
								// carried into the reset run.
								if (GameWork.s_btl_start_data != null) {
									GameWork.s_btl_start_data.save_my_ship = new Dictionary<long, SvSaveShip>();					// 戦艦データ退避場所の初期化
									GameWork.s_btl_start_data.save_my_hero = new Dictionary<long, SvSaveHero>();					// ヒーローデータ退避場所の初期化
									GameWork.s_btl_start_data.save_enemy_ship = new Dictionary<long, SvSaveShip>();					// 敵データ退避場所の初期化
									GameWork.s_btl_start_data.save_enemy_hero = new Dictionary<long, SvSaveHero>();					// ヒーローデータ退避場所の初期化
								}
								GameGetUserDataResponse res = r as GameGetUserDataResponse;

								UserDataManager.SetUserData( res.user_data, true );
								SceneManager.ChangeScene( "expedition_map", SceneManager.Type.Object );
							}
						}, true );
				}
			});
	}

	//-------------------------------------------------------------------------

	/// <summary>
	/// エリアが開放された際のメソッド
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackGameOpenAreaRequest( bool success, ServerWebResponse response )
	{
		if( success ) {
			m_map_func.OpenArea();
		}
	}


	//-------------------------------------------------------------------------

	/// <summary>
	/// 宝箱開封が完了
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackEndTresureQuest( bool success, ServerWebResponse response )
	{
		if( success ) {
			GameOpenTreasureBoxResponse res = response as GameOpenTreasureBoxResponse;
			GameWork.s_btl_result_data.result_data = res.result;
			QuestUtil.SetLastQuestFinished();
			m_map_func.CheckMapState();

			m_map_main.SetTresureOpenWait();
		}
	}

	/// <summary>
	/// クエスト開始完了(スキップ)
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackStartQuestBattleSkip( bool success, ServerWebResponse response )
	{
		if( success ) {
			if( QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_EXPEDITION ){		// 遠征戦か？
				GameStartExpeditionBattleResponse res = response as GameStartExpeditionBattleResponse;

				// クエスト終了(遠征戦)リクエスト(成功扱い)
				m_Connector.Request(
					GameEndExpeditionBattleRequest.Create( res.quest_battle_id, 1, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty ),
					CallbackEndQuestBattleSkip, false );
			}else{																								// それ以外
				SvQuestData	quest_data = QuestUtil.GetLastBaseQuest();

				GameStartQuestBattleResponse res = response as GameStartQuestBattleResponse;

				// Counts each dropping enemy ship and each dropping hero so the end request
				// reports the full treasure total.
				m_treasure_num = 0;					//	宝箱がある場合はカウントをする
				foreach( SvShipAllData data in res.enemy_ships ) {								// 敵艦一覧からデータを取得
					if( data.is_drop == 1 ) {       // トレジャーがドロップする艦か?
						m_treasure_num++;
					}
					foreach( SvSoldierTeamObj soldier in data.soldiers ) {						// 艦内ループ
						if( soldier.hero.is_drop == 1 ) {       //	ヒーローのドロップ
							m_treasure_num++;
						}
					}
				}

				// Round sent is quest total minus remaining plus one; with 3 rounds, remaining 2
				// after the first battle gives round 2.
				m_chain_battle_round--;
				if( m_chain_battle_round > 0 ) {
					m_Connector.Request(
						GameNextQuestBattleRequest.Create( res.quest_battle_id, quest_data.chain_battle_round - m_chain_battle_round + 1, 1, 0, string.Empty, string.Empty, string.Empty, string.Empty, m_treasure_num, res.sp_ship_num, 0, string.Empty, string.Empty, string.Empty ),
						CallbackNextQuestBattleSkip, false );
				}else{
					// クエスト終了(通常戦)リクエスト(成功扱い)
					m_Connector.Request(
						GameEndQuestBattleRequest.Create( res.quest_battle_id, 1, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, m_treasure_num, res.sp_ship_num, 0, string.Empty, string.Empty, string.Empty ),
						CallbackEndQuestBattleSkip, false );
				}
			}
		}else{
			m_map_main.m_quest_auto_complete = true;
			m_map_main.m_quest_auto_error = true;
		}
	}
	/// <summary>
	/// 次の戦闘開始完了(スキップ)
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackNextQuestBattleSkip( bool success, ServerWebResponse response )
	{
		if( success ) {
			SvQuestData	quest_data = QuestUtil.GetLastBaseQuest();

			GameNextQuestBattleResponse res = response as GameNextQuestBattleResponse;

			m_treasure_num = 0;					//	宝箱がある場合はカウントをする
			foreach( SvShipAllData data in res.enemy_ships ) {								// 敵艦一覧からデータを取得
				if( data.is_drop == 1 ) {       // トレジャーがドロップする艦か?
					m_treasure_num++;
				}
				foreach( SvSoldierTeamObj soldier in data.soldiers ) {						// 艦内ループ
					if( soldier.hero.is_drop == 1 ) {       //	ヒーローのドロップ
						m_treasure_num++;
					}
				}
			}

			m_chain_battle_round--;
			if( m_chain_battle_round > 0 ) {
				m_Connector.Request(
					GameNextQuestBattleRequest.Create( res.quest_battle_id, quest_data.chain_battle_round - m_chain_battle_round + 1, 1, 0, string.Empty, string.Empty, string.Empty, string.Empty, m_treasure_num, res.sp_ship_num, 0, string.Empty, string.Empty, string.Empty ),
					CallbackNextQuestBattleSkip, false );
			}else{
				m_Connector.Request(
					GameEndQuestBattleRequest.Create( res.quest_battle_id, 1, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, m_treasure_num, res.sp_ship_num, 0, string.Empty, string.Empty, string.Empty ),
					CallbackEndQuestBattleSkip, false );
			}
		}else{
			m_map_main.m_quest_auto_complete = true;
			m_map_main.m_quest_auto_error = true;
		}
	}

	/// <summary>
	/// クエスト終了(戦闘)完了
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackEndQuestBattleSkip( bool success, ServerWebResponse response )
	{
		if( success ) {
			m_skip_count--;														// 残り必要回数を減らす
			m_map_main.m_map_ui.SetKeyNum();									// 鍵表示更新

			// Loops until the count runs out, an error is flagged, or skip mode is turned off.
			if( m_skip_count > 0 &&
			    m_map_main.m_quest_auto_complete == false &&
			    m_map_main.m_quest_skip == true ) {
				SvQuestData	quest_data = QuestUtil.GetLastBaseQuest();			// 最後に開いたクエスト
				StartQuestBattleSkip( quest_data.id, false );
			}else{
				// The last quest is marked finished before it is cleared, then the map state
				// refreshes.
				QuestUtil.SetLastQuestFinished();
				QuestUtil.ClearLastQuest();
				
				m_map_func.CheckMapState();

				m_map_main.SetProcNull();
			}
		}else{
			m_map_main.m_quest_auto_complete = true;
			m_map_main.m_quest_auto_error = true;
		}
	}

	/// <summary>
	/// コードの取得
	/// </summary>
	/// <param name="success">成功かどうか</param>
	/// <param name="response">なんか入ってる</param>
	private void CallbackGetResCode( bool success, ServerWebResponse response )
	{
		if( success ) {
		}
	}
}
