/*
 * Before the main screen, adds hero 10201021 through a TestUserDataAddtionUtil on a new GameObject
 * named util, and waits until isDone.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_09_sim_hero_type : IngameTutorialTestBase
{
	private ConnectBase connect_base;

	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		var go = new GameObject("util");
		var util = go.AddComponent<TestUserDataAddtionUtil>();

		int[] ids = new int[]
		{
			10201021	// 航空機タイプのキャラクターが追加される
		};

		util.AddUserDataHero(ids);

		while (!util.isDone)
		{
			yield return null;
		}
	}
}
