using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Map for the timed treasure-chest event; polls a shared defeat gauge and drives the key, fever
/// and rush display.
/// </summary>
public class MapChestEvent : MapBase {
//-----------------------------------------------------------------------------
// member variables
//-----------------------------------------------------------------------------
	public static SvEventData m_event_data = new SvEventData();

	protected override int	m_map_series{ get{ return GameDef.MAP_SERIES_CHEST_EVENT; } }	// 操作マップシリーズ番号

	private SvTagProgress m_progress;							// 討伐ゲージ進行値
	public MapChestEventParts m_parts;							// パーツ部
	float					POLLING_INTERVAL = 30f;				// 討伐情報ポーリング間隔（秒）
	/// <summary>
	/// Starts tiny, not zero; MainLoop uses its own wait counter, not this field.
	/// </summary>
	float					m_polling = 0.01f;					// 討伐情報ポーリング
	ConnectBase				m_conn = new ConnectBase();			// 通信処理
	private bool m_parts_initialized = false;
	private bool				m_tag_enable = false;			// 討伐ゲージ表示フラグ
	private int					m_boss_hub = 0;					// ボスの拠点
	private int					m_boss_hub_open_quest_id;		// ボス拠点を開くクエストID


	//-----------------------------------------------------------------------------
	// methods
	//-----------------------------------------------------------------------------
	/// <summary>
	/// 各クエストの作戦展開パネル解放処理実行後呼び出される
	/// </summary>
	public override void InsertDialog_ExceptBackFromRTS( )
	{
		base.InsertDialog_ExceptBackFromRTS( );

		if ( TutorialManager.IsTutorial == false ) 
		{

			// ダイアログ挿入
			SingletonBase<DialogInsertionManager>.Instance.EvalInsertion( 
				InsertionPlaceDef.MAP_EVENT, 
				new InsertionDialogType[]
				{
					// プレミアム
					InsertionDialogType.CpShopOffer, 
					// スペシャルクエスト
					InsertionDialogType.SpecialQuest,
					// 今日のニュース
					InsertionDialogType.TodaysNews
				}
			);

		}

		// ダイアログ挿入終了
		SingletonBase<DialogInsertionManager>.Instance.eventFinished -= OnInsertionFinished;
		SingletonBase<DialogInsertionManager>.Instance.eventFinished += OnInsertionFinished;
	}

	private void OnInsertionFinished( InsertionDialogType type, object arg )
	{
		if( this == null )
		{
			SingletonBase<DialogInsertionManager>.Instance.eventFinished -= OnInsertionFinished;
			return;
		}
		// スペシャルクエスト
		if( type == InsertionDialogType.SpecialQuest )
		{
			// For SpecialQuest the insertion arg is expected to be a SpecialQuestTrigger;
			// another type throws here.
			SpecialQuestTrigger trigger = ( SpecialQuestTrigger )arg;

			OpenSpecialQuest( trigger.QuestData.id );

		}
	}

	private void OpenSpecialQuest( int sp_quest_id )
	{
		ConnectBase conn = new ConnectBase();
		conn.Request(
			GameOpenSpecialQuestRequest.Create( sp_quest_id ),
			( bool success, ServerWebResponse response ) =>
			{
				if( success )
				{
					GameOpenSpecialQuestResponse res =
						( GameOpenSpecialQuestResponse )response;

					SvQuestData q_data = BaseDataManager.GetBaseData().questList[ res.quest_id ];

					MapArea area_data = DataTableManager.GetData<MapArea>( q_data.area_id );

					if( QuestUtil.CanPlayQuest( res.quest_id ) )
					{
						// Only the first hub of the current area is marked as next.
						MapHub map_hub = m_area[ m_current_area_index ].GetHub( 0 );
						map_hub.SetNext( true );
					}
				}
				
				
			}
			);
	}

	
	/// <summary>
	/// 初期読み込み
	/// </summary>
	public override void InitLoad(){

		base.InitLoad ();

		bool is_exist_ranking = false;
		foreach (SvRankingData rankingData in BaseDataManager.GetBaseData().rankingList) {		// ランキング情報取得
			// Ranking type 6 is the one shown here; the button appears only while now is strictly
			// between start and end.
			if( rankingData.ct_type == 6 ){
				if( TimeUtil.Now > TimeUtil.GetDateTime( rankingData.start ) &&
					TimeUtil.Now < TimeUtil.GetDateTime( rankingData.end ) ) {
					is_exist_ranking = true;
					break;
				}
			}
		}

		if (is_exist_ranking) {
			m_map_main.m_map_ui.m_ranking_button.gameObject.SetActive (true);
			m_map_main.m_map_ui.RankingButtonEvent = OnRankingButton;
		} else {
			m_map_main.m_map_ui.m_ranking_button.gameObject.SetActive (false);
		}

		// 航路情報
		if( m_map_main.m_map_ui.m_travel_info != null ) {
			m_map_main.m_map_ui.m_travel_info.SetUp( null );
		}

		//イベント情報取得
		List<SvEventData> event_data_list = BaseDataManager.GetEventDataByAreaId( m_area[ 0 ].GetId() );
		foreach ( SvEventData event_data in event_data_list ){
			// The last chest event for the first area wins if there are several.
			if( event_data.event_type == GameDef.EVENT_TYPE_CHEST ){
				m_event_data = event_data;
			}
		}

		//テストプレイ用：イベントが見つからなかった場合の仮設定
		if( m_event_data.boss_id == 0 ){
			// With no matching event, a fixed boss id and effect item are used so the map still
			// builds.
			m_event_data.boss_id = 10100021;
			m_event_data.effect_item_id = 1;
		}
			
		StartCoroutine( MainLoop() );
	}

