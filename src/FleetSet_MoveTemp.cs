/*
 * Formation-mode controller for dragging a ship still being built. After drag end, Exec waits two
 * frames and then rounds the position. The position is stored in m_ship_pos only if the ship
 * overlaps no other, and the ship is tinted by that result. Afterwards, and after a tap while not
 * moving, it returns to BUILD_TEMP.
 */
using UnityEngine;

public class FleetSet_MoveTemp : FleetSetControllerBase
{
	/// <summary>
	/// Set at drag end. It switches Exec from arrow tracking to the frame wait.
	/// </summary>
	bool m_is_move_end;
	
	const int m_wait_frame = 2;
	int m_frame_count = 0;
	
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		
		m_fleet_mng.onDragMoveEvent = OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = OnDragEndMoveTemp;
		m_fleet_mng.onTapEvent = OnTapTempShip;
		
		m_is_move_end = false;
	}
	
	public override void Exec()
	{
		base.Exec();
		if(!m_is_move_end)
		{
			m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
		}
		else
		{
			WaitFrame();
		}
	}	

	//-------------------------------------------------------------------------------------------------------------------
	void OnDragEndMoveTemp(Vector2 end_pos)
	{
		m_is_move_end = true;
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
		// 位置調整
		Vector3 fix_pos = SelectedShip.transform.position;
		SelectedShip.transform.position = new Vector3(Mathf.RoundToInt(fix_pos.x), Mathf.RoundToInt(fix_pos.y), Mathf.RoundToInt(fix_pos.z));
		
		// Only overlap is tested here. Area and island are tested when the build is confirmed in
		// FleetSetUI.
		bool row_and_col = m_fleet_mng.IsNotOverlapOtherShip(SelectedShip);

		// フォーメーション決定時にpos設定
		if(row_and_col)
		{
			SelectedShip.m_ship_pos = SelectedShip.transform.localPosition;
		}
		
		// 重なってるかどうか
		SelectedShip.ChangeMateral(!row_and_col);
		
		m_moving = false;
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}
	
	private void OnTapTempShip(UnityEngine.Vector2 tap_pos)
	{
		if (m_moving) {
			return;
		}
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}
}
