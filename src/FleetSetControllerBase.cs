/*
 * Base class for fleet placement controllers. Init stores SimMain and the FleetSetManager, and
 * subclasses override Exec. OnDragMoveShip moves the manager's selected ship by its drag offset on
 * the ocean surface. It then switches the ship's material when the ship overlaps another ship,
 * leaves the fleet area or sits on an island. The remaining methods hit-test the screen against
 * ships by raycast.
 */
using UnityEngine;

public class FleetSetControllerBase : MonoBehaviour
{
	protected SimMain m_sim_main;
	protected FleetSetManager m_fleet_mng;
    protected bool m_moving = false;

    /// <summary>
    /// Read from the manager on each access. It is null before Init has given this controller a
    /// manager.
    /// </summary>
    protected SimShip SelectedShip{
        get{ 
            if(m_fleet_mng != null){
                return m_fleet_mng.m_selected_sim_ship;
            }
            return null;
        }
    }

    /// <summary>
    /// Each field is set only while empty, so a later Init with a different manager keeps the first
    /// one.
    /// </summary>
    public virtual void Init(FleetSetManager mng)
    {
        if (m_sim_main == null)
        {
            m_sim_main = SimMain.GetSimMain();
        }

        if (m_fleet_mng == null)
        {
            m_fleet_mng = mng;
        }
    }
    public virtual void Exec(){
    }

    protected void SetCameraDragMovable(bool movable){
        m_sim_main.GetCamera.DragMovable = movable;
    }

	protected void OnDragMoveShip(Vector2 drag_pos, Vector2 delta){
        // Any drag sets this flag, and nothing in this class clears it.
        m_moving = true;

		// ドラッグ位置のスクリーン座標を海面上のワールド座標に変換
		// 移動座標から、選択中の艦のY座標差を削除するとともに、
		// 海面との交点を取得するためのカメラ視線を作る、
		MoveShipPlace(drag_pos, delta);

		if (SelectedShip != null) {
			////// 他の艦とぶつかったときは、マテリアルを変える

			bool movable = m_fleet_mng.IsNotOverlapOtherShip(SelectedShip)
				&& SelectedShip.IsInsideFleetArea()
				&& !SimIslandColChecker.Instance.IsOnIsland(SelectedShip);

			// The argument is true when the place is blocked, which shows the blocked material.
			SelectedShip.ChangeMateral(!movable);
		}
    }
    
	/// <summary>
	/// Casts both the current point and the previous point (pos - delta) onto the ocean and moves
	/// the ship by the difference. Hits at (5,0,3) and (4,0,3) move it +1 on x. Because only the
	/// offset is used, the gap between the finger and the ship's pivot stays the same. If either
	/// ray misses the ocean, the ship does not move.
	/// </summary>
	protected void MoveShipPlace(Vector2 pos, Vector2 delta){
        Vector3 hit1 = Vector3.zero;
        Vector3 hit2 = Vector3.zero;

        if(
            TryGetScreenToOceanPoint(pos, out hit1) &&
            TryGetScreenToOceanPoint(pos - delta, out hit2)){

            Vector3 diff = hit1 - hit2;

            if(SelectedShip != null){
                SelectedShip.transform.position += diff;
            }
        }
    }

    private bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point){

        Ray cameraRay = Camera.main.ScreenPointToRay(pos);
        RaycastHit touchHit;
        // Only the BTL_OCEAN layer is tested, so other colliders, ships included, do not block the ocean hit.
        LayerMask check_layer = 1 << LayersDefine.BTL_OCEAN;

        //resultの値で処理を分岐
        if (Physics.Raycast(cameraRay, out touchHit, float.PositiveInfinity, check_layer))
        {
            ocean_point = touchHit.point;
            return true;
        }

        // On a miss the point is zero, so callers must check the return value.
        ocean_point = Vector3.zero;

        return false;
    }

    protected bool TryGetHitSimShip(Vector2 pos, out SimShip ship){

        Ray cameraRay = Camera.main.ScreenPointToRay(pos);
        ship = null;
        RaycastHit touchHit;
        // Only the TAP_OBJECT layer is tested; a hit counts only if its SimTapObject has type SHIP.
        LayerMask check_layer = 1 << LayersDefine.TAP_OBJECT;
        
        //resultの値で処理を分岐
        if (Physics.Raycast(cameraRay, out touchHit, float.PositiveInfinity, check_layer))
        {
            SimTapObject tap_obj = touchHit.collider.gameObject.GetComponent<SimTapObject>();

            if(tap_obj != null && tap_obj.m_obj_type == TAP_OBJ_TYPE.SHIP){
                // The m_obj_type check comes before this cast.
                ship = (SimShip)tap_obj;
            }
        }

        return ship != null;
    }

    /// <summary>
    /// RaycastAll tests every layer and returns true if any hit collider carries the given SimShip,
    /// even behind other objects. A null selected_ship never matches, because only non-null shipObj
    /// are compared.
    /// </summary>
    protected bool GetHitSelectedShip(Vector2 pos, SimShip selected_ship)
    {
        Ray cameraRay = Camera.main.ScreenPointToRay(pos);

        RaycastHit[] touchHit;
        touchHit = Physics.RaycastAll(cameraRay);

        for(int i = 0; i < touchHit.Length; i++)
        {
            // "SIM_FLEET_SHIP"なオブジェクトを取得して処理
            var shipObj = touchHit[i].collider.gameObject.GetComponent<SimShip>();
            if (shipObj != null && shipObj == selected_ship)
            {
                return true;
            }
        }

        return false;
    }
}