	/// <summary>
	/// 最初の拠点表示
	/// </summary>
	/// <param name="area">エリア</param>
	protected override void FirstHubEnable(int area)
	{
		// 最初の拠点オープン
		GetArea( area ).GetHub( 0 ).Enable();
	}

	public override void CheckIngameTutorial() {

	}

	/// <summary>
	/// エリア毎にボスアイテム情報、討伐ゲージ情報をチェックして更新する
	/// </summary>
	public override void CheckAreaState(){
		base.CheckAreaState();

		//ボス情報設定
		SvItemData boss_icon_data = new SvItemData();
		boss_icon_data.category = 6;
		boss_icon_data.id = m_event_data.boss_id;
		// The boss balloon goes on the hub picked in HubEnableAdditive; until that runs,
		// m_boss_hub is 0.
		m_area[ 0 ].GetHubFromID(m_boss_hub).SetBalloonForBoss ( boss_icon_data, "map_symbol_icon_item_03", " " );
	}

	/// <summary>
	/// 拠点アップデート
	/// </summary>
	protected override void HubEnableAdditive()
	{
		//拠点情報
		int area = 0;
		int hub = 0;
		DateTime now = TimeUtil.Now;
		List<SvQuestData> quests = QuestUtil.GetBaseQuestBySeries(m_series.GetIds());
		foreach( SvQuestData quest_data in quests )
		{
			// Only the first type-16 quest inside its time window is enabled; the loop stops
			// there.
			if( quest_data.type == GameDef.QUEST_CHEST_EVENT ){	//宝箱
				//期間中かチェック
				if( TimeUtil.GetDateTime(quest_data.start_time) > now || TimeUtil.GetDateTime(quest_data.end_time) < now ) {
					continue;
				}
				HubEnable( quest_data.area_id, quest_data.position_id, true );
				area = quest_data.area_id;
				hub = quest_data.position_id;
				break;
			}
		}

		//拠点が有効かどうか
		if( area != 0 && hub != 0 ) {
			m_tag_enable = true;

			m_map_main.m_map_ui.DispKeyNum( QuestUtil.IsEnableChestEventKey() );

			m_boss_hub = hub;
			foreach (SvQuestData quest_data in BaseDataManager.GetBaseData().questList.Values) {
				// The quest whose cultivate_id1 targets the boss hub is the one that opens it; the
				// last match wins.
				if (m_area [0].GetId () == quest_data.area_id && quest_data.cultivate_id1 == m_boss_hub) {					//ボスへの拠点のクエストを取得
					m_boss_hub_open_quest_id = quest_data.id;
				}
			}

		}
	}

	/// <summary>
	/// クエストの取得（拠点に依存しないクエスト情報格納用）
	/// </summary>
	/// <param name="area_id">エリアID</param>
	/// <param name="hub_id">拠点ID</param>
	/// <param name="quests">クエストリスト</param>
	protected override void GetUserQuestAdditve( int area_id, int hub_id, List<SvQuestAllData> quests ) {
		List<SvQuestData> base_quests = QuestUtil.GetBaseQuestsByAreaAndHub( area_id, hub_id );
		foreach( SvQuestData quest in base_quests ) {
			//レッドエリアかつ未クリアの赤いボス拠点への移動クエストを追加（ボス出現後にクリアすると消えてしまう為）
			if (!string.IsNullOrEmpty (quest.serif_text) && QuestUtil.GetUserQuestByID (quest.id) == null) {
				SvQuestAllData addon_quest = new SvQuestAllData ();
				addon_quest.quest_id = quest.id;
				quests.Add (addon_quest);
			}
		}
		base.GetUserQuestAdditve(area_id, hub_id, quests);
	}

