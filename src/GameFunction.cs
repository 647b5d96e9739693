/*
 * Answers two kinds of switches. The first is feature flags from the latest server
 * SvGameFunctionData, read through IsEnabled(EnableType). The second is local option settings,
 * each stored as an int under a key picked by indexing OPTION_PREFS_NAME with (int)Type.
 * SetGameFunctionData replaces the server data, sets the POST switch and raises
 * eventUpdateSvGameFunctionData for listeners. Options are saved as Value integers through
 * SystemFunction and read back with a default for unsaved keys.
 */
using System;

public static class GameFunction
{
//-----------------------------------------------------------------------------
// Define
//-----------------------------------------------------------------------------
	public enum EnableType
	{
		CHAT,
		INVITE,
		STORE,
		PICTURE_BOOK,
		PVP,
		RANKING,
		GA,
		GA_REPLAY,
		SHIP_PHISICS,
		GUILD,
		SEND_CHEAT_DATA_GA,
		SEND_CHEAT_DATA_PVP,
		SEND_CHEAT_DATA_QUEST,
		LEAGUE_PVP,
		LEAGUE_GA,
		PVP_REPLAY,
		GVG_REPLAY,
		LEAGUE_REPLAY_LOG,
		LEAGUE_SORT_BOTTOM,
		CHEST_EVENT_KEY,
		GROLY_LINE,
		BLOOD_LINE,
		SIM_MAIN_UI2,
		MAP_UI2,
		CONQUEST,
		LEAGUE_CONQUEST,
	}

	public enum Type
	{
		BGM,
		SE,
		PUSH,
		SKIP,
		LANG,
		RTS_CAMERA,
		AUTO_SKILL,
		EFFECT,
		/// <summary>
		/// This member's index also selects an entry in OPTION_PREFS_NAME, whose ninth name sits at
		/// this position.
		/// </summary>
		MAX,
	}

	public enum Value
	{
		/// <summary>
		/// ON is 0 and OFF is 1, so a stored 0 means enabled.
		/// </summary>
		ON,
		OFF,
		MAX,
	}

//-----------------------------------------------------------------------------
// Variables etc
//-----------------------------------------------------------------------------
	private static readonly string[] OPTION_PREFS_NAME =
	{
		"OPTION_BGM",
		"OPTION_SE",
		"OPTION_PUSH",
		"OPTION_SKIP",
		"OPTION_LANG",
		"OPTION_RTS_CAMERA",
		"OPTION_AUTO_SKILL",
		"EFFECT",
		"SIMULATION",
	};

//-----------------------------------------------------------------------------
// External control function
//-----------------------------------------------------------------------------
	/**
	 * Game function data change event
	 */
	public static event System.Action<SvGameFunctionData> eventUpdateSvGameFunctionData;

	/// <summary>
	/// Null until the first non-null SetGameFunctionData call. Until then, IsEnabled returns false
	/// for every type.
	/// </summary>
	private static SvGameFunctionData s_game_function_data = null;

	public static void SetGameFunctionData( SvGameFunctionData game_function_data )
	{
		// A null argument is ignored: the previous data is kept and no event fires.
		if ( game_function_data != null ) 
		{
			// Until the intro tutorial is done, the previous home and map UI flags overwrite those
			// fields on the passed object. The first call has nothing to carry over.
			if(s_game_function_data != null && !TutorialManager.IsIntroDone){
				game_function_data.enable_home_new_ui	= s_game_function_data.enable_home_new_ui;
				game_function_data.enable_map_new_ui	= s_game_function_data.enable_map_new_ui;
			}

			s_game_function_data = game_function_data;

			// POSTの利用
			ServerWebAccessControl.isUsePOST = s_game_function_data.enable_use_post == 1;

			// 更新処理
			if ( eventUpdateSvGameFunctionData != null )
				eventUpdateSvGameFunctionData(s_game_function_data);
		}
	}

