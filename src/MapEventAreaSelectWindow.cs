/*
 * Builds and runs a dialog that lists the event areas the player can enter now, one button cell
 * per running event, regulation battle, campaign or unlocked area. Open creates the window from
 * its prefab, stores the close callback, calls Set and then shows it. Set loads three cell prefabs
 * and creates cells under m_grid through CreateRegularCell, CreateSpecialCell and CreateRaidCell,
 * in the order that the grid then lays out. Each cell gets one click handler, which plays the
 * select sound and then changes scene or opens another window. On close, the response and then the
 * stored callback are notified before the window destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 開放中のイベントエリアを選択するウィンドウ
/// </summary>
public class MapEventAreaSelectWindow : WindowContentBase
{
	#region 内部実装
	/// <summary>
	/// Receives the open event in OnOpend and the close event, together with m_reply, in OnClosed.
	/// </summary>
	protected MapAreaSelectWindowResponse m_response = new MapAreaSelectWindowResponse();	//!< レスポンス指定
	/// <summary>
	/// Passed to m_response on close and cast to WindowResponse.Reply for the m_closed callback.
	/// </summary>
	protected MapAreaSelectWindowResponse.Reply m_reply;									//!< 返答
	/// <summary>
	/// Set by Open before Set runs, and invoked in OnClosed only when it is non-null.
	/// </summary>
	private System.Action<WindowResponse.Reply> m_closed;									//!< 閉じた時の通知先
	#endregion

	#region member variable
	public UIGrid m_grid;

	[SerializeField]
	private UIScrollView m_sv;
	public UIScrollView Sv{ get { return m_sv; } }

	/// <summary>
	/// Assigned only in Set and only when IsNewUI() is true, so GoMapCell returns null under the
	/// old UI.
	/// </summary>
	private MapRegularEventAreaCell go_map_cell;
	public MapRegularEventAreaCell GoMapCell { get { return go_map_cell; } }

	#endregion
	
	// ======================================== //
	/// <summary>
	/// プレハブを生成し、セルの雛形を生成
	/// </summary>
	GameObject CreateCell(GameObject prefab)
	{
		// Shared by all three cell builders: it instantiates the prefab and parents it under the
		// grid so the grid can position it.
		Transform grid = this.m_grid.transform;

		// 雛形生成して、配置
		GameObject cell = SceneManager.Instantiate(prefab) as GameObject;
		Transform cell_tm = cell.transform;

		// Assigning Transform.parent keeps the world transform, so local position and scale are
		// reset afterwards to make every cell start at the grid origin at unit scale.
		cell_tm.parent = grid;
		cell_tm.localPosition = new Vector3(0, 0, 0);
		cell_tm.localScale = new Vector3(1, 1, 1);

		return cell;
	}

	// 通常イベント用のセルを作成
	MapRegularEventAreaCell CreateRegularCell(GameObject prefab, string title, int bg_index, 
		TutorialIngameDef ingame, TutorialIngame2Def ingame2, bool server_lock, 
		UIEventListener.VoidDelegate clicked, long term_end = 0, long term_start = 0)
	{
		var cell = CreateCell(prefab);

		var cell_com = cell.GetComponent<MapRegularEventAreaCell>();

		cell_com.SetTitle(title);

		// チュートリアルをイベントクエストに使う場合は下記設定
		cell_com.m_tutorial_lock.unlockTrigger = ingame;
		// A tutorial lock component is enabled only when its unlock trigger is not None, so most
		// cells pass None for both locks.
		cell_com.m_tutorial_lock.enabled = (ingame != TutorialIngameDef.None) ? true : false;
		
		cell_com.m_tutorial_lock2.unlockTrigger = ingame2;
		cell_com.m_tutorial_lock2.enabled = (ingame2 != TutorialIngame2Def.None) ? true : false;

		// サーバからのロック
		cell_com.m_server_lock.enabled = server_lock;
		
		cell_com.SetBG(bg_index);

		// 残り時間を表示する場合
		if (term_start > 0)
		{
			// A positive start time shows the start-to-end period; otherwise only the end time is
			// used, and that is 0 when a caller omits both (e.g. the area-100 cell).
			cell_com.SetTerm(term_start, term_end);
		}
		else
		{
			cell_com.SetTermEndTime(term_end);
		}
		
		// Assigning onClick replaces any earlier handler. The handler receives this cell's
		// GameObject, which OnClickTower and OnClickFreeTravelArea read components from.
		UIEventListener.Get(cell).onClick = clicked;

		return cell_com;
	}
	
	// 期間限定特殊イベント用のセルを作成
	MapSpecialEventAreaCell CreateSpecialCell(GameObject prefab, string title, long time_limit, string bg_tex, 
		UIEventListener.VoidDelegate clicked)
	{
		var cell = CreateCell(prefab);

		var cell_com = cell.GetComponent<MapSpecialEventAreaCell>();

		cell_com.m_title.text = title;
		// The Unix-style end time is converted with TimeUtil.GetDateTime and formatted with a
		// localized DateTime format string.
		cell_com.m_time_limit.text = TimeUtil.GetDateTime(time_limit, true).ToString(Localization.Get("MAP_UI_SPECIAL_EVENT_EXPIRE"));
		cell_com.SetBG(bg_tex);
		
		UIEventListener.Get(cell).onClick = clicked;

		return cell_com;
	}

	// レイドイベント用のセルを作成
	MapRaidEventCell CreateRaidCell(GameObject prefab, string title, string bg_tex, 
	UIEventListener.VoidDelegate clicked)
	{
		var cell = CreateCell(prefab);
		
		var cell_com = cell.GetComponent<MapRaidEventCell>();

		cell_com.SetTitle(title);
		cell_com.SetBG(bg_tex);

		UIEventListener.Get(cell).onClick = clicked;

		return cell_com;
	}

	// 新オブジェ判定
	bool IsNewUI()
	{
		// The new-UI flag is taken from SimUI when a SimMain instance exists, and from MapUI
		// otherwise.
		return SimMain.GetSimMain() != null ? SimUI.IsEnableSimUI2 : MapUI.IsEnableMapUI2;
	}

	// ウィンドウタイトルを取得
	string GetWindowTitle()
	{
		return IsNewUI() ? Localization.Get("MAP_UI_EVENT_AREA_UI2") : Localization.Get("MAP_UI_EVENT_AREA");
	}

	/// <summary>
	/// 抽出条件からクエストボタンを汎用作成
	/// </summary>
	public void Set()
	{
		// Set is called once by Open before the window is shown. Each call appends new cells and
		// does not clear earlier ones.
		m_window.TitleText = this.GetWindowTitle();

		// Each prefab is loaded once and reused as the template for every cell of its kind.
		var regular_cell = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/event_area_regular_cell.prefab");
		var special_cell = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/event_area_special_cell.prefab");
		var raid_cell = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/event_area_raid_cell.prefab");

		// ----- 特殊イベント
		int[] special_events = {
			GameDef.EVENT_TYPE_EVENT_FREE1, GameDef.EVENT_TYPE_EVENT_FREE2, GameDef.EVENT_TYPE_EVENT_FREE3
		};

		// This loop makes one query per free event type and keeps only the entries whose
		// event_type matches the queried type.
		for(int i=0; i<special_events.Length; i++)
		{
			var list = EventUtil.GetCurrentEventData_ByEvenType(special_events[i]);

			foreach(var data in list)
			{
				if (data.event_type == special_events[i])
				{
					// Only the first area id is used, so each matching event must have at least
					// one entry in area_ids and a MapArea row for it.
					int area_id = data.area_ids[0];

					var data_area = DataTableManager.GetData<MapArea>(area_id);

					var cell_com = CreateSpecialCell(special_cell, data.name, data.term_end, 
						data_area.GetBanner(), OnClickFreeTravelArea);

					cell_com.SetAreaID(area_id);
					// Stores the event on the cell so that OnClickFreeTravelArea can pass it to
					// the travel scene as "event_data".
					cell_com.SetEventData(data);
					cell_com.m_badge.SetFriendShare(5);
					cell_com.m_badge.Repositon();
				}
			}
		}

		// 期間限定で一定時間のみオープン
		var regular_events = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TOWER);

		foreach(var data in regular_events)
		{
			// Tower cells go to OnClickTower, which reads back the id stored by SetEventID. This
			// lets a single handler serve any number of tower events.
			var tower_cell = CreateRegularCell(regular_cell, data.name, 7,
				TutorialIngameDef.None, TutorialIngame2Def.None, false, 
				OnClickTower, data.term_end, data.term_start);

			tower_cell.SetEventID(data.id);
		}

		// ----- 期間限定特殊イベント
		var limited_events = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TRAVEL);

		foreach(var data in limited_events)
		{
			if (data.event_type == GameDef.EVENT_TYPE_TRAVEL)
			{
				int area_id = data.area_ids[0];

				var data_area = DataTableManager.GetData<MapArea>(area_id);

				var cell_com = CreateSpecialCell(special_cell, data.name, data.term_end, 
					data_area.GetBanner(), OnClickTravelArea);

				cell_com.SetAreaID(area_id);
				cell_com.m_badge.SetFriendShare(5);
				cell_com.m_badge.Repositon();
			}
		}

		// PvPレギュレーション
		if (RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
		{
			// Both regulation cells are shown once the battle is opened or notified. Passing the
			// battle start time as term_start selects SetTerm when that time is positive.
			var r = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
			var cell = CreateRegularCell(regular_cell, Localization.Get("REGULATION_BATTLE_BANNER_PVP_TITLE"), 4,
				TutorialIngameDef.None, TutorialIngame2Def.None, false, OnClickRegulationPvp, r.end_tm_battle, r.start_tm_battle);
		}

		// GAレギュレーション
		if (RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.GA))
		{
			var r = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
			var cell = CreateRegularCell(regular_cell, Localization.Get("REGULATION_BATTLE_BANNER_GA_TITLE"), 5, 
				TutorialIngameDef.None, TutorialIngame2Def.None, false, OnClickRegulationGa, r.end_tm_battle, r.start_tm_battle);
		}

		// エリア宝箱イベント
		{
			SvCampaignData d;
			
			// HasCampaign fills d. The cell also needs IsCampaignValid to pass and the first area
			// of series d.param1 to be in the player's Areas, and d.end becomes the shown time
			// limit.
			if (CampaignUtil.HasCampaign(out d, CampaignTypeDef.AREA_CHEST_EVENT_OPEN, 0, 0, 0))
			{
				if (CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_CHEST_EVENT_OPEN))
				{
					var series = DataTableManager.GetData<MapSeries>(d.param1);
					var ids = series.GetIds();
					var area_id = ids[0];

					if (UserDataManager.Areas.ContainsKey(area_id))
					{
						var data = DataTableManager.GetData<MapArea>(area_id);
						
						var cell_com = CreateSpecialCell(special_cell, data.GetTitle(), d.end, data.GetBanner(), OnClickAdventArea);

						cell_com.SetAreaID(area_id);
						cell_com.m_badge.SetFriendShare(10);
						cell_com.m_badge.Repositon();
					}
				}
			}
		}

		// マップミラー
		if(this.IsNewUI())
		{
			// The go-map cell leaves the sim screen for the map scene stored in PlayerPrefs
			// "MAP_SERIES". An unset key reads as 0 and, like any unlisted value, falls to the
			// shared default/1 case, so it loads "map"; for example, 7 loads "second_map".
			this.go_map_cell = this.CreateRegularCell(regular_cell, Localization.Get("MAP_UI_EVENT_AREA_UI2_GO_MAP"), 6, 
					TutorialIngameDef.None, TutorialIngame2Def.None, false, 
					// セルの削除用にシーン切替
					(go)=>
					{
						SeManager.PlaySelect();

						switch(PlayerPrefs.GetInt("MAP_SERIES", 0))
						{       
							default:
							case 1: SimMain.ChangeSceneFromSim("map", SceneManager.Type.Object);
							break;
							case 6: SimMain.ChangeSceneFromSim("hard_map", SceneManager.Type.Object);
							break;

							case 7: SimMain.ChangeSceneFromSim("second_map", SceneManager.Type.Object);
							break;
							case 8: SimMain.ChangeSceneFromSim("hard_second_map", SceneManager.Type.Object);
							break;

							case 12: SimMain.ChangeSceneFromSim("third_map", SceneManager.Type.Object);
							break;
							case 13: SimMain.ChangeSceneFromSim("hard_third_map", SceneManager.Type.Object);
							break;
						}
					}
				);

			// クリック後繊維しないエリア
			var series_ids = new List<int>();
			// The normal and hard series and their 2nd parts are read without a null check, so their
			// table rows must exist; the 3rd parts are optional.
			series_ids.AddRange(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL).GetIds());
			series_ids.AddRange(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds());

			// 2
			series_ids.AddRange(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL_2ND).GetIds());
			series_ids.AddRange(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD_2ND).GetIds());

			// 3
			var serise_data = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL_3RD);
			if(serise_data != null)
			{
				series_ids.AddRange(serise_data.GetIds());
			}

			// 3
			var serise_data_jikai = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD_3RD);
			if(serise_data_jikai != null)
			{
				series_ids.AddRange(serise_data_jikai.GetIds());
			}

			// The area ids of the normal, hard, second-part and any present third-part series are
			// handed to the go-map cell in that order.
			this.go_map_cell.SetAreaIDs(series_ids.ToArray());
		}

		// ----- 常時オープン
		{
			// Area 100 gets a cell only when it is in the player's Areas, and its title comes from
			// GetTitle, which is empty when no MapArea row exists.
			if (UserDataManager.Areas.ContainsKey(100))
			{
				var event_cell_com = this.CreateRegularCell(regular_cell, this.GetTitle(100), 0, 
					TutorialIngameDef.None, TutorialIngame2Def.None, false,
					OnClickEventArea);

				event_cell_com.m_badge.SetFriendShare(2);
				event_cell_com.m_badge.SetUnlock(2);
				event_cell_com.m_badge.Repositon();
				event_cell_com.SetAreaID(100);
			}
		}

		// 転職神殿 
		{
			if (UserDataManager.Areas.ContainsKey(101))
			{
				// This cell is held by the SIM_JobChange tutorial lock until that tutorial trigger
				// unlocks it.
				var jobchange_cell_com = this.CreateRegularCell(regular_cell, this.GetTitle(101), 2, 
					TutorialIngameDef.SIM_JobChange, TutorialIngame2Def.None, false,
					OnClickJobChangeArea);

				jobchange_cell_com.SetAreaID(101);
				jobchange_cell_com.m_badge.SetFriendShare(9);
				jobchange_cell_com.m_badge.Repositon();
			}
		}

		// ----- 七英雄会戦
		var raid_cell_com = this.CreateRaidCell(raid_cell, Localization.Get("MAP_UI_EVENT_AREA_UI2_RAID"), "banner_event_bg_7heroes", OnClickRaid);

		// ----- 各自イベント

		// 期間限定探索イベント
		if(UserDataManager.Areas.ContainsKey(200))
		{
			// Area 200 needs both the area and at least one current event of type 3. Only
			// events[0].term_end is passed, so the cell shows an end time alone.
			var events = EventUtil.GetCurrentEventData_ByEvenType(3);

			if(events.Count > 0)
			{
				var events_cell_com = this.CreateRegularCell(regular_cell, this.GetTitle(200), 1, 
					TutorialIngameDef.MAP_Expedition2, TutorialIngame2Def.None, false, OnClickExpeditionArea, events[0].term_end);

				events_cell_com.SetAreaID(200);
			}
		}

		// 栄光の道
		{
			// The glory cell checks no area ownership, and it is the only cell created with the
			// server lock enabled.
			var events = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_GLORY_LINE);
			if(events.Count > 0)
			{
				var glory_cell = this.CreateRegularCell(regular_cell, this.GetTitle(201), 3, 
					TutorialIngameDef.None, TutorialIngame2Def.SIM_GloryLine, true,
					OnClickGloryArea);

				glory_cell.SetAreaID(201);
			}
		}
		
		// Set once after every cell exists, so the grid lays them all out in creation order on its
		// next update.
		m_grid.repositionNow = true;
	}

	string GetTitle(int area_id)
	{
		var data = DataTableManager.GetData<MapArea>(area_id);

		// This returns an empty title instead of failing when the area has no table row.
		return data != null ? data.GetTitle() : string.Empty;
	}

	/// <summary>
	/// イベントエリア選択ボタンを押した時
	/// </summary>
	void OnClickEventArea(GameObject go)
	{
		SeManager.PlaySelect();
		// The scene-change handlers differ only in the target scene name; they all pass the same
		// flags.
		SceneManager.ChangeScene("event_map", SceneManager.Type.Object, true, true);
	}
	
	/// <summary>
	/// 遠征ボタンを押した時
	/// </summary>
	void OnClickExpeditionArea(GameObject go)
	{
		SeManager.PlaySelect();
		SceneManager.ChangeScene("expedition_map", SceneManager.Type.Object, true, true);
	}

	void OnClickGloryArea(GameObject go)
	{
		SeManager.PlaySelect();
		SceneManager.ChangeScene("glory_map", SceneManager.Type.Object, true, true);
	}

	// 大空洞
	void OnClickJobChangeArea(GameObject go)
	{
		SeManager.PlaySelect();
		SceneManager.ChangeScene("vortex_map", SceneManager.Type.Object, true, true);
	}
	
	/// <summary>
	/// 闘技場ボタンを押した時
	/// </summary>
	void OnClickTravelArea(GameObject go)
	{
		SeManager.PlaySelect();
		SceneManager.ChangeScene("travel_map", SceneManager.Type.Object, true, true);
	}
	
	/// <summary>
	/// アドベントボタンを押した時
	/// </summary>
	void OnClickAdventArea(GameObject go)
	{
		SeManager.PlaySelect();
		SceneManager.ChangeScene("chest_map", SceneManager.Type.Object, true, true);
	}

	void OnClickRegulationPvp(GameObject go)
	{
		SeManager.PlaySelect();

		// Availability is checked again at click time. If the battle is no longer opened or
		// notified, a time-over window appears whose callback redownloads through
		// SceneManager.ReDownload.
		if (!RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
		{
			RegulationBattleUtil.OpenTimeOverWindow(
				time_over_reprep => {
					SceneManager.ReDownload();
				}, null);
		}
		else if (RegulationBattleUtil.IsOpened((int)RegulationBattleTypeDef.PVP)
		         && RegulationBattleUtil.IsSetDefenceDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE))
		{
			// The battle window opens only when the battle is open and the PvP defence deck is
			// set; otherwise the info page is opened from infoUrl when the battle record exists.
			var w = UIRegulationBattleWindow.Open(null);
		}
		else
		{
			var r = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
			if (r != null)
			{
				InfoWindow.Open(null, r.infoUrl, false, true);
			}
		}
	}

	void OnClickRegulationGa(GameObject go)
	{
		SeManager.PlaySelect();

		// Unlike PvP, GA has no time-over branch: it only chooses between the select window and
		// the info page.
		if (RegulationBattleUtil.IsOpened((int)RegulationBattleTypeDef.GA)
		    && RegulationBattleUtil.IsSetDefenceDeck(GameDef.DECK_TYPE_REGULATION_GA_DEFENCE))
		{
			var W = PvPBattleSelectWindow.Open(null);
		}
		else
		{
			var r = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
			if (r != null)
			{
				InfoWindow.Open(null, r.infoUrl, false, true);
			}
		}
	}

	/// <summary>
	/// Tower
	/// </summary>
	void OnClickTower(GameObject go)
	{
		SeManager.PlaySelect();

		// イベントIDを取得
		var select = go.GetComponent<MapRegularEventAreaCell>();

		// The event id comes from the clicked cell, which Set filled through SetEventID.
		var event_id = select.GetEventID();

		TowerMain.ChangeSceneTower(event_id);
	}

	/// <summary>
	/// 七英雄
	/// </summary>
	void OnClickRaid(GameObject go)
	{
		SeManager.PlaySelect();
		// イベント戦闘を開始
		Raid.ChangeSceneRaidMap(0, 0, 0);
	}

	/// <summary>
	/// フリーマッチミッションを押した時
	/// </summary>
	void OnClickFreeTravelArea(GameObject go)
	{
		SeManager.PlaySelect();
		
		// This is the only handler that passes scene parameters: a single "event_data" entry
		// holding the event that SetEventData stored on the cell.
		var param =  new KeyValuePair<string, object>[1];
		var cell = go.GetComponent<MapSpecialEventAreaCell>();
		param[0] = new KeyValuePair<string, object>("event_data", cell.m_event);

		SceneManager.ChangeScene("travel_map", SceneManager.Type.Object, true, true, false, true, true, param);
	}

	protected override void OnOpend()
	{
		// The event-area tutorial is requested before the base open logic runs, and the response
		// is notified last.
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_EventArea });

		base.OnOpend();

		m_response.eventOpend();
	}
	
	protected override void OnClosed()
	{
		// Base close, then the response, then the caller's callback, and DestroyWindow last, so
		// both notifications run before the window is removed.
		base.OnClosed();

		m_response.eventClosed(m_reply);

		if (m_closed != null)
		{
			m_closed((WindowResponse.Reply)m_reply);
		}
		
		// 余計なオブジェクトの削除
		DestroyWindow();
	}

	public static MapEventAreaSelectWindow Open( System.Action<WindowResponse.Reply> closed ){
		
		// The window is created in the UI_DIALOG panel, anchored bottom-left, and Set runs before
		// Open so the cells exist when the window is shown.
		var w = Create<MapEventAreaSelectWindow>	
			("Assets/Resources/Prefabs/Interfaces/Map/event_area_select_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.BottomLeft);

		w.m_closed = closed;

		w.Set();
		w.Open();
		
		return w;
	}
}
