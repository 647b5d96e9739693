/*
 * Static helpers for the tower event: find the tower event that is running now, show the time-over
 * dialog, and leave for the sim scene.
 */
using UnityEngine;

public class TowerUtil {
	public static bool IsHoldEvent() {
		return GetHoldEvent() == null ? false : true;
	}

    // 開催中でかつ開催終了していないものを返す. 
	public static SvEventData GetHoldEvent() {
		// Returns the first current tower event whose term covers the present time, or null if
		// there is none.
		var event_datas = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TOWER);
		foreach(var tmp_data in event_datas) {
			if(TimeUtil.IsBetweenNow(tmp_data.term_start, tmp_data.term_end)) {
				return tmp_data;
			}
		}
		return null;
	}

    public static void OpenTimeOverWindow(System.Action<WindowResponse.Reply> close, System.Action opened = null) {
        // A one-button dialog: NoCancel, with OK as both labels.
        UIDialogData dialog_data = new UIDialogData(Localization.Get("TOWER_ERR_TITLE"), Localization.Get("TOWER_ERR_TIME_OVER"), DialogBase.Type.NoCancel, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        DialogMessage.Open(dialog_data, opened, close);
    }

    public static void CloseWindow() {
        // Changes the scene first, then resets the return flag.
        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
        InitVars();
    }

    private static void InitVars() {
		GameWork.s_map_start_data.m_is_battle_return = false; // モードシーンへの遷移を制御.
    }
}
