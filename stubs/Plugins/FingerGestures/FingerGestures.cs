// Stand-in for the FingerGestures input asset: the static gesture events the game listens to and
// the idle time since the last gesture. No touch device is read, so no gesture is raised.
using UnityEngine;

public class FingerGestures
{
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void LongPressEventHandler(Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void TapEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event FingerUpEventHandler OnFingerUp;
	public static event LongPressEventHandler OnLongPress;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event TapEventHandler OnTap;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;

	public static FingerGestures Instance { get; } = new FingerGestures();

	/// <summary>Seconds since the last gesture: none is raised, so the time since start.</summary>
	public float IdleLength { get { return Time.realtimeSinceStartup; } }
}
