/*
 * Formation-mode controller for dragging a placed ship. At drag end the ship is stored and the
 * Procedure runs WaitFrame from Update. After two frames, MoveEnd rounds the position to whole
 * units and checks it. An out-of-area or on-island spot is reset with an error, a free spot is
 * saved through SetShipPos, and every outcome returns to SELECT_SHIP.
 */
using UnityEngine;

public class FleetSet_Move : FleetSetControllerBase
{
	const int m_wait_frame = 2;
	/// <summary>
	/// Reset in Init. WaitFrame raises it 0→1→2, so MoveEnd runs on the third call.
	/// </summary>
	int m_frame_count = 0;
	
	SimShip m_moved_ship;
	
	Procedure m_proc = new Procedure();
	
	void Update()
	{
		m_proc.Execute();
	}
	
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		
		m_fleet_mng.onDragMoveEvent = OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = OnDragEndMoveShip;
		m_fleet_mng.onTapEvent = OnTapMoveShip;
		
		m_frame_count = 0;
	}
	
	public override void Exec()
	{
		base.Exec();
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	//-------------------------------------------------------------------------------------------------------------------
	void OnDragEndMoveShip(Vector2 end_pos)
	{
		m_moved_ship = SelectedShip;
		m_proc.Func = WaitFrame;
	}
	
	void WaitFrame()
	{
		if(m_frame_count < m_wait_frame)
		{
			m_frame_count++;
			return;
		}
		
		MoveEnd();
	}
	
	void MoveEnd()
	{
		Vector3 fix_pos = m_moved_ship.transform.position;
		// Rounds each axis with Mathf.RoundToInt, which rounds halves to even: (3.6, 0.2, -1.5)
		// becomes (4, 0, -2).
		m_moved_ship.transform.position = new Vector3(Mathf.RoundToInt(fix_pos.x), Mathf.RoundToInt(fix_pos.y), Mathf.RoundToInt(fix_pos.z));

		// Clearing Func stops Update from calling WaitFrame again.
		m_proc.Func = null;
		m_moving = false;
		
		if( !m_moved_ship.IsInsideFleetArea() ||
		    SimIslandColChecker.Instance.IsOnIsland(m_moved_ship) )
		{
			m_fleet_mng.ResetShipPos(m_moved_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
		else if(m_fleet_mng.IsNotOverlapOtherShip(m_moved_ship))
		{
			// The stored position is updated only for a free, valid spot. An overlapping spot is
			// neither saved nor reverted here.
			m_moved_ship.m_ship_pos = m_moved_ship.transform.localPosition;
			m_fleet_mng.SetShipPos();
			m_moved_ship.ChangeMateral(false);
			
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
		else
		{
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
	}
	
	private void OnTapMoveShip(UnityEngine.Vector2 tap_pos)
	{
		// Taps during a move are ignored, so a drag can't also confirm positions.
		if (m_moving) {
			return;
		}
		m_fleet_mng.ConfirmShipPos();
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}
