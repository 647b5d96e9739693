/// <summary>
/// Time helpers built around Unix milliseconds. Now caches a DateTime made from
/// TimeManager.CurrentTime until flushDateTime is set back to true, and CurrentUnixTime is derived
/// from that cached value. GetDateTime turns milliseconds into a DateTime, by default shifted nine
/// hours ahead, and the weekday, string and range helpers rely on it or on raw milliseconds.
/// Time2String formats a duration given in seconds by TIME_TYPE, and Date2String formats a DateTime
/// by DATE_TYPE.
/// </summary>
public class TimeUtil {

	public enum TIME_TYPE
	{
		HHHMMSS,
		HHMMSS,
		MMSS,
		DHHMMSS,
		DHHMM,

		DHHMMSS_JP,
		DHMM_JP,
	};

	public enum DATE_TYPE
	{
		DATETIME,
		DATETIME_S,
		DATE,
		TIME_S,
		TIME,
	};

	public static readonly System.DateTime UNIX_EPOCH = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	/// <summary>
	/// Cached result of Now, refreshed only when flushDateTime is true.
	/// </summary>
	private static System.DateTime 	m_now;
	public static bool flushDateTime = true;

	public static System.DateTime Now
	{
		get
		{
			// Every read after the first returns the same stored value until a caller sets
			// flushDateTime to true again.
			if (flushDateTime)
			{
                m_now = GetDateTime(TimeManager.CurrentTime, true);
				flushDateTime = false;
			}

			return m_now;
		}
	}

	/// <summary>
	/// UNIX時間を返す.
	/// </summary>
	public static long CurrentUnixTime
	{
		get
		{ 
			// Now carries the nine-hour offset and DateTime subtraction ignores Kind, so this
			// count includes 32400 seconds on top of CurrentTime / 1000.
			return (long)(TimeUtil.Now - TimeUtil.UNIX_EPOCH).TotalSeconds;
		}
	}

	/// <summary>
	/// サーバ時刻(JST)を返します.
	/// </summary>
	public static System.DateTime ServerTime2DateTime(long server_tm) 
	{
		return GetDateTime(server_tm, true);
	}

	/// <summary>
	/// 時刻から、DateTimeを作成する.
	/// </summary>
	public static System.DateTime GetDateTime(long millisecond, bool jst = true)
	{
		// The base has Kind Unspecified, so the nine-hour shift changes the value only and is not
		// recorded as a time zone.
		System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
		dt =dt.AddMilliseconds(millisecond);
		if (jst)
		{
			dt = dt.AddHours(9.0);
		}
		return dt;
	}

	/// <summary>
	/// 時刻から、曜日の文字を作成する.
	/// </summary>
	public static string GetDateFromMillisecond(long millisecond)
	{
		System.DateTime dt  = GetDateTime(millisecond);
		// The weekday is taken after the nine-hour shift, so a UTC time of 15:00 or later yields
		// the next day's character.
		switch(dt.DayOfWeek) 
		{
		case System.DayOfWeek.Monday: 
			return "月";
		case System.DayOfWeek.Tuesday:
			return "火";
		case System.DayOfWeek.Wednesday:
			return "水";
		case System.DayOfWeek.Thursday:
			return "木";
		case System.DayOfWeek.Friday:
			return "金";
		case System.DayOfWeek.Saturday:
			return "土";
		case System.DayOfWeek.Sunday:
			return "日";
		}
		
		return string.Empty;
	}

