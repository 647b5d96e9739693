/// <summary>
/// Client-side chat message that adds a priority field to the server message fields.
/// </summary>
public class ClChatMessage : SSvChatMessage
{
	public int priority;

	public ClChatMessage()
		: base()
	{

	}
}
