// Stand-in for the FingerGestures input asset: the static gesture events the game listens to and
// the idle time since the last gesture. No touch device is read: a gesture is raised by a call to
// its Raise method (a host or test feeding input).
using System.Diagnostics;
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

	Stopwatch m_sinceLastInput = Stopwatch.StartNew();

	/// <summary>Seconds since the last gesture was raised.</summary>
	public float IdleLength { get { return (float)m_sinceLastInput.Elapsed.TotalSeconds; } }

	// ----------------------------------------------------------------
	static void MarkInput()
	{
		Instance.m_sinceLastInput.Restart();
	}

	public static void RaiseFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) { MarkInput(); if (OnFingerUp != null) OnFingerUp(fingerIndex, fingerPos, timeHeldDown); }
	public static void RaiseLongPress(Vector2 fingerPos) { MarkInput(); if (OnLongPress != null) OnLongPress(fingerPos); }
	public static void RaiseDragBegin(Vector2 fingerPos, Vector2 startPos) { MarkInput(); if (OnDragBegin != null) OnDragBegin(fingerPos, startPos); }
	public static void RaiseDragMove(Vector2 fingerPos, Vector2 delta) { MarkInput(); if (OnDragMove != null) OnDragMove(fingerPos, delta); }
	public static void RaiseDragEnd(Vector2 fingerPos) { MarkInput(); if (OnDragEnd != null) OnDragEnd(fingerPos); }
	public static void RaiseTap(Vector2 fingerPos) { MarkInput(); if (OnTap != null) OnTap(fingerPos); }
	public static void RaisePinchBegin(Vector2 fingerPos1, Vector2 fingerPos2) { MarkInput(); if (OnPinchBegin != null) OnPinchBegin(fingerPos1, fingerPos2); }
	public static void RaisePinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta) { MarkInput(); if (OnPinchMove != null) OnPinchMove(fingerPos1, fingerPos2, delta); }
	public static void RaisePinchEnd(Vector2 fingerPos1, Vector2 fingerPos2) { MarkInput(); if (OnPinchEnd != null) OnPinchEnd(fingerPos1, fingerPos2); }
}
