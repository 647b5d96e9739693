/*
 * Debug page for the map scene, laid out on a grid of 200-wide columns and 75-tall rows starting
 * at (50,50). On the title scene it offers only a jump to the map scene. While MapMain exists it
 * toggles quest skipping, fires a chosen result code at MapCommunication and edits MapMain's
 * auto-quest counters. It also sets static debug values on BattleCondition, BattleMission and this
 * class. Text fields are redrawn each frame with the current value, and the edited text is parsed
 * back into it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugMapMenu : AbstractDebugMenu
{
	public enum FORCE_UI_MODE
	{
		NONE,
		OLD,
		NEW
	}

	/// <summary>
	/// The private setter means only the three FORCE_UI_MODE buttons in OnGUI change this value; it
	/// starts at NONE.
	/// </summary>
	public static DebugMapMenu.FORCE_UI_MODE ForceUISetting
	{
		get;
		private set;
	}

	public static bool forceOpenSharedQuestDialog = false;

	public static bool forceOpenUnlockedQuestDialog = false;

	/// <summary>
	/// Index into the base data's resCodeList, used by both error buttons.
	/// </summary>
	private int m_error_index;

	public override void OnGUI()
	{
		// Layout grid: each column is 200 wide and each row 75 tall, starting at (50,50).
		float left = 50f;
		float top = 50f;
		float column_width = 200f;
		float row_height = 75f;
		int column = 0;
		int row = 0;
		// Each cell sits at (left + column * column_width, top + row * row_height); for example,
		// column 2 and row 1 give (450, 125).
		if (SceneManager.CurrentScene.name == "title")
		{
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "MAP SCENE"))
			{
				SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true, false, true, true, new KeyValuePair<string, object>[0]);
			}
			column++;
		}
		else if (SingletonBase<MapMain>.Instance != null)
		{
			if (SingletonBase<MapMain>.Instance != null)
			{
				if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "QUEST SKIP\n" + SingletonBase<MapMain>.Instance.m_quest_skip))
				{
					SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
				}
				column++;
			}
			// Sends the currently selected result code to GetResCode.
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "ERROR TEST"))
			{
				SingletonBase<MapCommunication>.Instance.GetResCode(BaseDataManager.GetBaseData().resCodeList[this.m_error_index].res);
			}
			column++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "ERROR CODE:" + BaseDataManager.GetBaseData().resCodeList[this.m_error_index].res))
			{
				// Steps through resCodeList and wraps around; with 5 codes, index 4 becomes 5 and
				// then 0.
				this.m_error_index++;
				this.m_error_index %= BaseDataManager.GetBaseData().resCodeList.Length;
			}
			column++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "SELECTED_ICON\nBG_DRAGGABLE" + SortieSelectWindow.SELECTED_ICON_BG_DRAGGABLE))
			{
				// This button only sets the flag to true; nothing on this page clears it.
				SortieSelectWindow.SELECTED_ICON_BG_DRAGGABLE = true;
			}
			column = 0;
			row++;
			// The ?? string.Empty guarantees ToInt receives a non-null string.
			SingletonBase<MapMain>.Instance.m_quest_skip_count = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + SingletonBase<MapMain>.Instance.m_quest_skip_count) ?? string.Empty).ToInt(0);
			// The caption sits 30 units below the field's top, within the same cell.
			GUI.Label(this.GetRect(left + (float)column * column_width, top + (float)row * row_height + 30f, 140f, 60f), "クエストn回クリア");
			column++;
			SingletonBase<MapMain>.Instance.m_auto_stop_quest_id = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + SingletonBase<MapMain>.Instance.m_auto_stop_quest_id) ?? string.Empty).ToInt(0);
			GUI.Label(this.GetRect(left + (float)column * column_width, top + (float)row * row_height + 30f, 140f, 60f), "QUEST_AUTOここまで");
			column = 0;
			row++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "共有発生\nダイアログ:" + DebugMapMenu.forceOpenSharedQuestDialog))
			{
				DebugMapMenu.forceOpenSharedQuestDialog = !DebugMapMenu.forceOpenSharedQuestDialog;
			}
			column++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "ロック解除\nダイアログ:" + DebugMapMenu.forceOpenUnlockedQuestDialog))
			{
				DebugMapMenu.forceOpenUnlockedQuestDialog = !DebugMapMenu.forceOpenUnlockedQuestDialog;
			}
			column++;
			// This is an exact type match, so a subclass of MapExpedition does not get the button.
			if (SingletonBase<MapMain>.Instance.m_map_func.GetType() == typeof(MapExpedition))
			{
				if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), "おかわり演出"))
				{
					MapExpedition mapExpedition = (MapExpedition)SingletonBase<MapMain>.Instance.m_map_func;
					mapExpedition.RifillDirectionTest();
				}
				column++;
			}
			column = 0;
			// Two increments leave an empty row before the battle condition controls.
			row++;
			row++;
			string condition_text = BattleCondition.GetConditionText(BattleCondition.s_debug_condition_id, BattleCondition.s_debug_value_1, BattleCondition.s_debug_value_2);
			// An empty condition text is shown as なし so the button is never blank.
			if (condition_text == string.Empty)
			{
				condition_text = "なし";
			}
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 60f), "出撃条件\n" + condition_text))
			{
				// Resets to 0 only after the id exceeds the number of BattleConditionTypeDef
				// names, so with N names the id takes values 0 through N.
				BattleCondition.s_debug_condition_id++;
				if (BattleCondition.s_debug_condition_id > Enum.GetNames(typeof(BattleConditionTypeDef)).Length)
				{
					BattleCondition.s_debug_condition_id = 0;
				}
			}
			// The 300-wide button spans two columns, hence the double step before the value
			// fields.
			column++;
			column++;
			BattleCondition.s_debug_value_1 = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + BattleCondition.s_debug_value_1) ?? string.Empty).ToInt(0);
			column++;
			BattleCondition.s_debug_value_2 = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + BattleCondition.s_debug_value_2) ?? string.Empty).ToInt(0);
			column = 0;
			row++;
			string mission_text = BattleMission.GetMissionText(BattleMission.s_debug_mission_id, BattleMission.s_debug_value_1, BattleMission.s_debug_value_2);
			if (mission_text == string.Empty)
			{
				mission_text = "なし";
			}
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 60f), "ミッション\n" + mission_text))
			{
				// Cycles the same way as the condition id, but against the number of
				// BattleMissionTypeDef names.
				BattleMission.s_debug_mission_id++;
				if (BattleMission.s_debug_mission_id > Enum.GetNames(typeof(BattleMissionTypeDef)).Length)
				{
					BattleMission.s_debug_mission_id = 0;
				}
			}
			column++;
			column++;
			BattleMission.s_debug_value_1 = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + BattleMission.s_debug_value_1) ?? string.Empty).ToInt(0);
			column++;
			BattleMission.s_debug_value_2 = (GUI.TextField(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 120f, 60f), string.Empty + BattleMission.s_debug_value_2) ?? string.Empty).ToInt(0);
			column = 0;
			row++;
			// The label is drawn in black, then white is restored for the buttons that follow.
			GUI.color = Color.black;
			GUI.Label(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 40f), "現在のFORCE_UI_MODE = " + DebugMapMenu.ForceUISetting.ToString());
			GUI.color = Color.white;
			row++;
			// Each 300-wide button takes two columns, placing the three buttons at x 50, 450 and
			// 850.
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 60f), "FORCE_UI_MODE.OLD"))
			{
				DebugMapMenu.ForceUISetting = DebugMapMenu.FORCE_UI_MODE.OLD;
			}
			column++;
			column++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 60f), "FORCE_UI_MODE.NEW"))
			{
				DebugMapMenu.ForceUISetting = DebugMapMenu.FORCE_UI_MODE.NEW;
			}
			column++;
			column++;
			if (GUI.Button(this.GetRect(left + (float)column * column_width, top + (float)row * row_height, 300f, 60f), "FORCE_UI_MODE.NONE"))
			{
				DebugMapMenu.ForceUISetting = DebugMapMenu.FORCE_UI_MODE.NONE;
			}
			column = 0;
		}
	}

	public override string GetMenuName()
	{
		return "MAP";
	}

	public override DebugState ThisState()
	{
		return DebugState.Map;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
