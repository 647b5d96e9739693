/*
 * Runs CrearAllQuest, opens the map and taps the button under area_event_button. The phase test
 * closes the explanation after four seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 遠征統計チュートリアル
/// </summary>
public class IngameTutorial_24_map_expedition : IngameTutorialTestBase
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
		var go_mohya_button = go_event_button.transform.Find("button").gameObject;
		// SendMessage calls OnClick on every component of that object that defines it.
		go_mohya_button.gameObject.SendMessage("OnClick");
	}

	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(4.0f);

		//コーチマークの「わかった」ボタン
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
