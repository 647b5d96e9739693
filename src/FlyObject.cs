/*
 * Runs one projectile: Load binds a fly-table row and an optional model once, Init resets per-shot
 * state, SetFlyData arms a shot in WAIT, and the owner then calls Exec every frame. Exec counts
 * down the wait, calls StartFly to choose a start position and initial speed by fly_type and spawn
 * up to FLY_EFFECT_COUNT effects, then in PLAY steps speed (homing, acceleration), moves the
 * transform, sweeps the field for ocean or ship contact, and tests attack hits against battle
 * objects. The shot reaches END through life expiry, a forced or counted hit, or cancellation, and
 * the bomb types then spawn follow-up projectiles through the fly manager from the stored owner,
 * target and landing data. Table frame counts become seconds through ChangeFrame2Sec with
 * EXCEL_FRAME_RATE, and every timer falls by GetFrameTime(m_no_time_stop).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/** 飛び道具.
* 挙動が複雑になってきたので、もっと一般的なものを作りました。
* とりあえず、モデルを一つ持つ仕様になっているので、
* パーティクルしか出さない場合でも、ダミーのモデルを作ってください。
*/
public class FlyObject : MonoBehaviour
{
    /** エフェクトの数 */
    public const int FLY_EFFECT_COUNT = 3;

	/** 待機時間終了前にショットが途切れた時に出るエフェクト */
	private const int EFF_PIRCE_GUARD = 272;

	/** 場存在しているフラグ */
    public FLY_FLAG m_flag;

    /** 発射元の攻撃データ */
    public AttackData m_attack_data;

    /** 飛び道具ID */
    public int m_fly_id;

    /** モデル */
    public CModelBase m_model_base = null;
    /** パーティクルエフェクト配列 */
    public int[] m_eff_idx;
    /** パーティクルエフェクト配列 */
    public int[] m_eff_uniq;

    /** 発射した主のプレイヤーインデックス */
    public int m_owner_pl_idx;

    /** 発射元のオブジェクト */
    public BtlObject m_owner;
    
    /** チャラの場合はこっちも持つ */
    public CharaHero m_owner_chara;

    /** 寿命 */
    public float m_life;
    /** 経過秒数 */
    public float m_sec;

    /** ショット待機時間 */
    public float m_wait_time;

    /** 表示OFF */
    public float m_wait_draw_off_time;

    /** 現在の速度 */
    public Vector3 m_speed;

    /** 現在の加速度 */
    public Vector3 m_accel;

    /** クォータニオン */
    public Quaternion m_qua;
    /** 回転値 */
    public float m_rot_y;
    /** 拡縮率 */
    public float m_scale;
    /** ヒット回数 */
    public int m_hit_count;

    /** ホーミング時間 */
    public float m_homing_time;
    /** ホーミング開始待ち */
    public float m_homing_wait;
    /** ホーミング角度 */
    public float m_now_ho_kaku;

    /** ランダム回転 追加回転値 */
    public float m_add_rot_y;

    /** (自分を含め)当たりがなくなるまでの猶予時間 */
    public float m_coli_off_timer;

	/** ターゲットオブジェクト */
    public BtlObject m_tgt_btl_obj;

	/** AttackUniqID */
	public int m_attack_uniq;

	/** MotionUniqID */
	public int m_motion_uniq;

	/** ターゲットタップ位置 */
    public Vector3 m_tgt_tap_pos;

    /** カメラモーション待ち */
    public float m_cam_mot_wait;

    /** カメラモーションが終了したか */
    public bool m_cam_mot_end;

    /** 飛び道具情報 */
    public AttackFlyData m_fly_data = null;

    /** 着弾点オフセット座標 */
    public Vector3 m_randing_offset_pos;
    /** 着弾点オフセット角度 */
    public float m_randing_offset_roty;

    /** ヒットした船 */
    public Ship m_hit_ship = null;

    /** ターゲットのプレートタップ座標 */
    public int m_tap_pl_idx;
    /** ターゲットのプレートタップ座標 */
    public int m_tap_ship_idx;
    /** ターゲットのプレートタップ座標 */
    public int m_tap_cell_idx;

    /** 止まっていても動作する */
    public bool m_no_time_stop;

    /** エフェクト管理 */
    public BtlEffect m_btl_effect;

    /** エフェクトの親ノード */
    public Transform m_eff_node_trans;

    /** ヒット判定情報のインスタンス */
    public HitBtlObjectGetData m_last_hit_get_data;

	/** BtlMain側で転送するのでXYZをセットしない */
	public bool m_no_set_pos;

	/** モデルを読み込みます */
	public void Load(int owner_pl_idx, int fly_id, GameObject mdl_prefab)
    {
        // Stays inactive until SetFlyData switches it on, so a loaded but unused projectile is
        // neither rendered nor updated by Unity.
        gameObject.SetActive(false);
        m_fly_id = fly_id;
        m_owner_pl_idx = owner_pl_idx;

        m_eff_node_trans = null;
        // Every later method reads m_fly_data, so Load has to run before Init, SetFlyData or Exec.
        m_fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
        // A model name of "none" loads no model and leaves the effect node null, so the effect
        // position and rotation getters fall back to this object's own transform.
        if (m_fly_data.mdl != "none")
        {
            m_model_base = new CModelBase();
            m_model_base.Load(mdl_prefab, transform);
            // The node name "vector" uses this object's transform as the effect node. Any other
            // name except "none" is looked up inside the loaded model, and a failed lookup leaves
            // it null and gives the same fallback.
            if (m_fly_data.eff_node == "vector")
            {
                m_eff_node_trans = transform;
            } else
            if (m_fly_data.eff_node != "none")
            {
                m_eff_node_trans = m_model_base.GetNodeTransform(m_fly_data.eff_node);
            }
        }

        // Both arrays exist only after Load. Init writes -1 into them, so Init must follow Load.
        m_eff_idx = new int[FLY_EFFECT_COUNT];
        m_eff_uniq = new int[FLY_EFFECT_COUNT];

        // A single instance is overwritten for each hit entry in AttackFlyCollision instead of
        // allocating one per check.
        m_last_hit_get_data = new HitBtlObjectGetData();
    }

    /** モデルを解放 */
    public void Release()
    {
        // Undoes Load. The model is released only when the row named one, and the row is read
        // here, so Load must have run first.
        if (m_fly_data.mdl != "none")
        {
            m_model_base.Release();
            m_model_base = null;
        }
        // After this, any method that reads m_fly_data cannot run until Load is called again.
        m_fly_data = null;

        gameObject.SetActive(false);
        m_fly_id = 0;
        // -1 is the same no-player value used for the tap indices.
        m_owner_pl_idx = -1;
    }

    /** 初期化 */
    public void Init()
    {
        // NONE makes both IsCalc and IsAttackCalc false, so the owner leaves this object idle
        // until SetFlyData moves it to WAIT.
        m_flag = FLY_FLAG.NONE;
        for (int i = 0; i < FLY_EFFECT_COUNT; ++i)
        {
            // The -1 pairs stay until StartFly's SetEffect fills them by ref. A shot that ends
            // before StartFly, for example through CancelWaitFlyData during WAIT, passes these -1
            // values to the effect manager's EndEffect.
            m_eff_idx[i] = -1;
            m_eff_uniq[i] = -1;
        }
        m_life = 0.0f;
        m_wait_time = 0.0f;
        m_wait_draw_off_time = 0;
        m_speed = Vector3.zero;
        m_accel = Vector3.zero;
        m_qua = Quaternion.identity;
        m_rot_y = 0.0f;
        m_scale = 1.0f;
        m_hit_count = 0;
        m_homing_time = 0.0f;
        m_homing_wait = 0.0f;
        m_now_ho_kaku = 0.0f;
        m_add_rot_y = 0.0f;
        m_coli_off_timer = 0.0f;
        m_sec = 0.0f;
        m_tgt_btl_obj = null;
		// -1 until SetFlyData assigns a fresh uniq for the shot.
		m_attack_uniq = -1;
        m_cam_mot_wait = 0.0f;
        m_cam_mot_end = false;
        // SetFlyData overwrites this from its no_time_stop argument.
        m_no_time_stop = true;

        m_randing_offset_pos = Vector3.zero;
        m_hit_ship = null;
        m_btl_effect = null;

        m_tap_pl_idx = -1;
        m_tap_ship_idx = -1;
        m_tap_cell_idx = -1;

        m_owner_chara = null;

		m_no_set_pos = false;
	}

    /* ローカル座標取得 */
    public Vector3 GetPosition()
    {
        // Returns the world-space transform position.
        return transform.position;
    }

    /* ローカルクォータニオン取得 */
    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    /** エフェクトのノード座標を取得する */
    public Vector3 GetEffNodePos()
    {
        // Uses the node found by Load, if any. Otherwise it uses this object's own position, as
        // when the model is "none", eff_node is "none" or the node lookup failed.
        if (m_eff_node_trans != null)
        {
            return m_eff_node_trans.position;
        }
        return GetPosition();
    }

    /** エフェクトのノードクォータニオンを取得する */
    public Quaternion GetEffNodeRotation()
    {
        // Same fallback rule as GetEffNodePos, for rotation.
        if (m_eff_node_trans != null)
        {
            return m_eff_node_trans.rotation;
        }
        return GetRotation();
    }

