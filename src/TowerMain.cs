/*
 * Builds the tower level-select UI when the scene singleton wakes, and reports the scene as loaded
 * once that UI has finished loading. ChangeSceneTower stores the event id in a static field before
 * the scene switch, so the new instance reads it in CreateUI. After a cleared tower battle, a
 * clear animation plays before the level view opens.
 */
using UnityEngine;

public class TowerMain : SceneObject {

	TowerUI m_ui_main;
	static int m_event_id;
	int m_last_quest_id;

	static ConnectBase s_Connector = new ConnectBase();

	public override bool IsSceneLoadCompleted () {
		if(m_ui_main != null) {
			return m_ui_main.IsLoadFinished();
		}
		return false;
	}

	protected override void OnSingletonAwake () {
		BgmManager.StartScene("tower");
        CreateUI();
		base.OnSingletonAwake();
	}

	protected override void OnSingletonDestroy () {
		base.OnSingletonDestroy();
		SeManager.StopSE();
		if( AssetBundleManager.EnableCache == false ) {
			SimGround.EnableDestoryWhenChangeScene();
		}
	}

	public override void OnRebootTransition() {
		SimGround.EnableDestoryWhenChangeScene();
	}

	void OnDestroy() {
	}

	public static void ChangeSceneTower(int event_id) {
		m_event_id = event_id;
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.tower));
	}

	// UI生成
	void CreateUI() {
		UIManager.BeginGroup("tower");
		GameObject main_obj = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Tower/tower_lv_select_window.prefab", 
			PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null
		);
		m_ui_main = main_obj.GetComponent<TowerUI>();
		System.Action a = null;
		// CheckBackFromRTS also sets m_last_quest_id, so it must run before Load. When it returns
		// true, OpenLevel runs after the clear animation and Load gets a null callback.
		if( CheckBackFromRTS() ) {
			SeManager.PlayJingle("ME_03", false);
			TowerClearDirection.Open((rep) => {
				m_ui_main.OpenLevel();
			});
		}else{
			a = m_ui_main.OpenLevel;
		}
		m_ui_main.Load(m_event_id, m_last_quest_id, a);
		UIManager.EndGroup();
	}

	//RTS から戻ってきた時の処理.
	bool CheckBackFromRTS() {
		SvQuestData base_quest = QuestUtil.GetLastBaseQuest();
		if(base_quest != null && base_quest.type == GameDef.QUEST_TOWER) {
			m_last_quest_id = base_quest.id;
			if(GameWork.s_map_start_data.m_is_battle_return == true && GameWork.s_map_start_data.m_is_battle_cleared == true) {
				// Resetting the return flag makes the clear animation play only once for each
				// battle return.
				GameWork.s_map_start_data.m_is_battle_return = false;
				return true;
			}
		}
		return false;
	}
}
