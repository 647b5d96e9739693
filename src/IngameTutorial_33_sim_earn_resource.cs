/*
 * Before the main screen, both classes here run CrearAllQuest and wait for isDone. The resource
 * ship class then adds ships 40010000 and 40020000 and waits again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 資源ミッション
/// </summary>
public class IngameTutorial_33_sim_earn_resource : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		//母艦ボタン、ヒーローを有効にする
		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}
	}
}

/// <summary>
/// 資源船
/// </summary>
public class IngameTutorial_34_sim_resource_ship : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		//母艦ボタン、ヒーローを有効にする
		{
			var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
			util.CrearAllQuest();

			while (!util.isDone)
			{
				yield return null;
			}
		}

		// 金色は 20010001 装飾アイテム可能
		{
			var util = gameObject.AddComponent<TestUserDataAddtionUtil>();
			// This add starts only after the quest change has finished, because the block above
			// waits on its own isDone.
			util.AddUserDataShip(new int[] { 40010000, 40020000 });

			while(!util.isDone)
			{
				yield return null;
			}
		}
	}
}
