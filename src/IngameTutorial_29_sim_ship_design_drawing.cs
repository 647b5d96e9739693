/*
 * Creates ship 20020000 at rank 3 through TestShipUpgradeUtil and switches to the map and back. It
 * then taps the SimShip two levels above the model object _ship_trans_assault_03_(Clone).
 */
using System.Collections;
using UnityEngine;

public class IngameTutorial_29_sim_ship_design_drawing : IngameTutorialTestBase
{
	// シミュレーション画面の戦艦タップから
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		// ランク３取得
		int ship_id = 20020000;
		int ship_level = 2;  // db上は0,1,2がrank1,2,3

		TestShipUpgradeUtil util = gameObject.AddComponent<TestShipUpgradeUtil>();
		util.ShipCreate(ship_id, ship_level);
		while (!util.isDone)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickSim2Map();

		yield return new WaitForSeconds(2.0f);
		
		ButtonClickUtil.OnClickMap2Sim();

		yield return new WaitForSeconds(2.0f);

		// 金色のシップオブジェクト取得
		GameObject go_gold_ship = (GameObject.Find("_ship_trans_assault_03_(Clone)").transform.parent.gameObject
						   .transform.parent.gameObject);
		// GetComponent returns null if the grandparent of the model holds no SimShip, and
		// OnTapEvent then throws.
		SimShip gold_ship = go_gold_ship.GetComponent<SimShip>();
		gold_ship.OnTapEvent();
	}
}
