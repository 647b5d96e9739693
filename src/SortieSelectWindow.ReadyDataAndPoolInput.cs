using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SortieSelectWindow : WindowContentBase
{
	private void GetBattleReadyData()
	{
		if (GameWork.s_btl_start_data != null)
		{
			//	必須パラメータのため個々の編成画面から外す
			GameWork.s_btl_start_data.save_my_ship = new Dictionary<long, SvSaveShip>();
			GameWork.s_btl_start_data.save_my_hero = new Dictionary<long, SvSaveHero>();
			GameWork.s_btl_start_data.save_enemy_ship = new Dictionary<long, SvSaveShip>();
			GameWork.s_btl_start_data.save_enemy_hero = new Dictionary<long, SvSaveHero>();

			//	必須パラメータのため個々の編成画面から外す
			GameWork.s_btl_start_data.guild_chain_used_hero = new HashSet<long> ();
			GameWork.s_btl_start_data.gvg_used_hero = new HashSet<long> ();
			GameWork.s_btl_start_data.gvg_used_ship = new HashSet<long> ();
		}

		if( GameWork.s_map_start_data.m_is_gvg_chain_battle && !m_is_defence )
		{
			// GvG バトルデータを取得する
			m_connector.Request(

				GameGvgReadyBattleRequest.Create( m_gvg_location ),
				( bool success, ServerWebResponse r ) =>
				{
					if( this == null )
					{
						return;
					}

					if( success )
					{
						// Responceからデータを取得
						GameGvgReadyBattleResponse prbRet = ( r as GameGvgReadyBattleResponse );

						// 必須データを外す
						GameWork.s_btl_start_data.gvg_chain_attack_id = prbRet.attack_id;

						// 最初の対戦相手を取得
						SvShipAllData[] aFirstEnemys = ( prbRet.first_ships.party == null ) ? null : BtlStart.SortOpponentShips( prbRet.first_ships.party );

						// セーブデータを設定
						SetGvGSaveData( prbRet.save_data, prbRet.used_hero_id_list, prbRet.used_ship_id_list );

						// バフをセットする（これはバトルスタートリクエストにのせる）
						GameWork.s_map_start_data.m_bonus_color_type = prbRet.bonus_color;
						foreach( ColorTypeDef eColorType in System.Enum.GetValues( typeof(ColorTypeDef) ) )
						{
							if( prbRet.bonus_color == ( int )eColorType && prbRet.bonus_color != 0)
							{
								GameWork.s_map_start_data.m_color_bonus[ ( int )eColorType ] = prbRet.bonus_value;

							}
							else
							{
								GameWork.s_map_start_data.m_color_bonus[ ( int )eColorType ] = 1.0f;
							}
						}

						if( aFirstEnemys == null )
						{
							m_sortie_scroll_view.enabled = false;
							m_sortie_scroll.enabled = false;

							m_start_button_base.isEnabled = false;
						}
						else
						{
							// 敵ウェーブをセットする
							if( IsFleet( aFirstEnemys ) )
							{
								SetEnemyIcon( aFirstEnemys );
							}
							else
							{
								SetHugeEnemyIcon( aFirstEnemys );
							}

							// 敵戦闘力をセット
							m_enemy_power = FightingPower.CalcFightingPowerShipAll( aFirstEnemys );
							m_enemy_power_bonus = FightingPower.CalcFightingPowerShipAll( aFirstEnemys, GameWork.s_map_start_data.m_color_bonus);

							// ウェーブリストのデータをセットする
							SvGuildChainRoundData	aFirstData = new SvGuildChainRoundData();
							aFirstData.is_boss		= prbRet.first_ships.is_boss;
							aFirstData.round		= prbRet.first_ships.round;
							aFirstData.party		= ( prbRet.first_ships.party == null ) ? null : BtlStart.SortOpponentShips( prbRet.first_ships.party );

							int						iFollowCnt = ( prbRet.follow_ships == null ) ? 0 : prbRet.follow_ships.Length;
							SvGuildChainRoundData[]	aFollow = new SvGuildChainRoundData[iFollowCnt];
							for( int i = 0; i < iFollowCnt; i++ )
							{
								SvGuildChainRoundData	aFollowData = new SvGuildChainRoundData();
								aFollowData.is_boss		= prbRet.follow_ships[i].is_boss;
								aFollowData.round		= prbRet.follow_ships[i].round;
								aFollowData.party		= ( prbRet.follow_ships[i].party == null ) ? null : BtlStart.SortOpponentShips( prbRet.follow_ships[i].party );

								aFollow[i]				= aFollowData;
							}
							SetEnemyWaveList( aFirstData, prbRet.round, aFollow );

							// 敵ウェーブリストを表示
							m_chain_count = 1;
							CreateEnemyWaveList( m_enemy_wave_list_root, 1, EnemyWaveConditionChanged );
							UpdateWaveCount();
						}

						m_start_button_stamina.SetTagText( string.Format(Localization.Get("GVG_SORTIE_STAMINA"), prbRet.gvg_stamina.ToString(), prbRet.gvg_stamina_max.ToString() ) );
						if( prbRet.gvg_stamina <= 0 )
						{	//	スタミナがないならば出撃できないようにしておく（スタミナがあとで回復したらリザルト画面になればいい）
							m_start_button_base.isEnabled = false;
						}

						m_scroll_arrow.OnChangeScroll();

						// GvG位置を設定
						SetGvGIcon();
					}
				},
				indicator	: false
 #if BUILD_TYPE_DEBUG							
				,logicalErrorNoRelogin	: true
 #endif							
				,errmsgHandler : Guild.GuildErrorHandler
				);
		}
		else if( m_is_grandareana )
		{
			// グランドアリーナ *現状は防衛だが、今後出撃にするかもしれない
		}
		else if( m_is_defence )
		{
			// 防衛
		}
        else if (GameWork.s_map_start_data.m_is_pvp_battle)
        {
            // PvP    防衛とはバトル準備(Ready)通信を行わない為、ここで弾く
            
        }
        else
        {
            m_friend_level.text = string.Empty;
            m_friend_name.text = string.Empty;

			if( QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_EXPEDITION )
            {
				m_is_expedition = true;

				// 通信で指定エリアのフレンド情報とバトルに必要なデータを取得する
				m_connector.Request(

					GameReadyExpeditionBattleRequest.Create( QuestUtil.GetLastQuestId() ),
					( bool success, ServerWebResponse r ) =>
					{
						if( this == null )
						{
							return;
						}

						if( success )
						{
							GameReadyExpeditionBattleResponse prbRet = ( r as GameReadyExpeditionBattleResponse );

							//フレンド申請情報をセットする
							m_friend = prbRet.helper_list;

							//エネミー情報をセットする
							prbRet.enemy_ships = BtlStart.SortOpponentShips( prbRet.enemy_ships );

							SetEnemyIcon( prbRet.enemy_ships );

							// カウントアップ待ち通信で使用するセーブデータを外す
							SetExpeditionSaveData( prbRet.save_data );

							SetExpeditionIcon();

							m_scroll_arrow.OnChangeScroll();

							m_enemy_power = FightingPower.CalcFightingPowerShipAll( prbRet.enemy_ships );
						}
					},
					indicator	: false
				);
            }
			else if (QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_GUILD_CHAIN)
			{
				// ギルド連戦
				m_connector.Request(

					GameGuildChainReadyQuestBattleRequest.Create( QuestUtil.GetLastQuestId(), UserDataManager.GuildID ),
					( bool success, ServerWebResponse r ) =>
					{
						if( this == null )
						{
							return;
						}

						if( success )
						{
							GameGuildChainReadyQuestBattleResponse prbRet = ( r as GameGuildChainReadyQuestBattleResponse );

							//フレンド申請情報をセットする
							m_friend = prbRet.helper_list;

							//エネミー情報をセットする
							SvShipAllData[] aEnemyParty = prbRet.first_ships.party;

							// セーブデータを設定
							SetGuildChainSaveData( prbRet.save_data, prbRet.used_hero_id_list );

							// ボスのみのLargeIcon表示制御
							if( IsHugeEnemy( aEnemyParty ) )
							{
								SetHugeEnemyIcon( aEnemyParty );
							}
							else
							{
								SetEnemyIcon( aEnemyParty );
							}

							SetGuildChainIcon();

							m_scroll_arrow.OnChangeScroll();

							// 敵戦闘力をセット
							SvQuestData qd = QuestUtil.GetLastBaseQuest();
							SvMapData md = BaseDataManager.GetMapData( qd.area_id );
							m_enemy_power = FightingPower.CalcFightingPowerShipAll( aEnemyParty );

							// ----------------------------------------------
							// 敵第一ウェーブリストをセットする
							m_chain_count = prbRet.round;
							GameWork.s_btl_start_data.guild_chain_attack_id = prbRet.attack_id;
							SetEnemyWaveList( prbRet.first_ships, prbRet.round, prbRet.follow_ships );

							// 敵ウェーブリストを表示
							CreateEnemyWaveList( m_enemy_wave_list_root, 1, EnemyWaveConditionChanged );
							UpdateWaveCount();

							TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.GUILD_CHAIN_Sortie);
						}
						return;
					},
					indicator	: false
 #if BUILD_TYPE_DEBUG							
				,logicalErrorNoRelogin	: true
 #endif							
					,errmsgHandler : Guild.GuildErrorHandler
					);
			}
			else if (QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_RAID ||
					 QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_RAID_EVNET)
			{
				// レイド
				m_connector.Request(

					GameReadyRaidQuestBattleRequest.Create( QuestUtil.GetLastQuestId(), RaidWork.Data.SelectedBoss.id, RaidWork.Data.SelectedBoss.eid ),
					( bool success, ServerWebResponse r ) =>
					{
						if( this == null )
						{
							return;
						}

						if( success )
						{
							// Responceからデータを取得
							GameReadyRaidQuestBattleResponse prbRet = ( r as GameReadyRaidQuestBattleResponse );

							// フレンド申請情報をセットする
							m_friend = prbRet.helper_list;

							// エネミー情報をセットする
							SvShipAllData[] aEnemyParty = prbRet.enemy_ships;

							// ボスのみのLargeIcon表示制御
							if( IsHugeEnemy( aEnemyParty ) )
							{
								SetHugeEnemyIcon( aEnemyParty );
							}
							else
							{
								SetEnemyIcon( aEnemyParty );
							}

							m_scroll_arrow.OnChangeScroll();

							// 敵戦闘力をセット
							SvQuestData qd = QuestUtil.GetLastBaseQuest();
							SvMapData md = BaseDataManager.GetMapData( qd.area_id );
							m_enemy_power = ( int )( qd.potential * md.power_ratio );
						}
						return;
					},
					indicator	: false
 #if BUILD_TYPE_DEBUG							
				,logicalErrorNoRelogin	: true
 #endif							
					);
			}
			else if (QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_TOWER )
			{
				// タワー
				m_connector.Request(

					GameReadyTowerQuestBattleRequest.Create( QuestUtil.GetLastQuestId() ),
					( bool success, ServerWebResponse r ) =>
					{
						if( this == null )
						{
							return;
						}

						if( success )
						{
							// Responceからデータを取得
							GameReadyTowerQuestBattleResponse prbRet = ( r as GameReadyTowerQuestBattleResponse );

							// フレンド申請情報をセットする
							m_friend = prbRet.helper_list;

							// エネミー情報をセットする
							SvShipAllData[] aEnemyParty = prbRet.enemy_ships;

							// ボスのみのLargeIcon表示制御
							if( IsHugeEnemy( aEnemyParty ) )
							{
								SetHugeEnemyIcon( aEnemyParty );
							}
							else
							{
								SetEnemyIcon( aEnemyParty );
							}

							m_scroll_arrow.OnChangeScroll();

							// 敵戦闘力をセット
							SvQuestData qd = QuestUtil.GetLastBaseQuest();
							SvMapData md = BaseDataManager.GetMapData( qd.area_id );
							m_enemy_power = ( int )( qd.potential * md.power_ratio );
						}
						return;
					},
					indicator	: false
 #if BUILD_TYPE_DEBUG							
				,logicalErrorNoRelogin	: true
 #endif							
			);
			}
			else
			{
				if( QuestUtil.GetLastBaseQuest().type == GameDef.QUEST_MAIN )
				{
					SvQuestAllData qd = QuestUtil.GetUserQuestByID( QuestUtil.GetLastBaseQuest().id );
					if( qd != null && qd.is_cleared == 1 )
					{
						m_start_button_base.isEnabled = false;
					}
				}

				// 通常フライトの通信で指定エリアのフレンド情報とバトルに必要なデータを取得する
				m_connector.Request(

				GameReadyQuestBattleRequest.Create( QuestUtil.GetLastQuestId() ),
				( bool success, ServerWebResponse r ) =>
				{
					if( this == null )
					{
						return;
					}

					if( success )
					{
						// Responceからデータを取得
						GameReadyQuestBattleResponse prbRet = ( r as GameReadyQuestBattleResponse );

						// フレンド申請情報をセットする
						m_friend = prbRet.helper_list;

						// エネミー情報をセットする
						SvShipAllData[] aEnemyParty = prbRet.enemy_ships;

						// ボスのみのLargeIcon表示制御
						if( IsHugeEnemy( aEnemyParty ) )
						{
							SetHugeEnemyIcon( aEnemyParty );
						}
						else
						{
							SetEnemyIcon( aEnemyParty );
						}

						m_scroll_arrow.OnChangeScroll();

						// 敵戦闘力をセット
						SvQuestData qd = QuestUtil.GetLastBaseQuest();
						SvMapData md = BaseDataManager.GetMapData( qd.area_id );
						m_enemy_power = ( int )( qd.potential * md.power_ratio );
					}
				},
				indicator	: false
					);
			}
		}
	}