    /* 飛び道具情報をセットする */
    public void SetFlyData(BtlObject owner, CharaHero owner_chara,
        AttackData attack_data, int attack_motion_uniq, Vector3 _pos, float _rot_y, bool no_time_stop,
        BtlObject tgt_object, Ship tgt_ship, Vector3 tgt_tap_pos, Vector3 offset_pos, float rot_y = 0.0f,
		bool no_set_pos = false)
    {
        m_owner = owner;
        m_owner_chara = owner_chara;
        m_attack_data = attack_data;
        // Only a provisional start position. StartFly may move the object again through
        // SetPosition and GetFlyStartPos.
        transform.position = _pos;
        m_rot_y = _rot_y;

        // In WAIT, Exec counts m_wait_time down before StartFly runs.
        m_flag = FLY_FLAG.WAIT;
        // Each table frame count in this method goes through ChangeFrame2Sec with
        // EXCEL_FRAME_RATE, because every timer is decremented in seconds by GetFrameTime.
        m_life = BtlFunc.ChangeFrame2Sec(m_fly_data.life, BtlDef.EXCEL_FRAME_RATE);
        // The debug extra wait is added in frames, before the conversion.
        m_wait_time = BtlFunc.ChangeFrame2Sec(m_fly_data.wait + BtlDebugParam.DBGPRM.FLY_ADD_WAIT_TIME, BtlDef.EXCEL_FRAME_RATE);
        // Fixed collision grace of 5 table frames, after which IsCollisionOK returns true. It is
        // decremented only in ExecPlay, so the grace is counted from the start of flight, not from
        // SetFlyData.
        m_coli_off_timer = BtlFunc.ChangeFrame2Sec(5, BtlDef.EXCEL_FRAME_RATE);
        m_cam_mot_wait = BtlFunc.ChangeFrame2Sec(m_fly_data.cam_mot_wait, BtlDef.EXCEL_FRAME_RATE);
        m_cam_mot_end = false;
        m_sec = 0.0f;
        m_hit_count = 0;
        m_tgt_btl_obj = tgt_object;
        m_tgt_tap_pos = tgt_tap_pos;
        m_no_time_stop = no_time_stop;
		m_no_set_pos = no_set_pos;

		// Activated before SetWaitDrawOff on purpose, because that method looks for renderers in
		// children.
		gameObject.SetActive(true);

		// Gives each shot a new attack uniq. AttackFlyCollision combines it with the hit-entry
		// index through GetAttackUniqHit before passing it to CheckAndSetDamageData.
		m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		m_motion_uniq = attack_motion_uniq;

        // The target ship drives the landing point in RevisionTargetPosition and the shake and
        // push in SetShipShakePower and SetShipPushPower.
        m_hit_ship = tgt_ship;
        m_randing_offset_pos = offset_pos;
        m_randing_offset_roty = rot_y;

        m_homing_time = 0.0f;
        // The homing turn limit starts at the table's ho_kaku. CalcFlySpeed multiplies it by
        // ho_gensui on every homing step.
        m_now_ho_kaku = m_fly_data.ho_kaku;
        m_homing_wait = BtlFunc.ChangeFrame2Sec(m_fly_data.ho_wait, BtlDef.EXCEL_FRAME_RATE);

        // The tap player, ship and cell are captured once, at fire time. The player and ship
        // indices are later handed to GUIDE damage in CalcAttackHitTarget.
        if (tgt_ship != null)
        {
            m_tap_pl_idx = tgt_ship.m_pl_idx;
            m_tap_ship_idx = tgt_ship.m_index;
            m_tap_cell_idx = tgt_ship.Grid.GetCellIndex(tgt_tap_pos);
        } else
        {
            m_tap_pl_idx = -1;
            m_tap_ship_idx = -1;
            m_tap_cell_idx = -1;
        }

        // Must come after SetActive(true): GetComponentsInChildren without includeInactive skips
        // inactive objects, so called earlier it would find nothing to hide.
        SetWaitDrawOff(m_fly_data.wait_draw_off);

        // Only shots flagged no_time_stop are registered with the skill manager. StartFly
        // registers their effect and model objects under the same flag.
        if (m_no_time_stop)
        {
            BtlMain.GetBtlMain().m_skill_manager.AddSkillFlyObject(this);
        }
    }

