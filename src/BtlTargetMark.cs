/*
 * Keeps a sprite marker floating over a tracked game object. A setter picks the object and a fixed
 * offset, Exec copies the object's position plus that offset each frame, and Reset drops the
 * object and hides the marker.
 */
using UnityEngine;

public class BtlTargetMark : BtlSpriteBase
{
    public GameObject m_obj;
    private Vector3 m_pos;
    private float m_counter;
    public Vector3 m_offset_pos;
    public float m_offset_camera_z;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_obj = null;
        m_offset_camera_z = 0.0f;
    }

    /// <summary>
    /// 実行処理
    /// </summary>
    public override void Exec()
    {
        m_counter += BtlFunc.GetFrameTime(false);
        m_pos = m_obj.transform.position;

        // When a battle main exists, the offset is added, and m_offset_camera_z moves the marker
        // along the camera's forward axis; a negative value such as -15 pulls it toward the
        // camera.
        if (BtlMain.GetBtlMain() != null)
            m_pos += m_offset_pos + BtlMain.GetBtlMain().m_btl_camera.m_camera.transform.forward * m_offset_camera_z;

        base.transform.position = m_pos;
    }

    /// <summary>
    /// ターゲットマークの設定
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="count"></param>
    public void Set(GameObject obj, int count)
    {
        m_offset_pos = Vector3.zero;
        // Lays marks out in rows of three. Count 1 gives x 0 and y 3, count 2 gives x -2, count 3
        // gives x 2, and count 4 starts the next row at x 0 and y 4.
        int x = ((count - 1) % 3) - 1;
        int z = ((count - 1) / 3) - 1;

        if (x == -1)
            x = 0;
        else if (x == 0)
            x = -1;

        m_offset_pos.x = x * 2.0f;
        m_offset_pos.y = z + 4.0f;

        m_obj = obj;
        SetActive(true);
        CalcBillboard();
    }

    /// <summary>
    /// スキルターゲットのターゲットマークの設定
    /// </summary>
    /// <param name="obj"></param>
    public void SetSkillTarget(GameObject obj)
    {
        if (obj == null)
            return;

        m_offset_pos = Vector3.zero;
        m_offset_pos.y = 14.0f;

        m_obj = obj;
        SetActive(true);
        CalcBillboard();
    }

    /// <summary>
    /// スキル条件のターゲットマークの設定
    /// </summary>
    /// <param name="obj"></param>
    public void SetConditionTarget(GameObject obj)
    {
        if (obj == null)
            return;

        m_offset_pos = Vector3.zero;
        m_offset_pos.y = 14.0f;
        // Set and SetSkillTarget leave m_offset_camera_z as it is, so only Init returns it to 0.
        m_offset_camera_z = -15.0f;

        m_obj = obj;
        SetActive(true);
        CalcBillboard();
    }

    /// <summary>
    /// ターゲットマーク設定のリセット
    /// </summary>
    public void Reset()
    {
        m_obj = null;
        SetActive(false);
    }
}
