/*
 * The camera for the raid scene. Start adds the layers it renders and receives UI events on, and
 * copies the size limits, initial size and distance from initialPos before running the base setup.
 * Pinch, press and drag are overridden as empty, so touch input does not move the camera.
 */
using UnityEngine;

public class RaidCamera : GameCamera
{
    public BtlCameraData initialPos;

    private SimTapManager m_tap_manager = null;
    private UICamera m_ui_camera;

    public override void Start()
    {
        m_ui_camera = this.gameObject.GetComponent<UICamera>();
        // Adds layer 0, TAP_OBJECT and UI_3D to rendering; only UI_3D also gets UI events.
        m_camera.cullingMask |= 1;
        m_camera.cullingMask |= 1 << LayersDefine.TAP_OBJECT;
        m_camera.cullingMask |= 1 << LayersDefine.UI_3D;
        m_ui_camera.eventReceiverMask |= 1 << LayersDefine.UI_3D;

        m_max_camera_size = initialPos.max_size;
        m_min_camera_size = initialPos.min_size;
        m_init_camera_size = initialPos.size;
        m_camera_distanse = initialPos.dist;
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    private Vector3 GetOffsetPos()
    {
        Matrix4x4 mTarget = Matrix4x4.TRS(new Vector3(initialPos.width, initialPos.height, initialPos.depth), Quaternion.identity, Vector3.one);
        Matrix4x4 mRotation = Matrix4x4.TRS(Vector3.zero, m_camera.transform.rotation, Vector3.one);
        // Rotates the initialPos offset by the camera's rotation. With identity rotation, an
        // offset of (0, 10, 0) stays (0, 10, 0).
        return (Vector3)(mRotation * mTarget).GetColumn(3);
    }

    private void CalcInitPosition()
    {
        m_camera.transform.rotation = Quaternion.Euler(initialPos.angle_x, initialPos.angle_y, initialPos.angle_z);
        Vector3 CalcOffsetPos = GetOffsetPos();
        // Places the camera dist units behind the rotated offset point, along its forward
        // direction.
        Vector3 CalcPos = CalcOffsetPos - (m_camera.transform.forward * initialPos.dist);
        m_camera.transform.position = CalcPos;
    }

    /// <summary>
    /// カメラ移動停止
    /// </summary>
    public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
    }
    /// <summary>
    /// カメラ移動停止
    /// </summary>
    public override void OnPress(bool isPressed)
    {
    }
    /// <summary>
    /// カメラ移動停止
    /// </summary>
    public override void OnDrag(Vector2 delta)
    {
    }
}
