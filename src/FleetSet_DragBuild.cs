/*
 * Formation-mode controller that moves a ship being built to follow the first touch, or the held
 * left mouse button, every frame. The set panel is hidden and camera drag is locked meanwhile.
 * Once nothing is held, it returns to BUILD_TEMP.
 */
using UnityEngine;

public class FleetSet_DragBuild : FleetSetControllerBase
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
			// The mouse gives no per-frame delta here, so the offset between the cursor and the
			// ship's screen position is passed as the delta.
			Vector2 mouse_delta_pos = (Vector2)(Input.mousePosition - m_sim_main.GetCamera.m_camera.WorldToScreenPoint(SelectedShip.transform.position));
			
			MoveShipPlace(Input.mousePosition, mouse_delta_pos);
		}
		else
		{
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
		}
	}
}
