// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object
// (name, lifetime, the "== null" of destroyed objects, Instantiate/Destroy/Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal void NewId() { m_id = ++s_nextId; m_destroyed = false; }
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// ---- lifetime
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj, true); }
		/// <summary>
		/// Does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// ---- cloning
		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// ---- finding (active objects only, as in Unity)
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in EngineHost.ActiveComponents(typeof(T))) return (T)(Object)c;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in EngineHost.ActiveComponents(typeof(T))) list.Add((T)(Object)c);
			return list.ToArray();
		}
	}

	// Stands in for the Unity engine: a data object that lives outside the scene.
	public class ScriptableObject : Object { }
}