	//-----------------------------------------------------------------------------
	// EventMethod
	//-----------------------------------------------------------------------------
	/// <summary>
	/// ランキングボタン押下イベント
	/// </summary>
	private void OnRankingButton()
	{
		RankingWindow window = RankingWindow.OpenPlayerRanking( RankingCountTypeDef.TRAVEL_POINT );
		if( m_map_main.m_map_ui.m_travel_info != null ) {
			window.eventClose = () => { m_map_main.m_map_ui.m_travel_info.RefreshRanking (); };
		}
	}
		
	/// <summary>
	/// 独自の討伐ゲージ更新メインループ
	/// </summary>
	/// <returns>The loop.</returns>
	private IEnumerator MainLoop() 
	{
		// 参照の解決を待つ
		while( m_parts == null )
		{
			// MainLoop waits until parts are assigned and a chest hub is active before touching
			// the gauge.
			yield return null;
		}

		// 討伐ゲージ化部分の有効化を待つ
		while( m_tag_enable == false )
		{
			yield return null;
		}


		// The server-defined interval replaces the 30-second default.
		POLLING_INTERVAL = BaseDataManager.GetDefineData (DefineDataType.TIME_POLLING_CHEST_EVENT);
		m_parts.chest_gauge_root.SetActive (true);

		//イベントフィーバー情報を最初にチェックする

		bool is_fever=false;
		SvCampaignData CampaignData_fever;
		if( CampaignUtil.HasCampaign( out CampaignData_fever, CampaignTypeDef.CHEST_EVENT_FEVER, m_area[0].GetId(), 16, 0 ) &&
			CampaignUtil.IsCampaignValid( CampaignData_fever, m_area[0].GetId (), 16, 0 ) ) {			// キャンペーン
	
			SingletonBase<MapMain>.Instance.m_map_ui.SetChestEventFever( CampaignData_fever, true );   //進行を止め、フィーバーを表示する
			is_fever = true;
		}
		if (!is_fever) {
			SingletonBase<MapMain>.Instance.m_map_ui.SetChestEventFever( CampaignData_fever, false );
		}

		//3つ揃ってたら鍵非表示
		if (QuestUtil.IsEnableChestEventKey()) {
			m_parts.m_key_root.SetActive (true);

			bool disp_key = false;
			for (var i = 0; i < m_parts.m_keys.Length; i++) {
				// Key pieces are the key items, ids 1..N matching m_keys order; an owned piece
				// is hidden (alpha 0).
				if ( UserDataManager.Items.ContainsKey( ItemDef.KEY ) &&
					UserDataManager.Items[ItemDef.KEY].ContainsKey( i+1 ) &&
					UserDataManager.Items[ItemDef.KEY][i+1].num > 0 ) {
					m_parts.m_keys [i].alpha = 0.0f;
				} else {
					disp_key = true;
					m_parts.m_keys [i].alpha = 1e+0f;
				}
			}
			// The key base and disabled boss colour show only while at least one piece is missing.
			m_parts.m_key_base.SetActive (disp_key);

			if (disp_key == true) {
				MapHub boss_hub = m_area[ 0 ].GetHubFromID(m_boss_hub);
				boss_hub.SetDisabledColor();
			}

		} else {
			m_parts.m_key_root.SetActive (false);
		}



		while (this != null) {					//討伐情報の監視ループ

			// ポーリング
			bool polling = true;
			bool is_rush = false;
			while( polling == true ) {
				// No request goes out while the map runs another process, so polling never
				// overlaps a quest flow.
				while( m_map_main.IsProcExec() ) {
					yield return null;
				}
				m_conn.Request( 
					GameGetTagGaugeInfoRequest.Create( is_rush ? 1 : 0 ),
					( bool success, ServerWebResponse response ) =>
					{
						// The request can finish after this object is destroyed, so the callback
						// bails out.
						if( this == null ) {
							return;
						}

						if (!success) {			// 通信エラー
							return;
						}
						GameGetTagGaugeInfoResponse res = (GameGetTagGaugeInfoResponse)response;
						m_progress = res.tag_progress;											// 計画ボス情報

						bool can_change_phase = true;
						SvQuestAllData quest_data = QuestUtil.GetUserQuestByID( m_boss_hub_open_quest_id );
						if( quest_data == null ||
							quest_data.is_cleared == 0 ){
							// A phase change is shown only once the boss-opening quest is cleared;
							// until then the gauge keeps its normal values.
							can_change_phase = false;
						}

						if (m_parts) {
							// ゲージ要素
							bool is_changed_phase = m_progress.is_phase_changed == 1;
							if (is_changed_phase && can_change_phase) {
								WindowSystem.CloseAll (); // フェイズが変わるので情報を更新させる為にウインドウを閉じる

								// フェイズが変わる場合
								m_parts.m_tag_gauge.fillAmount = 0.0f;														// 計画ゲージ量
								// On a phase change the gauge shows the previous phase at empty,
								// ready for the fill animation.
								m_parts.m_tag_phase.text = "" + (m_progress.phase - 1);											// 計画フェイズ
								if (m_progress.is_hp == 1) {
									m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN_HP"), 0.ToString ("0"));
								} else {
									m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN"), 0.ToString ("0"));
								}
								m_parts.m_gauge_effect.SetActive (true);
								// Ending polling hands off to the drama and fill animation below.
								polling = false;																				// ポーリング終了
							} else {
								// 通常時
								m_parts.m_tag_gauge.fillAmount = m_progress.progress;												// 計画ゲージ量
								m_parts.m_tag_phase.text = "" + m_progress.phase;                                                                                                // 計画フェイズ
								if (m_progress.is_hp == 1) {
									m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN_HP"), m_progress.hp.ToString ("0"));
								} else {
									// progress is 0..1; for example 0.37 shows as 37.
									m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN"), (m_progress.progress * 100.0f).ToString ("0"));
								}
								m_parts.m_gauge_effect.SetActive (false);
							}
						}

						SvCampaignData CampaignData_rush;
						if ( CampaignUtil.HasCampaign( out CampaignData_rush, CampaignTypeDef.CHEST_EVENT_RUSH, m_area[0].GetId (), 16, 0 ) &&
							CampaignUtil.IsCampaignValid( CampaignData_rush, m_area[0].GetId (), 16, 0 ) &&
							can_change_phase ){			// キャンペーン
							
							m_map_main.m_map_ui.SetChestEventRush( CampaignData_rush, true );
							// is_rush is captured by the closure, so the next request asks for
							// rush data (1) once a rush is seen.
							is_rush = true;
						}
						else {
							is_rush = false;
							m_map_main.m_map_ui.SetChestEventRush( CampaignData_rush, false );
						}
					},
					false, false
				);			// 値取得


				//ポーリング間隔待ち
				float wait = 0.0f;
				// The wait ends early as soon as a callback clears polling.
				while ( polling == true && wait < POLLING_INTERVAL ) {
					wait += Time.deltaTime;
					yield return null;
				}
			}

			// フェイズ変更ドラマ準備
			SingletonBase<DramaDataManager>.Instance.Load( m_progress.change_drama_name, true );
			while( DramaDataManager.IsLoading )
			{
				yield return null;
			}
			while( DramaDataManager.IsFinished == false )
			{
				yield return null;
			}
			PlayAreaBGM();

			//ゲージが減って行くのを表示
			float change_phase_step = 0.0f;
			// Fills over about one second; Lerp clamps, so the value stays within 0..1.
			while (change_phase_step < 1.0f) {
				change_phase_step += Time.deltaTime;
				float progress = Mathf.Lerp (0.0f, 1.0f, change_phase_step);
				m_parts.m_tag_gauge.fillAmount = progress;
				if (m_progress.is_hp == 1) {
					m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN_HP"), (m_progress.hp*progress).ToString ("0"));
				} else {
					m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN"), (progress*100).ToString ("0"));
				}
				yield return null;
			}
			// Forces an exact full gauge, since the last frame may stop short of 1.
			m_parts.m_tag_gauge.fillAmount = 1.0f;	//埋める
			if (m_progress.is_hp == 1) {
				m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN_HP"), m_progress.hp.ToString ("0"));
			} else {
				m_parts.m_tag_progress.text = string.Format (Localization.Get ("CHEST_MAP_TAG_REMAIN"), (100.0f).ToString ("0"));
			}
			m_parts.m_tag_phase.text = "" + m_progress.phase;
			m_parts.m_gauge_effect.SetActive (false);

		}
	}
}

// 討伐イベント画面パーツ
public class MapChestEventParts : MonoBehaviour
{
	public GameObject chest_gauge_root;
	public UISprite m_tag_gauge;                  // 計画ゲージ
	public UILabel m_tag_phase;                   // 計画フェイズ
	public UILabel m_tag_progress;                // 計画進捗
	public GameObject m_gauge_effect;             // 計画ゲージエフェクト

	public GameObject m_key_root;
	public UISprite[] m_keys;
	public GameObject m_key_base;                 // アイテムゲージの鍵の土台
}
