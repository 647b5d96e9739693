/*
 * Closes the login bonus, then presses the Sim2Mission button through ButtonClickUtil.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_13_daily_mission : IngameTutorialTestBase {
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		ButtonClickUtil.OnClickSim2Mission();
	}
}
