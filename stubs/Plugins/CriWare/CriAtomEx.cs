// Stand-in for CRI ADX2's CriAtomEx: registration of the ACF (sound settings file). Nothing sounds,
// so nothing is read.
public static class CriAtomEx
{
	public static void RegisterAcf(object binder, string acfPath)
	{
	}
}
