/*
 * Fans the global FingerGestures events out to a fixed array of subscriber slots, one for each
 * Event.Type value before Max. When the singleton wakes, it builds Events and hooks its private
 * handlers onto the FingerGestures static events. When it is destroyed, it unhooks the same
 * handlers. Each handler walks the slots in index order and calls that slot's delegate for the
 * gesture. A consumer adds delegates to the slot at its own type's index. Events stays null until
 * the wake step runs, so a consumer that indexes it earlier throws.
 */
using UnityEngine;

public class FingerGestureHandler :SingletonBase<FingerGestureHandler>
{
	public class Event
	{
		public enum Type
		{
			TapPoint ,
			Camera ,
			// 個数
			Max ,
		};


		public Event(){
			// Slots start enabled, so any delegate added to a slot fires without further setup.
			Enabled = true;
		}

		/// <summary>
		/// Setting this false mutes every delegate in the slot without removing them; the handlers
		/// below skip the slot until it is set true again.
		/// </summary>
		public bool Enabled;
		
		public FingerGestures.FingerUpEventHandler OnFingerUp;
		public FingerGestures.LongPressEventHandler OnLongPress;
		public FingerGestures.DragBeginEventHandler OnDragBegin;
		public FingerGestures.DragMoveEventHandler OnDragMove;
		public FingerGestures.DragEndEventHandler OnDragEnd;
		public FingerGestures.TapEventHandler OnTap;
		public FingerGestures.PinchEventHandler OnPinchBegin;
		public FingerGestures.PinchMoveEventHandler OnPinchMove;
		public FingerGestures.PinchEventHandler OnPinchEnd;
	}
	public static Event[] Events {get;private set;}
	
	//--------------------------------------------------------------------------------------//
	protected override void OnSingletonAwake(){
		// The array length equals Max, so (int)Type indexes it directly: TapPoint is 0 and Camera
		// is 1.
		Events = new Event[(int)Event.Type.Max];
		for(int i = 0; i < (int)Event.Type.Max; ++i)
			Events[i] = new Event();

		FingerGestures.OnFingerUp += OnFingerUp;
		FingerGestures.OnLongPress += OnLongPress;
		FingerGestures.OnDragBegin += OnDragBegin;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
		FingerGestures.OnTap += OnTap;
		FingerGestures.OnPinchBegin += OnPinchBegin;
		FingerGestures.OnPinchMove += OnPinchMove;
		FingerGestures.OnPinchEnd += OnPinchEnd;

	}

	protected override void OnSingletonDestroy(){
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnLongPress -= OnLongPress;
		FingerGestures.OnDragBegin -= OnDragBegin;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
		FingerGestures.OnTap -= OnTap;
		FingerGestures.OnPinchBegin -= OnPinchBegin;
		FingerGestures.OnPinchMove -= OnPinchMove;
		FingerGestures.OnPinchEnd -= OnPinchEnd;
	}

	//--------------------------------------------------------------------------------------//
	private void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown ){
		// Slots are called in array order, TapPoint before Camera. A null check guards each slot
		// that has no subscribers for this gesture.
		foreach(var e in Events){
			if(e.Enabled && e.OnFingerUp!=null){e.OnFingerUp(fingerIndex, fingerPos, timeHeldDown);}
		}
	}
	private void OnLongPress( Vector2 fingerPos ){
		foreach(var e in Events){
			if(e.Enabled && e.OnLongPress!=null){e.OnLongPress(fingerPos);}
		}
	}
	private void OnDragBegin( Vector2 fingerPos, Vector2 startPos ){
		foreach(var e in Events){
			if(e.Enabled && e.OnDragBegin!=null){e.OnDragBegin(fingerPos, startPos);}
		}
	}
	private void OnDragMove( Vector2 fingerPos, Vector2 delta ){
		foreach(var e in Events){
			if(e.Enabled && e.OnDragMove!=null){e.OnDragMove(fingerPos, delta);}
		}
	}
	private void OnDragEnd( Vector2 fingerPos ){
		foreach(var e in Events){
			if(e.Enabled && e.OnDragEnd!=null){e.OnDragEnd(fingerPos);}
		}
	}
	private void OnTap( Vector2 fingerPos ){
		foreach(var e in Events){
			if(e.Enabled && e.OnTap!=null){e.OnTap(fingerPos);}
		}
	}
	private void OnPinchBegin( Vector2 fingerPos1, Vector2 fingerPos2 ){
		foreach(var e in Events){
			if(e.Enabled && e.OnPinchBegin!=null){e.OnPinchBegin(fingerPos1, fingerPos2);}
		}
	}
	private void OnPinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta ){
		foreach(var e in Events){
			if(e.Enabled && e.OnPinchMove!=null){e.OnPinchMove(fingerPos1, fingerPos2, delta);}
		}
	}
	private void OnPinchEnd( Vector2 fingerPos1, Vector2 fingerPos2 ){
		foreach(var e in Events){
			if(e.Enabled && e.OnPinchEnd!=null){e.OnPinchEnd(fingerPos1, fingerPos2);}
		}
	}

}
