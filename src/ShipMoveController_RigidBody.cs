/*
 * Moves a ship with Unity's Rigidbody physics. MoveToTarget stores the target, seeds a starting
 * velocity and enters the move state. Each Exec then pushes the body toward the target and turns
 * it gradually. When it arrives or IsAtkForward rejects the direction, Stop raises the stop event.
 * While moving, contact with another ship controller applies a repulsion through a delegate. Init
 * chooses that delegate from the ship data's push flag, and Stop resets it to the plain version.
 * Both the start speed and the per-update force scale with m_accel, so with 0 the ship does not
 * head toward the target.
 */
using UnityEngine;
using System;

public class ShipMoveController_RigidBody : ShipMoveController
{
    /// <summary>
    /// Holds either ApplyClashForce or ApplyClashForceByPushType, chosen in Init.
    /// </summary>
    private System.Action<ShipMoveController, ShipMoveController> ExecApplyClashForce;

    private float  m_accel;
    
    //-----------------------------------
	// 初期化
	//-----------------------------------
    public override void Load() {
        base.Load();
    }

	public override void Init() {
        m_state = MoveState.Stop;
        m_target_pos = Vector3.zero;
        m_start_rot = Quaternion.identity;
		m_rot_t = 0f;
		m_clash_tgt_ship = null;

        // A push flag of 1 selects the one-sided push variant.
        if( m_owner.m_cl_ship_data.push == 1 ){
            ExecApplyClashForce = ApplyClashForceByPushType;
        } else {
            ExecApplyClashForce = ApplyClashForce;
        }
    }

    //-----------------------------------
	// 更新
	//-----------------------------------
    public override void Exec() {
        if (IsMove) {
            Move();
        }
    }
    
    public override void MoveToTarget( Vector3 target_pos ) {
        m_target_pos = target_pos;
        ClearStartRot();

        // GetStartSpeed reads m_target_pos, so the target must be stored first, as above.
        GetComponent<Rigidbody>().velocity = GetStartSpeed();
        m_state = MoveState.Move;
    }

    public override void Stop() {
        m_clash_tgt_ship = null;
        m_state = MoveState.Stop;
        CallEventStop();

        // After the first stop the plain push is used until Init runs again, whatever the push
        // flag was.
        ExecApplyClashForce = ApplyClashForce;
    }

    public override void SetAccelration( float accelration ) {
        m_accel = accelration;
    }

    public override void AddVelocity( Vector3 velocity ) {
        GetComponent<Rigidbody>().velocity += velocity;
    }

    public override void AddForce( Vector3 force, ForceMode mode=ForceMode.Acceleration ) {
        GetComponent<Rigidbody>().AddForce( force, mode );
    }

    public override void AddTorque( Vector3 torque, ForceMode mode=ForceMode.Acceleration ) {
        GetComponent<Rigidbody>().AddTorque( torque, mode );
    }

    public override bool IsArrived( Vector3 dir ) {
        // While a live clash target is set, the ship never counts as arrived.
        if( m_clash_tgt_ship != null && m_clash_tgt_ship.IsLive() ){
            return false;
        }
        // Squared compare against 2 units: a remaining length of 1.9 gives 3.61 < 4 and counts as
        // arrived.
        bool arrive = dir.sqrMagnitude < ARIVE_RANGE * ARIVE_RANGE;

        return arrive;
    }

    public override void KeepPos( Vector3 pos ) {
        // Only corrects when nearly still, at a speed of about 0.32 or less (0.1 squared), so it
        // does not fight an ongoing move.
        if(GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.1f) {
            return;
        }

        Vector3 tvec = Vector3.zero;
        tvec = pos - m_owner.GetShipPosition();
        // Beyond 5 units (25 squared), pushes with an acceleration of 5 toward pos.
        if(tvec.sqrMagnitude > 25f) {
            AddForce( tvec.normalized * 5.0f );
        }
    }
    
    public override void Freeze() {
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }

    //-----------------------------------
	// private
	//-----------------------------------
	private void OnCollisionEnter( Collision collision ) {
		// Forwards to the stay handler, so the first contact frame also pushes.
		OnCollisionStay( collision );
	}

    private void OnCollisionStay(Collision collision) {
        // A stationary ship applies no clash push itself; only a moving one does.
        if( !IsMove ) {
			return;
		}

        ShipMoveController opp_move = collision.gameObject.GetComponent<ShipMoveController>();
        if( opp_move != null ){
            ExecApplyClashForce( this, opp_move );
        }
        
    }

