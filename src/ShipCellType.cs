/// <summary>
/// Ship is 0 and Ocean is 1, so Max is 2, which equals the count of values before it.
/// </summary>
public enum ShipCellType
{
	Ship,
	Ocean,
	Max
}
