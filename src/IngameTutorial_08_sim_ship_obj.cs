/*
 * Closes the login bonus, taps the object named SimShipScript(Clone) and then root_button01. The
 * phase test waits 2.5 seconds and then closes the explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_08_sim_ship_obj : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		yield return new WaitForSeconds(1.0f);

		GameObject go_sim_ship = GameObject.Find("SimShipScript(Clone)");
		SimShip sim_ship = go_sim_ship.GetComponent<SimShip>();
		sim_ship.OnTapEvent();
		yield return new WaitForSeconds(0.5f);

		// 右下ボタンをクリック
		GameObject go_button = GameObject.Find("root_button01");
		// The button is pressed by sending OnClick through SendMessage.
		go_button.gameObject.SendMessage("OnClick");
	}

	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(2.5f);
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
