/// <summary>
/// Result codes of the game server, as GuildJoinRequestCell tells them apart.
/// </summary>
public class ServerErrorDef
{
	public enum ReturnCode
	{
		// Guild.GuildErrorHandler also sends this code (2124) to the guild top.
		ALREADY_HAS_GUILD = ResCode.GUILD_ALREADY_JOINED,
		// No file gives this one; it takes the next free value of the guild band (ResCode 21xx).
		ALREADY_CANCEL_JOIN_REQUEST = 2133,
	}
}
