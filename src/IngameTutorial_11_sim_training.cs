/*
 * Drives the training tutorial by tapping named UI objects: the focused icon, the hero icon under
 * dummy_cell, and button_02. The explanation is closed after the first tap and again after the
 * last. Fixed waits separate every step, and if the focus circle is missing the test logs it and
 * stops early.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_11_sim_training : IngameTutorialTestBase
{
	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(2.0f);

		//訓練所アイコンにタップ
		GameObject circle = GameObject.Find("tutorial_focus_circle");
		// GameObject.Find returns null when no active object has that name, and in that case the
		// coroutine ends here without tapping.
		if (circle != null)
		{
			var go = circle.transform.Find("circle").gameObject;
			go.SendMessage("OnClick");
			yield return new WaitForSeconds(2.0f);
		}
		else
		{
			Debug.Log("訓練所アイコンにfocus circleが出てない");
			yield break;
		}

		//「わかった」ボタン
		yield return StartCoroutine( CloseTutorialExplanation() );

        yield return new WaitForSeconds(3.0f);

		{
        //育成対象キャラクター選択画面の、対象キャラクターのアイコンにタップ
        GameObject go_compose_select = GameObject.Find("compose_select");
        GameObject go_select_hero = go_compose_select.transform.Find("root/compose_list_part/root/bg/root_panel/grid/dummy_cell/hero_icon(Clone)").gameObject;
        go_select_hero.gameObject.SendMessage("OnClick");

        yield return new WaitForSeconds(6.0f);

            //キャラクター詳細画面の訓練ボタン
        GameObject go_ok_button = go_compose_select.transform.Find("root/button_02").gameObject;
        go_ok_button.gameObject.SendMessage("OnClick");
        yield return new WaitForSeconds(5.0f);

            //「わかった」ボタン
        yield return StartCoroutine( CloseTutorialExplanation() );

        yield return new WaitForSeconds(2.0f);
        }
	}
}
