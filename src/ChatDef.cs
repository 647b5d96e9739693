/*
 * Holds chat-wide constants: profile cache caps, the default channel and range, the default
 * category code, the channel preference key, the system-message uid and the input length cap.
 */
using UnityEngine;

public class ChatDef
{
	public const int CASHE_MAX_USER_PROFILE = 30;
	public const int CASHE_MAX_GUILD_PROFILE = 15;
	public const int CHANNEL_RANGE_DEFAULT = 20;
	public const int CHANNEL_DEFAULT = 0;
	public const string CATEGORY_DEFAULT = "wg";
	public const string CHAT_CHANNEL_KEY = "chat_channel_key";
	public const long SYSTEM_MSG_UID = long.MaxValue;
	public const int CHARACTER_LIMIT = 32;

	public static readonly int TIMELINE_COND_HERO_RARITY = 5;
}
