/*
 * Formation-mode controller for a ship taken out of the dock. Tapping another ship opens a window
 * asking whether to replace that ship with the selected one. Tapping the selected ship itself, or
 * empty space, discards the temporary ship and shows a cancel message.
 */
using System;

public class FleetSet_DockOut : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		SetCameraDragMovable(true);
		m_fleet_mng.onTapEvent = OnTapShip;
	}
	
	public override void Exec()
	{
		base.Exec();
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	private void OnTapShip(UnityEngine.Vector2 tap_pos)
	{
		SimShip ship = null;
		if (TryGetHitSimShip(tap_pos, out ship)) {
			if (ship != SelectedShip) {
				Action<WindowResponse.Reply> on_closed = (rep) => {
					// Only reply ACTION_0 performs the replacement. Any other reply leaves both
					// ships as they are.
					if(rep == WindowResponse.Reply.ACTION_0)
					{
						m_fleet_mng.ReplaceShip(ship, SelectedShip);
					}
				};
				
				// 対象のマスを置き換えますか？
				ShipBuildingWindow.CreateAndOpen(ship.m_user_ship_id, SelectedShip.m_user_ship_id, on_closed); 
			} else {
				CancelDockOut();
			}
		} else {
			CancelDockOut();
		}
	}
	
	private void CancelDockOut()
	{
		m_fleet_mng.DestroyTempUserShip();
		string message = Localization.Get("SHIP_REPLACE_CANCEL");
		SingletonBase<UIInstantMessage>.Instance.Add(message);
	}
}