	/// <summary>
	/// 時間を、画面表示用の文字列に変換する(秒単位で渡す).
	/// </summary>
	public static string Time2String(long time, TIME_TYPE time_type)
	{
		// Example with 90061 seconds: days 1, hours 25, time_per_days 1, time_per_hours 1,
		// rest_second 1, after_hours 1, after_minutes 1501 - 1500 = 1, after_seconds 90061 - 90060
		// = 1; HHMMSS gives "25:01:01" and DHHMMSS gives "1日 01:01:01".
		long days			= time / (24L * 60L * 60L);
		long hours			= time / (60L * 60L);
		long time_per_days	= time % (24L * 60L * 60L) / (60L * 60L);
		long time_per_hours	= time % (24L * 60L * 60L) %(60L * 60L) / 60L;
		long rest_second	= time % (24L * 60L * 60L) %(60L * 60L) % 60L;

		long after_hours	= hours - days * 24L;
		long after_minutes	= (time / 60L) - 60L * hours;
		long after_seconds	= time - ((60L * 60L) * hours + 60L * after_minutes);

		// Only these five values are clamped; with negative input the remainders keep negative
		// values, so the JP formats skip them through their > 0 checks.
		if(hours < 0)			{ hours = 0; }
		if(after_hours < 0)		{ after_hours = 0; }
		if(after_minutes < 0)	{ after_minutes = 0; }
		if(after_seconds < 0)	{ after_seconds = 0; }
		if(days < 0)			{ days = 0; }
		switch(time_type)
		{
			case TIME_TYPE.HHHMMSS:
				return hours.ToString("000") + ":" + after_minutes.ToString("00") + ":" + after_seconds.ToString("00");

			case TIME_TYPE.HHMMSS:
				// The "00" format pads to at least two digits but never cuts, so 125 hours prints
				// "125".
				return hours.ToString("00") + ":" + after_minutes.ToString("00") + ":" + after_seconds.ToString("00");

			case TIME_TYPE.DHHMMSS:
				return (days > 0 ? days.ToString("0") + "日" + " " : string.Empty) + after_hours.ToString("00") + ":" + after_minutes.ToString("00") + ":" + after_seconds.ToString("00");

			// Each nonzero unit is appended through a localized format string; an input of 0
			// returns an empty string.
			case TIME_TYPE.DHHMMSS_JP:
				string ret = string.Empty;
				if (days > 0)
				{
					ret += string.Format(Localization.Get("COMMON_DAY"),days	);
				}
				if (time_per_days > 0)
				{
					ret += string.Format(Localization.Get("COMMON_HOUR"),time_per_days	);
				}
				if (time_per_hours > 0)
				{
					ret += string.Format(Localization.Get("COMMON_MIN"),time_per_hours);
				}
				if (rest_second > 0)
				{
					ret += string.Format(Localization.Get("COMMON_SEC"),rest_second	);
				}
				return ret;

		
			case TIME_TYPE.DHHMM:
				
				return (days > 0 ? days.ToString("0") + "日" + " " : string.Empty) + after_hours.ToString("00") + ":" + after_minutes.ToString("00");

			// Seconds are dropped here, so any time under 60 seconds returns an empty string.
			case TIME_TYPE.DHMM_JP:
				string wret = string.Empty;
				if (days > 0)
				{
					wret += string.Format(Localization.Get("COMMON_DAY"),days	);
				}
				if (after_hours > 0)
				{
					wret += string.Format(Localization.Get("COMMON_HOUR"),after_hours);
				}
				if (after_minutes > 0)
				{
					wret += string.Format(Localization.Get("COMMON_MIN"),after_minutes);
				}
				return wret;
				
			default:
				// Covers MMSS and any other value: hours appear unpadded only when above zero, so
				// 3661 gives "1:01:01" and 61 gives "01:01".
				return (hours > 0 ? hours.ToString("0") + ":" : string.Empty) + after_minutes.ToString("00") + ":" + after_seconds.ToString("00");
		}
	}

	/// <summary>
	/// 日付を文字列に変換.
	/// </summary>
	public static string Date2String(System.DateTime dateTime, DATE_TYPE date_type)
	{
		string type = string.Empty;
		switch(date_type)
		{
			case DATE_TYPE.DATETIME:
			// Unknown DATE_TYPE values share the DATETIME pattern.
			default:					type = "yyyy/MM/dd HH:mm";		break;
			case DATE_TYPE.DATETIME_S:	type = "yyyy/MM/dd HH:mm:ss";	break;
			case DATE_TYPE.DATE:		type = "yyyy/MM/dd";			break;
			case DATE_TYPE.TIME_S:		type = "HH:mm:ss";				break;
			case DATE_TYPE.TIME:		type = "HH:mm";					break;
		}
		
		// In a custom format "/" and ":" are the current culture's date and time separators.
		return dateTime.ToString(type); 
	}

	//**************************************
	// 開始終了時刻の判定
	//**************************************
	public static bool IsBetweenNow(long time_start, long time_end)
	{
		// Both bounds are exclusive, and times are compared as Unix milliseconds; a current time
		// equal to start or end returns false.
		if(time_start < TimeManager.CurrentTime && TimeManager.CurrentTime < time_end)
		{
			return true;
		}
		
		return false;
	}

	//**************************************
	// 開始終了時刻の判定
	//**************************************
	public static bool IsBetween(long time, long time_start, long time_end)
	{
		// Both bounds are exclusive here as well.
		if(time_start < time && time < time_end)
		{
			return true;
		}
		
		return false;
	}


	public static double MillisecToSecond(double millisec)
	{
		return millisec / 1000;
	}

	public static double MillisecToMinuits(double millisec)
	{
		return millisec / 1000 / 60;
	}

	public static double SecondToMinuits(double seconds)
	{
		return seconds / 60;
	}

	public static double SecondToMillisec(double seconds)
	{
		return seconds * 1000;
	}

	public static double MinuitToSecond(double minuits)
	{
		return minuits * 60;
	}

	public static double MinuitToMillisec(double minuts)
	{
		return minuts * 60 * 1000;
	}

	/// <summary>
	/// 時を秒に変換.
	/// </summary>
	public static double HourToSeconds(double hour)
	{
		// Hours times 60 gives minutes, then times 60 again: 1.5 hours gives 90 minutes, which is
		// 5400 seconds.
		return MinuitToSecond(hour * 60);
	}

	/// <summary>
	/// 時をミリ秒に変換.
	/// </summary>
	public static double HourToMillisec(double hour)
	{
		return MinuitToMillisec(hour * 60);
	}
}
