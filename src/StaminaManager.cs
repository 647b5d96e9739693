/*
 * Keeps three regenerating costs (stamina, BP as pvp_cost, and ga_cost) in step with the clock
 * once user data is ready and the intro tutorial is done. Each frame, every cost turns its server
 * full-at timestamp into a remaining span, recomputes the current amount, writes it back into
 * UserDataManager.Param and rebuilds a localized remaining-time string. Static flags are raised on
 * changes and cleared by the first call to the matching Is...Update method, so only the first
 * reader sees each change. The three blocks repeat the same logic with different fields.
 */
using System;

/// <summary>
/// スタミナ管理クラス.
/// </summary>
public class StaminaManager : SingletonBase<StaminaManager>
{
	/// <summary>
	/// スタミナ回復までの残り時間.
	/// </summary>
	private static int m_stamina_remain_time_old = 0;

	/// <summary>
	/// スタミナ最大に達するまでの時間.
	/// </summary>
	private long m_stamina_max_time;
	/// <summary>
	/// スタミナ最大に達する予定の時刻.
	/// </summary>
	private DateTime m_stamina_max_datetime;
	/// <summary>
	/// スタミナ回復の残り時刻文字列.
	/// </summary>
	public static string s_stamina_remain_text = string.Empty;
	/// <summary>
	/// スタミナ最大に達する予定の時刻.
	/// </summary>
	private static DateTime staminaMaxDateTime;

	/// <summary>
	/// スタミナ最大になるまでの残り秒数を取得する.
	/// </summary>
	/// <returns>スタミナ最大になるまでの残り秒数.</returns>
	/// <remarks>スタミナ最大の場合、0を返す.</remarks>
	public static double GetRemainsOfStaminaMaxTime()
	{
		// Returns 0 whenever stamina is at or above max, whatever the stored time says.
		if ( UserDataManager.Param.stamina < UserDataManager.Param.stamina_max )
		{
			var now = TimeUtil.Now;
			// Clamping now to the target keeps the span non-negative, so a target in the past
			// gives 0 seconds instead of a negative count.
			if ( staminaMaxDateTime < now ) now = staminaMaxDateTime;
			var span = staminaMaxDateTime - now;
			var totalSec = span.TotalSeconds;
			return totalSec;
		}
		else
		{
			return 0.0;
		}
	}

	/// <summary>
	/// スタミナ最大になる時刻を取得する.
	/// </summary>
	/// <returns>スタミナ最大になる時刻.</returns>
	public static DateTime GetStaminaMaxDateTime()
	{
		// This is the value Update last copied, which it only does while stamina is below max;
		// before that, it is DateTime's default.
		return staminaMaxDateTime;
	}

