/// <summary>
/// Chat settings: id, channel range and max messages, with max_save_num kept as a string.
/// </summary>
[System.Serializable]
public class SvChatData
{
	public int id;
	public int channel_range;
	public int max_message;
	public string max_save_num;
}
