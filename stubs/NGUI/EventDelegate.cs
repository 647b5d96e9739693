// Stands in for the NGUI toolkit: EventDelegate, a callback kept in the lists of buttons, toggles,
// inputs and tweens (onClick, onChange, onFinished ...), run with EventDelegate.Execute(list).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	// ----

	/// <summary>Calls the public or private parameterless method of the given name on target.</summary>
	public void Set(MonoBehaviour target, string methodName)
	{
		MethodInfo mi = null;
		for (System.Type t = target.GetType(); t != null && mi == null; t = t.BaseType)
			mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, mi);
	}

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	// ----

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		Set(list, del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		list.Add(del);
	}
}
