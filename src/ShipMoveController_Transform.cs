/*
 * Moves a ship by writing the transform's position and rotation directly, with no physics body.
 * AddForce, AddVelocity and AddTorque add into m_force and m_torque. Each Exec steers toward the
 * target, then scales both by a friction factor and adds what remains to the position and
 * rotation, so a push fades over later updates. A move also ends when a time limit from define
 * data runs out. Exec does nothing while Time.timeScale is zero or below.
 */
using UnityEngine;

public class ShipMoveController_Transform : ShipMoveController
{
    private const float ADD_VELO_COEF   = 1.0f;
    private const float ACCEL_COEF      = 0.62f;
    private const float START_SPEED_COEF = 0.5f;
    
    [SerializeField]
    private float m_accel;
    [SerializeField]
    private Vector3 m_force;
    [SerializeField]
    private Vector3 m_torque;
    [SerializeField]
    private Vector3 m_reflect;
    [SerializeField]
    private Vector3 m_correct;
    [SerializeField]
    private int m_move_limit_time;
    [SerializeField]
    private float m_remain_move_time;

    public override Vector3 Force{
        get { return m_force;}
        set { m_force = value;}
    }
    public override Vector3 Reflect{
        get { return m_reflect;}
        set { m_reflect = value;}
    }
    public override Vector3 Correct{
        get { return m_correct;}
        set { m_correct = value;}
    }
    
    //-----------------------------------
	// 初期化
	//-----------------------------------
    public override void Load() {
        base.Load();
    }

	public override void Init() {
        base.Init();
        m_move_limit_time = Mathf.FloorToInt( BaseDataManager.GetDefineData( DefineDataType.SHIP_MOVE_LIMIT_TIME ) ); // Excelの値は一旦フレームで持ちます。
    }

    //-----------------------------------
	// 更新
	//-----------------------------------
    public override void Exec() {
        if( Time.timeScale <= 0f ){
            return;
        }

        if( IsMove ){
            // The countdown only runs while moving, and MoveToTarget refills it.
            m_remain_move_time -= BtlFunc.GetFrameTime();
        }

        // Order matters: Move adds this update's steering force before ApplyForce decays and
        // applies the total.
        Move();

        ApplyForce();

        ApplyTorque();
    }
    
    public override void MoveToTarget( Vector3 target_pos ) {
        ClearStartRot();
        m_target_pos = target_pos;

        // Initial kick of accel × frame time × 0.5 toward the target, added to the force that is
        // applied in the next ApplyForce.
        AddForce( (m_target_pos-ShipPos).normalized * CalcStartSpeed(m_accel) );

        // Converts the frame limit to seconds, so it can be counted down with frame time.
        m_remain_move_time = BtlFunc.ChangeFrame2Sec( m_move_limit_time, BtlDef.EXCEL_FRAME_RATE );
        m_state = MoveState.Move;
    }

    public override void Stop() {
        m_clash_tgt_ship = null;
        m_remain_move_time = 0f;
        m_state = MoveState.Stop;
        CallEventStop();
    }

    public override void SetAccelration( float accel ) {
        // The stored value is 0.62 of what callers pass.
        m_accel = accel * ACCEL_COEF;
    }

    public override void AddVelocity( Vector3 velocity ) {
        // Velocity is scaled by frame time to turn it into a per-update displacement.
        m_force += velocity * BtlFunc.GetFrameTime() * ADD_VELO_COEF;
    }

    public override void AddForce( Vector3 force, ForceMode mode=ForceMode.Acceleration ) {
        m_force += force;
    }

    public override void AddTorque( Vector3 torque, ForceMode mode=ForceMode.Acceleration ) {
        m_torque += torque;
    }

    public override bool IsArrived( Vector3 dir ) {
        if( m_clash_tgt_ship != null && m_clash_tgt_ship.IsLive() ){
            return false;
        }

        bool arrive = dir.sqrMagnitude < ARIVE_RANGE * ARIVE_RANGE;

        return arrive;
    }
    
    public override void KeepPos( Vector3 pos ) {
        Vector3 tvec = pos - m_owner.GetShipPosition();
        if( tvec.sqrMagnitude > 25f ) {
            // Beyond 5 units, adds 5 × 5 × dt² toward pos. It then applies the accumulators
            // itself.
            AddForce( tvec.normalized * 5f * CalcAccel( 5f ) );
        }

        ApplyForce();

        ApplyTorque();
    }
    
    public override void Freeze() {
        // Clears both accumulators, so no leftover push or spin carries over after freezing.
        Stop();
        m_force = Vector3.zero;
        m_torque = Vector3.zero;
    }

    //-----------------------------------
	// private
	//-----------------------------------
    private void Move()
    {
        Vector3 dir_vec = m_target_pos - ShipPos;
        RotateSmothly( dir_vec );

        // Stop does not end this call; the steering force below is still added in the same update.
        if( IsArrived(dir_vec) || IsMoveLimitTimeOver() ) {
            Stop();
        }

        // CalcAccel gives accel × dt²; accel 10 at dt 0.02 adds 0.004 units.
        AddForce( dir_vec.normalized * CalcAccel( m_accel ) );
    }

    private void ApplyForce()
    {
        if( m_force.sqrMagnitude > 0f ){
            float friction = IsMove ? BtlDef.SHIP_DYNAMIC_FRICTION : BtlDef.SHIP_STATIC_FRICTION ;
            // Friction is raised to the power TIME_SPEED; a base of 0.9 with exponent 2 scales the
            // force by 0.81 each update.
            m_force *= CalcFriction( friction );

            // The decayed force is used directly as this update's displacement in world units.
            transform.position += m_force;
        }
    }

    private void ApplyTorque()
    {
        if( m_torque.sqrMagnitude > 0f ){
            float friction = IsMove ? BtlDef.SHIP_DYNAMIC_FRICTION_ROT : BtlDef.SHIP_STATIC_FRICTION_ROT ;
            m_torque *= CalcFriction( friction );
            
            // Transform.Rotate takes Euler degrees in local space, and the torque decays the same
            // way as the force.
            transform.Rotate( m_torque );
        }
    }

    private float CalcStartSpeed( float speed )
    {
        return speed * BtlFunc.GetFrameTime() * START_SPEED_COEF;
    }

    private float CalcAccel( float speed)
    {
        float time = BtlFunc.GetFrameTime();
        return speed * time * time;
    }

    private float CalcFriction(float base_friction)
    {
        return Mathf.Pow( base_friction, BtlDef.TIME_SPEED );
    }

    private bool IsMoveLimitTimeOver()
    {
        // A limit below one frame means no time limit, so only arrival ends the move.
        if( m_move_limit_time < 1f ){
            return false;
        } else {
            bool is_over = m_remain_move_time <= 0f;
            return is_over;
        }
    }
}