    private void ApplyClashForce(ShipMoveController ship1, ShipMoveController ship2)
    {
        // vec_tgt runs from ship1 to ship2 and is not normalized, so the push grows with the
        // distance between centers.
        Vector3 vec_tgt = ship2.transform.position - ship1.transform.position;
        Vector3 nml_vec_tgt = vec_tgt.normalized;

        Vector3 vec_right_nml = new Vector3();
        // Swaps the x and z of the unit direction to form the side offset.
        vec_right_nml.x = nml_vec_tgt.z;
        vec_right_nml.z = nml_vec_tgt.x;

        nml_vec_tgt.x = Mathf.Abs(nml_vec_tgt.x);
        nml_vec_tgt.z = Mathf.Abs(nml_vec_tgt.z);

        float cross_z = Vector3.Dot(vec_right_nml,  nml_vec_tgt);

        float chk_dist = 1f;

        // Example: direction (1,0,0) gives a side vector of (0,0,1) and cross_z 0. Mathf.Sign(0)
        // is 1, so the offset (0,0,1) is added.
        if( Mathf.Abs(cross_z) < chk_dist )
        {
            Vector3 vec_add= vec_right_nml * (Mathf.Sign(cross_z) * chk_dist);

            nml_vec_tgt.x += vec_add.x;
            nml_vec_tgt.z += vec_add.z;

            vec_tgt.x += vec_add.x;
            vec_tgt.z += vec_add.z;
        }

        Vector3 force_vec = new Vector3();
        // Continuing the example with vec_tgt (3,0,0), which becomes (3,0,1) and nml (1,0,1):
        // ship1 gets (-6,0,-2) and ship2 gets (6,0,2), pushing them apart. Y is never set, so
        // forces stay flat.
        force_vec.x = vec_tgt.x * -nml_vec_tgt.x * REPULSIVE_FORCE;
        force_vec.z = vec_tgt.z * -nml_vec_tgt.z * REPULSIVE_FORCE;

        Vector3 force_vec_opp = new Vector3();
        force_vec_opp.x = vec_tgt.x * nml_vec_tgt.x * REPULSIVE_FORCE;
        force_vec_opp.z = vec_tgt.z * nml_vec_tgt.z * REPULSIVE_FORCE;

        ship1.AddForce( force_vec );
		ship2.AddForce( force_vec_opp );
    }

    private void ApplyClashForceByPushType( ShipMoveController ship1, ShipMoveController ship2 )
    {
        // Ships of the same player do not push each other in this mode.
        if( ship1.m_owner.m_pl_idx == ship2.m_owner.m_pl_idx ){
            return;
        }

        Vector3 vec_tgt = ship2.transform.position - ship1.transform.position;
        Vector3 nml_vec_tgt = vec_tgt.normalized;

        Vector3 vec_right_nml = new Vector3();
		vec_right_nml.x = nml_vec_tgt.z;
		vec_right_nml.z = nml_vec_tgt.x;

		nml_vec_tgt.x = Mathf.Abs(nml_vec_tgt.x);
		nml_vec_tgt.z = Mathf.Abs(nml_vec_tgt.z);

		float cross_z = Vector3.Dot(vec_right_nml,  nml_vec_tgt);

		float chk_dist = 1f;

		if( Mathf.Abs(cross_z) < chk_dist ) {
			Vector3 vec_add= vec_right_nml * (Mathf.Sign(cross_z) * chk_dist);

			nml_vec_tgt.x += vec_add.x;
        	nml_vec_tgt.z += vec_add.z;

			vec_tgt.x += vec_add.x;
			vec_tgt.z += vec_add.z;
		}

		Vector3 force_vec = new Vector3();
		force_vec.x = vec_tgt.x * -nml_vec_tgt.x * REPULSIVE_FORCE;
		force_vec.z = vec_tgt.z * -nml_vec_tgt.z * REPULSIVE_FORCE;

		Vector3 force_vec_opp = new Vector3();
		force_vec_opp.x = vec_tgt.x * nml_vec_tgt.x * REPULSIVE_FORCE;
		force_vec_opp.z = vec_tgt.z * nml_vec_tgt.z * REPULSIVE_FORCE;

        
        // Only ship2 is pushed. Its x push is cut to a tenth and its z push is raised fivefold,
        // and it gets a fixed spin of 2 about the up axis. The calling ship gets no force.
        force_vec_opp.x *= 0.1f;
        force_vec_opp.z *= 5f;

		ship2.AddForce( force_vec_opp );

        const float TORQUE = 2f;
        ship2.AddTorque( Vector3.up * TORQUE );
    }

    private void Move()
    {
        Vector3 dir_vec = m_target_pos - ShipPos;

        // Order matters: arrival stops first. A direction that IsAtkForward rejects also stops the
        // move rather than steering toward it.
        if( IsArrived(dir_vec) ) {
            Stop();
        } else if ( m_owner.IsAtkForward(dir_vec) ) {
            AddForce( dir_vec.normalized * m_accel );
            RotateSmothly( dir_vec );
        } else {
            Stop();
        }
    }

    private Vector3 GetStartSpeed()
    {
        // Starts at 30% of the acceleration value along the target direction; m_accel 10 gives a
        // speed of 3.
        Vector3 start_speed = (m_target_pos - ShipPos).normalized * m_accel * 0.3f;
        return start_speed;
    }
}
