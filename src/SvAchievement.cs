/// <summary>
/// Achievement progress record; the is_ fields are ints used as flags.
/// </summary>
public class SvAchievement
{
	public int achievement_type;		// System.Int32
	public int achievement_id;			// System.Int32
	public int place_id;				// System.Int32
	public long val;					// System.Int64
	public long next_val;				// System.Int64
	public int progress;				// System.Int32
	public int progress_max;			// System.Int32
	public int is_receivable;			// System.Int32
	public int is_latest;				// System.Int32
	public int is_special;				// System.Int32
	/// <summary>
	/// Items granted on receipt.
	/// </summary>
	public SvItemData[] reward_list;	// SvItemData[]
	public string title_text;			// System.String
	public string explain_text;         // System.String
	public string gpgsid;				// System.String
}
