/*
 * Runs the expedition map series. Selecting a hub starts the first uncleared quest there directly
 * in the sortie flow, quest completion uses a dedicated clear direction unless the quest has a
 * cultivate item, and only hub 0 of the given area starts enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapExpedition : MapBase
{
	protected override int m_map_series
	{
		get
		{
			return GameDef.MAP_SERIES_EXPEDITION;
		}
	}

	public override bool GetUserQuest(int area_id, int hub_id, bool force_select=false, SvQuestData base_quest=null)
	{
		// 挑戦可能なクエストを取得（複数あるなら先頭を使用する）
		List<SvQuestAllData> get_quests = QuestUtil.GetUserQuestsByAreaAndHub(area_id, hub_id, false);
		if (get_quests.Count == 0)
		{
			return false;
		}
		// Only the first quest for the area and hub is checked. If it is cleared, nothing starts,
		// even when later quests remain.
		if (get_quests [0].is_cleared == 1)
		{
			// クリア済みならなにもしない
			return false;
		}

		// last_questを更新して戦闘画面に移動する
		QuestUtil.SetLastQuest(get_quests[0].quest_id);

		// PvPの対戦フラグをクリアしておく
		GameWork.s_map_start_data.m_is_pvp_battle = false;
		GameWork.s_map_start_data.m_is_ga_battle = false;
		GameWork.s_map_start_data.m_is_gvg_chain_battle = false;

		// The sortie limit comes from the quest just stored by SetLastQuest. Every path of this
		// method returns false.
		BtlStart.SortieSelect(QuestUtil.GetLastBaseQuest().max_sortie, m_map_main.SetDramaStartBeforeRTS);

		return false; // Map画面には戻らない
	}

	protected override void ItemClosed(WindowResponse.Reply rep)
	{
		SvQuestData user_quest = QuestUtil.GetLastBaseQuest();
		// A nonzero cultivate_id1 uses the base item flow; any other quest shows the expedition
		// clear message.
		if (user_quest.cultivate_id1 != 0)
		{
			// 育成アイテムクエストの場合はそのまま表示
			base.ItemClosed(rep);
		}
		else
		{
			// それ以外は遠征用のクリア演出を表示
			MapQuestClearDirection.Open(false, false, 0, 0, null, Localization.Get("QUEST_CLEAR_EXPEDITION"), 0, null, false, false);
		}
	}

	// 最初のフックは指定のエリアにあるだけ
	protected override void FirstHubEnable(int area)
	{
		this.GetArea(area).GetHub(0).Enable();
	}

	// リフィル演出テスト用.
	public void RifillDirectionTest()
	{
		int[] useItems = {1, 20001,
			2, 20002,
			3, 20003,
			4, 20004,
			5, 20005,
			6, 20006,
			7, 20007,
			8, 20008,
			9, 20009,
			10, 20010,
			11, 20011,
			12, 20012};

		// Passes the fixed integer array to the refill direction for the first area in m_area.
		MapRefillDirection.Instance.StartDirection(m_area[0], useItems);
	}
}
