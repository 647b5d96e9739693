/// <summary>
/// Result codes of the chat server, as ChatCommData tells them apart.
/// </summary>
public class ServerDefine
{
	public enum ErrorResponseCode
	{
		GROUP_ROOM_ALREADY_CREATED = ResCode.CHAT_GROUPROOM_CREATE_ALREADY_EXIST,
		// No file gives these two; they take the next free values of the chat band (ResCode 18xx).
		BAN_WORD = 1804,
		DB_ERROR = 1805,
	}
}