	public static bool IsEnabled( EnableType type )
	{
		if( s_game_function_data == null ) return false;

		switch( type ){
			case EnableType.CHAT:
				// Flags are integers, and only exactly 1 counts as enabled.
				return s_game_function_data.enable_chat == 1;
			case EnableType.INVITE:
				return s_game_function_data.enable_invite == 1;
			case EnableType.STORE:
				return s_game_function_data.enable_store == 1;
			case EnableType.PICTURE_BOOK:
				return s_game_function_data.enable_picture_book == 1;
			case EnableType.PVP:
				return s_game_function_data.enable_pvp == 1;
			case EnableType.RANKING:
				return s_game_function_data.enable_ranking == 1;
			case EnableType.GA:
				return s_game_function_data.enable_ga == 1;
			case EnableType.GA_REPLAY:
				return s_game_function_data.enable_ga_replay == 1;
			case EnableType.GUILD:
				return s_game_function_data.enable_guild == 1;
			case EnableType.SEND_CHEAT_DATA_GA:
				return s_game_function_data.enable_send_cheat_data_ga == 1;
			case EnableType.SEND_CHEAT_DATA_PVP:
				return s_game_function_data.enable_send_cheat_data_pvp == 1;
			case EnableType.SEND_CHEAT_DATA_QUEST:
				return s_game_function_data.enable_send_cheat_data_quest == 1;
			case EnableType.LEAGUE_PVP:
				return s_game_function_data.enable_league_pvp == 1;
			case EnableType.LEAGUE_GA:
				return s_game_function_data.enable_league_ga == 1;
			case EnableType.PVP_REPLAY:
				return s_game_function_data.enable_pvp_replay == 1;
			case EnableType.GVG_REPLAY:
				return s_game_function_data.enable_gvg_replay == 1;
			case EnableType.LEAGUE_REPLAY_LOG:
				return s_game_function_data.enable_league_replay_log == 1;
			case EnableType.LEAGUE_SORT_BOTTOM:
				return s_game_function_data.enable_sort_ranking_bottom == 1;
			case EnableType.CHEST_EVENT_KEY:
				return s_game_function_data.enable_chest_event_key == 1;
			case EnableType.GROLY_LINE:
				return s_game_function_data.enable_glory_line == 1;
			case EnableType.BLOOD_LINE:
				return s_game_function_data.enable_blood_line == 1;
			case EnableType.SIM_MAIN_UI2:
				// This value may have been carried over from earlier data by SetGameFunctionData.
				return s_game_function_data.enable_home_new_ui == 1;
			case EnableType.MAP_UI2:
				return s_game_function_data.enable_map_new_ui == 1;
			case EnableType.CONQUEST:
				return s_game_function_data.enable_conquest == 1;
			case EnableType.LEAGUE_CONQUEST:
				return s_game_function_data.enable_league_conquest == 1;
			// SHIP_PHISICS has no case above, so it reaches this branch and returns false.
			default:
				return false;
		}
	}

	public static bool IsEnabled_BGM()
	{
		return IsEnabledFunction( GameFunction.Type.BGM, Value.ON );
	}

	public static bool IsEnabled_SE()
	{
		return IsEnabledFunction( GameFunction.Type.SE, Value.ON );
	}

	public static	bool IsSkipDrama()
	{
		return IsEnabledFunction( GameFunction.Type.SKIP, Value.ON ); 
	}

	/// <summary>
	/// Returns true only when the stored value, or default_value if none is saved, equals ON, which
	/// is 0.
	/// </summary>
	public static bool IsEnabledFunction( Type type, Value default_value = Value.ON )
	{
		return GameFunction.LoadPlayerPrefs(type, default_value) == (int)Value.ON;
	}

	/**
	 * 機能の有効/無効の設定
	 * @note	SvGameFunctionDataの影響は受けないので、使用禁止予定。 SetGameFunctionDataを利用して下さい。
	 */
	public static void SetFunctionEnable(Type type, bool is_enable)
	{
		Value value = is_enable ? Value.ON : Value.OFF;
		// Writes to local storage only and leaves s_game_function_data unchanged.
		SavePlayerPrefs(type, value);
	}

//-----------------------------------------------------------------------------
// Internal function
//-----------------------------------------------------------------------------
	private static int LoadPlayerPrefs( Type type )
	{
		// The fallback 0 equals Value.ON.
		return SystemFunction.LoadInt( OPTION_PREFS_NAME[(int)type], 0 );
	}
	private static int LoadPlayerPrefs( Type type, Value default_value )
	{
		return SystemFunction.LoadInt( OPTION_PREFS_NAME[(int)type], (int)default_value );
	}
	private static void SavePlayerPrefs( Type type, Value value )
	{
		SystemFunction.SaveInt( OPTION_PREFS_NAME[(int)type], (int)value );	// 確実に保存しておく
	}
}
