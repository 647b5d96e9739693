// Stand-in for the publisher's native bridge AtomHandler: reads the custom URL scheme the app was
// opened with (Atom reward) into SharedPrefs. The app is never opened through a scheme here, so
// the reading starts, finds nothing and is ready at once.
public static class AtomHandler
{
	public static bool AnalyzeCustomScheme()
	{
		return true;
	}

	public static bool IsReady()
	{
		return true;
	}
}
