/*
 * Formation-mode controller that drags a ship taken out of the dock with touch or mouse, hiding
 * the panel and locking camera drag. On release it checks placement, then either switches to
 * DOCK_OUT so the player picks a ship to replace, or places the ship without removing one.
 */
using UnityEngine;

public class FleetSet_DragDockOut : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
	}
	
	public override void Exec()
	{
		base.Exec();
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
		DragMoveTempShip();
	}

	//-------------------------------------------------------------------------------------------------------------------
	private void DragMoveTempShip()
	{
		if(Input.touchCount > 0)
		{
			MoveShipPlace(Input.touches[0].position, Input.touches[0].deltaPosition);
		}
		else if(Input.GetMouseButton(0))
		{// エディタ用
			Vector2 mouse_delta_pos = (Vector2)(Input.mousePosition - m_sim_main.GetCamera.m_camera.WorldToScreenPoint(SelectedShip.transform.position));
			
			MoveShipPlace(Input.mousePosition, mouse_delta_pos);
		}
		else
		{
			if( !m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) ||
			    !SelectedShip.IsInsideFleetArea() || 
			    SimIslandColChecker.Instance.IsOnIsland(SelectedShip) )
			{
				SetEmptySpace();
			}
			
			// When SimFunc.IsOverSimShipCount reports the count exceeded for this ship, DOCK_OUT
			// mode lets the player choose a ship to swap out. Otherwise ReplaceShip gets null, so
			// no existing ship is removed.
			if(SimFunc.IsOverSimShipCount(SelectedShip.m_user_ship_id))
			{
				m_fleet_mng.ChangeFormationSetMode(FormationSetMode.DOCK_OUT);
			}
			else
			{
				m_fleet_mng.ReplaceShip(null, SelectedShip);
			}
		}
	}
	
	private void SetEmptySpace()
	{
	}
}
