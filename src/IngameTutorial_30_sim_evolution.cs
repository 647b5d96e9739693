/*
 * Opens the training facility from the home screen, presses button_02 under root_menu, and closes
 * the explanation in the phase test. The can-evolve class only yields one frame in its
 * preparation.
 */
using System.Collections;
using UnityEngine;

public class IngameTutorial_30_sim_evolution : IngameTutorialTestBase
{
	// ロハコから
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		ButtonClickUtil.OnClickSim2Kunrenjo();
		yield return new WaitForSeconds(2.0f);

		// transform.Find looks only at root_menu's direct children for button_02.
		GameObject go_evolve_button = GameObject.Find("root_menu").transform.Find("button_02").gameObject;
		go_evolve_button.gameObject.SendMessage("OnClick");
	}

	protected override IEnumerator PhaseTest()
	{
		// チュートリアルの関係で、ここのブラッシュアップはできない
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}

/// <summary>
/// 進化可能
/// </summary>
public class IngameTutorial_31_sim_can_evolve : IngameTutorialTestBase
{
	// AGITOで訓練所を見れる状態から開始する
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return null;
	}
}
