/// <summary>
/// Formation-mode controller for a ship being newly placed. On entry it fills the set panel (only
/// when the ship overlaps no other ship), aims the arrow, enables camera drag, and sends presses on
/// the ship to MOVE_TEMP. Taps on other ships only ask the player to finish building. Exec keeps
/// the panel and arrow following the ship. A ship that can't be placed is switched to the alternate
/// material on entry.
/// </summary>
public class FleetSet_Build : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(SelectedShip, m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(SelectedShip);
		
		SetCameraDragMovable(true);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		
		m_fleet_mng.onPressEvent = OnPressTempShip;
		m_fleet_mng.onTapEvent = OnTapOtherBuildShip;
		
		if( !SelectedShip.IsInsideFleetArea() || 
		    !m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) || 
		    SimIslandColChecker.Instance.IsOnIsland(SelectedShip) ) 
		{// 配置できない場合（ステージ外に出ている、コリジョンがぶつかっている、陸地にいるなど）
			SelectedShip.ChangeMateral(true);
		}
	}
	
	public override void Exec()
	{
		base.Exec();
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	
	//-------------------------------------------------------------------------------------------------------------------
	private void OnPressTempShip(int fingerIndex, UnityEngine.Vector2 fingerPos) {
		if (GetHitSelectedShip(fingerPos, SelectedShip)) {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_TEMP);
		}
	}
	
	private void OnTapOtherBuildShip(UnityEngine.Vector2 tap_pos)
	{
		SimShip ship = null;
		if (TryGetHitSimShip(tap_pos, out ship)) {
			string message = Localization.Get("PLEASE_COMPLETE_BUILD_SHIP");
			SingletonBase<UIInstantMessage>.Instance.Add(message);
		}
	}
}
