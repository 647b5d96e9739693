/*
 * Runs CrearAllQuest, disables game skip, jumps to quest 309's map and plays the quest through
 * ExecRtsFromStart_ToRtsStart, waiting for each step. The CreateUserData_IngameTutorialState
 * override waits on its own CrearAllQuest in the same way as the inline block in the preparation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// RTS怪獣直前に始める
/// </summary>
public class IngameTutorial_20_rts_monster : IngameTutorialTestBase
{
	private const int QUEST_ID = 309;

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
	/// mode = 3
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
					// This is passed the quest's position in m_quest_list, not 309, and yielding
					// on the coroutine holds the loop until that run ends.
					yield return StartCoroutine(ExecRtsFromStart_ToRtsStart(index, true));
				}
			}
		}
	}
}
