/*
 * Formation-mode controller for a placed, selected ship. On entry it fills the set panel (only
 * when the ship overlaps no other ship), aims the arrow and enables camera drag. Pressing the ship
 * switches to MOVE_SHIP; a tap elsewhere confirms positions and leaves formation mode. Exec keeps
 * the panel and arrow tracking the ship.
 */
using UnityEngine;

public class FleetSet_Select : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(SelectedShip, m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(SelectedShip);
		
		SetCameraDragMovable(true);
		
		m_fleet_mng.onPressEvent = OnPressSelectedShip;
		m_fleet_mng.onTapEvent = OnTapOtherSelectShip;
	}
	
	public override void Exec()
	{
		base.Exec();
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	//-------------------------------------------------------------------------------------------------------------------
	private void OnPressSelectedShip(int fingerIndex, UnityEngine.Vector2 fingerPos)
	{
		// UIにヒットしてたら移動できない
		if (UIManager.IsHit(ref fingerPos)) 
		{
			return;
		}
		
		if (GetHitSelectedShip(fingerPos, SelectedShip)) {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_SHIP);
		}
	}
	
	private void OnTapOtherSelectShip(UnityEngine.Vector2 tap_pos)
	{
		// Any tap confirms positions and leaves formation mode, including a tap on another ship.
		m_fleet_mng.ConfirmShipPos();
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}
