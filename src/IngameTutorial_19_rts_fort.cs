/*
 * Runs CrearAllQuest with game skip disabled, jumps to quest 205's map, and plays that quest from
 * its start up to the battle start. The CreateUserData_IngameTutorialState override does the same
 * CrearAllQuest wait that the preparation repeats inline.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// RTS 拠点直前に始める
/// </summary>
public class IngameTutorial_19_rts_fort : IngameTutorialTestBase
{
	private const int QUEST_ID = 205;

	protected override IEnumerator CreateUserData_IngameTutorialState(TutorialIngameDef at)
	{
		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}
	}

	/// <summary>
	/// mode = 1
	/// </summary>
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}

		QuestUtil.JumpQuestMap(QUEST_ID, false);
		yield return new WaitForSeconds(2.0f);

		//クエストをスキップ
		{
			SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

			for (int index = 0; index < quests.Length; index++)
			{
				if (quests[index].quest_id == QUEST_ID)
				{
					// Each entry with id 205 runs ExecRtsFromStart_ToRtsStart with its position in
					// m_quest_list. The yield makes each run finish before the loop continues.
					yield return StartCoroutine(ExecRtsFromStart_ToRtsStart(index, true));
				}
			}
		}
	}
}