	/// <summary>
	/// スタミナが更新されいるか判定する.
	/// </summary>
	/// <returns><c>true</c> スタミナが更新されている, <c>false</c> それ以外.</returns>
	public static bool IsStaminaUpdate()
	{
		// Reading clears the flag, so a second call returns false until Start or Update raises it
		// again.
		if ( m_is_stamina_update )
		{
			m_is_stamina_update = false;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// スタミナが更新されているか.
	/// </summary>
	private static bool m_is_stamina_update = false;



	//------------------------------------------------------------------------------------------


	/// <summary>
	/// BP回復までの残り時間.
	/// </summary>
	private static int m_bp_remain_time_old = 0;

	/// <summary>
	/// BP最大に達するまでの時間.
	/// </summary>
	private long m_bp_max_time;
	/// <summary>
	/// BP最大に達する予定の時刻.
	/// </summary>
	private DateTime m_bp_max_datetime;
	/// <summary>
	/// BP回復の残り時刻文字列.
	/// </summary>
	public static string s_bp_remain_text = string.Empty;

	/// <summary>
	/// BP最大に達する予定の時刻.
	/// </summary>
	private static DateTime bpMaxDateTime;

	/// <summary>
	/// BP最大になるまでの残り秒数を取得する.
	/// </summary>
	/// <returns>BP最大になるまでの残り秒数.</returns>
	/// <remarks>BP最大の場合、0を返す.</remarks>
	public static double GetRemainsOfBPMaxTime()
	{
		// Follows the same rule as the stamina version, using pvp_cost and bpMaxDateTime.
		if ( UserDataManager.Param.pvp_cost < UserDataManager.Param.pvp_cost_max )
		{
			var now = TimeUtil.Now;
			if ( bpMaxDateTime < now ) now = bpMaxDateTime;
			var span = bpMaxDateTime - now;
			var totalSec = span.TotalSeconds;
			return totalSec;
		}
		else
		{
			return 0.0;
		}
	}

	/// <summary>
	/// BP最大になる時刻を取得する.
	/// </summary>
	/// <returns>BP最大になる時刻.</returns>
	public static DateTime GetBPMaxDateTime()
	{
		return bpMaxDateTime;
	}

	/// <summary>
	/// BPが更新されいるか判定する.
	/// </summary>
	/// <returns><c>true</c> BPが更新されている, <c>false</c> それ以外.</returns>
	public static bool IsBPUpdate()
	{
		if ( m_is_bp_update )
		{
			m_is_bp_update = false;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// BPが更新されているか.
	/// </summary>
	private static bool m_is_bp_update = false;

	//------------------------------------------------------------------------------------------


	/// <summary>
	/// 大航海コストの残り時間
	/// </summary>
	private static int m_gap_remain_time_old = 0;

	/// <summary>
	/// Mirror the stamina and BP fields: the last seen ga_cost_max_time and its converted DateTime.
	/// </summary>
	private long m_gap_max_time;

	private DateTime m_gap_max_datetime;

	/// <summary>
	/// 大航海コストの残り時刻文字列
	/// </summary>
	public static string s_gap_remain_text = string.Empty;

	/// <summary>
	/// 大航海コストが更新されいるか判定する.
	/// </summary>
	/// <returns><c>true</c> 大航海コストが更新されている, <c>false</c> それ以外.</returns>
	public static bool IsGAPUpdate()
	{
		if ( m_is_gap_update )
		{
			m_is_gap_update = false;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 大航海コストが更新されているか.
	/// </summary>
	private static bool m_is_gap_update = false;

	//------------------------------------------------------------------------------------------

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// The formats are read once; Update later replaces the letters d, h, H, m and s in them
		// with numbers.
		this.str_remain_day = Localization.Get( "STAMINA_REMAIN_DAY" );
		this.str_remain_sec = Localization.Get( "STAMINA_REMAIN_SEC" );
		this.str_remain_min = Localization.Get( "STAMINA_REMAIN_MIN" );
		this.str_remain_hour = Localization.Get( "STAMINA_REMAIN_HOUR" );

		// Raising all three flags makes the first Is...Update calls report a change, so readers
		// refresh at startup.
		this.m_stamina_max_datetime = TimeUtil.Now;
		m_is_stamina_update = true;

		this.m_bp_max_datetime = TimeUtil.Now;
		m_is_bp_update = true;

		this.m_gap_max_datetime = TimeUtil.Now;
		m_is_gap_update = true;
	}

	/// <summary>
	/// 残り時刻文字列の書式.
	/// </summary>
	private string str_remain_day;
	private string str_remain_sec;
	private string str_remain_min;
	private string str_remain_hour;

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// ユーザーデータが準備できてない場合はスキップ
		if ( false == UserDataManager.IsReady )
		{
			// Until data is ready, nothing is recalculated and the remaining-time strings keep
			// their previous values.
			return;
		}

		// チュートリアルの終了判定.
		if ( false == TutorialManager.IsIntroDone )
		{
			return;
		}

		//--------------------------------------------------------------------
		// スタミナ最大まで時刻変わっていたら
		//--------------------------------------------------------------------
		if ( m_stamina_max_time != UserDataManager.Param.stamina_max_time )
		{
			// 更新する.
			m_stamina_max_time = UserDataManager.Param.stamina_max_time;
			// The server time is converted only when it changes, not every frame.
			m_stamina_max_datetime = TimeUtil.GetDateTime( m_stamina_max_time, true );
			m_is_stamina_update = true;
		}

		// At or above max, only the text is cleared; m_stamina_remain_time_old keeps its last
		// value.
		if ( UserDataManager.Param.stamina < UserDataManager.Param.stamina_max )
		{
			var nowDateTime = TimeUtil.Now;
			if ( m_stamina_max_datetime < nowDateTime ) nowDateTime = m_stamina_max_datetime;

			var span = m_stamina_max_datetime - nowDateTime;
			// Published for GetRemainsOfStaminaMaxTime and GetStaminaMaxDateTime only while
			// stamina is below max.
			staminaMaxDateTime = m_stamina_max_datetime;

			//--------------------------------------------------------------------
			// スタミナ回復までの残り時刻
			//--------------------------------------------------------------------
			int remain_stamina_time = (int)span.TotalSeconds;


			//--------------------------------------------------------------------
			// スタミナの量のチェック
			//--------------------------------------------------------------------

			// スタミナの回復にかかる時間.
			var stamina_recovey_sec = UserDataManager.Param.stamina_recovery_sec;

			// 現在のスタミナ.
			var recalc_stamina = UserDataManager.Param.stamina_max - (remain_stamina_time + (stamina_recovey_sec - 1)) / stamina_recovey_sec; // 切り上げ.
			// The amount is max minus the remaining seconds divided by the seconds per point,
			// rounded up. With max 100, 300 s per point and 601 s left, (601 + 299) / 300 = 3,
			// giving 97; with 0 s left it gives 100. A drop in remaining time since the last frame
			// also counts as a change.
			if ( recalc_stamina != UserDataManager.Param.stamina ||
				 m_stamina_remain_time_old > remain_stamina_time )
			{
				// 更新する.
				UserDataManager.Param.stamina = recalc_stamina;
				m_is_stamina_update = true;
			}

			//--------------------------------------------------------------------
			// スタミナ回復までの残り時刻のチェック
			//--------------------------------------------------------------------
			if ( ( remain_stamina_time - m_stamina_remain_time_old ) >= 1 || m_is_stamina_update )
			{
				// The string is rebuilt when the remaining time grew by at least a second, or when
				// the flag is set. Since a drop in remaining time sets the flag above, a tick in
				// either direction leads to a rebuild.
				string format = string.Empty;
				// 86400 s is one day. For example, 90000 s uses the day format with d = 1 and h =
				// 1.
				if ( remain_stamina_time >= 86400 )
				{
					format = this.str_remain_day;
					// Replace swaps every occurrence of the letter, so the localized formats
					// should use these letters only as placeholders.
					format = format.Replace( "d", span.Days.ToString() );
					format = format.Replace( "h", span.Hours.ToString() );
					s_stamina_remain_text = format;
				}
				else
				{
					// Below 60 s the seconds format is used, below 3600 s the minutes format, and
					// otherwise the hours format. All three get H, m and s replaced; for example,
					// 3725 s gives H = 1, m = 2, s = 5.
					if ( remain_stamina_time < 60 )
					{
						format = this.str_remain_sec;
					}
					else if ( remain_stamina_time < 3600 )
					{
						format = this.str_remain_min;
					}
					else
					{
						format = this.str_remain_hour;
					}
					format = format.Replace( "H", span.Hours.ToString() );
					format = format.Replace( "m", span.Minutes.ToString() );
					format = format.Replace( "s", span.Seconds.ToString() );
					s_stamina_remain_text = format;
				}

				// スタミナ回復までの残り時刻を更新する.
				m_stamina_remain_time_old = remain_stamina_time;
			}
		}
		else
		{
			// スタミナ回復までの残り時刻文字列を初期化する
			s_stamina_remain_text = string.Empty;
		}












		//--------------------------------------------------------------------
		// BP最大まで時刻変わっていたら
		//--------------------------------------------------------------------
		if ( m_bp_max_time != UserDataManager.Param.pvp_cost_max_time )
		{
			// 更新する.
			m_bp_max_time = UserDataManager.Param.pvp_cost_max_time;
			// This BP block repeats the stamina steps with the pvp_cost fields.
			m_bp_max_datetime = TimeUtil.GetDateTime( m_bp_max_time, true );
			m_is_bp_update = true;
		}

		if ( UserDataManager.Param.pvp_cost < UserDataManager.Param.pvp_cost_max )
		{
			var nowDateTime = TimeUtil.Now;
			if ( m_bp_max_datetime < nowDateTime ) nowDateTime = m_bp_max_datetime;

			var span = m_bp_max_datetime - nowDateTime;
			bpMaxDateTime = m_bp_max_datetime;

			//--------------------------------------------------------------------
			// BP回復までの残り時刻
			//--------------------------------------------------------------------
			int remain_bp_time = (int)span.TotalSeconds;


			//--------------------------------------------------------------------
			// BPの量のチェック
			//--------------------------------------------------------------------

			// BPの回復にかかる時間.
			var pvp_cost_recovey_sec = UserDataManager.Param.pvp_cost_recovery_sec;

			// 現在のBP.
			var recalc_bp = UserDataManager.Param.pvp_cost_max - (remain_bp_time + (pvp_cost_recovey_sec - 1)) / pvp_cost_recovey_sec; // 切り上げ.
			// For example, with pvp_cost_max 5, 600 s per point and 1 s left, (1 + 599) / 600 = 1,
			// so BP becomes 4.
			if ( recalc_bp != UserDataManager.Param.pvp_cost ||
				 m_bp_remain_time_old > remain_bp_time )
			{
				// 更新する.
				UserDataManager.Param.pvp_cost = recalc_bp;
				m_is_bp_update = true;
			}

			//--------------------------------------------------------------------
			// BP回復までの残り時刻のチェック
			//--------------------------------------------------------------------
			if ( ( remain_bp_time - m_bp_remain_time_old ) >= 1 || m_is_bp_update )
			{
				string format = string.Empty;
				if ( remain_bp_time >= 86400 )
				{
					format = this.str_remain_day;
					format = format.Replace( "d", span.Days.ToString() );
					format = format.Replace( "h", span.Hours.ToString() );
					s_bp_remain_text = format;
				}
				else
				{
					if ( remain_bp_time < 60 )
					{
						format = this.str_remain_sec;
					}
					else if ( remain_bp_time < 3600 )
					{
						format = this.str_remain_min;
					}
					else
					{
						format = this.str_remain_hour;
					}
					format = format.Replace( "H", span.Hours.ToString() );
					format = format.Replace( "m", span.Minutes.ToString() );
					format = format.Replace( "s", span.Seconds.ToString() );
					s_bp_remain_text = format;
				}

				// BP回復までの残り時刻を更新する.
				m_bp_remain_time_old = remain_bp_time;
			}
		}
		else
		{
			// BP回復までの残り時刻文字列を初期化する
			s_bp_remain_text = string.Empty;
		}






		//--------------------------------------------------------------------
		// 大航海コスト最大まで時刻変わっていたら
		//--------------------------------------------------------------------
		if ( m_gap_max_time != UserDataManager.Param.ga_cost_max_time )
		{
			// 更新する.
			m_gap_max_time = UserDataManager.Param.ga_cost_max_time;
			// This ga_cost block repeats the same steps, except no static full-at time is
			// published for it.
			m_gap_max_datetime = TimeUtil.GetDateTime( m_gap_max_time, true );
			m_is_gap_update = true;
		}

		if ( UserDataManager.Param.ga_cost < UserDataManager.Param.ga_cost_max )
		{
			var nowDateTime = TimeUtil.Now;
			if ( m_gap_max_datetime < nowDateTime ) nowDateTime = m_gap_max_datetime;

			var span = m_gap_max_datetime - nowDateTime;

			//--------------------------------------------------------------------
			// 大航海コスト回復までの残り時刻
			//--------------------------------------------------------------------
			int remain_gap_time = (int)span.TotalSeconds;


			//--------------------------------------------------------------------
			// 大航海コストの量のチェック
			//--------------------------------------------------------------------

			// 大航海コストの回復にかかる時間.
			var ga_cost_recovey_sec = UserDataManager.Param.ga_cost_recovery_sec;

			// 現在の大航海コスト.
			var recalc_gap = UserDataManager.Param.ga_cost_max - (remain_gap_time + (ga_cost_recovey_sec - 1)) / ga_cost_recovey_sec; // 切り上げ.
			// For example, with ga_cost_max 10, 60 s per point and 120 s left, (120 + 59) / 60 =
			// 2, giving 8.
			if ( recalc_gap != UserDataManager.Param.ga_cost ||
				 m_gap_remain_time_old > remain_gap_time )
			{
				// 更新する.
				UserDataManager.Param.ga_cost = recalc_gap;
				m_is_gap_update = true;
			}

			//--------------------------------------------------------------------
			// 大航海コスト回復までの残り時刻のチェック
			//--------------------------------------------------------------------
			if ((remain_gap_time - m_gap_remain_time_old) >= 1 || m_is_gap_update)
			{
				string format = string.Empty;
				if (remain_gap_time >= 86400)
				{
					format = this.str_remain_day;
					format = format.Replace("d", span.Days.ToString());
					format = format.Replace("h", span.Hours.ToString());
					s_gap_remain_text = format;
				}
				else
				{
					if (remain_gap_time < 60)
					{
						format = this.str_remain_sec;
					}
					else if (remain_gap_time < 3600)
					{
						format = this.str_remain_min;
					}
					else
					{
						format = this.str_remain_hour;
					}
					format = format.Replace("H", span.Hours.ToString());
					format = format.Replace("m", span.Minutes.ToString());
					format = format.Replace("s", span.Seconds.ToString());
					s_gap_remain_text = format;
				}

				// 大航海コスト回復までの残り時刻を更新する.
				m_gap_remain_time_old = remain_gap_time;
			}
		}
		else
		{
			// 大航海コスト回復までの残り時刻文字列を初期化する
			s_gap_remain_text = string.Empty;
		}
	}
}
