// Stands in for the Unity engine's player loop: the frame loop the host drives, the messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, SendMessage), animation events,
// coroutines, Invoke, the end-of-frame Destroy queue and Instantiate's cloning. One thread: the loop's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Time a frame advances (seconds); Time.captureFramerate overrides it as in Unity.
		const float FrameStep = 1f / 30f;
		// Network operations running on other threads (WWW, HTTP stand-ins); while any runs, the loop sleeps 1 ms a frame.
		public static int PendingIO;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		class InvokeEntry { public MonoBehaviour b; public string name; public float time, rate; }

		// ---- host entry
		// The thread that drives the loop; Application.logMessageReceived hears only it, as in Unity.
		static Thread s_loop_thread;
		internal static bool OnLoopThread { get { return s_loop_thread == null || s_loop_thread == Thread.CurrentThread; } }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		public static void Reset()
		{
			s_loop_thread = Thread.CurrentThread;
			foreach (var go in s_objects.ToArray()) DestroyNow(go, false);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			Time.Reset();
			Resources.Packed.Clear();
		}

		static void Frame()
		{
			s_loop_thread = Thread.CurrentThread;
			// Time moves by a fixed step each frame, where Unity advances it by the measured
			// elapsed time when captureFramerate is zero.
			Time.Advance(Time.captureFramerate > 0 ? 1f / Time.captureFramerate : FrameStep);
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in s_behaviours.ToArray())
					if (b.m_live && !b.m_started) { b.m_started = any = true; Send(b, "Start"); }
			}
			// No FixedUpdate or physics step runs in this loop, unlike Unity's, which calls
			// FixedUpdate on a fixed timestep before Update.
			foreach (var b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Send(b, "Update");
			foreach (Animation a in ActiveComponents(typeof(Animation))) if (a.enabled) a.RaiseEvents();
			RunInvokes();
			RunCoroutines(false);
			foreach (var b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Send(b, "LateUpdate");
			// OnGUI is sent once a frame with no event phases, while Unity calls it at least twice
			// a frame, for Layout and Repaint, and again for each input event.
			foreach (var b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Send(b, "OnGUI");
			RunCoroutines(true);
			var due = s_destroyQueue.FindAll(e => e.Value <= Time.time);
			s_destroyQueue.RemoveAll(e => e.Value <= Time.time);
			foreach (var e in due) DestroyNow(e.Key, true);
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(o => o.m_destroyed);
			if (PendingIO > 0) Thread.Sleep(1);
		}

		// ---- registry
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static GameObject[] AllObjects() { return s_objects.FindAll(o => !o.m_destroyed).ToArray(); }
		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (var go in AllObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.m_components.ToArray())
						if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
		}

		// ---- lifecycle
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			s_behaviours.Add(b);
			if (b.m_gameObject.activeInHierarchy) Activate(b);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.m_destroyed || go.activeInHierarchy != active) continue;
				if (active) Activate(b); else Deactivate(b, true);
			}
			foreach (var ch in go.transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf) ActivationChanged(ch.m_gameObject, active);
		}

		internal static void EnabledChanged(Behaviour be)
		{
			if (!(be is MonoBehaviour b) || !b.m_awoken || b.m_destroyed || !b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) Activate(b); else Deactivate(b, false);
		}

		static void Activate(MonoBehaviour b)
		{
			if (!b.m_awoken) { b.m_awoken = true; Send(b, "Awake"); }
			if (b.m_enabled && !b.m_live && !b.m_destroyed && b.m_gameObject.activeInHierarchy) { b.m_live = true; Send(b, "OnEnable"); }
		}

		static void Deactivate(MonoBehaviour b, bool stopCoroutines)
		{
			if (stopCoroutines) StopCoroutines(b, c => true);
			if (b.m_live) { b.m_live = false; Send(b, "OnDisable"); }
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj != null) s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj, bool disable)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				go.transform.SetParentRaw(null);
				DestroyTree(go, disable);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				DestroyComponent(c, disable);
				c.m_gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go, bool disable)
		{
			foreach (var c in go.m_components.ToArray()) DestroyComponent(c, disable);
			foreach (var ch in go.transform.m_children.ToArray()) DestroyTree(ch.m_gameObject, disable);
			go.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool disable)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (disable) Deactivate(b, true);
				StopCoroutines(b, x => true);
				CancelInvoke(b, null);
				if (b.m_awoken) Send(b, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		// ---- messages
		static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && t.Assembly != typeof(Object).Assembly && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			return s_methods[(type, name)] = found;
		}

		static object Call(Object target, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// Calls a message; an IEnumerator result runs as a coroutine, as in Unity.
		internal static bool Send(Object target, string name, object arg = null)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			var r = Call(target, m, arg);
			if (r is IEnumerator e && target is MonoBehaviour b) StartCoroutine(b, e, null);
			return true;
		}

		internal static object CallMethod(MonoBehaviour b, string name, object arg, out bool found)
		{
			var m = FindMethod(b.GetType(), name);
			found = m != null;
			return found ? Call(b, m, arg) : null;
		}

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (var c in go.m_components.ToArray())
				if (c is MonoBehaviour b && !b.m_destroyed) any |= Send(b, name, arg);
			return any;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
			if (b.m_destroyed || !b.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = b, m_routine = routine, m_methodName = methodName };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> match)
		{
			foreach (var c in s_coroutines.ToArray())
				if (c.m_owner == (object)b && match(c)) { c.m_done = true; s_coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.m_done) return;
			if (!more) { Finish(c); return; }
			var y = c.m_routine.Current;
			c.m_resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w) c.m_resumeTime = Time.time + w.m_Seconds;
			else if (y is IEnumerator e) y = StartCoroutine(c.m_owner, e, null);
			c.m_wait = y;
		}

		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
			foreach (var w in s_coroutines.ToArray())
				if (w.m_wait == (object)c && !w.m_done) Step(w);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.m_wait)
			{
				case WaitForEndOfFrame _: return true;
				case WaitForSeconds _: return Time.time >= c.m_resumeTime;
				case WaitWhile y: return !y.m_Predicate();
				case Coroutine ch: return ch.m_done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount >= c.m_resumeFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_coroutines.ToArray())
				if (!c.m_done && endOfFrame == c.m_wait is WaitForEndOfFrame && Ready(c)) Step(c);
		}

		// ---- invoke (scaled time)
		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { b = b, name = name, time = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour b, string name) { s_invokes.RemoveAll(e => e.b == (object)b && (name == null || e.name == name)); }

		static void RunInvokes()
		{
			foreach (var e in s_invokes.ToArray())
			{
				if (e.time > Time.time || !s_invokes.Contains(e)) continue;
				if (e.rate < 0f) s_invokes.Remove(e); else e.time += Mathf.Max(e.rate, 0.0001f);
				CallMethod(e.b, e.name, null, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + e.b.GetType().Name + "." + e.name + " couldn't be called.");
			}
		}

		// ---- Instantiate
		internal static Object Clone(Object original, Tuple<Vector3, Quaternion> pose)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)CloneShallow(original);
				copy.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			root.name = src.name + "(Clone)";
			var t = root.transform;
			if (pose != null) { t.position = pose.Item1; t.rotation = pose.Item2; }
			if (root.activeInHierarchy) ActivationChanged(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, Object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_activeSelf = src.m_activeSelf, hideFlags = src.hideFlags };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				if (n is MonoBehaviour b) s_behaviours.Add(b);
				map[c] = n;
			}
			foreach (var ch in src.transform.m_children) CloneTree(ch.m_gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static readonly Assembly s_engine = typeof(Object).Assembly;

		// Copies what Unity serializes: public or [SerializeField] fields of the project's types;
		// engine state holders (renderers, colliders, ...) copy all their fields.
		static void CopyFields(object src, object dst, Dictionary<object, Object> map, int depth = 0)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_engine;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					if (TryConvert(f.GetValue(src), map, depth, engine, out var v)) f.SetValue(dst, v);
				}
			}
		}

		static bool TryConvert(object v, Dictionary<object, Object> map, int depth, bool any, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++)
					if (TryConvert(a.GetValue(i), map, depth + 1, any, out var e)) na.SetValue(e, i);
				r = na;
				return true;
			}
			var vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (var x in (IList)v) nl.Add(TryConvert(x, map, depth + 1, any, out var e) ? e : null);
				r = nl;
				return true;
			}
			if (vt.IsValueType) return true;
			if (vt.Assembly == s_engine) { r = CloneShallow(v); return true; }
			if (v is Delegate || !vt.IsDefined(typeof(SerializableAttribute), false) || vt.Assembly == typeof(object).Assembly || depth > 7) return any;
			r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, r, map, depth + 1);
			return true;
		}

		static object CloneShallow(object v)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
		}
	}
}
