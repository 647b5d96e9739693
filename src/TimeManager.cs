/// <summary>
/// サーバ時間とタイムスケールを無視した時間を返す.
/// </summary>
public class TimeManager
{
    /// <summary>
    /// Unix time in milliseconds; 0 or below means not yet set.
    /// </summary>
    static long m_ServerTime = 0;
	
	private static System.Diagnostics.Stopwatch	m_stop_watch = new System.Diagnostics.Stopwatch();

	/// <summary>
	/// サーバ時間を返します(ミリ秒).
	/// </summary>
	public static long ServerTime
	{
		get
		{
			// While no value above zero is set, each read seeds from the device's UTC clock and
			// restarts the stopwatch.
			if(m_ServerTime <= 0)
			{
				m_ServerTime = (long)(System.DateTime.UtcNow - TimeUtil.UNIX_EPOCH).TotalMilliseconds;
				
				m_stop_watch.Reset();
				m_stop_watch.Start();
			}

			return m_ServerTime;
		}

		set
		{
			m_ServerTime = value;

			m_stop_watch.Stop();

			// A fresh running stopwatch makes CurrentTime count from the moment the server time
			// was set.
			m_stop_watch = new System.Diagnostics.Stopwatch();
			
			m_stop_watch.Start();
		}
	}

	/// <summary>
	/// 現在時刻(差分時間を含む)を返します(ミリ秒).
	/// </summary>
	public static long CurrentTime
	{
		get
		{
			// Example: server time set to 1000000 and 2500 ms elapsed gives 1002500.
			long current_time = ServerTime + m_stop_watch.ElapsedMilliseconds;
			return current_time;
		}
	}
}
