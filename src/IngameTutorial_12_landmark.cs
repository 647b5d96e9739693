/*
 * Inserts landmark 11 by debug request, waits for its success callback, then pauses five seconds.
 */
using System.Collections;
using UnityEngine;

public class IngameTutorial_12_landmark : IngameTutorialTestBase
{
	private bool m_done = false;

	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		ConnectBase connector = new ConnectBase();

		connector.Request(DbgDbgUserLandmarkRequest.Create(11, 1, "false", "insert"),
		(success, resp) =>
		{
			// A failed request leaves m_done false, so the wait loop below keeps yielding.
			if (success)
			{
				m_done = true;
			}
		}, false, true, null, null
		);

		while (!m_done)yield return null;
		
		yield return new WaitForSeconds(5);
	}
}
