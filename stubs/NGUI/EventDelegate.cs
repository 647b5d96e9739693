// Stands in for the NGUI toolkit: EventDelegate, a callback kept in the lists of buttons, toggles,
// inputs and tweens (onClick, onChange, onFinished ...), run with EventDelegate.Execute(list).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	// ----

	/// <summary>Calls the parameterless method of the given name on target.</summary>
	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, methodName);
	}

	// ----

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			if (del.mCallback != null) del.mCallback();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		Set(list, new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		list.Add(del);
	}
}
