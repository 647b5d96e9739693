/// <summary>
/// Plain data for one GvG member: a user id, a name, an atk_left_num count and a message.
/// </summary>
public class SvGvGMember
{
	public int user_id = 0;
	public string name;
	public int atk_left_num = 0;
	public string message;
}
