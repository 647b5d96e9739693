using UnityEngine;

/// <summary>
/// システム関数
/// Saved settings on PlayerPrefs, and the busy indicator (Spinner) shared by every caller: each
/// ShowIndicator(true) needs a ShowIndicator(false), and the spinner shows while any is open.
/// </summary>
public static class SystemFunction
{
	//<---- スタティックメンバ ----------------------------------------
	private static int	s_indicator_count	= 0;					// 表示要求の数
	private static bool	s_indicator_suspend	= false;				// 一時停止中
	private static Spinner.Msg s_indicator_msg = Spinner.Msg.Connecting;	// 最後のメッセージ

	// ----------------------------------------------------------------
	// 保存データ
	// ----------------------------------------------------------------

	/// 数値の読み込み
	public static int LoadInt( string key, int def )
	{
		return PlayerPrefs.GetInt( key, def );
	}

	/// 数値の保存 (written to storage at once)
	public static void SaveInt( string key, int value )
	{
		PlayerPrefs.SetInt( key, value );
		PlayerPrefs.Save();
	}

	/// 文字列の読み込み
	public static string LoadString( string key, string def )
	{
		return PlayerPrefs.GetString( key, def );
	}

	/// 文字列の保存 (written to storage at once)
	public static void SaveString( string key, string value )
	{
		PlayerPrefs.SetString( key, value );
		PlayerPrefs.Save();
	}

	/// 端末ローカルの数値の読み込み
	public static int LoadLocalInt( string key, int def )
	{
		return PlayerPrefs.GetInt( key, def );
	}

	/// 端末ローカルの数値の保存 (kept in PlayerPrefs until they are saved)
	public static void SaveLocalInt( string key, int value )
	{
		PlayerPrefs.SetInt( key, value );
	}

	// ----------------------------------------------------------------
	// インジケータ
	// ----------------------------------------------------------------

	/// インジケータの表示・非表示. A hide with nothing shown is ignored.
	public static void ShowIndicator( bool show, Spinner.Msg msg )
	{
		if( show )
		{
			s_indicator_count++;
			s_indicator_msg = msg;
		}
		else if( s_indicator_count > 0 )
		{
			s_indicator_count--;
		}
		UpdateIndicator();
	}

	/// インジケータの一時停止 (while an error dialog is up)
	public static void SuspendIndicator()
	{
		s_indicator_suspend = true;
		UpdateIndicator();
	}

	/// インジケータの再開
	public static void ResumeIndicator()
	{
		s_indicator_suspend = false;
		UpdateIndicator();
	}

	/// インジケータのクリア (reboot)
	public static void ClearIndicator()
	{
		s_indicator_count = 0;
		s_indicator_suspend = false;
		UpdateIndicator();
	}

	private static void UpdateIndicator()
	{
		// The spinner is made with the UI (Spinner.Create); until then there is nothing to show.
		if( SingletonBase<Spinner>.Instance == null )
		{
			return;
		}

		if( s_indicator_count > 0 && ! s_indicator_suspend )
		{
			Spinner.Activate( s_indicator_msg );
		}
		else
		{
			Spinner.Deactivate();
		}
	}
}
