/// <summary>
/// SHIP is 0 and HERO is 1, so NUM is 2, which equals the count of values before it.
/// </summary>
public enum SortObject
{
	SHIP,
	HERO,
	NUM
}
