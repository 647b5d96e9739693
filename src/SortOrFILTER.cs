/// <summary>
/// Two values: SORT is 0 and FILTER is 1.
/// </summary>
public enum SortOrFILTER
{
	SORT,
	FILTER
}
