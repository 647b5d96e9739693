namespace Scout
{

/// <summary>
/// Wanted posters of one hero held by the user; enough of them (the hero's wanted_poster) are
/// exchanged for the hero.
/// </summary>
public class ScoutItem_WantedPoster : IScoutItem
{
	public SvItemData ItemData { get; private set; }

	public static ScoutItem_WantedPoster New(SvItemData data)
	{
		ScoutItem_WantedPoster ret = new ScoutItem_WantedPoster();
		ret.ItemData = data;
		return ret;
	}

	public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.WantedPoster; } }

	// The poster's id is the id of its hero.
	public int ItemId { get { return ItemData.id; } }
	public int CurrentNum { get { return ItemData.num; } }
	public int MaxNum { get { return BaseDataManager.GetBaseData().heroList[ItemData.id].wanted_poster; } }
}

} // end of Scout
