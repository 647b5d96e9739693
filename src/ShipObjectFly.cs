/*
 * Makes a ship object trail a point on its original parent using damped velocity. Load remembers
 * that parent as the follow target and fetches the fly data. Init, only in a battle, moves the
 * object under a fresh root in the battle world and snaps the root to the target. Each allowed
 * Exec accelerates the root toward the target while it is beyond the stop range, matches its yaw,
 * then applies friction and velocity.
 */
using UnityEngine;

/// <summary>
/// 船の一部オブジェクトから追従して飛ぶ。
/// </summary>
public class ShipObjectFly : ShipObjectComponent
{
    [SerializeField]
    private int m_obj_fly_id;
    [SerializeField]
    private ShipObjectFlyData m_obj_fly_data;

    // フライデータ
    [SerializeField]
    private float m_accel; // 加速度
    [SerializeField]
    private float m_friction; // 移動時の摩擦
    [SerializeField]
    private float m_stop_range; // 近づきすぎ防止用の停止距離
    [SerializeField]
    private Vector3 m_offset_pos; // 出現位置のオフセット
    [SerializeField]
    private Vector3 m_velocity; // 加速時の移動量

    private Transform m_root_node; // 常に追従する親ノード
    private Transform m_target_node; // 追従先

    private bool m_move; // 移動中か？
    private Matrix4x4 m_offset_mat; // 位置オフセット保存用行列

    /// <summary>
    /// Multiplies the target's local-to-world matrix by the offset translation and reads column 3.
    /// With an offset of (0,1,0), this gives the point one unit above the target in its own axes,
    /// so the point turns with the target.
    /// </summary>
    private Vector3 TargetPos
    {
        get { return (m_target_node.localToWorldMatrix * m_offset_mat).GetColumn(3); }
    }

    public override void Load()
    {
        base.Load();

        // Must run before Init reparents this transform, because at this moment the parent is the
        // follow target.
        m_target_node = transform.parent;

        m_obj_fly_data = DataTableManager.GetData<ShipObjectFlyData>(m_ship_obj_data.fly_id);
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);

        //バトル外では生成しない
        if (!BtlMain.GetBtlMain())
        {
            return;
        }

        m_accel = m_obj_fly_data.accel;
        m_friction = m_obj_fly_data.friction;
        // Squared so IsStopRangeOver can compare against sqrMagnitude without a square root; a
        // range of 2 is stored as 4.
        m_stop_range = m_obj_fly_data.stop_range * m_obj_fly_data.stop_range; // 最適化のために2乗値を保存する
        m_offset_pos.Set(m_obj_fly_data.offset_x, m_obj_fly_data.offset_y, m_obj_fly_data.offset_z);

        // オフセット値を行列で保存しておく
        m_offset_mat = Matrix4x4.identity;
        m_offset_mat.SetTRS(m_offset_pos, Quaternion.identity, Vector3.one);

        // root_nodeのセットアップ
        var root_obj = new GameObject(name + "_fly_");
        m_root_node = root_obj.transform;
        // The root hangs off the battle world instead of the ship, so ship movement no longer
        // carries this object and only Exec moves it.
        m_root_node.parent = BtlMain.GetBtlMain().m_btl_world.transform;
        m_root_node.localPosition = Vector3.zero;
        m_root_node.localScale = Vector3.one;
        m_root_node.localRotation = Quaternion.identity;

        // 自分をroot_nodeの子にして初期化する
        transform.parent = m_root_node.transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        // 瞬間移動
        m_root_node.position = this.TargetPos;
        m_root_node.rotation = m_target_node.rotation;

        m_move = false;
    }

    public override void Exec()
    {
        if (Time.timeScale <= 0) { return; }

        // バトル系統でないと処理を止める
        var mode = BtlMain.GetBtlMain().m_mode;
        if (m_ship_obj_data.ship_obj_type == SHIP_OBJ_TYPE.DECOY)
        {
            // デコイはラウンド間も処理を続ける
            switch (mode)
            {
                case BATTLE_MODE.BATTLE:
                case BATTLE_MODE.NEXT_ROUND_LOOP:
                    break;
                default:
                    return;
            }
        }
        else
        {
            if (mode != BATTLE_MODE.BATTLE) { return; }
        }

        // ターゲット位置から距離と向きを求める
        Vector3 dist = this.TargetPos - m_root_node.position;
        m_move = this.IsStopRangeOver(dist);

        // 移動中なら
        if (m_move)
        {
            // 加速する
            this.AddForce(dist.normalized * this.CalcAccel(m_accel));

            // 船の回転と同期
            Vector3 tr = m_target_node.rotation.eulerAngles;
            m_root_node.rotation = Quaternion.Euler(0, tr.y, 0);
        }

        // Runs even inside the stop range, so leftover velocity keeps decaying by friction and the
        // object glides to rest.
        this.ApplyVelocity();
    }

    /// <summary>
    /// 移動量・摩擦の計算
    /// </summary>
    private void ApplyVelocity()
    {
        if (m_velocity.sqrMagnitude > 0.0f)
        {
            m_velocity *= CalcFriction(m_friction);
            m_root_node.position += m_velocity;
        }
    }

    /// <summary>
    /// 移動量の追加
    /// </summary>
    /// <param name="force"></param>
    private void AddForce(Vector3 force)
    {
        m_velocity += force;
    }

    /// <summary>
    /// 追従先との距離が停止距離を超えているか
    /// </summary>
    private bool IsStopRangeOver(Vector3 dist)
    {
        return dist.sqrMagnitude > m_stop_range;
    }

    /// <summary>
    /// 時間・倍速切り替え対応の加速度の計算
    /// </summary>
    /// <param name="accel"></param>
    /// <returns></returns>
    private float CalcAccel(float accel)
    {
        float change_time = BtlFunc.GetFrameTime(false);
        // Scaled by frame time squared: with accel 0.5 and frame time 2, one step adds 0.5*2*2 = 2
        // to the velocity.
        return accel * change_time * change_time;
    }

    /// <summary>
    /// 時間・倍速切り換えに対応
    /// </summary>
    /// <param name="base_friction"></param>
    /// <returns></returns>
    private float CalcFriction(float base_friction)
    {
        // Raises friction to the power BtlDef.TIME_SPEED. With friction 0.9 and an exponent of 2,
        // velocity keeps 0.81 per step.
        return Mathf.Pow(base_friction, BtlDef.TIME_SPEED);
    }
}
