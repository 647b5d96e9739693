/// <summary>
/// One reward slot: slot number, its item and an is_fixed int flag.
/// </summary>
[System.Serializable]
public class SvFixedItemData
{
	public int slot_no;
	public SvItemData reward;
	public int is_fixed;
}
