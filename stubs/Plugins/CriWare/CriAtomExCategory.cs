// Stand-in for CRI ADX2's CriAtomExCategory: volume and mute per sound category. Nothing sounds,
// so they change nothing.
public static class CriAtomExCategory
{
	public static void SetVolume(string name, float volume)
	{
	}

	public static void Mute(string name, bool mute)
	{
	}
}
