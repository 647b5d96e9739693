namespace Drama
{
	/// <summary>
	/// NONE (0) is the speaker of a blank character cell: no name is shown or logged.
	/// </summary>
	public enum CHARACTER
	{
		NONE = 0
	}
}
