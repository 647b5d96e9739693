// Stands in for the Unity engine: legacy Animation. Nothing is animated or drawn; a playing state's
// time runs on the simulated Time so isPlaying ends when a clip that does not loop reaches its length,
// and a clip's events (AddEvent) are sent to the object once in a frame the state's time passes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType { AlwaysAnimate = 0 }
	public enum QueueMode { CompleteOthers = 0 }
	public enum AnimationBlendMode { Blend = 0 }

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		/// <summary>
		/// The length is settable in this stub, unlike Unity, where it is read-only and comes from
		/// the clip's keys.
		/// </summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float time { get; set; }
	}

	public class AnimationState
	{
		float m_time, m_start, m_speed = 1f;
		internal float m_eventTime;
		internal bool m_enabled;
		public static implicit operator bool(AnimationState s) { return (object)s != null; }
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		internal AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip.length; } }
		public float speed { get { return m_speed; } set { Rebase(); m_speed = value; } }
		public float time
		{
			get { return m_enabled ? Math.Max(0f, m_time + (Time.time - m_start) * m_speed) : m_time; }
			set { m_time = value; m_start = Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public bool enabled { get { return m_enabled && !Finished; } set { Rebase(); m_enabled = value; } }
		void Rebase() { m_time = time; m_start = Time.time; }
		bool Finished
		{
			get { return (wrapMode == WrapMode.Default || wrapMode == WrapMode.Once) && (m_speed >= 0f ? time >= length : time <= 0f); }
		}
		internal void Start(float delay) { m_time = 0f; m_start = Time.time + delay; m_enabled = true; weight = 1f; m_eventTime = -1f; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		AnimationClip m_clip;

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public AnimationClip clip
		{
			get { return m_clip; }
			set { m_clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}
		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState(clip, newName) { wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public bool Play() { return m_clip != null && Play(m_clip.name); }
		public bool Play(string animation)
		{
			var s = Find(animation);
			if (s == null) return false;
			foreach (var o in m_states) if (o != s && o.layer == s.layer) o.m_enabled = false;
			s.Start(0f);
			return true;
		}
		/// <summary>
		/// Switches to the state at once with no blend; fadeLength is ignored, unlike Unity, which
		/// fades this state in and the others in its layer out over fadeLength (0.3 seconds when it
		/// is not given).
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			var s = Find(animation);
			if (s == null) return null;
			float wait = 0f;
			foreach (var o in m_states)
				if (o != s && o.enabled) wait = Math.Max(wait, o.wrapMode == WrapMode.Default || o.wrapMode == WrapMode.Once ? (o.length - o.time) / Math.Max(Math.Abs(o.speed), 1e-6f) : float.PositiveInfinity);
			s.Start(wait);
			return s;
		}
		/// <summary>
		/// The queued state starts at full weight with no fade-in; fadeLength is ignored, unlike
		/// Unity's, which blends it in.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public void Stop() { foreach (var s in m_states) { s.m_enabled = false; s.time = 0f; } }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.m_enabled = false; s.time = 0f; } }

		// Called each frame by EngineHost: sends the events whose time the state passed since the last frame.
		internal void RaiseEvents()
		{
			foreach (var s in m_states.ToArray())
			{
				if (!s.m_enabled) continue;
				float from = s.m_eventTime, to = s.m_eventTime = s.time;
				foreach (var e in s.clip.m_events.ToArray())
					if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, e.stringParameter);
			}
		}

		AnimationState Find(string name)
		{
			var s = this[name];
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' to this animation.");
			return s;
		}
	}

	/// <summary>
	/// This stub's Animator has no members, unlike Unity's, which plays state machines.
	/// </summary>
	public class Animator : Behaviour { }
}
