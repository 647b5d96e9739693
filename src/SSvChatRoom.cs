/// <summary>
/// Chat channel record as sent by the server.
/// </summary>
public class SSvChatRoom
{
	public int chan;    // System.Int32
	public string cat;     // System.String
	public string name;     // System.String
	public int say;    // System.Int32
}