#region デッキチェッカー

	// 出撃順か防衛デッキが変更されているかチェックする
	private bool IsDefenseChanged()
	{
		foreach( SvShipAllData sd in m_ship_pool )
		{
			if( m_backup_ship_heroes.ContainsKey( sd.key ) )
			{

				if( IsHeroSet( sd ) )
				{
					if( m_backup_ship_heroes[ sd.key ] != sd.soldiers[ 0 ].hero.user_hero_id )
					{
						return( true );
					}
				}
				// バックアップなしがnullの場合
				else if( m_backup_ship_heroes[ sd.key ] != 0 )
				{
					return( true );
				}
			}

			if( m_backup_ship_sortie.ContainsKey( sd.key ) )
			{
				if( m_backup_ship_sortie[ sd.key ] != sd.sortie_index )
				{
					return( true );
				}
			}
		}

		return false;
	}


#endregion デッキチェッカー




	// ----------------------------------------------------------------------------------------------------
	// UI状態

	// バトルスタートボタンは外部から押してもらい、ここでは結果が戻ってきたら閉じる処理を行う
	public override void Close()
	{
        // フレンド値をnullに
        QuestUtil.ClearLastQuest();

		if (eventWindowResponse != null)
		{
            if (SortieSelectType.current_type.Equals(SortieSelectType.TYPE.LEGACY) == false)
            {
                foreach (SvShipAllData wsad in m_ship_pool)
                {
                    wsad.sortie_index = -1;
                }
                SortSelectedShips(GetSelectedAllShips());

                // 編成データ作成
                RegulationBattleSelect.CreateDeck(m_ga_deck_index, SortieSelectType.current_type);

                eventWindowResponse(WindowResponse.Reply.Deny);
                m_window_base.Close();
                return;
            }

            if (m_is_grandareana)
            {
                // キャンセルしてるのに出撃データを保存するのはおかしい
                foreach (SvShipAllData wsad in m_ship_pool)
                {
                    wsad.sortie_index = -1;
                }
                SortSelectedShips(GetSelectedAllShips());

                // 編成データ作成
                GrandArenaSelect.CreateDeck(m_ga_deck_index, m_is_defence);

                eventWindowResponse(WindowResponse.Reply.Deny);
                m_window_base.Close();
                return;
            }

            // 出撃:キャンセルした時の共通終了処理
            // 防衛
            // 防衛デッキが変更されていたら確認する
			if( m_is_defence )
			{
				if( IsDefenseChanged() && !m_is_conquest )
                {
                    //変更された場合は保存するのは後
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_WARNING_DEFENCE_CANCEL"));
                }
                // 実行
                eventWindowResponse(WindowResponse.Reply.Deny);
                m_window_base.Close();
                return;
            }

            foreach (SvShipAllData wsad in m_ship_pool)
            {
                wsad.sortie_index = -1;
            }
            SortSelectedShips(GetSelectedAllShips());

            // 既にユーザーが使用しているヒーローを削除
            PutUserHeroes(() =>
                {
                    if (this == null)
                    {
                        return;
                    }
                    eventWindowResponse(WindowResponse.Reply.Deny);
                    m_window_base.Close();

                    if (SimMain.GetSimMain() != null)
                    {
                        SimMain.GetSimMain().GetCharaManager.AllReloadHero();
                    }
                });
            return;
        }
	}


	// スクロールバーをスライド
	public void Update()
	{
		UpdateSortieScroll();
        base.Update();
	}
	

	// スクロールバーをスライド
	public void UpdateSortieScroll()
	{
		// ドラッグ中
		if( m_is_obj_dragging )
		{
            m_sortie_scroll.value = 0.0f;
            m_sortie_scroll.enabled = false;
            m_sortie_scroll_view.enabled = false;
			return;
		}

		// スクロールバー動作中か
		if( m_sortie_force_scroll )
        {
            if (m_current_sortie == 0)
            {
                if (m_sortie_scroll.value > ( 0.700f - 0.400f ))
                {
                    m_sortie_scroll.value += 0.05f;
                }
                else
                {
                    m_sortie_scroll.value -= 0.05f;
                }
            }
            else if (m_current_sortie == 1)
            {
                if (m_sortie_scroll.value > 0.700f)
                {
                    m_sortie_scroll.value += 0.05f;
                }
                else
                {
                    m_sortie_scroll.value -= 0.05f;
                }
            }

            // スクロールバーを動かす自身 技名"段々畑小判"
            if (m_sortie_scroll.value >= 1.0f)
            {
                m_sortie_scroll.value = 1.0f;

                m_current_sortie = 1;
                m_sortie_force_scroll = false;

                // 戦闘力
                UpdateFightingPower();

                // ウェーブ数
                UpdateWaveCount();

                // ウェーブリストボタン表示
                if ( m_is_enemy_wave_visible )
                {
                    m_enemy_wave_list_button.gameObject.SetActive( true );
                }
            }
            else if (m_sortie_scroll.value <= 0.0f)
            {
                m_sortie_scroll.value = 0.0f;

                m_current_sortie = 0;
                m_sortie_force_scroll = false;

                // 戦闘力
                UpdateFightingPower();

                // ウェーブ数
                UpdateWaveCount();

                // ウェーブリストボタン非表示
                if ( m_is_enemy_wave_visible )
                {
                    m_enemy_wave_list_button.gameObject.SetActive( false );
                }
            }
        }
	}

	// ship が置かれることになっているリストを返す
	private List<SvShipAllData>	GetSelectedList( SvShipAllData ship )
	{
		ClShipData shipdata = DataTableManager.GetData<ClShipData>( ship.ship_id );

		// 出撃艦管理リストに追加
		switch( shipdata.sortie_line_type )
		{
		case BTL_SORTIE_LINE_TYPE.FRONT:
			if ((ship.sortie_index > 0) && (ship.sortie_index < 300))
			{	//	別列から持ってきたら前提位置移動
				ship.sortie_index = 300;
			}
			// 前列出撃リストに追加
			return m_selected_front;

		case BTL_SORTIE_LINE_TYPE.MIDDLE:
			if ((ship.sortie_index > 0) && (ship.sortie_index < 200))
			{	//	別列から持ってきたら前提位置移動
				ship.sortie_index = 200;
			}
			// 中列出撃リストに追加
			return m_selected_center;

		case BTL_SORTIE_LINE_TYPE.BACK:
			if ((ship.sortie_index > 0) && (ship.sortie_index < 100))
			{	//	別列から持ってきたら前提位置移動
				ship.sortie_index = 100;
			}
			// 後列出撃リストに追加
			return m_selected_back;
		}
		return null;
	}


