/*
 * Both overrides only yield one frame, replacing the base preparation and phase test with no
 * steps.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 防衛施設編成
/// </summary>
public class IngameTutorial_15_sim_defense_setting : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return null;
	}

	protected override IEnumerator PhaseTest()
	{
		yield return null;
	}
}
