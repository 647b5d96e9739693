/*
 * Adds ship 20010001 to the user data before the main screen, waits until the add reports isDone,
 * then pauses five seconds.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_06_sim_scout : IngameTutorialTestBase {
	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		int[] ship_ids = new int[]
		{
			20010001	// プレーステ型
		};
		var util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		util.AddUserDataShip(ship_ids);

		while (!util.isDone)
		{
			yield return null;
		}
		yield return new WaitForSeconds(5);
	}
}
