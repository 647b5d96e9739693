/// <summary>
/// Plain data that pairs a user id and a user name with an integer is_available flag.
/// </summary>
public class SvGvGPiece
{
	public int user_id = 0;
	public string user_name;
	public int is_available = 0;
}
