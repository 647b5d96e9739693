/*
 * A game camera for the conquest map. It records the screen aspect at Start and, on request, moves
 * to the bounds of a map area. Every frame it freezes vertical drag at maximum zoom, and it
 * freezes horizontal drag when the first bounds already fit the screen width. While dragging, it
 * pulls the view back by the constraint offset.
 */
using UnityEngine;

public class ConquestBattlesCamera : GameCamera
{
    private int m_map_area;

    private float m_aspect;

    public float GetAspect()
    {
        return m_aspect;
    }

    override public void Start()
    {
        m_aspect = (float)Screen.width / (float)Screen.height;
        // -1 so the first SetMapBlock call always moves the camera.
        m_map_area = -1;
        base.Start();
    }

    public void SetMapBlock(int map_area, float duraration = 0.2f)
    {
        if (m_map_area != map_area)
        {
            // m_bounds_one is indexed directly by map_area, so map_area must be a valid index into
            // it.
            MoveHorizontal(m_bounds_one[map_area].center, m_transform.rotation, m_camera.orthographicSize, duraration);
            m_map_area = map_area;
        }
    }

    override public void Update()
    {
        base.Update();

        m_is_freeze_y = m_camera.orthographicSize == m_max_camera_size;

        if (m_bounds_one != null)
        {
            Vector3 min_pos = m_camera.WorldToScreenPoint(m_bounds_one[0].min);
            Vector3 max_pos = m_camera.WorldToScreenPoint(m_bounds_one[0].max);
            // x is frozen when the first bounds, projected to the screen, are narrower than the
            // screen width.
            m_is_freeze_x = (max_pos.x - min_pos.x < Screen.width);
        }
    }

    void LateUpdate()
    {
        if (transform.hasChanged)
        {
            SpringPosition spring = GetComponent<SpringPosition>();

            transform.hasChanged = false;
        }
    }

    override public void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);

        if (m_is_freeze_x == false)
        {
            Vector3 offset = CalculateConstrainOffset();
            // Example: a constraint offset x of 1.0 becomes 0.3, while 0.5 becomes -0.2 and is
            // clamped to 0, so small overshoots to the right are allowed.
            offset.x -= 0.7f; // オフセット追加する

            if (offset.x < 0)
                offset.x = 0;

            // The momentum is cleared along with the correction so leftover drag inertia does not
            // carry the view back out.
            if (offset.sqrMagnitude > 0.00001f)
            {
                m_transform.position -= offset;
                m_momentum = Vector2.zero;
            }
        }
    }
}
