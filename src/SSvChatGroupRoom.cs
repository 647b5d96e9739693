public class SSvChatGroupRoom
{
	public int chan;    // System.Int32
	public string title;         // System.String
	public int user_num;     // System.Int32
	/// <summary>
	/// Password flag as a signed byte.
	/// </summary>
	public sbyte password;     // System.SByte
}
