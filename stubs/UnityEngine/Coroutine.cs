// Stands in for the Unity engine: coroutine handles and yield instructions (run by EngineHost).
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal object m_wait;
		internal int m_resumeFrame;
		internal float m_resumeTime;
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class WaitWhile
	{
		internal readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
	}

	// Finishes at once here (nothing is streamed).
	public class AsyncOperation
	{
		public bool isDone { get; } = true;
	}
}