    /** 表示までの待機時間を内部で設定する */
    public void SetWaitDrawOff(int wait_draw_off_time)
    {
        // Renderers are hidden only when the converted time is positive and a model was loaded.
        // Every Renderer under this object is switched off, not only the model's, and ExecDrawOff
        // switches them back on.
        m_wait_draw_off_time = BtlFunc.ChangeFrame2Sec(wait_draw_off_time, BtlDef.EXCEL_FRAME_RATE);
        if (m_wait_draw_off_time > 0.0f && m_model_base != null)
        {
            Renderer[] rend = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rend)
            {
                r.enabled = false;
            }
        }
    }

    /** 呼ばれたら待機中でも強制的に削除する */
    public void CancelWaitFlyData()
    {
        // Ends a shot that is still waiting, or a shot in any state when the table's force_cancel
        // is 1. The end goes through SetLifeEnd, so time-based bombs still spawn.
        if (m_flag == FLY_FLAG.WAIT || m_fly_data.force_cancel == 1)
        {
            SetLifeEnd();
        }
    }

    /* 実行 */
    public void Exec()
    {
        // Both state checks are plain ifs. When ExecWait calls StartFly, the flag is already PLAY
        // and ExecPlay runs in the same call, so the first move happens on the frame the wait
        // ends.
        if (m_flag == FLY_FLAG.WAIT)
        {
            ExecWait();
        }
        if (m_flag == FLY_FLAG.PLAY)
        {
            ExecPlay();
        }
        // IsCalc is tested after the flight step, so a shot that reached END this frame gets no
        // camera step.
        if (IsCalc())
        {
            ExecCameraMotion();
        }
    }

    /** 待機の実行 */
    public void ExecWait()
    {
        // The timer is decremented only while positive. A table wait of 0 plus no debug addition
        // starts the flight on the first Exec.
        if (m_wait_time > 0.0f)
        {
            m_wait_time -= BtlFunc.GetFrameTime(m_no_time_stop);
        }

        // The WAIT check keeps StartFly from running again once the flag has left WAIT.
        if (m_wait_time <= 0.0f && m_flag == FLY_FLAG.WAIT)
        {
            StartFly();
        }

        // The draw-off timer runs during the wait and goes on in ExecPlay, so the hidden time can
        // outlast the wait.
        ExecDrawOff();
    }

    /** 飛ばすのを待つ間はモデルを表示しない */
    public void ExecDrawOff()
    {
        // Counts only while positive, so the renderers are switched back on once, on the frame the
        // timer first reaches zero or below.
        if (m_wait_draw_off_time > 0.0f)
        {
            m_wait_draw_off_time -= BtlFunc.GetFrameTime(m_no_time_stop);
            if (m_wait_draw_off_time <= 0.0)
            {
                if (m_model_base != null)
                {
                    Renderer[] rend = GetComponentsInChildren<Renderer>();
                    foreach (Renderer r in rend)
                    {
                        r.enabled = true;
                    }
                }
            }
        }
    }

    /** 座標をセットする */
    public void SetPosition()
    {
		// When m_no_set_pos is set, the position is left exactly as it is.
		if (m_no_set_pos)
		{
			return;
		}
        // With no owner, the position from SetFlyData is kept.
        if (m_owner != null)
        {
            // Snaps to the owner's wait_node when the table names one, or else to the owner's root
            // position.
            if (m_fly_data.wait_node != BTL_NODE.NONE)
            {
                transform.position = m_owner.GetNodePos(m_fly_data.wait_node);
            }
            else
            {
                transform.position = m_owner.GetPosition();
            }
        }
    }

    /** モデルの移動計算 */
    public void SetModelTrans()
    {
        // Model scale is the table value plus debug additions. Unlike effect scale in StartFly,
        // the owner's hit-range rate is not applied.
        Vector3 scale = Vector3.zero;
        scale.Set(m_fly_data.mdl_sx + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SX, m_fly_data.mdl_sy + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SY, m_fly_data.mdl_sz + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SZ);

        Vector3 tmp_speed = m_speed;
        tmp_speed.y = 0.0f;
        // Pitch comes from vertical speed over horizontal speed. For speed (3,4,0) the horizontal
        // magnitude is 3 and atan2(4,3) is about 0.927 rad, or 53.1°.
        float tmp_speed_d = tmp_speed.magnitude;
        float speed_rot_x = (float)BtlFunc.BtlATan2(m_speed.y, tmp_speed_d);

        Quaternion offset_q = Quaternion.Euler(m_fly_data.rx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RX, m_fly_data.ry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RY, m_fly_data.rz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RZ);
        // The pitch is negated because a positive Euler X in Unity tips the forward axis down. Yaw
        // is m_rot_y, and the table offset rotation is applied after it in local space.
        Quaternion q = Quaternion.Euler(BtlFunc.RADtoDEG(-speed_rot_x),m_rot_y, 0.0f);
        q *= offset_q;

        // Column 3 of a TRS matrix is its translation, so the model is placed exactly on
        // transform.position. offset_q and scale do not move it.
        Matrix4x4 tmp = Matrix4x4.TRS(transform.position, offset_q, scale);
        m_model_base.m_mdl.transform.position = tmp.GetColumn(3);
        m_model_base.m_mdl.transform.rotation = q;
        m_model_base.m_mdl.transform.localScale = scale;
    }

    /** エフェクト座標をセットする */
    public void SetParticleTransPos(int fly_eff_idx)
    {
        // All four SetParticleTrans variants build node * rotation * offset * effectRotation. Its
        // translation equals node position plus rotation applied to (px,py,pz), and they differ
        // only in the rotation used.
        float px = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
        float py = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
        float pz = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
        
        Vector3 pos = Vector3.zero;
        pos.Set(px, py, pz);

        // Euler(0,0,0) is the identity, so here the offset stays on world axes. For node (10,0,5)
        // and offset (0,1,2) the effect lands at (10,1,7).
        Quaternion identify_q = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        float prx = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
        float pry = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
        float prz = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;

        Quaternion eff_q = Quaternion.Euler(prx, pry, prz);

        Vector3 eff_node_pos = GetEffNodePos();

        Matrix4x4 eff_mx = Matrix4x4.TRS(Vector3.zero, eff_q, Vector3.one);
		Matrix4x4 owner_mx = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
		Matrix4x4 owner_rot_mx = Matrix4x4.TRS(Vector3.zero, identify_q, Vector3.one);
		Matrix4x4 node_mx = Matrix4x4.TRS(eff_node_pos, Quaternion.identity, Vector3.one);

		Matrix4x4 tmp = node_mx * owner_rot_mx * owner_mx * eff_mx;
        Vector3 tmp_pos = tmp.GetColumn(3);

        // The final rotation is just the table's prx/pry/prz rotation.
        Quaternion q = identify_q * eff_q;

        BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], tmp_pos, q);
    }

    /** エフェクト座標をセットする */
    public void SetParticleTransPosRotY(int fly_eff_idx)
    {
        float px = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
        float py = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
        float pz = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;

        Vector3 pos = Vector3.zero;
        pos.Set(px, py, pz);

        // Yaw-only rotation: the offset turns with the flight direction. With m_rot_y 90, offset
        // (0,0,2) becomes (2,0,0), so node (10,0,5) gives (12,0,5).
        Quaternion qua = Quaternion.Euler(0.0f, m_rot_y, 0.0f);

        float prx = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
        float pry = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
        float prz = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;

        Quaternion eff_q = Quaternion.Euler(prx, pry, prz);

        Vector3 eff_node_pos = GetEffNodePos();

        Matrix4x4 eff_mx = Matrix4x4.TRS(Vector3.zero, eff_q, Vector3.one);
		Matrix4x4 owner_mx = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
		Matrix4x4 owner_rot_mx = Matrix4x4.TRS(Vector3.zero, qua, Vector3.one);
		Matrix4x4 node_mx = Matrix4x4.TRS(eff_node_pos, Quaternion.identity, Vector3.one);

		Matrix4x4 tmp = node_mx * owner_rot_mx * owner_mx * eff_mx;
        Vector3 tmp_pos = tmp.GetColumn(3);

        // The effect rotation is the table rotation applied on top of the flight yaw.
        Quaternion q = qua * eff_q;

        BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], tmp_pos, q);
    }

    /** エフェクト座標をセットする */
    public void SetParticleTransPosRot(int fly_eff_idx)
    {
        float px = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
        float py = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
        float pz = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;

        Vector3 pos = Vector3.zero;
        pos.Set(px, py, pz);

        // Pitch is found the same way as in SetModelTrans, so the offset also tilts with climb or
        // dive.
        Vector3 tmp_speed = m_speed;
        tmp_speed.y = 0.0f;
        float tmp_speed_d = tmp_speed.magnitude;
        float speed_rot_x = (float)BtlFunc.BtlATan2(m_speed.y, tmp_speed_d);

        // Rotation has pitch from speed and yaw from m_rot_y, with no roll.
        Quaternion qua = Quaternion.Euler(BtlFunc.RADtoDEG(-speed_rot_x), m_rot_y, 0.0f);

        float prx = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
        float pry = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
        float prz = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;

        Quaternion eff_q = Quaternion.Euler(prx, pry, prz);

        Vector3 eff_node_pos = GetEffNodePos();

        Matrix4x4 eff_mx = Matrix4x4.TRS(Vector3.zero, eff_q, Vector3.one);
		Matrix4x4 owner_mx = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
		Matrix4x4 owner_rot_mx = Matrix4x4.TRS(Vector3.zero, qua, Vector3.one);
		Matrix4x4 node_mx = Matrix4x4.TRS(eff_node_pos, Quaternion.identity, Vector3.one);

		Matrix4x4 tmp = node_mx * owner_rot_mx * owner_mx * eff_mx;
        Vector3 tmp_pos = tmp.GetColumn(3);

        Quaternion q = qua * eff_q;

        BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], tmp_pos, q);
    }

    /** エフェクト座標をセットする */
    public void SetParticleTransMatrix(int fly_eff_idx)
    {
        float px = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
        float py = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
        float pz = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;

        Vector3 pos = Vector3.zero;
        pos.Set(px, py, pz);

        float prx = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
        float pry = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
        float prz = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;

        Quaternion eff_q = Quaternion.Euler(prx, pry, prz);

        Vector3 eff_node_pos = GetEffNodePos();
        // Uses the effect node's full world rotation, so offset and rotation follow the node
        // itself. ExecPlay picks this variant only when a node transform exists.
        Quaternion node_qua = GetEffNodeRotation();

        Matrix4x4 eff_mx = Matrix4x4.TRS(Vector3.zero, eff_q, Vector3.one);
		Matrix4x4 owner_mx = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
		Matrix4x4 owner_rot_mx = Matrix4x4.TRS(Vector3.zero, node_qua, Vector3.one);
		Matrix4x4 node_mx = Matrix4x4.TRS(eff_node_pos, Quaternion.identity, Vector3.one);

		Matrix4x4 tmp = node_mx * owner_rot_mx * owner_mx * eff_mx;
        Vector3 tmp_pos = tmp.GetColumn(3);

        Quaternion q = node_qua * eff_q;

		BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], tmp_pos, q);
    }

    /** 飛んでいるときの処理 */
    public void ExecPlay()
    {
        // A step runs only while life is positive. The frame that finds life at zero or below
        // calls SetLifeEnd instead of moving.
        if (m_life > 0.0f)
        {
            BtlFunc.PROFILE_START("FLY OBJECT 1", BtlFunc.PROFILE_LV_DETAIL);
            
            // All three timers use the same frame time. m_sec is the flight time that
            // IsAttackHitSec checks against each hit entry's window.
            m_life -= BtlFunc.GetFrameTime(m_no_time_stop);
            m_sec += BtlFunc.GetFrameTime(m_no_time_stop);
            m_coli_off_timer -= BtlFunc.GetFrameTime(m_no_time_stop);
            // Speed is updated before moving, so this frame's movement already uses the new speed
            // and yaw.
            CalcFlySpeed();
            ExecDrawOff();
            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

            BtlFunc.PROFILE_START("FLY OBJECT 2", BtlFunc.PROFILE_LV_DETAIL);
            float frame_time = BtlFunc.GetFrameTime(m_no_time_stop);
            
            // Explicit Euler step: with speed (0,0,20) and a frame time of 0.05 s the projectile
            // moves 1 unit along Z.
            Vector3 pos_new = transform.position + (m_speed * frame_time);
            Vector3 pos_old = transform.position;
            transform.position = pos_new;
            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

            BtlFunc.PROFILE_START("FLY OBJECT 3", BtlFunc.PROFILE_LV_DETAIL);
            // Sweeps the segment from the old to the new position. An ocean or ship contact can
            // end the shot here.
            CalcMoveCollision(pos_new, pos_old);

            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
            // Once the field sweep has ended the shot, no attack hits, model update or effect
            // update follow.
            if (m_flag == FLY_FLAG.END)
            {
                /* 消えている */
                return;
            }

            BtlFunc.PROFILE_START("FLY OBJECT 4", BtlFunc.PROFILE_LV_DETAIL);
            // Tests battle-object hits at the new position, after the field sweep.
            AttackFlyCollision();

            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
            BtlFunc.PROFILE_START("FLY OBJECT 5", BtlFunc.PROFILE_LV_DETAIL);
            // Without a loaded model there is nothing to place.
            if (m_model_base != null)
            {
                SetModelTrans();
            }

            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
            BtlFunc.PROFILE_START("FLY OBJECT 6", BtlFunc.PROFILE_LV_DETAIL);
            // Effect slots with id 0 are unused and skipped.
            for (int i = 0; i < FLY_EFFECT_COUNT; ++i )
            {
                if (m_fly_data.eff_id[i] != 0)
                {
                    // MATRIX types use the node's rotation when a node exists, or else the
                    // speed-based pitch and yaw. POS_ROT types use yaw only, and every other type
                    // uses position only.
                    if (m_fly_data.eff_node_type == BTL_NODE_TYPE.MATRIX || m_fly_data.eff_node_type == BTL_NODE_TYPE.MATRIX_SET)
                    {
                        if (m_eff_node_trans == null)
                        {
                            SetParticleTransPosRot(i);
                        } else
                        {
                            SetParticleTransMatrix(i);
                        }
                    } else
                    if (m_fly_data.eff_node_type == BTL_NODE_TYPE.POS_ROT || m_fly_data.eff_node_type == BTL_NODE_TYPE.POS_SET_ROT)
                    {
                        SetParticleTransPosRotY(i);
                    } else {
                        SetParticleTransPos(i);
                    }
                }
            }

            BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

        }
        else
        {
            SetLifeEnd();
        }
    }

    /** カメラモーション */
    public void ExecCameraMotion()
    {
        // Fires at most once per shot, because m_cam_mot_end is set when the animation starts.
        if (m_fly_data.cam_mot_id != BTL_CAM_MOT_ID.NONE && m_cam_mot_end == false)
        {
            // After the delay, the animation starts only when the owner is a player. For other
            // owners nothing fires and the check repeats each frame. m_owner must be set whenever
            // cam_mot_id is not NONE.
            if (m_cam_mot_wait > 0)
            {
                m_cam_mot_wait -= BtlFunc.GetFrameTime(m_no_time_stop);
            } else
            if (BtlFunc.IsPlayer(m_owner.m_pl_idx))
            {
                BtlMain.GetBtlMain().m_btl_camera.SetCameraAnimation(m_fly_data.cam_mot_id);
                m_cam_mot_end = true;
            }
        }

    }

    /** 寿命による終了時処理 */
    public void SetLifeEnd()
    {
        // Ends the shot: the flag blocks further Exec steps and the object is deactivated before
        // its effects are stopped.
        m_flag = FLY_FLAG.END;
        gameObject.SetActive(false);
        EndEffect();

        // Time-based bomb types spawn bom_at_id at the current position. BOM_TIME_HIT is also
        // handled on hit in SetHitCount.
        if (m_fly_data.bom_type == BOM_TYPE.TIME ||
            m_fly_data.bom_type == BOM_TYPE.BOM_TIME ||
            m_fly_data.bom_type == BOM_TYPE.BOM_TIME_HIT)
        {
            SetFlyBom(m_fly_data.bom_at_id);
        }

        // Ends the skill camera only for player owners.
        EndSkillCamera();
    }

    /** エフェクトを終了します */
    public void EndEffect()
    {
        // In test mode the effects are left running.
        if (TestDefine.TEST_MODE) {
            return;
        }
        // Calls EndEffect on all slots, including ones with id 0. SetHitCount and SetHitForceClear
        // skip those and ones already ended.
        for (int i = 0; i < FLY_EFFECT_COUNT; ++i)
        {
            BtlMain.GetBtlMain().m_effect_manager.EndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_fade);
        }
    }

    /** ターゲットの位置を取得する */
    public Vector3 GetTargetPos(BtlObject tgt_obj, OBJ_PART_TYPE tgt_part_type)
    {
        // A null target breaks in debug builds and yields the origin. StartFly calls the target
        // formulas only when m_tgt_btl_obj is set.
        if (tgt_obj != null)
        {
            return tgt_obj.GetPartPos(tgt_part_type);
        }
        BtlFunc.DEBUG_BREAK();
        return Vector3.zero;
    }

    /** 計算式 回転指定。簡易。 */
    public void CalcFlySpeedNormal(out Vector3 speed, Vector3 my_pos, float tate, float yoko, float takasa, float rot_y)
    {
        // tate runs along the yaw, yoko perpendicular to it and takasa straight up. For rot_y 90,
        // sin is 1 and cos is 0, giving speed (tate, takasa, -yoko).
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        speed.x = tate * rot + yoko * rot_z;
        speed.y = takasa;
        speed.z = tate * rot_z - yoko * rot;
    }

    /** 計算式 追尾. */
    public void CalcFlySpeedTarget(out Vector3 speed, ref float rot_y, BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type,
        float tate, float takasa, float ay)
    {
        // The aim point is the target's part named by tgt_part_type, not its root.
        Vector3 tgt_pos = GetTargetPos(tgt_obj, tgt_part_type);
        // Non-negative ay aims in a straight line. Negative ay, the same test as IsHoubutuFly,
        // takes the parabola branch.
        if (ay >= 0.0f)
        {
            float size = BtlDef.FLY_MIN_ROT_X_RANGE;

            /* 発射した側が対象物を向く */
            Vector3 diff = tgt_pos - my_pos;
            // Full 3D distance to the target. It also gates the behind-check below against
            // FLY_MIN_ROT_X_RANGE.
            float squre_d = diff.magnitude;

            /* ある一定の距離はY軸を伏せる */
            if (!BtlFunc.CheckFlyRotXRange(squre_d, diff.y))
            {
                // When CheckFlyRotXRange rejects the pair of distance and height difference, the
                // aim is flattened to the horizontal plane.
                diff.y = 0.0f;
            }

            // Splits tate along the aim into horizontal and vertical parts. For diff (3,4,0) and
            // tate 10, normal (0.6,0.8,0) gives a horizontal 6 and a vertical 8.
            Vector3 normal = diff.normalized;
            Vector3 tmp_speed = normal * tate;
            float tmp_speed_y = tmp_speed.y;
            tmp_speed.y = 0.0f;
            float tmp_speed_d = tmp_speed.magnitude;
            
            float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
            float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
            
            /* Yの累乗を抜いたベクトルから作る。 normal.x や normal.z を使うと
                    * 上下角度の問題で斜めにいくことがある。
                    */
            speed.x = tmp_speed_d * rot;
            // The horizontal direction follows the current rot_y, not the target's bearing. rot_y
            // is passed by ref but is not changed here.
            speed.y = tmp_speed_y;
            speed.z = tmp_speed_d * rot_z;

            // Climb angle against tate. In the example, atan2(8,10) is about 38.7°, which is over
            // 30, so speed.y is clamped to tan(30°)*10, about 5.77.
            float rot_x = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(speed.y, tate));
            float MAX_ROT_DEG = 30.0f;
            float MAX_ROT_RAD = BtlFunc.DEGtoRAD(MAX_ROT_DEG);
            if (rot_x > MAX_ROT_DEG)
            {
                speed.y = (float)BtlFunc.BtlTan(MAX_ROT_RAD) * tate;
            }

            /** あまりに至近距離で射撃すると回転してミサイルの後ろから出てくる
            * 不具合が発生する。
            * 最低限の距離をおいて、一定の方向に飛ばす
            */
            if (squre_d >= size)
            {
                /* ターゲットの角度取得 */
                float now_kakudo = BtlFunc.CalcTargetAngleXZ(diff);

                /* 真後ろだったら真上に飛んでいってしまうので、 90度以内の時だけにしている */
                float kakudo_gap = BtlFunc.CalcKakudoGap(rot_y, now_kakudo);
                // When the target lies more than 90° off the current yaw, horizontal speed is
                // zeroed and only speed.y remains. The check runs only at distances of at least
                // FLY_MIN_ROT_X_RANGE.
                if (kakudo_gap > 90.0f || kakudo_gap < -90.0f)
                {
                    speed.x = 0.0f;
                    speed.z = 0.0f;
                }
            }

        } else
        {
            /* 放物線の法則 */
            float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
            // Horizontal speed tate along the yaw. The vertical start speed comes from
            // CalcHoubutu, which is given tate, ay and both positions.
            float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

            speed.x = tate * rot;
            speed.z = tate * rot_z;
            speed.y = BtlFunc.CalcHoubutu(tate, ay, my_pos, tgt_pos);
        }
    }

    /** 計算式 追尾 角度 */
    public void CalcFlySpeedTargetXZ(out Vector3 speed, ref float rot_y, 
        BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type,
        float tate, float takasa, bool is_naname)
    {
        // Fort and monster battles pass ay 0, which always takes CalcFlySpeedTarget's straight-aim
        // branch. Otherwise the shot flies level along the yaw with takasa, and the target is not
        // read at all.
        if (is_naname)
        {
            CalcFlySpeedTarget(out speed, ref rot_y, tgt_obj, my_pos, tgt_part_type, tate, takasa, 0.0f);
            return;
        } else {
            float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
            float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

            speed.x = tate * rot;
            speed.y = takasa;
            speed.z = tate * rot_z;
        }
    }

    /** 計算式 追尾 回転X対応版 */
    public void CalcFlySpeedTargetRotX(out Vector3 speed, ref float rot_y, out float rot_x,
        BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type,
        float tate, float takasa)
    {
        Vector3 tgt_pos = GetTargetPos(tgt_obj, tgt_part_type);
        float tmp_x = tgt_pos.x - my_pos.x;
        float tmp_y = tgt_pos.y - my_pos.y;
        float tmp_z = tgt_pos.z - my_pos.z;
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        // kyori is the horizontal distance. The returned rot_x is the negated pitch toward the
        // target, which matches the sign convention of SetModelTrans.
        float kyori = (float)BtlFunc.BtlSqrt(tmp_x * tmp_x + tmp_z * tmp_z);
        rot_x = BtlFunc.RADtoDEG((float)BtlFunc.BtlATan2(-tmp_y, kyori));
        float takasa2 = 0.0f;

        // Keeps the slope to the target at horizontal speed tate. For dx 6, dz 8, dy 5 and tate
        // 20, kyori is 10 and speed.y is 10. At kyori 0 it stays 0 and no division happens.
        if (kyori > 0.0f)
        {
            float rate = tmp_y / kyori;
            takasa2 = tate * rate;
        }

        speed.x = tate * rot;
        speed.y = takasa2;
        speed.z = tate * rot_z;
    }

    /** 計算式 特定位置を目指す */
    public void CalcFlySpeedTargetPos(out Vector3 speed, Vector3 my_pos, float offset_tate, float offset_yoko, float tate, float ay, float rot_y)
    {
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        Vector3 tgt_pos = Vector3.zero;
        // The destination is the table offset turned by the yaw with the same formula as
        // CalcFlySpeedNormal, from the launch point. It has no Y offset, so its height is
        // my_pos.y.
        tgt_pos.x = offset_tate * rot + offset_yoko * rot_z;
        tgt_pos.z = offset_tate * rot_z - offset_yoko * rot;

        Vector3 dest_phase = my_pos + tgt_pos;

        // Only the vertical start speed is solved. The horizontal speed is always tate along the
        // yaw.
        float takasa = BtlFunc.CalcHoubutu(tate, ay, my_pos, dest_phase);

        speed.x = tate * rot;
        speed.y = takasa;
        speed.z = tate * rot_z;
    }

    /** ターゲットオーナーを目指す */
    public void CalcFlySpeedTargetOwner(out Vector3 speed, float tate, float takasa, float rot_y)
    {
        // Fixed speed along the yaw. Neither a target nor the owner's position is read.
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
        
        speed.x = tate * rot;
        speed.y = takasa;
        speed.z = tate * rot_z;
    }

    /** ターゲット爆弾 */
    public void CalcFlySpeedTargetBom(out Vector3 speed, Vector3 tgt_tap_pos, Ship hit_ship)
    {
        // The shot is placed on the ship-relative landing point when a ship was hit, or else on
        // the tap point, with zero speed. StartFly skips SetPosition for BOM types, so that start
        // point comes from SetFlyData.
        if (hit_ship != null)
        {
            transform.position = RevisionTargetPosition();
        }
        else
        {
            transform.position = tgt_tap_pos;
        }
        speed = Vector3.zero;
    }

    /** ターゲットタップを目指す */
    public void CalcFlySpeedTargetTap(out Vector3 speed, Vector3 my_pos, Vector3 tgt_tap_pos, float offset_tate, float offset_yoko, float tate, float ay, float rot_y)
    {
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        Vector3 offset_pos = Vector3.zero;
        offset_pos.x = offset_tate * rot + offset_yoko * rot_z;
        offset_pos.z = offset_tate * rot_z - offset_yoko * rot;

        // The destination is the tap position plus the yaw-turned table offset. The vertical speed
        // comes from CalcHoubutu with the given ay.
        Vector3 dest_phase = tgt_tap_pos + offset_pos;

        float takasa = BtlFunc.CalcHoubutu(tate, ay, my_pos, dest_phase);

        speed.x = tate * rot;
        speed.y = takasa;
        speed.z = tate * rot_z;
    }

    /** タップ位置を目指し、ロックタイム経過までの放物線速度計算を行う */
    public void CalcFlySpeedHoubutuLockTime(out Vector3 speed, float time, Vector3 my_pos, Vector3 tgt_pos, float offset_tate, float offset_yoko, float ay, float rot_y)
    {
        float rot_x = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        float tate = 0.0f;
        // CalcHoubutuLockTime returns the vertical speed and writes the horizontal speed into tate
        // from the given time. StartFly passes the remaining m_life and the yaw from before
        // add_ang was added.
        float takasa = BtlFunc.CalcHoubutuLockTime(out tate, time, ay, my_pos, tgt_pos);

        speed.x = tate * rot_x;
        speed.y = takasa;
        speed.z = tate * rot_z;
    }

    /** オーナーモデルのノードトランスを取得する */
    private Transform GetOwnerNodeTrans(String node)
    {
        // Only CharaHero owners have attach nodes, so any other owner yields null.
        CharaHero chara = m_owner as CharaHero;
        Transform node_transform = null;
        if (chara != null)
        {
            /** 暫定的なハードコーディング */
            if (node == "weapon_l")
            {
                // Fixed mapping of names to slots in the owner's node array: weapon_l to 3,
                // weapon_r to 2, chest to 1. Any other name logs a warning and yields null.
                node_transform = chara.m_model_base.m_node_trans[3];
            }
            else if (node == "weapon_r")
            {
                node_transform = chara.m_model_base.m_node_trans[2];
            }
            else if (node == "chest")
            {
                node_transform = chara.m_model_base.m_node_trans[1];
            }
            else
            {
                BtlFunc.DEBUG_WARNING("そのノードは対応していません : " + node);
            }
        }
        // A null result makes GetFlyStartPos keep the current position.
        return node_transform;
    }

    /** 任意の位置にオフセット座標を考慮した位置を返す */
    private Vector3 GetOffsetPos(Vector3 base_pos, Vector3 offset_pos, Quaternion base_qua)
    {
        Matrix4x4 offset_mx = Matrix4x4.TRS(offset_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 owner_rot_mx = Matrix4x4.TRS(Vector3.zero, base_qua, Vector3.one);
		Matrix4x4 owner_mx = Matrix4x4.TRS(base_pos, Quaternion.identity, Vector3.one);
		// Gives base_pos plus base_qua applied to offset_pos. With base at the origin, a yaw of 90
		// and offset (0,0,1), the result is (1,0,0).
		Matrix4x4 tmp = owner_mx * owner_rot_mx * offset_mx;
        Vector3 tmp_pos = tmp.GetColumn(3);
        return tmp_pos;
    }

    /** 開始位置を取得する */
    private Vector3 GetFlyStartPos(AttackFlyData fly_data, Vector3 offset_pos, float rot_y)
    {
        // Default when the attach node cannot be resolved: the current position, which SetPosition
        // may have just moved to the owner.
        Vector3 pos = GetPosition();
        {
			if (m_owner != null)
			{
				// The muzzle offset grows with the owner's scale factor.
				offset_pos *= m_owner.GetScale();
			}

			// With an attach node, the offset is taken in that node's rotation frame. Otherwise it
			// is taken in the yaw frame around the current position.
			if (fly_data.fly_attach_node != "none")
            {
                Transform tm = GetOwnerNodeTrans(fly_data.fly_attach_node);
                if (tm != null)
                {
                    Quaternion tmp_q = tm.rotation;
                    Vector3 tmp_pos = tm.position;
                    pos = GetOffsetPos(tmp_pos, offset_pos, tmp_q);
                }
            } else
            {
                Quaternion qua = Quaternion.Euler(0.0f, rot_y, 0.0f);
                Vector3 owner_pos = GetPosition();
                pos = GetOffsetPos(owner_pos, offset_pos, qua);
            }
        }
        return pos;
    }

    /** FLY開始 */
    public void StartFly()
    {
        // PLAY is set first, so Exec's following check runs ExecPlay on this same frame.
        m_flag = FLY_FLAG.PLAY;

        /* 親の初期角度値を記憶しておく */
        float owner_start_rot_y = m_rot_y;

        /** ここで角度を足す */
        m_rot_y += m_fly_data.add_ang + m_add_rot_y + BtlDebugParam.DBGPRM.FLY_ADD_ANG;

        // Sine and cosine of the adjusted yaw are reused for the fallback speed and for the effect
        // offsets below.
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(m_rot_y));
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(m_rot_y));
        
        float tate = m_fly_data.tate + BtlDebugParam.DBGPRM.FLY_ADD_TATE;
        float yoko = m_fly_data.yoko + BtlDebugParam.DBGPRM.FLY_ADD_YOKO;
        float takasa = m_fly_data.takasa + BtlDebugParam.DBGPRM.FLY_ADD_TAKASA;
        float ox = m_fly_data.mx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MX;
        float oy = m_fly_data.my + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MY;
        float oz = m_fly_data.mz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MZ;
        float px = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
        float py = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
        float pz = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;

        /* 爆弾系の場合は初期座標はセットしない */
        if (m_fly_data.bom_type != BOM_TYPE.BOM)
        {
            // BOM types keep the position given in SetFlyData, such as the spot SetFlyBom passes.
            // Every other type first snaps to the owner or the owner's wait node.
            SetPosition();
        }

        Vector3 offset_pos;
        offset_pos.x = ox;
        offset_pos.y = oy;
        offset_pos.z = oz;

        // Applies the table muzzle offset (mx,my,mz) in the adjusted yaw frame or in the attach
        // node's frame.
        Vector3 owner_pos = GetFlyStartPos(m_fly_data, offset_pos, m_rot_y);

        transform.position = owner_pos;

		// TARGET_POS, TARGET_TAP and TARGET_HOUBUTU_TIME read m_accel.y as their gravity.
		// CalcFlySpeed applies the table ay itself each frame.
		m_accel.Set(m_fly_data.ax + BtlDebugParam.DBGPRM.FLY_ADD_GX,
						m_fly_data.ay + BtlDebugParam.DBGPRM.FLY_ADD_GY,
						m_fly_data.az + BtlDebugParam.DBGPRM.FLY_ADD_GZ);

        // Picks the initial speed formula by fly_type. Targeted types fall back to the plain
        // formula when there is no target object.
        if (m_fly_data.fly_type == FLY_TYPE.NORMAL)
        {
            CalcFlySpeedNormal(out m_speed, owner_pos, tate, yoko, takasa, m_rot_y);
        } else
        if (m_fly_data.fly_type == FLY_TYPE.TARGET || m_fly_data.fly_type == FLY_TYPE.TARGET_XZ)
        {
            if (m_tgt_btl_obj == null)
            {
                CalcFlySpeedNormal(out m_speed, owner_pos, tate, yoko, takasa, m_rot_y);
            }
            else if (m_fly_data.fly_type == FLY_TYPE.TARGET)
            {
                CalcFlySpeedTarget(out m_speed, ref m_rot_y, m_tgt_btl_obj, owner_pos, m_fly_data.tgt_part_type, tate, takasa, m_fly_data.ay);
            }
            else if (m_fly_data.fly_type == FLY_TYPE.TARGET_XZ)
            {
                /** フォートは要塞戦を対象 */
                bool is_naname = (BtlMain.GetBtlMain().m_is_fort_battle || BtlMain.GetBtlMain().IsMonsterBattle());
                CalcFlySpeedTargetXZ(out m_speed, ref m_rot_y, m_tgt_btl_obj, owner_pos, m_fly_data.tgt_part_type, tate, takasa, is_naname);
            }
        }
        else if (m_fly_data.fly_type == FLY_TYPE.TARGET_POS)
        {
            CalcFlySpeedTargetPos(out m_speed, owner_pos, m_fly_data.tgt_offset_tate, m_fly_data.tgt_offset_yoko, tate, m_accel.y, m_rot_y);
        }
        else if (m_fly_data.fly_type == FLY_TYPE.TARGET_OWNER)
        {
            CalcFlySpeedTargetOwner(out m_speed, tate, takasa, m_rot_y);
        }
        else if (m_fly_data.fly_type == FLY_TYPE.TARGET_BOM)
        {
            CalcFlySpeedTargetBom(out m_speed, m_tgt_tap_pos, m_hit_ship);
        }
        else if (m_fly_data.fly_type == FLY_TYPE.TARGET_TAP)
        {
            CalcFlySpeedTargetTap(out m_speed, owner_pos, m_tgt_tap_pos, m_fly_data.tgt_offset_tate, m_fly_data.tgt_offset_yoko, tate, m_accel.y, m_rot_y);
        }
        else if (m_fly_data.fly_type == FLY_TYPE.TARGET_HOUBUTU_TIME)
        {
            CalcFlySpeedHoubutuLockTime(
                out m_speed, m_life, owner_pos, m_tgt_tap_pos,
                m_fly_data.tgt_offset_tate, m_fly_data.tgt_offset_yoko, m_accel.y, owner_start_rot_y);
        }
        else
        {
            // Unknown types break in debug builds and use the same formula as CalcFlySpeedNormal.
            BtlFunc.DEBUG_BREAK();
            m_speed.x = tate * rot + yoko * rot_z;
            m_speed.y = takasa;
            m_speed.z = tate * rot_z - yoko * rot;
        }

        // The owner is turned to the yaw from before the angle offsets, and only when the table
        // asks for it.
        SetStartOwnerRotY(owner_start_rot_y);

        for (int i = 0; i < FLY_EFFECT_COUNT; ++i)
        {
            // Each used effect slot is spawned separately, all at the same computed spot.
            if (m_fly_data.eff_id[i] != 0)
            {
                Vector3 owner_effect_pos = owner_pos;
                // When an effect node is named, its position replaces the launch position as the
                // base.
                CalcFlyEffectNodePos(ref owner_effect_pos, m_fly_data.eff_node);

                // (px,py,pz) is turned by the yaw, with pz forward and px sideways, and global_z
                // adds an unturned world Z shift. At yaw 0 this is x+px, y+py, z+pz+global_z.
                owner_effect_pos.x += pz * rot + px * rot_z;
                owner_effect_pos.y += py;
                owner_effect_pos.z += pz * rot_z - px * rot + m_fly_data.global_z;

				// With no effect node, the projectile itself is moved to the effect position. If
				// that is exactly the origin, StartFly returns here, before the remaining slots
				// and the skill-manager registration.
				if (m_fly_data.eff_node == "none")
                {
                    transform.position = owner_effect_pos;
                    if (owner_effect_pos == Vector3.zero)
                    {
                        return;
                    }
                }

                Vector3 tmp_speed = m_speed;
                tmp_speed.y = 0.0f;
                float tmp_speed_d = tmp_speed.magnitude;
                // The effect's initial pitch comes from the fresh speed, the same way as in
                // SetModelTrans.
                float speed_rot_x = (float)BtlFunc.BtlATan2(m_speed.y, tmp_speed_d);

                Quaternion eff_offset_q = Quaternion.Euler(m_fly_data.rx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RX, m_fly_data.ry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RY, m_fly_data.rz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RZ);
                Quaternion eff_q = Quaternion.Euler(BtlFunc.RADtoDEG(-speed_rot_x), m_rot_y, 0.0f);
                eff_q *= eff_offset_q;

                Matrix4x4 tmp = Matrix4x4.TRS(owner_effect_pos, eff_q, Vector3.one);
                // The matrix translation is just owner_effect_pos.
                Vector3 tmp_pos = tmp.GetColumn(3);

                // SetEffect fills the slot's index and uniq by ref. m_btl_effect is overwritten
                // per slot, so only the last spawned effect is kept.
                m_btl_effect = BtlMain.GetBtlMain().m_effect_manager.SetEffect(
                    ref m_eff_idx[i], ref m_eff_uniq[i], m_fly_data.eff_id[i], 
                    tmp_pos, eff_q, false, false, false, false);

                Vector3 eff_scale = Vector3.zero;
                eff_scale.Set(m_fly_data.eff_sx + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SX, m_fly_data.eff_sy + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SY, m_fly_data.eff_sz + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SZ);
                // Effect scale is multiplied by the owner's hit-range rate, the same rate
                // AttackFlyCollision uses for hit detection, so the visual grows with the hit
                // range. m_owner must be set here.
                float hit_range_rate = m_owner.GetHitRangeRate(m_fly_data);
                eff_scale *= hit_range_rate;
                BtlMain.GetBtlMain().m_effect_manager.SetOffsetScale(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], eff_scale);

                BtlMain.GetBtlMain().m_effect_manager.SetPlaySpeed(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], 
                    m_fly_data.eff_speed + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SPEED);
            }
        }

        // For no_time_stop shots, the last effect's particles, animation and object and the
        // model's animation and object are handed to the skill manager.
        if (m_no_time_stop)
        {
            if (m_btl_effect != null)
            {
                BtlMain.GetBtlMain().m_skill_manager.AddSkillParticle(m_btl_effect.m_ps);
                BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_btl_effect.m_anim);
                BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_btl_effect.gameObject);
            }
            if (m_model_base != null && m_model_base.m_mdl != null)
            {
                BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_model_base.m_mdl.GetComponent<Animation>());
                BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_model_base.m_mdl.gameObject);
            }
        }
    }

    /** ノード種別ごとに座標をセット */
    private void CalcFlyEffectNodePos(ref Vector3 pos, String eff_node)
    {
        // With "none" the position given by the caller is kept.
        if (eff_node != "none")
        {
            pos = GetEffNodePos();
        }
    }

    /** オーナーの角度を飛ばす方向に強制力で向ける */
    private void SetStartOwnerRotY(float rot_y)
    {
        // Acts only when the table flag is exactly 1 and an owner exists. It replaces the owner's
        // whole rotation with a pure yaw.
        if (m_fly_data.start_owner_rot_y == 1)
        {
            if (m_owner != null)
            {
                m_owner.transform.rotation = Quaternion.Euler(0.0f, rot_y, 0.0f);
            }
        }
    }

    /** 飛び道具の進み方 */
    public void CalcFlySpeed()
    {
        // Works on a local copy of the yaw and writes it back at the end, after the speed is
        // rebuilt.
        float rot_y = m_rot_y;
        
        Vector3 a = Vector3.zero;
        Vector3 b = Vector3.zero;

        /* 現在の回転角度から現在のベクトルを求めます */
        float rot = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        // a is the unit forward vector of the current yaw in XZ.
        float rot_z = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
        a.Set(rot, 0.0f, rot_z);

        /* 現在の回転角度から現在のベクトルを求めます */
        Vector3 tmp = m_speed;
        tmp.y = 0.0f;
        float kyori = tmp.magnitude;

        b.Set(kyori, m_speed.y, 0.0f);

        /** ホーミング処理 */
        if (m_fly_data.ho_frame + BtlDebugParam.DBGPRM.FLY_ADD_HO_FRAME > 0 )
        {
            // The start delay runs first, then an interval timer. A turn happens only when both
            // are at zero or below, and the interval is then reset, so turns come once every
            // ho_frame frames.
            if (m_homing_wait > 0f)
            {
                m_homing_wait -= BtlFunc.GetFrameTime(m_no_time_stop);
            } else
            if (m_homing_time > 0f) {
                m_homing_time -= BtlFunc.GetFrameTime(m_no_time_stop);
            } else {
                if (m_tgt_btl_obj != null)
                {
                    /** ターゲットのベクトルがわからないとできないので、同じことをする */
                    Vector3 b2 = Vector3.zero;

                    // The homing vector points to the target's root position, flattened to XZ, not
                    // to its tgt_part position.
                    b2 = m_tgt_btl_obj.GetPosition() - transform.position;
                    b2.y = 0.0f;

                    /** 回転行列から目的の角度を算出 */
                    float tmp_dot = Vector3.Dot(a, b2);
                    // The clamp keeps rounding error from pushing the cosine outside the range of
                    // acos.
                    float tmp_dot2 = BtlFunc.Clampf(tmp_dot / (a.magnitude * b2.magnitude), -1.0f, 1.0f);
                    float rad = (float)BtlFunc.BtlACos(tmp_dot2);
                    float kakudo = BtlFunc.RADtoDEG(rad);

                    // In Unity's left-handed axes a positive cross Y means the target is clockwise
                    // from above, and a larger yaw turns that way. For a=(0,0,1) and b2=(1,0,0)
                    // the cross is (0,1,0), so the yaw increases.
                    Vector3 ho_cross_b = Vector3.Cross(a, b2);

                    // The limit decays before use and the turn never exceeds the remaining angle.
                    // With ho_kaku 10 and ho_gensui 0.5, the first turn is at most 5° and the next
                    // at most 2.5°.
                    m_now_ho_kaku *= m_fly_data.ho_gensui + BtlDebugParam.DBGPRM.FLY_ADD_HO_GENSUI;
                    if (ho_cross_b.y > 0.0f)
                    {
                        rot_y += BtlFunc.Minf(kakudo, m_now_ho_kaku);
                    } else
                    {
                        rot_y -= BtlFunc.Minf(kakudo, m_now_ho_kaku);
                    }
                }
                // The interval restarts even when there is no target.
                m_homing_time = BtlFunc.ChangeFrame2Sec(m_fly_data.ho_frame + BtlDebugParam.DBGPRM.FLY_ADD_HO_FRAME, BtlDef.EXCEL_FRAME_RATE);
            }
        }

        /* 移動ベクトル計算 */
        Vector3 c = Vector3.zero;

        float rot2 = (float)BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float rot_z2 = (float)BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

        float tate = m_fly_data.tate + BtlDebugParam.DBGPRM.FLY_ADD_TATE;
        float yoko = m_fly_data.yoko + BtlDebugParam.DBGPRM.FLY_ADD_YOKO;

        /** ホーミング中は毎回YAW値をかけてベクトルを出すようにする */
        if (m_now_ho_kaku > 0.0f)
        {
            // While the homing limit is positive, horizontal speed is rebuilt from the table tate
            // and yoko along the new yaw, replacing the start speed from StartFly. m_now_ho_kaku
            // starts at ho_kaku even with ho_frame 0, so any positive ho_kaku takes this branch.
            c.x = tate * rot2 + yoko * rot_z2;
            c.z = tate * rot_z2 - yoko * rot2;
        } else {
            // Otherwise ax and az are added to horizontal speed once per frame, not scaled by
            // frame time.
            c.x = m_speed.x + m_fly_data.ax + BtlDebugParam.DBGPRM.FLY_ADD_AX;
            c.z = m_speed.z + m_fly_data.az + BtlDebugParam.DBGPRM.FLY_ADD_AZ;
        }
        // Vertical speed takes table ay times frame time, so negative ay gives the parabolic drop.
        c.y = m_speed.y + (m_fly_data.ay + BtlDebugParam.DBGPRM.FLY_ADD_AY) * BtlFunc.GetFrameTime(m_no_time_stop);

        // 現在値に代入
        m_speed = c;
        m_rot_y = rot_y;
    }

    /* 攻撃による終了時処理 */
    public void SetHitCount(bool force, bool ocean)
    {
        // Every call counts, forced or not.
        ++m_hit_count;
        BOM_TYPE check_bom_type = BOM_TYPE.NONE;
        int bom_attack_data = 0;
        // Ocean contact uses the _o bomb attack and bomb type.
        if (ocean)
        {
            bom_attack_data = m_fly_data.bom_at_id_o;
            check_bom_type = m_fly_data.bom_type_o;
        } else
        {
            bom_attack_data = m_fly_data.bom_at_id;
            check_bom_type = m_fly_data.bom_type;
        }

        // A forced end is dropped whenever the ocean bomb type is BOM. This reads bom_type_o even
        // for non-ocean calls.
        if (force && m_fly_data.bom_type_o == BOM_TYPE.BOM)
        {
            force = false;
        }

        // hit_count 0 means the shot never ends by count. With hit_count 3, the third call ends
        // it.
        if (force || (m_fly_data.hit_count != 0 && m_hit_count >= m_fly_data.hit_count))
        {
            m_flag = FLY_FLAG.END;
            gameObject.SetActive(false);

            for (int i = 0; i < FLY_EFFECT_COUNT; ++i)
            {
                // Only used slots whose effects are still running are stopped.
                if (m_fly_data.eff_id[i] != 0 && BtlMain.GetBtlMain().m_effect_manager.IsEndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i]) == false)
                {
                    BtlMain.GetBtlMain().m_effect_manager.EndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_fade);
                }
            }

            // Hit-based bomb types spawn their bomb attack here. The TIME types spawn from
            // SetLifeEnd instead.
            if (check_bom_type == BOM_TYPE.HIT ||
                check_bom_type == BOM_TYPE.HIT_VECTOR ||
                check_bom_type == BOM_TYPE.HIT_YUKA ||
                check_bom_type == BOM_TYPE.BOM_HIT_YUKA ||
                check_bom_type == BOM_TYPE.BOM_TIME_HIT)
            {
                SetFlyBom(bom_attack_data);
            }

            EndSkillCamera();
        }
    }

    /* ヒット回数無視終了する */
    public void SetHitForceClear()
    {
        // Same end as SetHitCount's ending branch, but with no count check and no bomb spawn.
        m_flag = FLY_FLAG.END;
        gameObject.SetActive(false);

        for (int i = 0; i < FLY_EFFECT_COUNT; ++i)
        {
            if (m_fly_data.eff_id[i] != 0 && BtlMain.GetBtlMain().m_effect_manager.IsEndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i]) == false)
            {
                BtlMain.GetBtlMain().m_effect_manager.EndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_fade);
            }
        }

        EndSkillCamera();
    }

    /** 船が揺れる */
    public void SetShipShakePower(AttackHitData hit_data)
    {
        // Acts only with positive yure and a recorded ship. The shake is centred on the
        // ship-relative landing point, and the attack's hit SE plays unless it is "NONE".
        if (hit_data.yure > 0 && m_hit_ship != null)
        {
            m_hit_ship.SetVeloShakePosPow(RevisionTargetPosition(), hit_data.yure);

            if (m_attack_data.hit_se != "NONE")
            {
                SeManager.PlaySE(m_attack_data.hit_se);
            }
        }
    }

    /** 船が押し出す */
    public void SetShipPushPower(AttackHitData hit_data)
    {
        // Pushes the ship along the current flight yaw, with the table strength osi.
        if (hit_data.osi > 0 && m_hit_ship != null)
        {
            m_hit_ship.SetOsiPow(m_rot_y, hit_data.osi);
        }
    }

    /** 当たり計算していいか？ */
    public bool IsCollisionOK()
    {
        // False during the short grace set in SetFlyData.
        if (m_coli_off_timer > 0.0f)
        {
            return false;
        }
        return true;
    }

    /** OWNERの飛び道具で管理されていいか */
    public bool IsCalc()
    {
        // True in WAIT or PLAY, the states in which Exec still has work to do.
        if (m_flag == FLY_FLAG.PLAY || m_flag == FLY_FLAG.WAIT)
        {
            return true;
        }
        return false;
    }

    /** OWNERからもう当たり判定をしていいか */
    public bool IsAttackCalc()
    {
        // Hits may only be tested once the shot is actually flying.
        if (m_flag == FLY_FLAG.PLAY)
        {
            return true;
        }
        return false;
    }

    /** 保存しておいた地点を適用する */
    public Vector3 RevisionTargetPosition()
    {
        if (m_hit_ship != null)
        {
            // The landing offset was recorded relative to the ship at fire time, with angle
            // m_randing_offset_roty. It is turned by the ship's yaw change since then and added to
            // the ship's current position, so the point follows the ship's movement and turning.
            float cur_y = m_hit_ship.GetShipRotY();
            Vector3 cur_pos = m_hit_ship.GetShipPosition();

            float diff_y = m_randing_offset_roty - cur_y;

            float add_x = 0.0f;
            float add_z = 0.0f;
            BtlFunc.AffineTransformation(ref add_x, ref add_z, m_randing_offset_pos.x, m_randing_offset_pos.z, diff_y);

            cur_pos.x += add_x;
            cur_pos.z += add_z;
            // The height comes from the tap position rather than from the ship.
            cur_pos.y = m_tgt_tap_pos.y;

            return cur_pos;
        }
        // Without a ship there is no landing point, and the origin is returned.
        return Vector3.zero;
    }

    /** 移動時に切り裂いた部分を当たり判定 */
    public void CalcMoveCollision(Vector3 now_pos, Vector3 old_pos)
    {
        // no_kabe_coli 1 disables all field collision. With 2, only ship contact is ignored below
        // and ocean contact still ends the shot.
        if (m_fly_data.no_kabe_coli == 1)
        {
            /* 当たり判定なしtype */
            return;
        }

        int grid_num_x = -1;
        int grid_num_y = -1;
        // Zero-radius sweep from the old to the new position. Grid indices stay -1 unless the
        // sweep reports a cell.
        COLLISION_HIT_TYPE ret = BtlFunc.CalcMoveCollision(ref grid_num_x, ref grid_num_y, now_pos, old_pos, 0.0f);

        switch (ret)
        {
            case COLLISION_HIT_TYPE.NO_HIT:
                break;

            case COLLISION_HIT_TYPE.OCEAN:
                //エターナル海域に当たったので飛び道具が消滅
                SetHitCount(true, true);
                // Ocean contact forces an end with the ocean bomb settings.
                break;

            case COLLISION_HIT_TYPE.SHIP:
                if (m_fly_data.no_kabe_coli == 2)
                {
                    /* 船は当たり判定No */
                    return;
                }
                else
                {
                    // A ship contact counts only with valid grid indices. It forces an end, unless
                    // the ocean bomb type is BOM, then applies shake and push for each non-zero
                    // hit entry.
                    if (grid_num_x != -1 && grid_num_y != -1)
                    {
                        SetHitCount(true, false);
                        if (m_attack_data != null)
                        {
                            for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; ++i)
                            {
                                if (m_attack_data.hit[i] == 0)
                                {
                                    continue;
                                }
                                AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(m_attack_data.hit[i]);
                                SetShipShakePower(hit_data);
                                SetShipPushPower(hit_data);
                            }
                        }
                    }
                }
                break;

            default:
                BtlFunc.DEBUG_BREAK();
                break;
        }

    }

    /** 爆弾系 my_pos : 爆弾を使った攻撃ではここの座標をセット。初期座標がまったく違うものになる。 */
    public void SetFlyBom(int bom_at_id)
    {
        // Id 0 means no bomb. Each non-zero fly of the bomb attack is spawned at this position and
        // yaw, carrying over owner, target, ship, tap point, landing offsets and motion uniq.
        if (bom_at_id != 0)
        {
            AttackData bom_attack_data = DataTableManager.GetData<AttackData>(bom_at_id);
            for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
            {
                if (bom_attack_data.fly[i] != 0)
                {
                    BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_owner_pl_idx, m_owner, m_owner_chara, bom_attack_data, 
						m_motion_uniq, bom_attack_data.fly[i], GetPosition(), m_rot_y, m_no_time_stop, m_tgt_btl_obj, m_hit_ship, m_tgt_tap_pos, m_randing_offset_pos,
                        m_randing_offset_roty);
                }
            }
        }
    }

    /** 攻撃IDから飛び道具のモデルパス一覧を返す */
    public static List<string> GetFlyMdlPath(int attack)
    {
        // Attack id 0 yields an empty list.
        List<string> list = new List<string>();
        if (attack != 0)
        {
            AttackData data = DataTableManager.GetData<AttackData>(attack);
            for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
            {
                if (data.fly[i] != 0)
                {
                    AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(data.fly[i]);

                    /* これは飛び道具の色 */
                    string tmp_mdl = fly_data.mdl;
                    // Empty and "none" model names are skipped. Duplicates are not removed.
                    if (string.IsNullOrEmpty(tmp_mdl) == false && tmp_mdl != "none")
                    {
                        list.Add(GetMdlPath(tmp_mdl));
                    }

                    /* 爆弾を使う */
                    if (fly_data.bom_at_id != 0)
                    {
                        // Bomb models are gathered one level deep. A bomb's own bombs are not
                        // followed.
                        AttackData bom1 = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
                        for (int j = 0; j < BtlDef.ATTACK_FLY_ONE_MAX; ++j)
                        {
                            if (bom1.fly[j] != 0)
                            {
                                AttackFlyData bom1_fly_data = DataTableManager.GetData<AttackFlyData>(bom1.fly[j]);

                                /* これは爆弾の色 */
                                string bom1_mdl = bom1_fly_data.mdl;
                                if (string.IsNullOrEmpty(bom1_mdl) == false && bom1_mdl != "none")
                                {
                                    list.Add(GetMdlPath(bom1_mdl));
                                }
                            }
                        }
                    }

                    /* 海用爆弾を使う */
                    if (fly_data.bom_at_id_o != 0)
                    {
                        // Same scan for the ocean bomb attack.
                        AttackData bom1 = DataTableManager.GetData<AttackData>(fly_data.bom_at_id_o);
                        for (int j = 0; j < BtlDef.ATTACK_FLY_ONE_MAX; ++j)
                        {
                            if (bom1.fly[j] != 0)
                            {
                                AttackFlyData bom1_fly_data = DataTableManager.GetData<AttackFlyData>(bom1.fly[j]);

                                /* これは爆弾の色 */
                                string bom1_mdl = bom1_fly_data.mdl;
                                if (string.IsNullOrEmpty(bom1_mdl) == false && bom1_mdl != "none")
                                {
                                    list.Add(GetMdlPath(bom1_mdl));
                                }
                            }
                        }
                    }
                }
            }
        }
        return list;
    }

    /** モデル名からモデルパスを取得する */
    public static string GetMdlPath(string mdl_name)
    {
        // Path = FLYOBJ_MDL_PATH + name + ".prefab", so the name "abc" gives FLYOBJ_MDL_PATH
        // followed by "abc.prefab".
        return String.Format("{0}{1}.prefab", BtlDef.FLYOBJ_MDL_PATH, mdl_name);
    }

    /** スキルカメラを終了する */
    private void EndSkillCamera()
    {
        // Camera changes apply only to player-owned shots.
        if (BtlFunc.IsPlayer(m_owner_pl_idx))
        {
            BtlMain.GetBtlMain().m_btl_camera.EndSkill();
        }
    }

    /** 攻撃Hit処理を試行する */
    private bool CalcAttackHitTarget(AttackData attack_data, AttackHitData hit_data, BtlObject tgt_object, Vector3 atk_pos, float atk_rot_y, BtlObject main_tgt_object,
		int attack_uniq)
    {
        // True only when damage was applied and the target did not force-avoid. AttackFlyCollision
        // reads it as a counted, blocking hit.
        bool check_pierce = false;

        if (tgt_object == null)
        {
            return check_pierce;
        }
        // The target's live state must match the one the hit data aims at, for example live
        // targets only.
        if (tgt_object.IsLive() != BtlFunc.IsTargetLiveState(hit_data))
        {
            /* ヒット対象が違う場合はHIT無効 */
            return check_pierce;
        }
        
        // Dead targets waiting to resurrect are never hit.
        if ( !tgt_object.IsLive() && tgt_object.IsResurrectionWait() )
        {
            /* ゾンビ対象が違う場合はHIT無効 */
            return check_pierce;
        }

		// Damage is applied only when CheckAndSetDamageData accepts this target for the given
		// uniq.
		if (tgt_object.CheckAndSetDamageData(attack_data, hit_data,
			 attack_uniq))
		{
			/* 影響を受ける */

			float tmp_atk_rot_y = atk_rot_y;
			// Knockback yaw and rate are recomputed from huki_rot_type, the flight yaw and the
			// positions of attack and target.
			float huki_rate = 1.0f;

			/* 吹き方度合いを強制で読み替える */
			BtlFunc.CalcHukitobiInfo(out tmp_atk_rot_y, out huki_rate,
				hit_data.huki_rot_type, m_rot_y,
				atk_pos, hit_data.radius, tgt_object.GetPosition(), tgt_object.m_radius);

			// The damage is credited to the owner, using the owner's attack and passive
			// parameters, with this projectile as the source.
			tgt_object.Damage(m_owner, m_owner.GetAttackType(), attack_data, hit_data, this,
				m_owner.m_attack_param, m_owner.m_passive_param,
				tmp_atk_rot_y, false);

			check_pierce = true;

			if (tgt_object.IsForceAvoid())
			{
				// A forced avoid still took the Damage call but does not count as a blocking hit.
				check_pierce = false;
			}

            /* ガイド */
            if (hit_data.damage_type == DAMAGE_TYPE.GUIDE)
            {
                // GUIDE damage sends a CharaHero target toward the tap point recorded at fire
                // time.
                CharaHero chara = tgt_object as CharaHero;
                if (chara != null)
                {
                    chara.m_move_controller.SetTargetPoint(m_tap_pl_idx, m_tap_ship_idx, m_tgt_tap_pos, false);
                }
            }
        }
        return check_pierce;
    }

    /** 飛び道具が狙っている座標を返す */
    private Vector3 GetFlyTargetPosition(BtlObject tgt_object)
    {
        // A null target yields the origin.
        if (tgt_object == null)
        {
            return Vector3.zero;
        }
        return tgt_object.GetPartPos(m_fly_data.tgt_part_type);
    }

    /** 近距離の攻撃衝突判定 */
    private void AttackFlyCollision()
    {
        // Both flags are set outside the loop, so once set they stay set for the later hit entries
        // of this frame.
        bool flag = false;
        bool pierce_no_del = false;

        // The owner can block all projectile hits for this frame.
        if (m_owner.IsCalcAttackHit() == false)
        {
            return;
        }

        for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; ++i )
        {
            if (m_attack_data.hit[i] == 0)
            {
                continue;
            }
            AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(m_attack_data.hit[i]);

            if (hit_data.node != BTL_NODE.NONE)
            {
                // Only warns. The hit is still tested from the projectile position.
                BtlFunc.DEBUG_WARNING("飛び道具のモデルノード位置取得はまだ実装していません");
            }

            // Each hit entry is active only inside its own time window, measured by m_sec from the
            // start of flight.
            if (BtlFunc.IsAttackHitSec(hit_data, m_sec))
            {
                BtlObject[] tgt_list = null;
                BtlObject main_tgt_object = null;
                Vector3 atk_pos = BtlFunc.CalcAttackPosition(m_tgt_btl_obj, m_attack_data.atk_tgt, hit_data, GetPosition(), m_rot_y);

                // Loads the shared query object for this entry: owner, positions, hit-range rate
                // and the indices the owner excludes.
                m_last_hit_get_data.attack_data = m_attack_data;
                m_last_hit_get_data.hit_data = hit_data;
                m_last_hit_get_data.my_object = m_owner;
                m_last_hit_get_data.atk_pos = atk_pos;
                m_last_hit_get_data.tgt_object = m_tgt_btl_obj;
                m_last_hit_get_data.tgt_pos = GetFlyTargetPosition(m_tgt_btl_obj);
                m_last_hit_get_data.hit_rate = m_owner.GetHitRangeRate(m_fly_data);
                m_last_hit_get_data.except_chara_idx = m_owner.GetExceptCharaIdx(m_attack_data.atk_tgt);
                m_last_hit_get_data.except_shipobj_idx = m_owner.GetExceptShipObjIdx(m_attack_data.atk_tgt);

                BtlTargetSearch.CalcAttackHitBtlObject(out tgt_list, out main_tgt_object, m_last_hit_get_data);
                // Targets are sorted by distance from the owner, not from the projectile, so the
                // blocking break below stops at the owner-nearest blocker.
                BtlTargetSearch.CalcSortTargetObjectDist(ref tgt_list, m_owner.GetPosition());

                // A separate uniq per hit entry lets different entries of one shot be accepted
                // apart.
                int attack_uniq_hit = BtlFunc.GetAttackUniqHit(m_last_hit_get_data.attack_data, m_attack_uniq, i );

				foreach (BtlObject tgt_object in tgt_list)
				{
					if (CalcAttackHitTarget(m_attack_data, hit_data, tgt_object, atk_pos, m_rot_y, main_tgt_object, attack_uniq_hit))
					{
						flag = true;

						/** 貫通性を持っていたら */
						if (tgt_object.m_passive_param.pierce_invalid)
						{
							// A target with pierce_invalid stops this entry's remaining targets.
							// The guard effect plays only for multi-hit, bomb-free shots
							// (IsPierceFly).
							pierce_no_del = true;

							if (IsPierceFly(m_fly_data))
							{
								tgt_object.SetEffectPlay(EFF_PIRCE_GUARD, m_rot_y, 0.0f, m_owner.IsNoTimeStop(), false);
							}

							break;
						}
					}
				}
			}
            
            // Any accepted hit in the frame counts once. A forced end happens only when a blocking
            // target was met and IsPierceInvalidForceOff allows it. With hit_count 3 and no
            // blockers, the third frame with hits ends the shot.
            if (flag)
            {
                bool valid_force_off = false;
                if (pierce_no_del)
                {
                    /** 貫通性で消す対象じゃないなら */
                    valid_force_off = IsPierceInvalidForceOff(m_fly_data, hit_data);
                }
                
                /** チャージで貫通性無視が効いているならBomに行く */
                SetHitCount(valid_force_off, false);

                /* 既に船にHITした */
                SetShipPushPower(hit_data);
                // Ship shake and push follow each counted hit.
                SetShipShakePower(hit_data);
            }
        }
    }

    /** 当たり判定ごと貫通する場合はTRUE */
    public static bool IsPierceFly(AttackFlyData fly_data)
    {
        if (fly_data == null)
        {
            return false;
        }
        // Piercing means more than one hit allowed, no bomb attack of either kind and a non-BOM
        // type. hit_count 1 therefore always returns false.
        if (fly_data.hit_count > 1 && fly_data.bom_at_id_o == 0 && fly_data.bom_at_id == 0 &&
            fly_data.bom_type != BOM_TYPE.BOM)
        {
            /** 射撃によるもので 攻撃後に爆発しない飛び道具なら相性の悪さは対象としない */
            return true;
        }
        return false;
    }

    /** 放物線の飛び道具 */
    public static bool IsHoubutuFly(AttackFlyData fly_data)
    {
        if (fly_data == null)
        {
            return false;
        }
        // Same negative-ay test that sends CalcFlySpeedTarget down its parabola branch.
        if (fly_data.ay < 0.0f)
        {
            return true;
        }
        return false;
    }

    /** 相性の悪さを無視して飛び道具を強制削除できるか */
    public static bool IsPierceInvalidForceOff(AttackFlyData fly_data, AttackHitData hit_data)
    {
        if (fly_data.bom_type == BOM_TYPE.BOM)
        {
            /** 射撃によるもので 攻撃後に爆発する飛び道具は対象としない */
            return false;
        }
        // Hits whose target string contains "MIKATA" never allow the forced end.
        String tgt_str = BtlFunc.GetHitTgtString(hit_data.hit_target);
        if (tgt_str.Contains("MIKATA"))
        {
            /** わざと味方を狙ったワザなので貫通しない。強制的にfalseに */
            return false;
        }
        return true;
    }

	/** 前にまっすぐ飛ぶ飛び道具の場合は飛距離を返す。放り投げる攻撃の場合は計算しない。 */
	public static float GetFlyingDistance(AttackFlyData fly_data)
	{
		// Straight-line range: table tate times life in seconds, so tate 10 over a life of 2 s
		// gives 20. Acceleration, homing and gravity are not included.
		float distance = fly_data.tate * BtlFunc.ChangeFrame2Sec(fly_data.life, BtlDef.EXCEL_FRAME_RATE);
		return distance;
	}
}
