/// <summary>
/// Two values: ASCEND is 0 and DESCEND is 1.
/// </summary>
public enum SortOrder
{
	ASCEND,
	DESCEND
}
