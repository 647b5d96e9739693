/*
 * Adds a ship through a debug request and switches to the map and back. It then taps the SimShip
 * two levels above the object named _ship_resource_gold_01_(Clone).
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_07_sim_raise_resource : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		ConnectBase m_Connector = new ConnectBase();
		// No callback is given, so only the one-second wait below separates this request from the
		// screen switch.
		m_Connector.Request( DbgDbgUserShipRequest.Create( "40010000", "1", "true", "0", "0", "追加" ) ,null, false,true,null,null ); 

		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickSim2Map();

		yield return new WaitForSeconds(2.0f);
		
		ButtonClickUtil.OnClickMap2Sim();

		yield return new WaitForSeconds(2.0f);

		// 金色のシップオブジェクト取得
		GameObject go_gold_ship = (GameObject.Find("_ship_resource_gold_01_(Clone)").transform.parent.gameObject
						   .transform.parent.gameObject);
		SimShip gold_ship = go_gold_ship.GetComponent<SimShip>();
		gold_ship.OnTapEvent();
	}
}
