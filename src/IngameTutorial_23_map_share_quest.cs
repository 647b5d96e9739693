/*
 * Runs CrearAllQuest, opens the map and taps the button child of area_event_button. The phase test
 * waits four seconds, then closes the explanation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 参加可能クエストチュートリアル
/// </summary>
public class IngameTutorial_23_map_share_quest : IngameTutorialTestBase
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
		// If area_event_button is not active after this wait, Find returns null and the next line
		// throws.
		yield return new WaitForSeconds(2);

		//イベントエリアボタンをタップしてチュートリアル開始
		GameObject go_event_button = GameObject.Find("area_event_button");
		var go_mohya_button = go_event_button.transform.Find("button").gameObject;
		go_mohya_button.gameObject.SendMessage("OnClick");
	}

	protected override IEnumerator PhaseTest()
	{
		//出撃画面に変わって数秒後に完了
		yield return new WaitForSeconds(4.0f);

		//コーチマークの「わかった」ボタン
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
