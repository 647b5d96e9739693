/*
 * Base movement controller for a ship. It holds the move state, target position, rotation blend
 * state and clash target, and declares virtual movement hooks that do nothing here, for the
 * RigidBody and Transform variants to override. It supplies shared heading helpers and the stop
 * notification. Headings turn about Y only, and the ship's forward is its local right axis, which
 * is why a -90 degree offset is added to every computed yaw.
 */
using UnityEngine;

public class ShipMoveController : MonoBehaviour
{
    protected const float FOWARD_ANGLE    = -90f;
    /// <summary>
    /// Arrival distance in world units; variants compare it squared against squared lengths.
    /// </summary>
    protected const float ARIVE_RANGE     = 2f;
    /// <summary>
    /// Rotation blend progress added per RotateSmothly call, not per second, so a turn completes
    /// after 20 calls.
    /// </summary>
    protected const float FRAME_PER_ROT_T = 0.05f;
    protected const float REPULSIVE_FORCE = 2f;

    public Ship m_owner;
    public Ship m_clash_tgt_ship;
    [SerializeField]
    protected MoveState  m_state;
    [SerializeField]
    protected Vector3    m_target_pos;
    [SerializeField]
    protected Quaternion m_start_rot;
    [SerializeField]
    protected float      m_rot_t;

    public event System.Action eventStoped;

    public bool IsStop{
        get { return m_state == MoveState.Stop; }
    }
    public bool IsMove{
        get { return m_state == MoveState.Move; }
    }
    public Vector3 ShipPos{
        get { return m_owner.GetHeadPosition(); }
    }
    public Vector3 Forward{
        // The model faces along its local right axis rather than its local forward.
        get { return transform.right; }
    }

    public virtual Vector3 Reflect{ get; set; }
    public virtual Vector3 Force{ get; set; }
    public virtual Vector3 Correct{ get; set; }

    //-----------------------------------
	// 初期化
	//-----------------------------------
    public virtual void Load() {
        m_owner = GetComponent<Ship>();
    }

    public virtual void Init() {
    }

    //-----------------------------------
	// 更新
	//-----------------------------------
    public virtual void Exec() {
    }

    public virtual void CalcCollision( Ship oppsite ) {
    }

    public virtual void ApplyCollision() {
    }

    public virtual void MoveToTarget( Vector3 target_pos ) {
    }

    public virtual void Stop() {
    }

    public virtual void SetAccelration( float accelration ) {
    }

    public virtual void AddVelocity( Vector3 velocity ) {
    }

    public virtual void AddForce( Vector3 force, ForceMode mode=ForceMode.Acceleration ) {
    }

    public virtual void AddTorque( Vector3 torque, ForceMode mode=ForceMode.Acceleration ) {
    }

    public virtual bool IsArrived( Vector3 dir ) {
        return false;
    }

    public virtual void KeepPos( Vector3 pos ) {
    }

    public virtual void Freeze() {
    }

    //-----------------------------------
	// protected
	//-----------------------------------
    protected void ClearStartRot()
    {
        // Must be called when a new target is set, so the next smooth turn blends from the current
        // heading.
        m_start_rot = transform.rotation;
        m_rot_t = 0f;
    }

    protected void Rotate( Vector3 dir )
    {
        // Atan2(x, z) measures from +Z toward +X. For dir (1,0,0) the angle is 90, and the yaw
        // becomes -90 + 90 = 0, where transform.right is +X and so points along dir.
        float angle = Mathf.Atan2( dir.x, dir.z ) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler( 0f, FOWARD_ANGLE + angle, 0f );
    }

    protected void RotateSmothly( Vector3 dir )
    {
        if( m_rot_t >= 1f ){
            return;
        }

        float angle = Mathf.Atan2( dir.x, dir.z ) * Mathf.Rad2Deg;
        // The target yaw is recomputed from dir on every call. The blend uses t before the
        // increment, so the first call keeps the start rotation.
        transform.rotation = Quaternion.Slerp( m_start_rot, Quaternion.Euler( 0f, FOWARD_ANGLE + angle, 0f ), m_rot_t );
        m_rot_t += FRAME_PER_ROT_T;
    }

    protected void CallEventStop()
    {
        // No subscribers means the event is null, so it is checked before invoking.
        if( eventStoped != null ){
            eventStoped();
        }
    }

    protected enum MoveState
    {
        Stop,
        Move,
    }
}
