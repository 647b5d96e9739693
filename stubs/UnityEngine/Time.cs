// Stands in for the Unity engine: Time, simulated by EngineHost's frames (realtimeSinceStartup from a real stopwatch).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_watch = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Fixed at 0.02 in this stub; Unity lets it be set.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static int captureFramerate { get; set; }
		public static float realtimeSinceStartup { get { return (float)s_watch.Elapsed.TotalSeconds; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			captureFramerate = 0;
		}
	}
}
