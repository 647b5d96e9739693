/*
 * Runs CrearAllQuest and waits on isDone, opens the map, then sends OnClick to the child named
 * button under area_event_button.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// イベントエリアボタン
/// </summary>
public class IngameTutorial_22_map_event_area: IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}

		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds(2.0f);

		//イベントエリアボタンをタップしてチュートリアル開始
		GameObject go_event_button = GameObject.Find("area_event_button");
		// transform.Find with a plain name searches only direct children, so button must sit right
		// under area_event_button.
		GameObject go_mohya_button = go_event_button.transform.Find("button").gameObject;
		go_mohya_button.gameObject.SendMessage("OnClick");
	}
}
