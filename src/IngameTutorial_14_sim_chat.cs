/*
 * Closes the login bonus, then calls ButtonClickUtil.OnClickSim2Chat with no wait in between.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// チャット
/// </summary>
public class IngameTutorial_14_sim_chat : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		ButtonClickUtil.OnClickSim2Chat();
	}
}
