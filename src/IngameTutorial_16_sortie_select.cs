/*
 * Adds hero 10201272, jumps to quest 103's map and presses its first start button. The phase test
 * then waits five seconds and closes the explanation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 出撃時の編成
/// </summary>
public class IngameTutorial_16_sortie_select : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		//キャラクター追加
		//HERO_ID
		{
			var go = new GameObject("util");
			var util = go.AddComponent<TestUserDataAddtionUtil>();

			int[] ids = new int[]
			{
				10201272
			};

			// The wait below keeps the jump to the map from happening until the hero addition
			// reports isDone.
			util.AddUserDataHero(ids);

			while (!util.isDone)
			{
				yield return null;
			}
		}

		QuestUtil.JumpQuestMap(103, false);
		yield return new WaitForSeconds(2.0f);

		//クエストをスキップ
		{
			SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

			for (int index = 0; index < quests.Length; index++)
			{
				if (quests[index].quest_id == 103)
				{
					//プレイ（スタート1回目）ボタンタップ
					ButtonClickUtil.OnClickQuestDetailStart(index);
					yield return new WaitForSeconds(1.0f);
					break;
				}
			}
		}
	}

	protected override IEnumerator PhaseTest()
	{
		//3画面遷移して出撃時の画面
		yield return new WaitForSeconds(5.0f);

		//コーチマークの「わかった」ボタン
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
