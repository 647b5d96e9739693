/*
 * Drives the glory series map. Awake requests the glory map state, and the response arrives in
 * OnConnectionDone. That callback attaches a MapHubGlory symbol to each hub that has a 2D object,
 * indexes the symbols in m_symbols, sets up the reward HUD and computes symbol states. Every quest
 * of a cleared boss group is marked reward-available or exploring. When the tracked boss quest has
 * just been cleared for the first time, a coroutine pans the camera to that group's hubs, applies
 * the states with an effect and opens a reward dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapGlory : MapBase {
	/// <summary>
	/// Read in Awake. Its BossQuestId and IsFirstClear decide whether a boss group's state change
	/// is animated or applied at once.
	/// </summary>
	private StaticWorkGlory deliver_work;
	public GameObject prefab_crew_anim;
	private MapUIGlory m_hud;

	// めんどくさいのでnormalなコード書きよった
	// glory map symbol state
	Dictionary<int, Dictionary<int, MapHubGlory> > m_symbols = new Dictionary<int, Dictionary<int, MapHubGlory> >();
	protected override int m_map_series {get{return GameDef.MAP_SERIES_GLORY;}}

	private bool is_load_done = false;


	/// <summary>
	/// Becomes true as soon as the glory response arrives, in the same callback that then builds
	/// the symbols.
	/// </summary>
	public override bool IsSceneLoadCompleted() {
		return is_load_done;
	}

	protected override void Awake()
	{
		base.Awake();
		// The callback writes to m_hud, so it relies on LoadUI having assigned m_hud before the
		// response arrives.
		m_map_main.m_map_communication.StartGloryMap(OnConnectionDone);

		deliver_work = GameWork.DrawWork<StaticWorkGlory>();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}

	private void OnConnectionDone(GameGloryMapResponse response) {
		is_load_done = true;

		foreach (var area in m_area) {
			foreach (MapHub hub in area.GetMapHubIterator()) {
				// Hubs without a 2D object get no symbol and no entry in m_symbols.
				if (hub.m_gameobject_2d == null) {
					continue;
				}

				MapHubGlory glory_hub = hub.m_gameobject_2d.AddComponent<MapHubGlory>();
				glory_hub.SetRewardStateAnim(prefab_crew_anim);
				glory_hub.SetPositionId(hub.GetID());
				glory_hub.SetLocationName(hub.Title);

				int area_id = area.GetId();
				if (! m_symbols.ContainsKey(area_id)) {
					Dictionary<int, MapHubGlory> hub_symbols = new Dictionary<int, MapHubGlory>();
					m_symbols.Add(area.GetId(), hub_symbols);
				}
				// Dictionary.Add throws if two hubs in one area share an id.
				m_symbols[area_id].Add(hub.GetID(), glory_hub);
			}
		}

		// glory map ui
		m_hud.SetRewardButtonVisible(response.is_cast_enable);
		// The button visibility takes the raw int flag, while the remaining recast time is set
		// only when the flag is exactly 1.
		if (response.is_cast_enable == 1) {
			m_hud.SetLeftRecastTime(response.recast_time_left);
		}

		ApplySymbolState(response.is_cast_enable, response.recast_time_left);
	}

	protected override void LoadUI() {
		UIManager.BeginGroup("map");
		GameObject ui = UIManager.Create(GetUIPrefab(), PANEL_TYPE.UI_MAIN);
		ui.GetComponent<UIPanel>().depth++;
		m_hud = ui.GetComponent<MapUIGlory>();
		m_map_main.m_map_ui = m_hud;
		m_map_main.m_map_ui.SetMapMain(m_map_main);
		UIManager.EndGroup();
	}

	/// <summary>
	/// Calculate symbol state.
	/// </summary>
	/// <param name="is_cast_enable">Whether glory is available.</param>
	/// <param name="reward_recast_millsec">Time before reward receipt available.</param>
	private void ApplySymbolState(int is_cast_enable, long reward_recast_millsec) {
		// With glory unavailable, every symbol keeps its default state.
		if (is_cast_enable == 0) {
			return ;
		}

		Dictionary<int/*boss_quest_id*/, List<SvQuestAllData> /*dependence_quest_ids*/> quests = new Dictionary<int, List<SvQuestAllData>>();

		// Groups the user's quests in this series by boss_quest_id. For example, user quests 101
		// and 102 whose base data both name boss 100 become quests[100] = [101, 102]. Quests with
		// no base data are skipped.
		List<SvQuestAllData> user_quests = QuestUtil.GetUserQuestBySeries(GetSeries().GetIds());
		foreach (SvQuestAllData q in user_quests) {
			SvQuestData quest_data = QuestUtil.GetBaseQuestByID(q.quest_id);
			if (quest_data == null) {
				continue;
			}
			if (! quests.ContainsKey(quest_data.boss_quest_id)) {
				quests.Add(quest_data.boss_quest_id, new List<SvQuestAllData>());
			}
			quests[quest_data.boss_quest_id].Add(q);
		}

		foreach (KeyValuePair<int, List<SvQuestAllData>> kvp in quests) {
			SvQuestAllData boss_quest = QuestUtil.GetUserQuestByID(kvp.Key);

			if (boss_quest == null) {
				continue;
			}

			// Only the tracked boss that was just cleared for the first time gets the animated
			// path. Every other group is applied immediately without an effect.
			if (deliver_work.BossQuestId == boss_quest.quest_id && deliver_work.IsFirstClear) {
				StartCoroutine(SymbolChangeDirection(boss_quest, kvp.Value, reward_recast_millsec));
			}
			else {
				ApplySymbolState(boss_quest, kvp.Value, reward_recast_millsec, false);
			}
		}
	}

	/// <summary>
	/// Loaded on the first animated apply and kept in this field for later calls.
	/// </summary>
	UnityEngine.Object eff_location_change_prefab;
	/// <summary>
	/// Changes location symbol draw state.
	/// </summary>
	/// <param name="boss_quest">Boss quest.</param>
	/// <param name="dependence_quets">Dependence quets.</param>
	/// <param name="reward_recast_millsec">Reward recast millsec.</param>
	/// <param name="do_change_effect">If set to <c>true</c> do change effect.</param>
	private void ApplySymbolState(
			SvQuestAllData boss_quest,
			List<SvQuestAllData> dependence_quets,
			long reward_recast_millsec,
			bool do_change_effect = false) {
		// A group whose boss is not cleared stays unchanged, even if some dependent quests are
		// cleared.
		if (boss_quest.is_cleared != 1) {
			return ;
		}
		if (do_change_effect && eff_location_change_prefab == null) {
			eff_location_change_prefab = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_ui_glory_location_change.prefab");
		}

		List<SvQuestAllData> clear_quests = new List<SvQuestAllData>();
		clear_quests.Add(boss_quest);
		clear_quests.AddRange(dependence_quets);

		foreach(SvQuestAllData q in clear_quests) {
			SvQuestData qdata = QuestUtil.GetBaseQuestByID(q.quest_id);

			MapHubGlory hub = m_symbols[qdata.area_id][qdata.position_id];

			// A recast time of zero or less means the reward can be taken now. Any positive time
			// shows the exploring state.
			if (reward_recast_millsec <= 0) {
				hub.ApplyRewardAvailable();
			}
			else {
				hub.ApplyRewardExplore();
			}
			if (do_change_effect) {
				// Each effect becomes a child of its symbol with a reset local transform so it
				// sits on the hub. DestroySelf then removes it after the effect's duration.
				GameObject change_eff = (GameObject)GameObject.Instantiate(eff_location_change_prefab);
				change_eff.transform.parent = hub.transform;
				change_eff.transform.localPosition = Vector3.zero;
				change_eff.transform.localRotation = Quaternion.identity;
				change_eff.transform.localScale = Vector3.one;
				change_eff.AddComponent<DestroySelf>().SetLifetime_EffectDuration();
			}
		}
	}

	IEnumerator SymbolChangeDirection(
			SvQuestAllData boss_quest,
			List<SvQuestAllData> dependence_quets,
			long reward_recast_millsec) {

		// マップ中の演出を待つ
		while(!is_sequence_end) {
			// is_sequence_end comes from the base map. Polling once per frame holds this animation
			// until it becomes true.
			yield return null;
		}

		List<int> position_id = new List<int>();
		Action<SvQuestAllData> addPositioId = (SvQuestAllData dat) => {
			var qdata = QuestUtil.GetBaseQuestByID(dat.quest_id);
			position_id.Add(qdata.position_id);
		};

		addPositioId(boss_quest);
		foreach(var dat in dependence_quets) {
			addPositioId(dat);
		}

		// Touch stays locked through the camera move and the 0.8 second wait after the effect.
		UIManager.LockTouch();

		MapArea area = DataTableManager.GetData<MapArea>(QuestUtil.GetBaseQuestByID(boss_quest.quest_id).area_id);
		Vector3 cam_position = Vector3.zero;
		int hub_num = 0;

		// Averages the 3D positions of the group's hubs, stopping at the first negative position
		// id. For example, hubs at (0,0,0) and (4,0,2) give a camera target of (2,0,1). Every hub
		// is looked up in the boss quest's area.
		for (int i = 0; i < position_id.Count; ++i) {
			if (position_id[i] < 0) {
				break;
			}
			MapHub hub = area.GetHubFromID(position_id[i]);
			cam_position += hub.m_gameobject_3d.transform.position;
			++hub_num;
		}
		cam_position /= hub_num;

		// 注視対象をカメラは映った方がいいだろうという判断です
		SingletonBase<MapMain>.Instance.m_map_camera.MoveHorizontal(
				cam_position,
				SingletonBase<MapMain>.Instance.m_map_camera.transform.rotation,
				SingletonBase<MapMain>.Instance.m_map_camera.m_camera.orthographicSize,
				1.2f,
				UITweener.Method.EaseOut);

		// 【演出仕様】＜ワールドマップ演出＞　SBF-10288
		// カメラ移動(2.0秒)+移動先で停止(0.2秒)カメラの視点移動後、注視対象にフォーカスしてから演出を行う
		yield return new WaitForSeconds(2f);

		SeManager.PlaySE("SIM_20");
		SeManager.PlaySE("SIM_04_Cheer");
		// Uses the same state logic as the immediate path, but adds the location change effect on
		// each symbol.
		ApplySymbolState (boss_quest, dependence_quets, reward_recast_millsec, true);

		yield return new WaitForSeconds(0.8f);

		UIManager.UnlockTouch();

		DialogMessage.Open(DIALOG_KIND.GLORY_REWARD_INCREASE);
	}

	protected override void SetAreaData() {
		m_series = DataTableManager.GetData<MapSeries>(m_map_series);
		// m_area follows the order of the series ids.
		m_area = new MapArea[m_series.GetIds().Length];
		for (int i=0; i<m_area.Length; ++i) {
			m_area[i] = DataTableManager.GetData<MapArea>(m_series.GetIds()[i]);
		}

		foreach (int areaId in m_series.GetIds()) {
			// Only areas flagged true in the user's area data are opened and have their hubs
			// enabled.
			if(UserDataManager.Areas.ContainsKey(areaId) && UserDataManager.Areas[areaId]){
				GetArea(areaId).Open();
				FirstHubEnable(areaId);
			}
		}
	}

	/// <summary>
	/// Enables every hub of the area, not only one.
	/// </summary>
	protected override void FirstHubEnable(int area) {
		MapArea mapArea = GetArea(area);

		int count = mapArea.GetHubsCount();
		for (int i=0; i<count; ++i) {
			mapArea.GetHub(i).Enable();
		}
	}

}
