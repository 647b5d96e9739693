/*
 * Travel map whose map series depends on event data taken from the travel_map scene arguments at
 * load start. InitLoad shows the ranking button when a travel-point ranking is running and fills
 * the travel info panels. When an inserted special-quest dialog finishes, a server request opens
 * that quest. If the quest is playable, hub 0 of the current area is marked next. Quest lookups
 * also gain speech-only quests the user lacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapTravel : MapBase
{
	/// <summary>
	/// Null until OnInitLoadStarted finds it in scene args. Until then m_map_series yields the
	/// travel series.
	/// </summary>
	private SvEventData m_event_data;

	protected override int m_map_series
	{
		get {
			// The travel series is used when there is no event data or it has no free event type.
			if( m_event_data == null ) {
				return GameDef.MAP_SERIES_TRAVEL;
			}

			// Event types other than the three free ones also fall back to the travel series.
			switch( m_event_data.event_type ) {
			case GameDef.EVENT_TYPE_EVENT_FREE1:
				return GameDef.MAP_SERIES_EVENT_FREE1;

			case GameDef.EVENT_TYPE_EVENT_FREE2:
				return GameDef.MAP_SERIES_EVENT_FREE2;

			case GameDef.EVENT_TYPE_EVENT_FREE3:
				return GameDef.MAP_SERIES_EVENT_FREE3;
			}

			return GameDef.MAP_SERIES_TRAVEL;
		}
	}

	public override void InsertDialog_ExceptBackFromRTS()
	{
		base.InsertDialog_ExceptBackFromRTS();

        if (!TutorialManager.IsTutorial)
        {
            DialogInsertionManager.Instance.EvalInsertion(
                InsertionPlaceDef.MAP_EVENT,
                new InsertionDialogType[]{
						InsertionDialogType.CpShopOffer,
						InsertionDialogType.SpecialQuest,
						InsertionDialogType.TodaysNews,
					});
        }

        // スペシャルクエスト開放指示
        DialogInsertionManager.Instance.eventFinished -= OnInsertionFinished;
        // Removing before adding keeps exactly one subscription even if this runs repeatedly.
        DialogInsertionManager.Instance.eventFinished += OnInsertionFinished;
	}

	private void OnInsertionFinished(InsertionDialogType type, object arg)
	{
		// A map destroyed since it subscribed removes its handler here.
		if (this == null)
		{
			// Unsubscribes from the shared manager so the destroyed map is not called again.
			DialogInsertionManager.Instance.eventFinished -= OnInsertionFinished;
			return;
		}
		if (type == InsertionDialogType.SpecialQuest)
		{
			// For this dialog type the argument must be a SpecialQuestTrigger; any other type
			// would make the cast throw.
			SpecialQuestTrigger spQuestTrigger = (SpecialQuestTrigger)arg;
			OpenSpecialQuest(spQuestTrigger.QuestData.id);
		}
	}

	private void OpenSpecialQuest(int sp_quest_id)
	{
		ConnectBase cb = new ConnectBase();
       	cb.Request(GameOpenSpecialQuestRequest.Create(sp_quest_id),
        (bool success, ServerWebResponse response) =>
        {
            if (success)
            {
                // 現在のタブクリック時の挙動と同一
                GameOpenSpecialQuestResponse openSpQuestResponse = (GameOpenSpecialQuestResponse)response;
                // The quest is looked up by the id in the response, not by the requested id.
                SvQuestData qData = BaseDataManager.GetBaseData().questList[openSpQuestResponse.quest_id];

                MapArea spQuestArea = DataTableManager.GetData<MapArea>(qData.area_id);

                if (QuestUtil.CanPlayQuest(openSpQuestResponse.quest_id))
                {
                    // Marks hub 0 of the area currently shown, not the quest's own area.
                    MapHub nextHub = m_area[m_current_area_index].GetHub(0);
                    nextHub.SetNext(true);
                }
            }
        }, false, true);
	}

	public override void OnInitLoadStarted()
	{
		base.OnInitLoadStarted();

		// イベントデータを取得する.
		if( SceneManager.CurrentScene.name.Equals("travel_map") && 
		   SceneManager.CurrentScene.args != null &&
		   SceneManager.CurrentScene.args.ContainsKey("event_data") )
		{
			// The current scene's args win. The next scene is only checked when the current one is
			// not travel_map with event_data.
			m_event_data = (SvEventData)SceneManager.CurrentScene.args["event_data"];
		}
		else if( SceneManager.NextScene != null && 
		         SceneManager.NextScene.name.Equals("travel_map") && 
		         SceneManager.NextScene.args != null &&
		         SceneManager.NextScene.args.ContainsKey("event_data") )
		{
			m_event_data = (SvEventData)SceneManager.NextScene.args["event_data"];
		}
	}

	// 初期ロードに必要な素材ファイルのパスを返す。
	public override void InitLoad()
	{
		base.InitLoad();
		bool hasRanking = false;
		if ( TravelUtil.HasRanking(m_event_data) ) {	// ランキングフラグが立っている場合
			foreach( SvRankingData rankingData in BaseDataManager.GetBaseData().rankingList ) {
				if ( rankingData.ct_type == (int)RankingCountTypeDef.TRAVEL_POINT ) {	// 旅の思い出ランキングで
					// Both comparisons are strict, so the exact start and end instants count as
					// outside the period.
					if ( ( TimeUtil.Now > TimeUtil.GetDateTime( rankingData.start, true ) ) &&
					  ( TimeUtil.Now < TimeUtil.GetDateTime( rankingData.end, true ) ) ) {	// 現在時間が開催期間中であれば
						hasRanking = true;
						break;
					}
				}
			}
		}

		if ( hasRanking ) {
			m_map_main.m_map_ui.m_ranking_button.gameObject.SetActive( true );
			m_map_main.m_map_ui.RankingButtonEvent = OnRankingButton;
		} else {
			m_map_main.m_map_ui.m_ranking_button.gameObject.SetActive( false );
		}

		if ( ( TravelUtil.IsFreeTravel( m_event_data ) ) && ( m_map_main.m_map_ui.m_travel_infos.Length > 0 ) ) {	// 新イベントの場合
			TravelUtil.FreeTravelType travelType = TravelUtil.GetType(m_event_data);
			m_map_main.m_map_ui.SetTravelInfo((int)travelType);
			// A NONE type still selects panel index 0 through SetTravelInfo but gets no setup.
			if(travelType != TravelUtil.FreeTravelType.NONE)
			{
				m_map_main.m_map_ui.m_travel_infos[(int)travelType].SetUp( m_event_data );
			}
		} else {
			// Falls back to the single travel info panel when it exists.
			if ( m_map_main.m_map_ui.m_travel_info != null )
            m_map_main.m_map_ui.m_travel_info.SetUp( m_event_data );
		}
	}

    protected override void FirstHubEnable(int area)
    {
        // Always enables hub index 0 of the given area.
        GetArea(area).GetHub(0).Enable();
    }

    /// <summary>
    /// Left empty, so no ingame tutorial check runs on this map.
    /// </summary>
    public override void CheckIngameTutorial()
	{
	}

	// ハブ情報を取得するサーバーリクエスト
	protected override void GetUserQuestAdditve( int area_id, int hub_id, List<SvQuestAllData> quests)
	{
		// ユーザーに存在しないセリフ用クエスト
		List<SvQuestData> serif_quests = QuestUtil.GetBaseQuestsByAreaAndHub(area_id, hub_id);

		// Quests with speech text but no user entry are appended with only quest_id set, before
		// the base class processes the list.
		foreach( SvQuestData svQuest in serif_quests )
		{
			// セリフがない場合は排除
			if(string.IsNullOrEmpty(svQuest.serif_text))
			{
				continue;
			}
			// ユーザーに存在しない場合は追加
			if(QuestUtil.GetUserQuestByID(svQuest.id) == null )
			{
				SvQuestAllData tempQuest = new SvQuestAllData();
				tempQuest.quest_id = svQuest.id;
				quests.Add(tempQuest);
			}
		}
		base.GetUserQuestAdditve( area_id, hub_id, quests);
	}

	private void OnRankingButton()
	{
		RankingWindow window = RankingWindow.OpenPlayerRanking( RankingCountTypeDef.TRAVEL_POINT, 0 );	// 旅の思い出ランキングリストを開く

		// 閉じるイベントを設定する。TravelInfoの親であるMapTravelはランキングのボタンをLISTENできないので
		// OpenRankignInfoボタンからイベントの登録を行います。
		if ( m_map_main.m_map_ui.m_travel_info != null ) {
			// The refresh hook is set only when the single travel info panel exists.
			window.eventClose = () =>
			{
				m_map_main.m_map_ui.m_travel_info.RefreshRanking();
			};
		}
	}
}
