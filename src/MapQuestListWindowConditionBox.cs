/*
 * Pops up the sortie-condition and mission panel for a quest. Open instantiates the prefab and
 * fills both cells. Close plays both exit animations and destroys the object once neither cell is
 * still animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapQuestListWindowConditionBox : MonoBehaviour {
	[SerializeField] MapQuestListWindowConditionCell m_sortie_condition;
	[SerializeField] MapQuestListWindowConditionCell m_mission;

	public static MapQuestListWindowConditionBox Open(int quest_id) {
		GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_quest_condition_info.prefab") as GameObject;
		GameObject obj = Instantiate(prefab);
		MapQuestListWindowConditionBox result = obj.GetComponent<MapQuestListWindowConditionBox>();
		result.Setup(quest_id);
		return result;
	}

	public void Setup(int quest_id) {
		string sortie = BattleCondition.GetConditionTexts(quest_id, BattleCondition.JudgePhase.QuestSelect);
		string mission = BattleMission.GetMissionTexts(quest_id);

		m_sortie_condition.Setup(Localization.Get("QUEST_CELL_SORTIE_CONDITION"), sortie);
		m_mission.Setup(Localization.Get("QUEST_CELL_MISSION"), mission);
	}

	public void Close() {
		StartCoroutine(_Close());
	}

	/// <summary>
	/// Waits on the sortie cell first, then the mission cell. A cell hidden for empty text reports
	/// no animation, so it never delays the destroy.
	/// </summary>
	private IEnumerator _Close() {

		m_sortie_condition.Close();
		m_mission.Close();

		while(m_sortie_condition.IsAnimation) {
			yield return null;
		}

		while(m_mission.IsAnimation) {
			yield return null;
		}

		Destroy(gameObject);
	}
}
