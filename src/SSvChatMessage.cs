/// <summary>
/// Plain record of one chat message: a long uid, a cat string, world and user ids, a user string
/// and msg text.
/// </summary>
public class SSvChatMessage
{
	public long uid;                    // System.Int64
	public string cat;                  // System.String
	public int world_id;                // System.Int32
	public int user_id;                 // System.Int32
	public string user;                 // System.String
	public string msg;                  // System.String
}
