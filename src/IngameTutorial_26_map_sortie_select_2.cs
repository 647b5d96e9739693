/*
 * Runs CrearAllQuest, jumps to quest 105's map and presses its first start button. The phase test
 * waits two seconds and then closes the explanation.
 */
using System.Collections;
using UnityEngine;

public class IngameTutorial_26_map_sortie_select_2 : IngameTutorialTestBase
{
	private const int QUEST_ID = 105;

	/// <summary>
	/// This override only runs CrearAllQuest and waits for isDone; the preparation below repeats
	/// the same steps inline.
	/// </summary>
	protected override IEnumerator CreateUserData_IngameTutorialState(TutorialIngameDef at)
	{

		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}
	}

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );


		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}

		QuestUtil.JumpQuestMap(QUEST_ID, false);
		yield return new WaitForSeconds(2.0f);

		//クエストを出撃選択一歩手前まで移動
		{
			SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

			for (int index = 0; index < quests.Length; index++)
			{
				if (quests[index].quest_id == QUEST_ID)
				{
					//プレイ（スタート1回目）ボタンタップ
					ButtonClickUtil.OnClickQuestDetailStart(index);
					yield return new WaitForSeconds(1.0f);
				}
			}
		}
	}

	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
