/*
 * Holds callback slots for tap, drag, long press, press and release input in the simulation. Each
 * event has its own delegate type and a public field that starts as null. This class does not
 * invoke any of them itself; other code assigns handlers and raises them.
 */
using UnityEngine;

/// <summary>
/// シミュレーション上の操作の管理クラス
/// </summary>
public class SimTapManager : MonoBehaviour
{
    /// <summary>
    /// タッチイベントに関してのコールバック定義
    /// </summary>
    public delegate void OnTapDelegate(Vector2 tap_pos);
    public delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);
    public delegate void OnDragEndDelegate(Vector2 end_pos);
    public delegate void OnLongPressDelegate(Vector2 pos);
    public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
    /// <summary>
    /// Receives the finger index, its position and how long it was held before release.
    /// </summary>
    public delegate void OnReleaseDelegate(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

    public OnTapDelegate onTapEvent = null;
    public OnDragMoveDelegate onDragMoveEvent = null;
    public OnDragEndDelegate onDragEndEvent = null;
    public OnLongPressDelegate onLongPressEvent = null;
    public OnPressDelegate onPressEvent = null;
    public OnReleaseDelegate onReleaseEvent = null;
}
