using UnityEngine;

namespace Drama
{
	/// <summary>
	/// Ratio runs from 0 to 1 on real time, so Time.timeScale has no effect on it. Before Start and
	/// after End it is 1.
	/// </summary>
	public class Linear
	{
		public float Ratio { get; private set; }

		private float m_per_add;
		private float m_realtime_start;
		
		public Linear()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
		}
		
		public virtual void Start(float seconds)
		{
			Ratio = 0.0f;
			// Rate per second, e.g. 2 seconds gives 0.5, so Ratio is 0.5 after 1 second.
			m_per_add = 1.0f / seconds;
			m_realtime_start = Time.realtimeSinceStartup;
		}
		public virtual void End()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
			m_realtime_start = 0.0f;
		}
		
		public virtual void Update()
		{
			// Once Ratio reaches 1, it stays there until the next Start.
			if (Ratio < 1.0f)
			{
				var sec = Time.realtimeSinceStartup - m_realtime_start;
				var ratio = m_per_add * sec;
				Ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
			}
		}
	}
}
