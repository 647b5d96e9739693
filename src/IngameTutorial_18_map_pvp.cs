/*
 * Closes the login bonus and opens the map. The phase test waits three seconds, then closes the
 * tutorial explanation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マップ画面PvPボタン
/// </summary>
public class IngameTutorial_18_map_pvp : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		ButtonClickUtil.OnClickSim2Map();
	}

	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(3.0f);

		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