#region ボタン


	// プール艦 クリック
	private void OnClickPoolShipIcon( IconBase icon_base )
	{
		if( CanClick() )
		{
			m_is_obj_dragging = false;

			ShipIcon icon = icon_base as ShipIcon;
			SvShipAllData	pool_ship = icon.m_sv_ship_all_data;

			// 未選択なら選択状態にする
			if( !GetSelectedList( pool_ship ).Contains( pool_ship ) )
			{
				// 艦ヒーロー戦闘時専用ボイスの為、SE音を鳴らさない
				if( IsHeroSet( pool_ship ) )
				{
					HeroUtil.PlayHeroVoice( pool_ship.soldiers[ 0 ].hero.hero_id, HERO_VOICE_ID.BOARDING );
				}
				else
				{
					SeManager.PlaySelect();
				}

				// 選択リストに登録
				GetSelectedList( pool_ship ).Add( pool_ship );

				// 艦部分アイコン作成
				SortieShip sel_icon =CreateIcon( pool_ship, false, OnClickSelectedIcon,  OnClickSelectedHeroIcon, OnPressSelectedIcon, OnPressSelectedHeroIcon );
				sel_icon.transform.position =icon.transform.position;

				m_selected_object_list.Add( sel_icon );

				// プール側を選択済み状態にする
				icon.Selected = true;

				// 出撃順を更新
				SetSelectedCursor( pool_ship, false, false );
				UpdateSelectedIcon( false );
			}
			// 選択済みなら選択解除する
			else
			{
				int sel_pos = GetSelectedList( pool_ship ).FindIndex(

					( SvShipAllData o ) =>
				{
					return( o == pool_ship );
				});

				// 選択リストから削除
				RemoveSelectedShip( sel_pos, icon );
			}

			UpdatePoolHeroIcon();
			UpdatePoolShipIcon();
			UpdateRemainCount();
		}
	}
	
	// プール艦 押しっぱなし で ドラッグ開始
	private void OnPressPoolShipIcon( IconBase icon_base )
	{
		if( CanDragging() )
		{
			if( icon_base.eventClicked != OnClickPoolShipIcon )
			{
				return;
			}

			// プール艦アイコン取得
			ShipIcon		icon = icon_base as ShipIcon;

            // 艦のアセットID
            SvShipAllData	pool_ship = icon.m_sv_ship_all_data;

            // 艦の型番
            ClShipData cl_ship = DataTableManager.GetData<ClShipData>( pool_ship.ship_id );

			// 未選択の艦アイコンなら処理を続ける
			if( !GetSelectedList( pool_ship ).Contains( pool_ship ) )
			{
				// 選択艦アイコン生成
				SortieShip sel_icon = CreateIcon( pool_ship, false, OnClickSelectedIcon,  OnClickSelectedHeroIcon, OnPressSelectedIcon, OnPressSelectedHeroIcon );
				Transform t = sel_icon.transform;

				// 生成したアイコンの座標を元の艦アイコンの座標と同じ位置に移動する
				t.position = icon.transform.position;

				// ドラッグ状態が切れても表示がイベントを受け取らないように保存領域に移動させておく
				t.parent = icon.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale	= Vector3.one;

				// もう一回移動
				t.parent = m_drag_dummy_node;

				bool is_ship_move = false;

				// ドラッグ中前後を行ったり来たりしても解除されないようにコンテナを保存しておく為に指差し判定を外す
				EnableWidget( t, false );

				int	tmp_pos = -1;

				// ドラッグフラグオン
				m_sortie_scroll.enabled			= false;
				m_sortie_scroll_view.enabled	= false;
				m_is_obj_dragging				= true;

				// ドラッグ許可
				sel_icon.SetDraggable( true, ( Vector3 diff ) =>
				{
					// ちょっと引っ張ったらドラッグ開始判定ね
					return( diff.y > 64 );
				} );

				// ドラッグ開始時コールバック
				sel_icon.eventDragStart = ( IconBase drag_icon ) =>
				{
					// 指差し判定を復帰させておく
					EnableWidget( t, true );

					sel_icon.eventDragStart = null;
					UIManager.MainCamera.GetComponent<UICamera>().CancelTouch();

					// ドラッグ開始したらゴーストを表示
					sel_icon.gameObject.SetActive( false );
					sel_icon.gameObject.SetActive( true );

					// ドラッグ終了時コールバック
					sel_icon.eventDragEnd = ( IconBase drag_icon_end ) =>
					{
						m_is_obj_dragging = false;
						m_sortie_scroll.enabled = m_sortie_scroll_enabled;
						m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;

						sel_icon.eventDragEnd = null;
						// ドラッグ不可に戻す
						sel_icon.SetDraggable( false, null );

						// ドロップ時にどこにも艦を置いていない場合は削除する
						if( !IsDropAnyNode() )
						{
							SeManager.PlayCancel();

							Destroy( sel_icon.gameObject );
						}
						else
						{
							// 艦ヒーロー戦闘時専用ボイスの為、SE音を鳴らさない
							if( IsHeroSet( pool_ship ) )
							{
								HeroUtil.PlayHeroVoice( pool_ship.soldiers[ 0 ].hero.hero_id, HERO_VOICE_ID.BOARDING );
							}
							else
							{
								SeManager.PlaySelect();
							}

							// 前回置いた場所がなしの場合に、カーソル移動したら選択中のアイコンに登録
							if( tmp_pos < 0 )
							{
								// 選択リストを更新
								GetSelectedList( pool_ship ).Add( pool_ship );

								// 選択オブジェクト一覧を更新
								m_selected_object_list.Add( sel_icon );
							}

							// プール側のカーソルを選択済みにする
							icon.Selected = true;

							// 艦選択カーソル表示
							SetSelectedCursor( pool_ship, false, false );

							// 順番を更新
							UpdateSelectedIcon( false );

							// ゴーストを一度非表示にしてもう一回表示すると、ドラッグ開始位置が正しくなる謎仕様
							sel_icon.gameObject.SetActive( false );
							sel_icon.gameObject.SetActive( true );

							//偵察機の有無
							UpdatePoolHeroIcon();
							UpdatePoolShipIcon();
							//残りO隻
							UpdateRemainCount();
						}
					};
				};

				sel_icon.eventDragging = ( IconBase dragging_icon, Vector3 pos ) =>
				{
					// ドロップ先を表示しておく
					is_ship_move = DropToShipNode( sel_icon, pool_ship, cl_ship, pos, ref tmp_pos );
				};

				sel_icon.eventDragEnd = ( IconBase drag_icon_end ) =>
				{
					// ドラッグフラグオフ
					m_is_obj_dragging = false;
					m_sortie_scroll.enabled = m_sortie_scroll_enabled;
					m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;

					// ---------------------------------------------------------------------						
					// ドラッグ終了したら表示を削除 > sel_icon.gameObject.SetActive(false);すると、選択艦画面にゴーストが残る
					Destroy( sel_icon.gameObject );
				};
			}
		}
	}

	// プールヒーロー クリック
	private void OnClickPoolHeroIcon( IconBase icon_base )
	{
		if( CanClick() )
		{
			// ドラッグフラグオフ
			m_is_obj_dragging = false;

			// ドラッグ解除
			m_sortie_scroll.enabled		= m_sortie_scroll_enabled;
			m_sortie_scroll_view.enabled= m_sortie_scroll_enabled;

			// フレンド情報取得
			HeroIcon		hero_icon = icon_base as HeroIcon;
			SetHeroToShip( hero_icon.UserData );

			// カウント
			UpdateRemainCount();

			// アクティブ表示
			UpdatePoolHeroIcon();
		}
	}

	private void EnableWidget( Transform t, bool enable )
	{
		foreach( UIWidget wid in t.GetComponentsInChildren<UIWidget>() )
		{
			wid.enabled = enable;
		}
	}

	// プールヒーロー 押しっぱなし
	private void OnPressPoolHeroIcon( IconBase icon_base )
	{
		if( CanDragging() )
		{
			if( icon_base.eventClicked != OnClickPoolHeroIcon )
			{
				return;
			}

			// プールヒーローアイコン取得
			HeroIcon icon = icon_base as HeroIcon;

			// 選択ヒーローアイコン
			HeroIcon sel_icon = HeroIcon.Create();
	
			// 選択ユーザーヒーローデータを設定
			SvUserHeroData	user_hero_data = icon.UserData;
			sel_icon.SetHero( user_hero_data, HeroUtil.IsAwoken( user_hero_data.hero_id ) );
	
			// 生成したアイコンの座標を元の艦アイコンの座標と同じ位置に移動する
			Transform t = sel_icon.transform;
			t.position = icon.transform.position;
	
			// ドラッグ状態が切れても表示がイベントを受け取らないように保存領域に移動させておく
			t.parent = icon.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale	= Vector3.one;

			// もう一回移動
			t.parent = m_drag_dummy_node;

			// ドラッグ中前後を行ったり来たりしても解除されないようにコンテナを保存しておく為に指差し判定を外す
			EnableWidget( t, false );

			int tmp_pos = -1;

			// ドラッグフラグオン
			m_sortie_scroll.enabled			= false;
			m_sortie_scroll_view.enabled	= false;
			m_is_obj_dragging				= true;
	
			// ドラッグ許可
			sel_icon.SetDraggable( true, ( Vector3 diff ) =>
			{
				// ちょっと引っ張ったらドラッグ開始判定ね
				return( diff.y > 64 );
			} );
	
			// ドラッグ開始時コールバック
			sel_icon.eventDragStart = ( IconBase drag_icon ) =>
			{
				// 指差し判定を復帰させておく
				EnableWidget( t, true );

				sel_icon.eventDragStart = null;
				UIManager.MainCamera.GetComponent<UICamera>().CancelTouch();

				// ドラッグ開始したらゴーストを表示
				sel_icon.gameObject.SetActive( false );
				sel_icon.gameObject.SetActive( true );

				// ドラッグ終了時コールバック
				sel_icon.eventDragEnd = ( IconBase drag_icon_end ) =>
				{
					m_is_obj_dragging = false;

					// ドラッグ解除
					m_sortie_scroll.enabled			= m_sortie_scroll_enabled;
					m_sortie_scroll_view.enabled	= m_sortie_scroll_enabled;

					sel_icon.eventDragEnd = null;

					// ゴーストを削除する
					Destroy( sel_icon.gameObject );

					// ドロップ時にどこにも艦を置いていない場合は削除する
					if( !IsDropAnyNode() )
					{
						SeManager.PlayCancel();
					}
					else
					{
						// フレンド情報取得
						SetHeroToShip( icon.UserData );

						// カウント
						UpdateRemainCount();

						// アクティブ表示
						UpdatePoolHeroIcon();
					}
				};
			};
	
			// ドラッグ中
			sel_icon.eventDragging = ( IconBase dragging_icon, Vector3 pos ) =>
			{
				// NGUI風に取るにはこうしないといけないようだ
				// デバイスのタッチ上のピクセル位置情報から、UIRootビュー上の位置(ピクセル座標ではない)が得られるので、カメラレイを飛ばしているレイヤーだけを拾う
				Ray r = UIManager.MainCamera.ScreenPointToRay(pos);
				int layer_mask = LayerMask.NameToLayer("ui_dialog");
				RaycastHit2D[] rcs = Physics2D.RaycastAll(r.origin, r.direction);
				foreach(var rc in rcs)
				{
					// ヒットしたコライダーの親がドロップ先一覧ではないか
					Transform child = rc.transform;
					int ship_index;

					if( !null_to_int.TryGetValue( rc.collider.name, out ship_index ) )
					{
						continue;
					}

					// 置けない場合(場所が埋まっているか前回置いた位置と同じ場合は、置いていることにしてタップ部分の表示を変える)
					if( child.childCount > 0 || tmp_pos == ship_index )
					{
                        SortieShip s = child.GetChild(0).GetComponent<SortieShip>();
                        SetSelectedCursor(s.m_sv_ship_all_data, false, true);
						break;
					}
				}
			};
	
			// ドラッグ終了時コールバック
			sel_icon.eventDragEnd = ( IconBase drag_icon_end ) =>
			{
				m_is_obj_dragging = false;

				// ドラッグ解除
				m_sortie_scroll.enabled			= m_sortie_scroll_enabled;
				m_sortie_scroll_view.enabled	= m_sortie_scroll_enabled;

				// ドラッグ終了したら表示を削除 > sel_icon.gameObject.SetActive(false);すると、選択艦画面にゴーストが残る
				Destroy( sel_icon.gameObject );
			};
		}
	}

	// 選択艦 クリック
	private void OnClickSelectedIcon( SortieShip icon )
	{
		if( CanClick() )
		{
			// ドラッグフラグオフ
			m_is_obj_dragging = false;

			if( icon.Selected )
			{
				// ---------------------------------------------------------------------
				// 選択済みだった

				// 選択リストから削除
				int ship_pool_index = m_ship_pool.FindIndex( ( SvShipAllData o ) => { return( icon.m_sv_ship_all_data.key == o.key ); } )
					, select_pos = GetSelectedList( icon.m_sv_ship_all_data ).FindIndex( ( SvShipAllData o ) => { return( icon.m_sv_ship_all_data.key == o.key ); } );

				RemoveSelectedShip( select_pos, m_ship_pool_object_list[ ship_pool_index ] );

				UpdatePoolHeroIcon();
				UpdatePoolShipIcon();
				UpdateRemainCount();
			}
			else
			{
				// ---------------------------------------------------------------------
				// 未選択だった

				// ドラッグ解除
				m_sortie_scroll.enabled			= m_sortie_scroll_enabled;
				m_sortie_scroll_view.enabled	= m_sortie_scroll_enabled;

				SeManager.PlaySelect();

				// 選択艦を記録
				m_selected_ship =icon.m_sv_ship_all_data;

				foreach( SortieShip i in m_selected_object_list )
				{
					// 1つ前の艦を選択しているなら選択を解除
					i.Selected = ( i.m_sv_ship_all_data.key == m_selected_ship.key );
				}

				UpdatePoolHeroIcon();
			}
		}
	}

#endregion ボタン
}
