/// <summary>
/// Callback contract notified with the GvGSymbol of a clicked location.
/// </summary>
public interface IGvGMapObserver
{
	void NotifyClick_Location(GvGSymbol symbol);
}
