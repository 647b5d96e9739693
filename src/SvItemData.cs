/// <summary>
/// Generic item: category and id, counts, a string param and two int flags.
/// </summary>
[System.Serializable]
public class SvItemData
{
	public int category;
	public int id;
	public int num;
	public int max;
	public int total_num;
	public string param;
	public int invis_item_box;
	public int is_rare;
}
