/*
 * Holds guild constants: localized label tables for the search and settings pull-downs, default
 * keys into those tables, GvG enums and input length limits. Every table maps an int key to a
 * label, and key 0 in each one holds the same GUILD_SEARCH_NONE label. The labels are looked up in
 * static initializers, so they are read once, when GuildDef is first used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ギルド定義
/// </summary>
public class GuildDef
{
	/// <summary>
	/// ギルドの状態
	/// </summary>
	public static readonly Dictionary<int,string> ATTRIBUTE = new Dictionary<int,string>() {
		{  0, Localization.Get("GUILD_SEARCH_NONE") },
		{  1, Localization.Get("GUILD_ATTRIBUTE_STATUS_FREE") },
		{  2, Localization.Get("GUILD_ATTRIBUTE_STATUS_MYPACE") },
		{  3, Localization.Get("GUILD_ATTRIBUTE_STATUS_MEDIUM") },
		{  4, Localization.Get("GUILD_ATTRIBUTE_STATUS_HARD") },
	};

	/// <summary>
	/// Lv条件
	/// </summary>
	public static readonly Dictionary<int,string> LEVEL_CONDITION = new Dictionary<int,string>() {
		{  0, Localization.Get("GUILD_SEARCH_NONE") },
		{  1, Localization.Get("GUILD_LEVEL_CONDITION_FIRST") },
		{  2, Localization.Get("GUILD_LEVEL_CONDITION_SECOND") },
		{  3, Localization.Get("GUILD_LEVEL_CONDITION_THIRD") },
		{  4, Localization.Get("GUILD_LEVEL_CONDITION_FOURTH") },
		{  5, Localization.Get("GUILD_LEVEL_CONDITION_FIFTH") },
	};

	/// <summary>
	/// 新兵条件
	/// </summary>
	public static readonly Dictionary<int,string> ROOKIE_CONDITION = new Dictionary<int,string>() {
		{  0, Localization.Get("GUILD_SEARCH_NONE") },
		{  1, Localization.Get("GUILD_ROOKIE_CONDITION_ON") },
		{  2, Localization.Get("GUILD_ROOKIE_CONDITION_OFF") },
	};

	/// <summary>
	/// 入団許可方法
	/// </summary>
	public static readonly Dictionary<int,string> APPROVAL_STATUS = new Dictionary<int,string>() {
		{  0, Localization.Get("GUILD_SEARCH_NONE") },
		{  1, Localization.Get("GUILD_APPROVE_STATUS_AUTO") },
		{  2, Localization.Get("GUILD_APPROVE_STATUS_MANUAL") },
	};

	/// <summary>
	/// 各プルダウンの名称の配列
	/// </summary>
	public static string[] ATTRIBUTE_NAMES { get { return ATTRIBUTE.Values.ToArray(); } }
	/// <summary>
	/// Each *_NAMES getter builds a new array from the table's values on every access. An array
	/// index lines up with a key only while the values enumerate in the order they are written (0,
	/// 1, 2…).
	/// </summary>
	public static string[] LEVEL_CONDITION_NAMES { get { return LEVEL_CONDITION.Values.ToArray(); } }
	public static string[] ROOKIE_CONDITION_NAMES { get { return ROOKIE_CONDITION.Values.ToArray(); } }
	public static string[] APPROVAL_STATUS_NAMES { get { return APPROVAL_STATUS.Values.ToArray(); } }

	/// <summary>
	/// プルダウンの初期値. 上記Dictionaryのキー
	/// </summary>
	public class DefaultSelect
	{
		/// <summary>
		/// Each value here is a key into the matching table above, not an index into a filtered
		/// list. ATTRIBUTE = 1 selects the GUILD_ATTRIBUTE_STATUS_FREE entry.
		/// </summary>
		public const int	ATTRIBUTE					= 1;		// 「フリー」
		public const int	LEVEL_CONDITION				= 1;		// 「なし」
		public const int	ROOKIE_CONDITION			= 1;		// 「歓迎」
		public const int	APPROVAL_CONDITION			= 1;		// 「自動承認」
	}

	/// <summary>
	/// guild_gvg_phase
	/// </summary>
	public enum GuildGvGPhase
	{
		/// <summary>
		/// Values count up from 1: PREPARATION = 1, ENTRY = 2, BATTLE = 3.
		/// </summary>
		PREPARATION = 1,
		ENTRY,
		BATTLE,
	}

	/// <summary>
	/// is_gvg_rookie
	/// </summary>
	public enum GuildGvGRooki
	{
		/// <summary>
		/// The only member has value 1.
		/// </summary>
		ROLE_ROOKIE = 1,
	}

	/// <summary>
	/// 文字数
	/// </summary>
	public class MaxLength
	{
		/// <summary>
		/// These are character limits for text input.
		/// </summary>
		public const int	GUILD_NAME					= 10;		// ギルドネーム
		public const int	GUILD_PROFILE_COMMENT		= 156;		// プロフィール
		/// <summary>
		/// GuildJoinRequestWindow uses this limit both in its comment caption and as the input
		/// limit of the request comment.
		/// </summary>
		public const int	REQUEST_JOIN_COMMENT		= 20;		// 入団申請
		public const int	COMMAND_LEADER_COMMENT		= 128;		// 隊長への伝言
		public const int	MEMBER_PROFILE_COMMENT		= 20;		// メンバー個別
	}
}
