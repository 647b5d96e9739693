public class JobChangeUtil {
	/// <summary>
	/// Only the JOB_CHANGE_MATERIAL category counts as a job-change item.
	/// </summary>
	public static bool IsJobChangeItem(int item_category) {
		switch(item_category) {
		case ItemDef.JOB_CHANGE_MATERIAL : return true;
		}
		return false;
	}
}
