namespace Scout
{

/// <summary>
/// Which shop an offer comes from; ScoutCell and the shop screens pick their drawing and purchase
/// path by it. ITEM is the scout screen's name for the lineup offers (Normal).
/// </summary>
public enum PurchaceCategory
{
	Normal,
	ITEM = Normal,
	WantedPoster,
	PremiumItem,
	DecorationPoint,
	GaShop,
	Dockyard,
}

/// <summary>
/// One offer shown in a ScoutCell.
/// </summary>
public interface IScoutItem
{
	PurchaceCategory PurchaseCategory { get; }
}

} // end of Scout
